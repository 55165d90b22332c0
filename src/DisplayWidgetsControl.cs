using UnityEngine;

public class DisplayWidgetsControl : MonoBehaviour
{
	private void Start()
	{
		// The key is set the first time, so later level starts remove the display at once.
		if (PlayerPrefs.GetInt("Display", -1) == 1)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else
		{
			PlayerPrefs.SetInt("Display", 1);
		}
	}

	private void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			this.OnDestroyDisplay();
		}
	}

	private void OnGUI()
	{
	}

	/// <summary>
	/// The first tap swaps to the second widget; the next one removes the whole display.
	/// </summary>
	private void OnDestroyDisplay()
	{
		if (this.currentWidgetIndex == 0)
		{
			this.widgets[0].transform.localScale = Vector3.zero;
			this.widgets[1].transform.localScale = Vector3.one;
			this.currentWidgetIndex = 1;
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public GameObject[] widgets;

	private int currentWidgetIndex;
}
