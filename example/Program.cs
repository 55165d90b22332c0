// The start: does the engine host's part. It registers the scene and prefab builders, loads
// StartSurface, runs frames and turns typed lines into input. All behaviour comes from src/.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// An optional "--platform Name" pair sets the platform before boot, and Enum.Parse throws on a
	/// name RuntimePlatform lacks. After boot, each console line runs as one command until input
	/// ends or a quit command sets Engine.quit.
	/// </summary>
	public static void Main(string[] args)
	{
		if (args.Length > 1 && args[0] == "--platform")
			Application.platform = System.Enum.Parse<RuntimePlatform>(args[1]);
		Host.Boot();
		string line;
		while (!Engine.quit && (line = System.Console.ReadLine()) != null)
			Host.Run(line);
	}
}

public static class Host
{
	/// <summary>Loads the first scene and runs its first frame.</summary>
	public static void Boot()
	{
		// Builders are registered before the first load names one of them.
		Scenes.Register();
		Application.LoadLevel("StartSurface");
		Engine.Frame();
		Engine.Frame();
	}

	public static void Run(string line)
	{
		// Text after '#' is dropped, and the rest is split on spaces with empty entries removed,
		// so "  click   Start  # note" gives ["click", "Start"]. Blank or comment-only lines
		// return here and run no frame.
		var words = line.Split('#')[0].Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		// Any exception a command throws is kept in Engine.errors and logged, so the input loop
		// goes on. Examples are a missing argument (index out of range) or an unknown KeyCode
		// name.
		try
		{
			Execute(words);
		}
		catch (System.Exception e)
		{
			Engine.errors.Add(e);
			Debug.Log("error: " + e.Message);
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same under every locale.
	/// </summary>
	static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

	/// <summary>
	/// Commands that only read or change host state return without a frame. Input commands wrap
	/// their action in a delegate and advance exactly one frame through Engine.Frame. Their
	/// arguments are parsed inside the delegate, so a bad number throws only when the frame invokes
	/// it.
	/// </summary>
	static void Execute(string[] w)
	{
		System.Action input;
		switch (w[0])
		{
			case "wait":
				// Seconds become a frame count by rounding seconds / FrameTime, and Math.Round
				// rounds halves to even. With a frame time of 0.02, "wait 0.05" gives 2.5 and runs
				// 2 frames. A zero or negative count runs none, and the loop stops early once a
				// frame sets quit.
				for (int i = (int)System.Math.Round(Number(w[1]) / Engine.FrameTime); i > 0 && !Engine.quit; i--)
					Engine.Frame();
				return;
			case "quit":
				Engine.quit = true;
				return;
			case "key":
				input = () => Input.SetKeyUp(System.Enum.Parse<KeyCode>(w[1]));
				break;
			case "axis":
				input = () => Input.SetAxis(w[1], Number(w[2]));
				break;
			case "mouse":
				input = () => Input.SetMouse(w[1], Number(w[2]), Number(w[3]));
				break;
			case "touch":
				// Any phase word other than "began" or "moved" is taken as Ended.
				input = () => Input.SetTouch(w[1] == "began" ? TouchPhase.Began : w[1] == "moved" ? TouchPhase.Moved : TouchPhase.Ended, Number(w[2]), Number(w[3]));
				break;
			case "click":
			case "press":
			case "release":
			case "move":
			case "show":
				// A name may hold spaces, except in move, whose numbers follow it.
				var name = w[0] == "move" ? w[1] : string.Join(" ", w.Skip(1));
				var target = Find(name);
				// An unknown or inactive name is only logged, and no frame runs.
				if (target == null)
				{
					Debug.Log("no active object " + name);
					return;
				}
				if (w[0] == "show")
				{
					Show(target);
					return;
				}
				if (w[0] == "move")
					input = () => Move(target, new Vector3(Number(w[2]), Number(w[3]), Number(w[4])), w.Length > 5 ? Number(w[5]) : (float?)null);
				else
					input = () => Tap(target, w[0]);
				break;
			default:
				Debug.Log("unknown command " + w[0]);
				return;
		}
		Engine.Frame(input);
	}

	/// <summary>Active root objects first, then all active objects.</summary>
	public static GameObject Find(string name) =>
		Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && g.transform.parent == null)
		?? Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

	/// <summary>
	/// "click" presses, releases and clicks each tk2dUIItem. "press" only presses it, and "release"
	/// only releases it. tk2dButtons get Down and/or Up the same way, while toggles react only to
	/// click. An object with none of these gets an "OnClick" message on click, and nothing on press
	/// or release.
	/// </summary>
	static void Tap(GameObject target, string action)
	{
		var items = target.GetComponents<tk2dUIItem>();
		var toggles = target.GetComponents<tk2dUIToggleButton>();
		var buttons = target.GetComponents<tk2dButton>();
		foreach (var item in items)
		{
			if (action != "release")
				item.Press();
			if (action != "press")
				item.Release();
			if (action == "click")
				item.Click();
		}
		foreach (var button in buttons)
		{
			if (action != "release")
				button.Down();
			if (action != "press")
				button.Up();
		}
		if (action == "click")
		{
			foreach (var toggle in toggles)
				toggle.Click();
			if (items.Length + toggles.Length + buttons.Length == 0)
				target.SendMessage("OnClick");
		}
	}

	/// <summary>Vehicles hitched to others: moving the first drags the second along, as its joint would.</summary>
	public static readonly List<(GameObject vehicle, GameObject trailer)> hitches = new List<(GameObject, GameObject)>();

	/// <summary>
	/// The trailer's offset and rotation are first expressed in the vehicle's old local frame, then
	/// re-applied with its new pose. For a vehicle at the origin facing +z, a trailer at (0,0,-8)
	/// and "move V 10 0 0 90", the offset turns to (-8,0,0) and the trailer lands at (2,0,0).
	/// Without a yaw, the rotation is kept and the trailer is only translated.
	/// </summary>
	static void Move(GameObject target, Vector3 position, float? yaw)
	{
		var t = target.transform;
		Vector3 oldPosition = t.position;
		Quaternion back = Quaternion.Inverse(t.rotation);
		t.position = position;
		if (yaw != null)
			t.rotation = Quaternion.Euler(0, yaw.Value, 0);
		foreach (var (vehicle, trailer) in hitches)
			if (vehicle == target && trailer != null)
			{
				var offset = back * (trailer.transform.position - oldPosition);
				var turn = back * trailer.transform.rotation;
				trailer.transform.position = t.position + t.rotation * offset;
				trailer.transform.rotation = t.rotation * turn;
			}
	}

	/// <summary>
	/// The screen point needs an active object named UICamera that has a camera. Each component
	/// except the Transform is listed with its public instance fields through reflection;
	/// properties are not listed, and Behaviours show enabled first.
	/// </summary>
	static void Show(GameObject target)
	{
		var t = target.transform;
		var line = target.name + " active=" + target.activeInHierarchy + " position=" + t.position + " rotation=" + t.eulerAngles + " scale=" + t.localScale;
		var ui = GameObject.Find("UICamera");
		if (ui != null && ui.camera != null)
			line += " screen=" + (Vector2)ui.camera.WorldToScreenPoint(t.position);
		Debug.Log(line);
		foreach (var c in target.GetComponents<Component>())
		{
			if (c is Transform)
				continue;
			var fields = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + "=" + Format(f.GetValue(c)));
			if (c is Behaviour b)
				fields = fields.Prepend("enabled=" + b.enabled);
			Debug.Log("  " + c.GetType().Name + ": " + string.Join(", ", fields));
		}
	}

	/// <summary>
	/// Case order matters. Strings and engine objects are matched before IEnumerable, since a
	/// string would otherwise print as a list of chars. A destroyed object compares equal to null
	/// and prints "null". Floats keep at most three decimals, so 1.50 prints "1.5".
	/// </summary>
	static string Format(object value)
	{
		switch (value)
		{
			case null:
				return "null";
			case UnityEngine.Object o:
				return o == null ? "null" : o.name ?? o.GetType().Name;
			case string s:
				return "\"" + s.Replace("\n", "\\n") + "\"";
			case float f:
				return f.ToString("0.###", CultureInfo.InvariantCulture);
			case IEnumerable list:
				return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
			default:
				return value.ToString();
		}
	}
}
