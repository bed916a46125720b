// Stands in for Unity's player loop: MonoBehaviour messages, coroutines, Invoke, Time, and the Engine driver the host runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal double resumeAt;
		internal bool done;
		internal int lastFrame;
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.InvokeEntry(this, methodName, Engine.now + time, 0f));
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.InvokeEntry(this, methodName, Engine.now + time, repeatRate));
		}

		public void CancelInvoke(string methodName)
		{
			foreach (Engine.InvokeEntry e in Engine.invokes)
				if (e.owner == this && (methodName == null || e.methodName == methodName))
					e.cancelled = true;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, null, false);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null));
		}
	}

	// The frame loop that the host drives (Unity's own player loop does this part).
	public static class Engine
	{
		public static float frameStep = 1f / 30f;
		// real seconds a frame waits for a WWW that a coroutine yields on, so a request to the local server completes in step
		public static float wwwWait = 10f;
		// the host's part of a level load: what the loaded scene holds, set up before OnLevelWasLoaded
		public static Action SceneSetUp;

		internal static HashSet<Object> objects = new HashSet<Object>(ReferenceEqualityComparer.Instance);
		internal static List<GameObject> gameObjects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static double now;
		static int frame;
		static int fillDepth;
		const int maxFillDepth = 3;
		const double epsilon = 1e-5;
		static Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		internal class InvokeEntry
		{
			public MonoBehaviour owner;
			public string methodName;
			public double due;
			public float rate;
			public bool cancelled;

			public InvokeEntry(MonoBehaviour owner, string methodName, double due, float rate)
			{
				this.owner = owner;
				this.methodName = methodName;
				this.due = due;
				this.rate = rate;
			}
		}

		// One frame: Start, Update, trigger contacts, coroutines, invokes, then the destroys and a level load asked for during the frame.
		public static void Frame()
		{
			frame++;
			now += frameStep;
			Time.time = (float)now;
			Time.deltaTime = frameStep;

			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject g in gameObjects.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is MonoBehaviour)
							live.Add((MonoBehaviour)c);
			foreach (MonoBehaviour mb in live)
				if (Runs(mb) && !mb.started)
				{
					mb.started = true;
					Call(mb, "Start", null, false);
				}
			foreach (MonoBehaviour mb in live)
				if (Runs(mb) && mb.started)
					Call(mb, "Update", null, false);
			// Unity runs FixedUpdate and its physics step, trigger messages included, before
			// Update, and calls LateUpdate after the coroutines. Here FixedUpdate and LateUpdate
			// are never called, and trigger contacts are handled after Update.
			Physics.Triggers();

			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done)
					continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
				{
					c.done = true;
					continue;
				}
				if (c.lastFrame != frame && Ready(c))
				{
					c.lastFrame = frame;
					c.waitFor = null;
					Step(c);
				}
			}
			coroutines.RemoveAll(c => c.done);

			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (e.cancelled)
					continue;
				if (e.owner.destroyed)
				{
					e.cancelled = true;
					continue;
				}
				if (now + epsilon < e.due)
					continue;
				if (e.rate > 0f)
					e.due += e.rate;
				else
					e.cancelled = true;
				if (!Call(e.owner, e.methodName, null, false))
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.methodName + " couldn't be called.");
			}
			invokes.RemoveAll(e => e.cancelled);

			DestroyPending();
			LoadPendingLevel();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / frameStep - epsilon);
			for (int i = 0; i < frames; i++)
				Frame();
		}

		// Drops every object, coroutine and invoke, sets time to 0 and reloads PlayerPrefs from their file.
		public static void Reset()
		{
			foreach (Object o in objects)
				o.destroyed = true;
			objects.Clear();
			gameObjects.Clear();
			coroutines.Clear();
			invokes.Clear();
			toDestroy.Clear();
			frame = 0;
			now = 0;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Application.ResetState();
			Input.mousePosition = Vector3.zero;
			PlayerPrefs.Load();
		}

		// Sends a message (e.g. OnApplicationPause, OnApplicationQuit) to every component of the active scene objects.
		public static void Broadcast(string methodName)
		{
			Broadcast(methodName, null, false);
		}

		public static void Broadcast(string methodName, object value)
		{
			Broadcast(methodName, value, true);
		}

		static void Broadcast(string methodName, object value, bool hasValue)
		{
			foreach (GameObject g in gameObjects.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						if (!c.destroyed)
							Call(c, methodName, value, hasValue);
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.awoken && mb.go.activeInHierarchy;
		}

		// ---- messages by reflection (public or not, the most derived first)

		internal static MethodInfo FindMethod(Type type, string name, object value, bool hasValue)
		{
			MethodInfo[] all;
			if (!methodCache.TryGetValue((type, name), out all))
			{
				List<MethodInfo> found = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
							found.Add(m);
				all = found.ToArray();
				methodCache[(type, name)] = all;
			}
			if (hasValue)
				foreach (MethodInfo m in all)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
						return m;
				}
			foreach (MethodInfo m in all)
				if (m.GetParameters().Length == 0)
					return m;
			return null;
		}

		// Calls the named method if the object has it; exceptions are logged as Unity does. False if there is no such method.
		internal static bool Call(object target, string name, object value, bool hasValue)
		{
			MethodInfo m = FindMethod(target.GetType(), name, value, hasValue);
			if (m == null)
				return false;
			try
			{
				m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			return true;
		}

		// ---- lifecycle

		internal static void Awaken(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken)
				return;
			mb.awoken = true;
			Call(mb, "Awake", null, false);
			if (mb.enabled && !mb.destroyed && mb.go.activeInHierarchy)
				Call(mb, "OnEnable", null, false);
		}

		// The object (and its active children) just became active or inactive in the hierarchy.
		internal static void ActivationChanged(GameObject g, bool nowActive)
		{
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed)
					continue;
				if (nowActive)
				{
					if (!mb.awoken)
						Awaken(mb);
					else if (mb.enabled)
						Call(mb, "OnEnable", null, false);
				}
				else
				{
					if (mb.awoken && mb.enabled)
						Call(mb, "OnDisable", null, false);
					foreach (Coroutine co in coroutines)
						if (co.owner == mb)
							co.done = true;
				}
			}
			foreach (Transform t in g.transform.children.ToArray())
				if (t.gameObject.activeSelf && !t.gameObject.destroyed)
					ActivationChanged(t.gameObject, nowActive);
		}

		// Blank scene: null public fields of a new component that hold GameObjects, components or arrays of them
		// get blank child objects named after the field (arrays and lists: 16 entries), down to a few levels.
		internal static void FillBlankFields(Component c)
		{
			// In Unity, a public reference field left unassigned in the scene stays unassigned,
			// and using it throws. Here such fields get blank objects instead, so a script missing
			// a wired reference does not fail here on it.
			if (fillDepth >= maxFillDepth)
				return;
			fillDepth++;
			try
			{
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(c) != null)
						continue;
					Type t = f.FieldType;
					if (t.IsArray && Fillable(t.GetElementType()))
					{
						Array a = Array.CreateInstance(t.GetElementType(), 16);
						for (int i = 0; i < a.Length; i++)
							a.SetValue(Blank(t.GetElementType(), f.Name + i, c), i);
						f.SetValue(c, a);
					}
					else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Fillable(t.GetGenericArguments()[0]))
					{
						IList l = (IList)Activator.CreateInstance(t);
						for (int i = 0; i < 16; i++)
							l.Add(Blank(t.GetGenericArguments()[0], f.Name + i, c));
						f.SetValue(c, l);
					}
					else if (Fillable(t))
						f.SetValue(c, Blank(t, f.Name, c));
				}
			}
			finally
			{
				fillDepth--;
			}
		}

		static bool Fillable(Type t)
		{
			if (t == typeof(GameObject) || t == typeof(Collider))
				return true;
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface;
		}

		static Object Blank(Type t, string name, Component owner)
		{
			GameObject g = new GameObject(name);
			g.transform.SetParentRaw(owner.transform);
			if (t == typeof(GameObject))
				return g;
			return g.GetComponent(t);
		}

		// ---- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.stack.Push(routine);
			c.lastFrame = frame;
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			while (true)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					c.done = true;
					return;
				}
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0)
					{
						c.done = true;
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					c.stack.Push((IEnumerator)y);
					continue;
				}
				c.waitFor = y;
				if (y is WaitForSeconds)
					c.resumeAt = now + ((WaitForSeconds)y).seconds;
				return;
			}
		}

		static bool Ready(Coroutine c)
		{
			object w = c.waitFor;
			if (w is WaitForSeconds)
				return now + epsilon >= c.resumeAt;
			if (w is WWW)
			{
				WWW r = (WWW)w;
				if (!r.isDone && wwwWait > 0f)
					r.WaitDone(wwwWait);
				return r.isDone;
			}
			if (w is Coroutine)
				return ((Coroutine)w).done;
			// Any other yielded value resumes on the next frame, including null and
			// WaitForEndOfFrame. Unity, by contrast, resumes a WaitForEndOfFrame at the end of the
			// same frame.
			return true;
		}

		// ---- Instantiate

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (source == null && original is Component)
				source = ((Component)original).gameObject;
			if (source == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source, map);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position.HasValue ? position.Value : source.transform.position;
			root.transform.localRotation = rotation.HasValue ? rotation.Value : source.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Value is Component && !(pair.Value is Transform))
					Remap((Component)pair.Value, map);
			if (root.activeInHierarchy)
				ActivationChanged(root, true);
			return original is Component ? map[original] : root;
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name);
			g.tag = source.tag;
			g.layer = source.layer;
			if (!source.activeSelf)
				g.SetActive(false);
			map[source] = g;
			map[source.transform] = g.transform;
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			g.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component k = (Component)c.ShallowCopy();
				if (k is MonoBehaviour)
				{
					((MonoBehaviour)k).awoken = false;
					((MonoBehaviour)k).started = false;
				}
				g.Attach(k);
				map[c] = k;
			}
			foreach (Transform child in source.transform.children)
				if (!child.gameObject.destroyed)
					CloneTree(child.gameObject, map).transform.SetParentRaw(g.transform);
			return g;
		}

		// References inside the copied hierarchy point at the copies, as in Unity.
		static void Remap(Component k, Dictionary<Object, Object> map)
		{
			// Only fields that hold a single object or an Object array are redirected to the
			// copies. A List of references keeps pointing into the original hierarchy, whereas
			// Unity's Instantiate remaps references inside lists as well.
			for (Type t = k.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(k);
					Object mapped;
					if (v is Object && map.TryGetValue((Object)v, out mapped))
						f.SetValue(k, mapped);
					else if (v is Object[])
					{
						Array a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++)
						{
							Object e = a.GetValue(i) as Object;
							if ((object)e != null && map.TryGetValue(e, out mapped))
								a.SetValue(mapped, i);
						}
						f.SetValue(k, a);
					}
				}
		}

		// ---- Destroy and level load

		static void DestroyPending()
		{
			while (toDestroy.Count > 0)
			{
				Object[] batch = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in batch)
					DestroyNow(o);
			}
			gameObjects.RemoveAll(g => g.destroyed);
		}

		/// <summary>
		/// No OnDestroy message is sent here, for a GameObject or a component, whereas Unity calls
		/// OnDestroy on each destroyed MonoBehaviour that was awoken.
		/// </summary>
		static void DestroyNow(Object o)
		{
			if (o.destroyed)
				return;
			GameObject g = o as GameObject;
			Component c = o as Component;
			if (g != null)
			{
				if (g.activeInHierarchy)
					ActivationChanged(g, false);
				g.transform.SetParentRaw(null);
				DestroyTree(g);
			}
			else if (c != null)
			{
				// Unity logs an error when asked to destroy a Transform; this stub returns
				// silently and leaves it in place.
				if (c is Transform)
					return;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken && mb.enabled && c.go.activeInHierarchy)
					Call(mb, "OnDisable", null, false);
				c.go.components.Remove(c);
				c.destroyed = true;
				objects.Remove(c);
			}
			else
			{
				o.destroyed = true;
				objects.Remove(o);
			}
		}

		static void DestroyTree(GameObject g)
		{
			foreach (Transform t in g.transform.children)
				DestroyTree(t.gameObject);
			foreach (Component c in g.components)
			{
				c.destroyed = true;
				objects.Remove(c);
			}
			g.destroyed = true;
			objects.Remove(g);
		}

		static void LoadPendingLevel()
		{
			string level = Application.pendingLevel;
			if (level == null)
				return;
			Application.pendingLevel = null;
			foreach (GameObject g in gameObjects.ToArray())
				if (!g.destroyed && g.transform.parent == null && !g.isAsset && !g.keepOnLoad)
				{
					g.SetActive(false);
					// DestroyTree sends no OnDestroy to the unloaded scene's objects, whereas
					// Unity sends OnDestroy to each awoken MonoBehaviour of a scene it unloads.
					DestroyTree(g);
				}
			gameObjects.RemoveAll(g => g.destroyed);
			int index = Application.SetLoaded(level);
			if (SceneSetUp != null)
				SceneSetUp();
			Broadcast("OnLevelWasLoaded", index, true);
		}
	}
}
