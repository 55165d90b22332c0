// Stand-in for the game engine's input, saved preferences and web requests (namespace UnityEngine).
// The start sets the input from typed commands; preferences live in a small text file in the working
// folder; WWW is a real HTTP GET, through the http_proxy setting.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public int fingerId;
	}

	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		static readonly List<Touch> touchList = new List<Touch>();
		static bool mouseDown, mouseUp;

		public static Vector3 mousePosition;

		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
		public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
		public static int touchCount => touchList.Count;
		public static Touch GetTouch(int index) => touchList[index];
		public static Touch[] touches => touchList.ToArray();

		// The host's side: what typed commands set for the next frame.

		public static void SetAxis(string axisName, float value) => axes[axisName] = value;

		public static void SetKeyUp(KeyCode key) => keysUp.Add(key);

		/// <summary>Button 0 goes down or up (for one frame) or just moves, at screen pixel x, y.</summary>
		public static void SetMouse(string action, float x, float y)
		{
			mousePosition = new Vector3(x, y, 0);
			mouseDown |= action == "down";
			mouseUp |= action == "up";
		}

		/// <summary>Finger 0 begins, moves or ends at screen pixel x, y.</summary>
		public static void SetTouch(TouchPhase phase, float x, float y)
		{
			touchList.Clear();
			touchList.Add(new Touch { position = new Vector2(x, y), phase = phase, fingerId = 0 });
		}

		internal static void EndFrame()
		{
			keysUp.Clear();
			mouseDown = mouseUp = false;
			touchList.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < touchList.Count; i++)
				touchList[i] = new Touch { position = touchList[i].position, phase = TouchPhase.Stationary, fingerId = touchList[i].fingerId };
		}

		internal static void Clear()
		{
			EndFrame();
			axes.Clear();
			touchList.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public static class PlayerPrefs
	{
		const string File = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (System.IO.File.Exists(File))
						foreach (var line in System.IO.File.ReadAllLines(File))
						{
							int eq = line.IndexOf('=');
							if (eq > 0)
								values[line.Substring(0, eq)] = line.Substring(eq + 1);
						}
				}
				return values;
			}
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			var lines = new List<string>();
			foreach (var pair in Values)
				lines.Add(pair.Key + "=" + pair.Value);
			System.IO.File.WriteAllLines(File, lines);
		}

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
		public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

		public static void DeleteAll()
		{
			Values.Clear();
			System.IO.File.Delete(File);
		}
	}

	public class WWW
	{
		readonly Task<byte[]> request;
		byte[] data;

		public WWW(string url)
		{
			var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
			request = client.GetByteArrayAsync(url);
		}

		public bool isDone => request.IsCompleted;
		public string error { get; private set; }

		/// <summary>A frame that waits on a request holds until the answer (or the failure) is in.</summary>
		internal void Finish()
		{
			if (data != null)
				return;
			try
			{
				data = request.GetAwaiter().GetResult();
			}
			catch (Exception e)
			{
				error = e.Message;
				data = Array.Empty<byte>();
			}
		}

		public byte[] bytes
		{
			get
			{
				Finish();
				return data;
			}
		}

		public string text => Encoding.UTF8.GetString(bytes);

		public void LoadImageIntoTexture(Texture2D texture) => texture.image = bytes;
	}
}
