// The tests' start: a fresh run of the game as a new process would have it (static state restored, a new
// prefs folder or a kept one), the server stand-in on this machine, the start object set going and the scene
// set up as the host does it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class GameRun
{
	static List<KeyValuePair<FieldInfo, object>> statics;
	public static string prefsDir;
	public static StringWriter log;

	// A new start on new prefs; a kept folder restarts the game on the progress saved there.
	public static void Start(string keepPrefsDir = null, Action beforeStart = null)
	{
		// Only the first start in the process picks the port, starts the server and takes the
		// snapshot of static fields. Later starts reuse them, so one server serves every test and
		// the snapshot always holds the values from before any test ran.
		if (statics == null) {
			// Port 0 lets the OS pick a free loopback port. The listener is stopped at once so the
			// server can bind that port itself.
			System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			free.Start();
			int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			Environment.SetEnvironmentVariable("GAME_SERVER_USERS", Path.Combine(Directory.CreateTempSubdirectory("server").FullName, "users.json"));
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", GameServer.Start(port));
			statics = new List<KeyValuePair<FieldInfo, object>>();
			// Every settable static field of the game's and the server's assemblies is recorded.
			// UnityEngine types and GameServer are left out, so engine and server state carry over
			// between starts. Open generic types are skipped because their static fields cannot be
			// read, and const or readonly fields because they cannot be set back.
			foreach (Type t in typeof(AppstateHelper).Assembly.GetTypes().Concat(typeof(GameServer).Assembly.GetTypes()))
				if (t.Namespace != "UnityEngine" && t != typeof(GameServer) && !t.ContainsGenericParameters)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
						if (!f.IsLiteral && !f.IsInitOnly)
							statics.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
		}
		// Each start writes back fresh copies, so a collection a test changed never alters the
		// recorded value used by the next start.
		foreach (KeyValuePair<FieldInfo, object> s in statics)
			s.Key.SetValue(null, Copy(s.Value));
		// A kept folder reloads the progress saved there; otherwise each start gets an empty new
		// folder.
		prefsDir = keepPrefsDir ?? Directory.CreateTempSubdirectory("prefs").FullName;
		Environment.SetEnvironmentVariable("GAME_PREFS_DIR", prefsDir);
		// A new log per start, so the "Exception" checks only see this run's output.
		Debug.sink = log = new StringWriter();
		Engine.Reset();
		// The hook runs after the engine reset and before the scene is set up or any frame runs.
		if (beforeStart != null)
			beforeStart();
		Engine.SceneSetUp = Program.SetUpScene;
		new GameObject("permanentUI").AddComponent<AppstateHelper>();
		Engine.Run(1f);
	}

	/// <summary>
	/// Arrays are cloned shallowly, with their elements shared. A collection is rebuilt through a
	/// constructor taking its own type. Strings and other values are returned as they are.
	/// </summary>
	static object Copy(object value)
	{
		if (value is Array)
			return ((Array)value).Clone();
		if (value is ICollection && value.GetType().GetConstructor(new Type[] { value.GetType() }) != null)
			return Activator.CreateInstance(value.GetType(), value);
		if (value is IEnumerable && !(value is string) && value.GetType().IsGenericType)
			return Activator.CreateInstance(value.GetType(), value);
		return value;
	}

	// A player's tap on the button whose handler is T, set as the scene's button would be (started a frame before).
	public static T Tap<T>(Action<T> setUp = null) where T : MonoBehaviour
	{
		// One frame runs before the click so the handler's Start has run, as it would for a button
		// already in the scene.
		T handler = new GameObject(typeof(T).Name).AddComponent<T>();
		if (setUp != null)
			setUp(handler);
		Engine.Frame();
		handler.gameObject.SendMessage("OnClick");
		// Half a second of frames lets the tap's effects and any dialogs settle before the caller
		// checks them.
		Engine.Run(0.5f);
		return handler;
	}

	// What the screen shows: each active label's object name and text.
	public static string Screen()
	{
		// Labels with empty text are left out.
		return string.Join("\n", UnityEngine.Object.FindObjectsOfType(typeof(UILabel)).Cast<UILabel>().Where(l => l.text != "").Select(l => l.name + ": " + l.text));
	}

	public static string Label(string name)
	{
		// If several labels share the name, the last one found wins. Null means no such label is
		// present.
		UILabel label = UnityEngine.Object.FindObjectsOfType(typeof(UILabel)).Cast<UILabel>().LastOrDefault(l => l.name == name);
		return label == null ? null : label.text;
	}
}
