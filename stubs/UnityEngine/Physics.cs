// Stands in for Unity's physics and input: colliders, Rigidbody, Physics.Raycast, a pusher's push and trigger contacts,
// Camera rays, Input, Screen, LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void MovePosition(Vector3 p)
		{
			Physics.Push(this, p.z - transform.position.z);
			transform.position = p;
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 GetPoint(float distance)
		{
			return origin + direction * distance;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> inside = new HashSet<(Collider, Collider)>();

		// Tests the ray against the enabled box colliders of active objects on the masked layers. Nearest hit wins.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			float best = distance;
			foreach (BoxCollider box in Boxes(false))
			{
				Vector3 mid, half = Half(box, out mid);
				float t;
				if ((layerMask & (1 << box.gameObject.layer)) != 0 && Enter(ray, mid, half, out t) && t <= best)
				{
					best = t;
					hit = true;
					hitInfo.collider = box;
					hitInfo.point = ray.GetPoint(t);
				}
			}
			return hit;
		}

		// The enabled box colliders of active objects; bodies: only those of objects with a Rigidbody, not triggers.
		static List<BoxCollider> Boxes(bool bodies)
		{
			List<BoxCollider> found = new List<BoxCollider>();
			foreach (GameObject g in Engine.gameObjects)
				if (g.activeInHierarchy && (!bodies || g.FindComponent(typeof(Rigidbody)) != null))
					foreach (Component c in g.components)
						if (c is BoxCollider && ((BoxCollider)c).enabled && !c.destroyed && !(bodies && ((BoxCollider)c).isTrigger))
							found.Add((BoxCollider)c);
			return found;
		}

		// Each box is axis aligned, its center and size scaled by the object's lossyScale, placed at the object's position.
		static Vector3 Half(BoxCollider box, out Vector3 mid)
		{
			Vector3 scale = box.transform.lossyScale;
			mid = box.transform.position + Vector3.Scale(box.center, scale);
			Vector3 size = Vector3.Scale(box.size, scale);
			return new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)) / 2f;
		}

		// A pusher on a table (no forces, no stacking): a body with a box that moves forward (+z) takes the bodies in its
		// way, whose boxes meet its own across x and y and reach past its back face (on it, or before it: the bed of items
		// passes the push on), forward by the same step; moving back, it leaves them where they are.
		internal static void Push(Rigidbody mover, float step)
		{
			BoxCollider box = (BoxCollider)mover.gameObject.FindComponent(typeof(BoxCollider));
			if (step <= 0f || box == null || !box.enabled)
				return;
			Vector3 mid, half = Half(box, out mid);
			foreach (BoxCollider body in Boxes(true))
			{
				Vector3 m, h = Half(body, out m);
				if (body.gameObject != mover.gameObject && Math.Abs(m.x - mid.x) < h.x + half.x && Math.Abs(m.y - mid.y) < h.y + half.y && m.z + h.z > mid.z - half.z)
					body.transform.position += new Vector3(0f, 0f, step);
			}
		}

		// Each frame: a trigger box sends OnTriggerEnter(the body's collider) to its object once for each body whose box
		// has come into it (again after it has left).
		internal static void Triggers()
		{
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<BoxCollider> bodies = Boxes(true);
			foreach (BoxCollider trigger in Boxes(false))
				if (trigger.isTrigger)
					foreach (BoxCollider body in bodies)
					{
						Vector3 a, b, ha = Half(trigger, out a), hb = Half(body, out b);
						if (Math.Abs(a.x - b.x) < ha.x + hb.x && Math.Abs(a.y - b.y) < ha.y + hb.y && Math.Abs(a.z - b.z) < ha.z + hb.z)
							now.Add((trigger, body));
					}
			foreach ((Collider trigger, Collider body) in now)
				if (!inside.Contains((trigger, body)))
					trigger.gameObject.SendMessage("OnTriggerEnter", body, SendMessageOptions.DontRequireReceiver);
			inside = now;
		}

		// Slab test; a ray starting inside the box does not hit it (as in Unity).
		static bool Enter(Ray ray, Vector3 mid, Vector3 half, out float enter)
		{
			float[] o = { ray.origin.x - mid.x, ray.origin.y - mid.y, ray.origin.z - mid.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] h = { half.x, half.y, half.z };
			float tMin = float.NegativeInfinity;
			float tMax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < -h[i] || o[i] > h[i])
					{
						enter = 0f;
						return false;
					}
					continue;
				}
				float t1 = (-h[i] - o[i]) / d[i];
				float t2 = (h[i] - o[i]) / d[i];
				tMin = Math.Max(tMin, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
			}
			enter = tMin;
			return tMin >= 0f && tMin <= tMax;
		}
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public int cullingMask = -1;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;   // kept for the game; the rays below are orthographic

		// Orthographic projection: the screen's center is the camera's position; a pixel is 2*orthographicSize/Screen.height
		// world units along the camera's right (screen x) and up (screen y); the ray points along the camera's forward.
		// E.g. a camera at (0,10,0) rotated Euler(90,0,0) looks down -Y; the screen point
		// (Screen.width/2 + X/unit, Screen.height/2 + Z/unit) hits the table at (X, ?, Z).
		public Ray ScreenPointToRay(Vector3 screen)
		{
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 origin = transform.position
				+ transform.right * ((screen.x - Screen.width / 2f) * unit)
				+ transform.up * ((screen.y - Screen.height / 2f) * unit);
			return new Ray(origin, transform.forward);
		}
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 960;
	}

	public static class Input
	{
		// the pointer in screen pixels (set by the host or a test before it sends a tap)
		public static Vector3 mousePosition;
		public static bool multiTouchEnabled = true;
	}

	public static class LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			{ "Default", 0 },
			{ "UIQuest", 9 },
			{ "Taps", 10 },
		};

		// -1 for a name the project has no layer for
		public static int NameToLayer(string layerName)
		{
			int index;
			return layers.TryGetValue(layerName, out index) ? index : -1;
		}
	}
}
