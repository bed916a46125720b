// Stands in for Unity's scene objects: Object, GameObject, Component, Behaviour, Transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public Object()
		{
			Engine.objects.Add(this);
		}

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public override bool Equals(object o)
		{
			return this == (o as Object);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		internal Object ShallowCopy()
		{
			Object o = (Object)MemberwiseClone();
			o.destroyed = false;
			Engine.objects.Add(o);
			return o;
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			if ((object)obj != null && !obj.destroyed)
				Engine.toDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null && obj is Component)
				go = ((Component)obj).gameObject;
			if (go != null)
				go.keepOnLoad = true;
		}

		// The first live component of the type in the scene, active objects first (the host's taps find their buttons so).
		public static Object FindObjectOfType(System.Type type)
		{
			// When no active object holds the type, this stub still returns a component on an
			// inactive object; Unity's FindObjectOfType skips inactive objects and gives null.
			Component found = null;
			foreach (GameObject g in Engine.gameObjects)
				if (!g.destroyed && g.inScene)
					foreach (Component c in g.components)
						if (type.IsInstanceOfType(c) && (found == null || g.activeInHierarchy && !found.gameObject.activeInHierarchy))
							found = c;
			return found;
		}

		// Every component of the type on the active objects of the scene (the host's screen reads the labels so).
		public static Object[] FindObjectsOfType(System.Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in Engine.gameObjects)
				if (!g.destroyed && g.inScene && g.activeInHierarchy)
					foreach (Component c in g.components)
						if (type.IsInstanceOfType(c))
							found.Add(c);
			return found.ToArray();
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, position, rotation);
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool isAsset;      // a prefab from Resources.Load: not part of the scene
		internal bool keepOnLoad;
		bool active = true;
		Transform trans;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			trans = new Transform();
			Attach(trans);
			Engine.gameObjects.Add(this);
		}

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!active || destroyed)
					return false;
				Transform p = trans.parent;
				if (p == null)
					return !isAsset;
				return p.gameObject.activeInHierarchy;
			}
		}

		internal bool inScene
		{
			get
			{
				Transform t = trans;
				while (t.parent != null)
					t = t.parent;
				return !t.gameObject.isAsset;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			bool was = activeInHierarchy;
			active = value;
			if (activeInHierarchy != was)
				Engine.ActivationChanged(this, !was);
		}

		public bool CompareTag(string t)
		{
			// Any string compares here; in Unity a tag that is not defined is reported as an
			// error.
			return tag == t;
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.FillBlankFields(c);
			if (activeInHierarchy)
				Engine.Awaken(c);
			return c;
		}

		internal Component FindComponent(Type type)
		{
			for (int i = 0; i < components.Count; i++)
				if (type.IsInstanceOfType(components[i]) && !components[i].destroyed)
					return components[i];
			return null;
		}

		// Blank scene: a component the object lacks is added blank (not for interfaces).
		public Component GetComponent(Type type)
		{
			Component c = FindComponent(type);
			if (c != null)
				return c;
			// Unity returns null for a missing component, where this stub adds one; asking for the
			// abstract Collider adds a BoxCollider.
			if (type == typeof(Collider))
				type = typeof(BoxCollider);
			if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type))
				return null;
			return AddComponent(type);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(trans, found, false, true);
			if (found.Count > 0)
				return found[0];
			// When no active object in the hierarchy holds a T, this adds a blank T to this
			// object; Unity returns null.
			return GetComponent<T>();
		}

		// Blank scene: when no active child holds one, the one the scene would have held is added blank.
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			T[] found = GetComponentsInChildren<T>(false);
			// Unity returns an empty array here, where this stub gives a one-element array holding
			// a newly added T.
			return found.Length > 0 ? found : new T[] { GetComponent<T>() };
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			Collect(trans, found, includeInactive, false);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, List<T> found, bool includeInactive, bool firstOnly) where T : Component
		{
			GameObject g = t.gameObject;
			if (!includeInactive && !g.activeInHierarchy)
				return;
			foreach (Component c in g.components)
			{
				if (c is T && !c.destroyed)
				{
					found.Add((T)c);
					if (firstOnly)
						return;
				}
			}
			for (int i = 0; i < t.childCount; i++)
			{
				Collect(t.GetChild(i), found, includeInactive, firstOnly);
				if (firstOnly && found.Count > 0)
					return;
			}
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			SendMessage(methodName, value, options, true);
		}

		void SendMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (!c.destroyed && Engine.Call(c, methodName, value, hasValue))
					received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		// Finds a live object by name (an active one first); a name no object has gives a new blank object.
		public static GameObject Find(string name)
		{
			GameObject inactive = null;
			foreach (GameObject g in Engine.gameObjects)
			{
				if (g.destroyed || g.name != name || !g.inScene)
					continue;
				if (g.activeInHierarchy)
					return g;
				if (inactive == null)
					inactive = g;
			}
			if (inactive != null)
				return inactive;
			// Unity's GameObject.Find returns only active objects, and null when none matches;
			// this stub also returns an inactive one or makes a new object.
			return new GameObject(name);
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject
		{
			get
			{
				// a component made with new, not through AddComponent, gets an object of its own
				if (go == null && !destroyed)
					new GameObject(GetType().Name).Attach(this);
				return go;
			}
		}

		public Transform transform { get { return gameObject.transform; } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public Camera camera { get { return gameObject.camera; } }
		public Animation animation { get { return gameObject.animation; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && mb.awoken && go != null && go.activeInHierarchy)
					Engine.Call(mb, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
	}

	public class Transform : Component
	{
		Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				bool wasActive = gameObject.activeInHierarchy;
				SetParentRaw(value);
				position = pos;
				rotation = rot;
				Vector3 ps = parentT == null ? Vector3.one : parentT.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				if (gameObject.activeInHierarchy != wasActive)
					Engine.ActivationChanged(gameObject, !wasActive);
			}
		}

		static float Div(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		internal void SetParentRaw(Transform p)
		{
			if (parentT != null)
				parentT.children.Remove(this);
			parentT = p;
			if (p != null)
				p.children.Add(this);
		}

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Vector3.Scale(lossyScale, p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}

		public void Rotate(Vector3 eulers)
		{
			localRotation = localRotation * Quaternion.Euler(eulers);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		// Blank scene: a child the object lacks is made blank under this transform.
		public Transform Find(string childName)
		{
			foreach (Transform c in children)
				if (c.gameObject.name == childName && !c.gameObject.destroyed)
					return c;
			// Unity returns null for a missing child and reads a name with '/' as a path; here the
			// whole name must equal one child's name, and a miss makes a new child.
			GameObject g = new GameObject(childName);
			g.transform.SetParentRaw(this);
			return g.transform;
		}

		public Transform FindChild(string childName)
		{
			return Find(childName);
		}
	}
}
