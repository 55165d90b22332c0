// Stand-in for the tween library (iTween): a tween is a component on its object while it runs; it
// moves, scales or turns the object over game time after its delay, then sends its oncomplete.
// Every ease runs linearly.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutBack, easeOutBounce, easeOutElastic }

	internal static readonly List<iTween> running = new List<iTween>();

	string kind;
	Hashtable args;
	float elapsed, delay, time;
	bool begun, done;
	Vector3 from, to;

	/// <summary>Keys are matched without case.</summary>
	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[((string)args[i]).ToLowerInvariant()] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "move", args);

	public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, "scale", args);

	public static void RotateTo(GameObject target, Vector3 rotation, float time) => Launch(target, "rotate", Hash("rotation", rotation, "time", time));

	/// <summary>Jumps to the given place and moves back to where the object was.</summary>
	public static void MoveFrom(GameObject target, Vector3 position, float time)
	{
		var back = target.transform.position;
		target.transform.position = position;
		Launch(target, "move", Hash("position", back, "time", time));
	}

	public static void ScaleFrom(GameObject target, Vector3 scale, float time)
	{
		var back = target.transform.localScale;
		target.transform.localScale = scale;
		Launch(target, "scale", Hash("x", back.x, "y", back.y, "z", back.z, "time", time));
	}

	/// <summary>Ends the object's tweens without completing them.</summary>
	public static void Stop(GameObject target)
	{
		foreach (var t in running.ToArray())
			if (t.gameObject == target)
				t.End();
	}

	public static void StopByName(string name)
	{
		foreach (var t in running.ToArray())
			if (name.Equals(t.args["name"]))
				t.End();
	}

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		var t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.delay = Number(args, "delay", 0);
		t.time = Number(args, "time", 1);
		running.Add(t);
	}

	static float Number(Hashtable args, string key, float fallback) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;

	bool Local => args["islocal"] is bool b && b;

	Vector3 Current
	{
		get
		{
			if (kind == "scale")
				return transform.localScale;
			if (kind == "rotate")
				return transform.eulerAngles;
			return Local ? transform.localPosition : transform.position;
		}
		set
		{
			if (kind == "scale")
				transform.localScale = value;
			else if (kind == "rotate")
				transform.eulerAngles = value;
			else if (Local)
				transform.localPosition = value;
			else
				transform.position = value;
		}
	}

	/// <summary>Where the tween ends: what the arguments name, the rest as it is when the tween begins.</summary>
	Vector3 Target()
	{
		var now = Current;
		if (kind == "move")
			return args["position"] is Vector3 p ? p : now;
		if (kind == "rotate")
		{
			var r = (Vector3)args["rotation"];
			return now + new Vector3(Mathf.DeltaAngle(now.x, r.x), Mathf.DeltaAngle(now.y, r.y), Mathf.DeltaAngle(now.z, r.z));
		}
		return new Vector3(Number(args, "x", now.x), Number(args, "y", now.y), Number(args, "z", now.z));
	}

	void End()
	{
		done = true;
		running.Remove(this);
		Destroy(this);
	}

	internal static void Tick()
	{
		foreach (var t in running.ToArray())
		{
			if (t.done)
				continue;
			if (t.gameObject == null)
			{
				running.Remove(t);
				continue;
			}
			t.elapsed += Time.deltaTime;
			if (t.elapsed < t.delay - 1e-4f)
				continue;
			if (!t.begun)
			{
				t.begun = true;
				t.from = t.Current;
				t.to = t.Target();
			}
			float k = t.time <= 0 ? 1 : Math.Min(1, (t.elapsed - t.delay) / t.time);
			if (t.from != t.to)
				t.Current = Vector3.Lerp(t.from, t.to, k);
			if (k >= 1 - 1e-4f)
			{
				t.End();
				if (t.args["oncomplete"] is string message)
					t.gameObject.SendMessage(message);
			}
		}
	}
}
