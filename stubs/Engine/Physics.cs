// Stand-in for the game engine's physics and cameras (namespace UnityEngine), plainly: colliders are
// boxes, bodies hold their values and move only when the host moves them, cameras map orthographically.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public bool isTrigger;
		public bool enabled = true;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
					if (t.gameObject.rigidbody != null)
						return t.gameObject.rigidbody;
				return null;
			}
		}

		internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;

		/// <summary>The box in the world: its middle, its turn and its half sizes.</summary>
		void World(out Vector3 middle, out Quaternion turn, out Vector3 half)
		{
			transform.Pose(out var p, out turn, out var s);
			middle = p + turn * Vector3.Scale(s, center);
			half = Vector3.Scale(s, size) * 0.5f;
			half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
		}

		/// <summary>
		/// The distance along the ray to where it enters the box; null when it misses within maxDistance, or,
		/// with skipInside, when the ray starts inside the box.
		/// </summary>
		internal float? Cast(Vector3 origin, Vector3 direction, float maxDistance, bool skipInside = false)
		{
			World(out var middle, out var turn, out var h);
			var inverse = Quaternion.Inverse(turn);
			Vector3 o = inverse * (origin - middle), d = inverse * direction;
			if (skipInside && Math.Abs(o.x) <= h.x && Math.Abs(o.y) <= h.y && Math.Abs(o.z) <= h.z)
				return null;
			float near = 0, far = maxDistance;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (Math.Abs(o[i]) > h[i])
						return null;
					continue;
				}
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far)
					return null;
			}
			return near;
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			var d = Cast(ray.origin, ray.direction.normalized, maxDistance);
			if (d == null)
				return false;
			hitInfo = new RaycastHit { point = ray.origin + ray.direction.normalized * d.Value, collider = this };
			return true;
		}

		/// <summary>Whether two turned boxes overlap, by the separating axis test.</summary>
		internal static bool Overlap(Collider a, Collider b)
		{
			a.World(out var ca, out var ra, out var ha);
			b.World(out var cb, out var rb, out var hb);
			var between = cb - ca;
			if (between.magnitude >= ha.magnitude + hb.magnitude)
				return false;
			var axesA = new[] { ra * Vector3.right, ra * Vector3.up, ra * Vector3.forward };
			var axesB = new[] { rb * Vector3.right, rb * Vector3.up, rb * Vector3.forward };
			var axes = new List<Vector3>(axesA);
			axes.AddRange(axesB);
			foreach (var u in axesA)
				foreach (var v in axesB)
				{
					var c = Vector3.Cross(u, v);
					if (c.magnitude > 1e-3f)
						axes.Add(c.normalized);
				}
			foreach (var axis in axes)
			{
				float reach = 0;
				for (int i = 0; i < 3; i++)
					reach += ha[i] * Math.Abs(Vector3.Dot(axesA[i], axis)) + hb[i] * Math.Abs(Vector3.Dot(axesB[i], axis));
				if (Math.Abs(Vector3.Dot(between, axis)) >= reach)
					return false;
			}
			return true;
		}
	}

	public class MeshCollider : Collider { }

	public class WheelCollider : Collider
	{
		public float steerAngle, motorTorque, brakeTorque, rpm;

		public WheelCollider() { size = Vector3.zero; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public bool isKinematic;
		public bool useGravity = true;
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;

		public Transform transform => collider.transform;
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>The nearest enabled box the segment crosses, leaving out the boxes that hold its start.</summary>
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			hitInfo = default;
			float length = (end - start).magnitude, best = float.MaxValue;
			var direction = (end - start).normalized;
			foreach (var g in Engine.objects)
				foreach (var c in g.components)
					if (c is Collider box && box.Live)
					{
						var d = box.Cast(start, direction, length, true);
						if (d != null && d.Value < best)
						{
							best = d.Value;
							hitInfo = new RaycastHit { point = start + direction * best, collider = box };
						}
					}
			return hitInfo.collider != null;
		}
	}

	public class Camera : Behaviour
	{
		/// <summary>World units from the middle of the screen to its top edge.</summary>
		const float HalfHeight = 5;

		public float aspect = (float)Screen.width / Screen.height;

		/// <summary>The enabled camera on an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (var g in Engine.objects)
					if (g.tag == "MainCamera" && g.activeInHierarchy && g.camera != null && g.camera.enabled)
						return g.camera;
				return null;
			}
		}

		static float Scale => 2 * HalfHeight / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 position) =>
			transform.position + transform.rotation * new Vector3((position.x - Screen.width / 2f) * Scale, (position.y - Screen.height / 2f) * Scale, position.z);

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(local.x / Scale + Screen.width / 2f, local.y / Scale + Screen.height / 2f, local.z);
		}

		/// <summary>Runs along the camera's forward from the screen point.</summary>
		public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(position), transform.forward);
	}
}
