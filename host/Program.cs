// The example that does the engine's part: it starts the game's server stand-in and the start object, runs
// frames, and reads one action a line from standard input as a player's taps would come (see README).
using System;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main (string[] args)
	{
		GameServer.Start (new Uri (Environment.GetEnvironmentVariable ("GAME_SERVER_URL") ?? "http://127.0.0.1:8642/").Port);
		new GameObject ("permanentUI").AddComponent<AppstateHelper> ();
		Engine.Run (1f);
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] words = line.Trim ().Split (new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			switch (words [0]) {
			case "tap":
				Tap (words);
				Engine.Run (0.5f);
				break;
			case "wait":
				Engine.Run (float.Parse (words [1]));
				break;
			case "screen":
				foreach (UILabel label in UnityEngine.Object.FindObjectsOfType (typeof(UILabel)))
					if (label.text != "")
						Console.WriteLine (label.name + ": " + label.text);
				break;
			case "pause":
				Engine.Broadcast ("OnApplicationPause", true);
				break;
			case "quit":
				Engine.Broadcast ("OnApplicationQuit");
				PlayerPrefs.Save ();
				GameServer.Stop ();
				return;
			default:
				Console.WriteLine ("unknown: " + words [0]);
				break;
			}
		}
		GameServer.Stop ();
	}

	// Sends OnClick to the handler NAME on the scene object that has it, or on a new one set with the given fields.
	static void Tap (string[] words)
	{
		Type type = typeof(AppstateHelper).Assembly.GetType (words [0 + 1]);
		if (type == null) {
			Console.WriteLine ("no such handler: " + words [1]);
			return;
		}
		Component handler = (Component)UnityEngine.Object.FindObjectOfType (type);
		if (handler == null || words.Length > 2)
			handler = new GameObject (words [1]).AddComponent (type);
		for (int i = 2; i < words.Length; i++) {
			string[] pair = words [i].Split ('=');
			FieldInfo field = type.GetField (pair [0], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			field.SetValue (handler, field.FieldType.IsEnum ? Enum.Parse (field.FieldType, pair [1]) : Convert.ChangeType (pair [1], field.FieldType));
		}
		handler.gameObject.SendMessage ("OnClick");
	}
}
