// Stands in for Unity's Application, Debug, Resources, assets (textures, clips, text, materials), effects, sound
// sources and the device (info, vibrator): no sound is heard and nothing shakes here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static List<string> levels = new List<string>();
		internal static string pendingLevel;

		public static string loadedLevelName { get; private set; } = "";
		public static bool isLoadingLevel { get; private set; }
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		// Takes effect at the end of the frame: drops the objects not kept with DontDestroyOnLoad, then OnLevelWasLoaded.
		public static void LoadLevel(string levelName)
		{
			pendingLevel = levelName;
			isLoadingLevel = true;
		}

		public static void OpenURL(string url)
		{
		}

		internal static int SetLoaded(string levelName)
		{
			loadedLevelName = levelName;
			isLoadingLevel = false;
			if (!levels.Contains(levelName))
				levels.Add(levelName);
			return levels.IndexOf(levelName);
		}

		internal static void ResetState()
		{
			pendingLevel = null;
			loadedLevelName = "";
			isLoadingLevel = false;
		}
	}

	public static class Debug
	{
		// where the log goes; null: Console.Error
		public static TextWriter sink;
		public static bool isDebugBuild = false;

		static void Write(string text)
		{
			(sink ?? Console.Error).WriteLine(text);
		}

		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogError(object message) { Write("Error: " + message); }
		public static void LogException(Exception e) { Write("Exception: " + e); }
	}

	public static class StackTraceUtility
	{
		public static string ExtractStackTrace()
		{
			return Environment.StackTrace;
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
	}

	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public static class GUILayout
	{
		// no immediate-mode GUI is drawn here: labels show nowhere and a button is never pressed
		public static void Label(string text) { }
		public static bool Button(string text) { return false; }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		internal Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;

		public void PlayOneShot(AudioClip clip)
		{
		}
	}

	public static class Handheld
	{
		public static void Vibrate()
		{
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text ?? "";
		}

		public string text { get; private set; }
	}

	public class Shader : Object
	{
		static Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			Shader s;
			if (!shaders.TryGetValue(name, out s) || s == null)
			{
				s = new Shader();
				s.name = name;
				shaders[name] = s;
			}
			return s;
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;

		public Material(Shader shader)
		{
			name = shader == null ? "" : shader.name;
		}
	}

	public class ParticleSystem : Component
	{
		public void Play()
		{
		}

		public void Stop(bool withChildren)
		{
		}
	}

	// No clips here: Play starts the object's (blank) default animation, which has nothing to run.
	public class Animation : Behaviour
	{
		public bool Play()
		{
			return true;
		}
	}

	public static class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// A file shipped under Resources/ next to the program (path + .txt/.json/.xml/.bytes) loads as a TextAsset;
		// anything else is a blank placeholder: a prefab (GameObject kept out of the scene) named after the path.
		public static Object Load(string path)
		{
			return Load(path, File(path) != null ? typeof(TextAsset) : typeof(GameObject));
		}

		public static Object Load(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			Object o;
			if (loaded.TryGetValue(key, out o) && o != null)
				return o;
			if (type == typeof(GameObject))
			{
				GameObject g = new GameObject(Path.GetFileName(path));
				g.isAsset = true;
				o = g;
			}
			else if (type == typeof(TextAsset))
			{
				string file = File(path);
				o = new TextAsset(file == null ? "" : System.IO.File.ReadAllText(file));
			}
			else if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
				o = (Object)Activator.CreateInstance(type, true);
			else
				return null;
			o.name = Path.GetFileName(path);
			loaded[key] = o;
			return o;
		}

		static string File(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			foreach (string ext in new string[] { ".txt", ".json", ".xml", ".bytes" })
				if (System.IO.File.Exists(Path.Combine(dir, path + ext)))
					return Path.Combine(dir, path + ext);
			return null;
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (Object o in Engine.objects)
				if (type.IsInstanceOfType(o) && !o.destroyed)
					found.Add(o);
			return found.ToArray();
		}

		public static void UnloadAsset(Object asset)
		{
			foreach (KeyValuePair<string, Object> pair in loaded)
				if (ReferenceEquals(pair.Value, asset))
				{
					loaded.Remove(pair.Key);
					break;
				}
		}

		// Nothing to free here: a loaded asset stays as a new Load of it would give it again.
		public static void UnloadUnusedAssets()
		{
		}
	}
}
