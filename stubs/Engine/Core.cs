// Stand-in for the game engine's object model (namespace UnityEngine): objects that compare equal to
// null once destroyed, game objects with components, scripts and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		static bool Dead(Object o) => o is null || o.destroyed;

		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);

		/// <summary>Only prefabs (from Resources.Load) are copied: their builder makes a new live copy.</summary>
		public static Object Instantiate(Object original)
		{
			var prefab = (GameObject)original;
			// Unlike Unity, which copies any object, this stub rebuilds only GameObjects that have
			// a prefab builder and casts everything else, so a component or a plain scene object
			// throws here.
			return Engine.Build(prefab.prefab, prefab.name + "(Clone)");
		}

		public static void Destroy(Object obj)
		{
			if (!Dead(obj))
				Engine.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).transform.root.gameObject.kept = true;

		/// <summary>
		/// This returns only the name, whereas Unity also appends the type in brackets.
		/// </summary>
		public override string ToString() => name;
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true, kept;
		internal Func<GameObject> prefab;

		public string tag = "Untagged";
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool live)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			if (live)
				Engine.objects.Add(this);
		}

		public bool activeSelf => activeSelfValue;
		public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool active { get => activeInHierarchy; set => SetActive(value); }

		public void SetActive(bool value)
		{
			if (activeSelfValue == value)
				return;
			var wasRunning = value ? null : Engine.Scripts(this, true);
			activeSelfValue = value;
			if (Engine.building > 0)
				return;
			if (value)
				Engine.Wake(Engine.Scripts(this, true));
			else
				foreach (var m in wasRunning)
					if (m.enabled)
						Engine.Call(m, "OnDisable");
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour m)
			{
				if (Engine.building > 0)
					Engine.batch.Add(m);
				else if (activeInHierarchy)
					Engine.Wake(new List<MonoBehaviour> { m });
			}
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (var c in components)
				if (c is T t)
					return t;
			return null;
		}

		public T[] GetComponents<T>() where T : class => components.FindAll(c => c is T).ConvertAll(c => c as T).ToArray();

		/// <summary>Calls the method, public or private, on every script of this object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour m && !m.destroyed)
					Engine.Call(m, methodName, value == null ? null : new[] { value });
		}

		/// <summary>
		/// This matches the name exactly. Unlike Unity, it does not read a '/' as a path through
		/// the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (var g in Engine.objects)
				if (g.name == name && g.activeInHierarchy)
					return g;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();

		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public Camera camera => GetComponent<Camera>();
		public AudioSource audio => GetComponent<AudioSource>();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

		public Renderer renderer => gameObject.renderer;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => gameObject.collider;
		public Camera camera => gameObject.camera;
		public AudioSource audio => gameObject.audio;
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;

		public bool enabled
		{
			get => enabledValue;
			set
			{
				if (enabledValue == value)
					return;
				enabledValue = value;
				if (this is MonoBehaviour m && m.awoken && gameObject.activeInHierarchy && Engine.building == 0)
					Engine.Call(m, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Begin(this, routine);

		public static void print(object message) => Debug.Log(message);
	}

	public enum Space { World, Self }

	public class Transform : Component
	{
		Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting it keeps the world pose.</summary>
		public Transform parent
		{
			get => parentValue;
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				parentValue?.children.Remove(this);
				parentValue = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
				localScale = value == null ? s : Divide(s, value.lossyScale);
			}
		}

		/// <summary>The world position, rotation and scale, worked out up the hierarchy in one pass.</summary>
		internal void Pose(out Vector3 worldPosition, out Quaternion worldRotation, out Vector3 worldScale)
		{
			if (parentValue == null)
			{
				worldPosition = localPosition;
				worldRotation = localRotation;
				worldScale = localScale;
				return;
			}
			parentValue.Pose(out var p, out var r, out var s);
			worldPosition = p + r * Vector3.Scale(s, localPosition);
			worldRotation = r * localRotation;
			worldScale = Vector3.Scale(s, localScale);
		}

		internal Vector3 lossyScale
		{
			get
			{
				Pose(out _, out _, out var s);
				return s;
			}
		}

		public Vector3 position
		{
			get
			{
				Pose(out var p, out _, out _);
				return p;
			}
			set
			{
				if (parentValue == null)
				{
					localPosition = value;
					return;
				}
				parentValue.Pose(out var p, out var r, out var s);
				localPosition = Divide(Quaternion.Inverse(r) * (value - p), s);
			}
		}

		public Quaternion rotation
		{
			get
			{
				Pose(out _, out var r, out _);
				return r;
			}
			set => localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Transform root => parentValue == null ? this : parentValue.root;

		public Vector3 TransformPoint(Vector3 point)
		{
			Pose(out var p, out var r, out var s);
			return p + r * Vector3.Scale(s, point);
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
			position += relativeTo == Space.World ? translation : rotation * translation;

		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

		public void LookAt(Transform target) => LookAt(target.position);

		public void LookAt(Vector3 worldPosition)
		{
			var d = worldPosition - position;
			if (d.magnitude > 1e-5f)
				rotation = Quaternion.LookRotation(d);
		}

		static float Divide(float a, float b) => b == 0 ? 0 : a / b;

		static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(Divide(a.x, b.x), Divide(a.y, b.y), Divide(a.z, b.z));
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
