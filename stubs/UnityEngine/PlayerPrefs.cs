// Stands in for Unity's PlayerPrefs: keys kept in one file, PlayerPrefs.json, in the folder named by GAME_PREFS_DIR.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		public const string FileName = "PlayerPrefs.json";
		static Dictionary<string, object> keys;

		/// <summary>
		/// Unlike Unity, which keeps prefs in a platform store such as the Windows registry, this
		/// stub reads and writes a JSON file and uses the current directory when GAME_PREFS_DIR is
		/// unset or empty.
		/// </summary>
		public static string FilePath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_PREFS_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Directory.GetCurrentDirectory();
				return Path.Combine(dir, FileName);
			}
		}

		static Dictionary<string, object> Keys
		{
			get
			{
				if (keys == null)
					Load();
				return keys;
			}
		}

		// Reads the keys from the file (on first use and on Engine.Reset).
		internal static void Load()
		{
			keys = new Dictionary<string, object>();
			string path = FilePath;
			if (!File.Exists(path))
				return;
			JObject data = JObject.Parse(File.ReadAllText(path));
			foreach (KeyValuePair<string, JToken> pair in data)
			{
				if (pair.Value.Type == JTokenType.Integer)
					keys[pair.Key] = pair.Value.Value<int>();
				else if (pair.Value.Type == JTokenType.Float)
					keys[pair.Key] = pair.Value.Value<float>();
				else
					keys[pair.Key] = pair.Value.Value<string>();
			}
		}

		public static void Save()
		{
			string path = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonConvert.SerializeObject(Keys, Formatting.Indented));
		}

		public static string GetString(string key) { return GetString(key, ""); }

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Keys.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Keys.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Keys.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Keys[key] = value; }
		public static void SetFloat(string key, float value) { Keys[key] = value; }
		public static void SetString(string key, string value) { Keys[key] = value ?? ""; }

		public static bool HasKey(string key)
		{
			return Keys.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Keys.Remove(key);
		}
	}
}
