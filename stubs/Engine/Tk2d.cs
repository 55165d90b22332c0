// Stand-in for the 2D UI kit (tk2d* classes): items, buttons and toggles that raise the events the
// scripts subscribe to when the start taps them, and sprites and text meshes that hold their values.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnClick;

	/// <summary>The scene's wiring: the object sent each named method on down, release and click.</summary>
	public GameObject sendMessageTarget;
	public string SendMessageOnDownMethodName = "";
	public string SendMessageOnReleaseMethodName = "";
	public string SendMessageOnClickMethodName = "";

	void Send(string methodName)
	{
		if (sendMessageTarget != null && methodName != "")
			sendMessageTarget.SendMessage(methodName);
	}

	// The host's side: a disabled item ignores input.

	public void Press()
	{
		if (enabled)
			Send(SendMessageOnDownMethodName);
	}

	public void Release()
	{
		if (enabled)
			Send(SendMessageOnReleaseMethodName);
	}

	public void Click()
	{
		if (!enabled)
			return;
		Send(SendMessageOnClickMethodName);
		OnClick?.Invoke();
	}
}

public class tk2dButton : MonoBehaviour
{
	public delegate void ButtonHandlerDelegate(tk2dButton source);

	public event ButtonHandlerDelegate ButtonDownEvent;
	public event ButtonHandlerDelegate ButtonUpEvent;

	public void Down()
	{
		if (enabled)
			ButtonDownEvent?.Invoke(this);
	}

	public void Up()
	{
		if (enabled)
			ButtonUpEvent?.Invoke(this);
	}
}

public class tk2dUIToggleButton : MonoBehaviour
{
	public GameObject onStateGO;
	public GameObject offStateGO;
	public bool isOn;

	public event Action<tk2dUIToggleButton> OnToggle;

	/// <summary>A changed value shows the matching state object and raises OnToggle.</summary>
	public bool IsOn
	{
		get => isOn;
		set
		{
			if (isOn == value)
				return;
			isOn = value;
			ShowState();
			OnToggle?.Invoke(this);
		}
	}

	void Awake() => ShowState();

	void ShowState()
	{
		if (onStateGO != null)
			onStateGO.SetActive(isOn);
		if (offStateGO != null)
			offStateGO.SetActive(!isOn);
	}

	/// <summary>The host's side: a tap flips it.</summary>
	public void Click()
	{
		if (enabled)
			IsOn = !IsOn;
	}
}

public class tk2dSprite : MonoBehaviour
{
	public Color color = new Color(1, 1, 1, 1);
	public int spriteId;
}

public class tk2dTiledSprite : tk2dSprite { }

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";

	/// <summary>Nothing is drawn, so there is nothing to rebuild.</summary>
	public void Commit() { }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	/// <summary>The clip playing, or null.</summary>
	public string playing;

	public void Play(string name) => playing = name;
	public void Stop() => playing = null;
}

public class tk2dUIManager : MonoBehaviour { }
