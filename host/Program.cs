// The example that does the engine's part: it starts the game's server stand-in and the start object, runs
// frames, and reads one action a line from standard input as a player's taps would come (see README).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main (string[] args)
	{
		GameServer.Start (new Uri (gConstants.SERVER_URL_USER).Port);
		Engine.SceneSetUp = SetUpScene;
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
				foreach (UIFilledSprite bar in UnityEngine.Object.FindObjectsOfType (typeof(UIFilledSprite)))
					Console.WriteLine (bar.name + ": " + (int)Math.Round (bar.fillAmount * 100f) + "%");
				break;
			case "pause":
			case "resume":
				Engine.Broadcast ("OnApplicationPause", words [0] == "pause");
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

	// What the loaded table scene holds beyond blank objects, for the jobs that need it, set up as each table scene is
	// loaded, before the game's OnLevelWasLoaded (Engine.SceneSetUp): the table's tap receiver
	// (cInput, its camera straight over the drop zone: layer 10, tag "dropZone", gSimulation's drop area, the middle
	// of the screen on the zone's middle), the scripts of the collect zone and the need-coins dialog; the dozer's box
	// across the zone's lane, its back behind the zone, and the collect zone's trigger box across the lane at the table's
	// front edge, which the portal widens to the dead zone's scale; the coin and prize prefabs as bodies with a box; the
	// lab's 10 chip, 10 karma and 3 special slots; the slot machine's 3 reels and its win title (hidden until a win) with its
	// tweens handing on to each other; the tags of the quest dialogs that send the player to the shop, the upgrade
	// dialog's rows of stars (row n holds n + 1) and each quest card's 12 cells (a prefab's); each screen's
	// references under its screen (the quest dialogs too), the menu's under the menu dialog, closed; the dialogs (the
	// lab's lists too) closed, each with its labels and a title label (its text is the scene's art: here the dialog's
	// name), so that screen shows the dialogs that are up.
	public static void SetUpScene ()
	{
		GameObject zone = new GameObject ("dropZone");
		zone.layer = 10;
		zone.tag = "dropZone";
		zone.transform.position = new Vector3 ((gSimulation.dropMinX + gSimulation.dropMaxX) / 2f, 0f, (gSimulation.dropMinZ + gSimulation.dropMaxZ) / 2f);
		zone.AddComponent<BoxCollider> ().size = new Vector3 (gSimulation.dropMaxX - gSimulation.dropMinX, 0.2f, gSimulation.dropMaxZ - gSimulation.dropMinZ);
		GameObject cam = new GameObject ("inputCamera");
		cam.transform.position = zone.transform.position + new Vector3 (0f, 10f, 0f);
		cam.transform.rotation = Quaternion.Euler (90f, 0f, 0f);
		new GameObject ("cInput").AddComponent<cInput> ().inputCamera = cam.AddComponent<Camera> ();
		pInactiveReferences inactive = GameObject.Find ("InactiveReferences").GetComponent<pInactiveReferences> ();
		inactive.collectZone.AddComponent<eCollectZone> ();
		GameObject pusher = GameObject.Find ("dozer");
		pusher.transform.position = new Vector3 (zone.transform.position.x, 0f, pusher.transform.position.z);
		BoxCollider dozer = pusher.AddComponent<BoxCollider> (), collect = inactive.collectZone.AddComponent<BoxCollider> ();
		dozer.center = new Vector3 (0f, 0f, -2f);
		dozer.size = new Vector3 (gSimulation.dropMaxX - gSimulation.dropMinX, 4f, 5f);
		inactive.collectZone.transform.position = new Vector3 (zone.transform.position.x, 0f, 5f);
		collect.size = new Vector3 (dozer.size.x, 4f, 1f);
		collect.isTrigger = true;
		inactive.deadZone.transform.localScale = new Vector3 (2f, 1f, 3f);
		Body ("Coin");
		for (int table = 0; table < 2; table++)
			foreach (int prize in cMasterPrefs.Instance.GetTablePrizes (table).Keys)
				for (int color = 0; color < 3; color++)
					Body ("Prize_" + table + "_" + prize + "_" + color);
		pHudDialogsReferences hud = GameObject.Find ("UIHudDialogReferences").GetComponent<pHudDialogsReferences> ();
		hud.levelUpLevelLbl.transform.parent = hud.levelUpDialog.transform;
		hud.instantKarmaCountLbl.transform.parent = hud.instantKarmaBuyBtn.transform.parent = hud.instantKarmaDialog.transform;
		hud.fbErrorTitleLbl.transform.parent = hud.fbErrorMessageLbl.transform.parent = hud.fbErrorDialog.transform;
		hud.fbRetrieveLevelLbl.transform.parent = hud.fbRetrieveDialog.transform;

		pUICoinLabReferences lab = GameObject.Find ("UIReferences").GetComponent<pUIReferences> ().uiCoinLab.transform.Find ("UICoinLabReferences").GetComponent<pUICoinLabReferences> ();
		Trim (lab.coin_slot_set, 10);
		Trim (lab.karma_slot_set, 10);
		Trim (lab.special_slot_set, 3);
		lab.infoText.transform.parent = lab.infoDlgBg.transform.parent = lab.infoDialog.transform;

		pSlotMachineReferences slot = GameObject.Find ("UISlotReferences").GetComponent<pSlotMachineReferences> ();
		for (int i = 3; i < slot.reels.Length; i++)
			UnityEngine.Object.Destroy (slot.reels [i]);
		Array.Resize (ref slot.reels, 3);
		slot.winTitle.SetActive (false);
		SlotMachineWInAnimation win = slot.winTitle.GetComponent<SlotMachineWInAnimation> ();
		HandOn (win.winSprite.GetComponent<TweenScale> (), win, "PlayWinRotation");
		HandOn (win.winSprite.GetComponent<TweenPosition> (), win, "ShowBoxes");
		HandOn (win.winBoxLeft.GetComponent<TweenAlpha> (), win, "ShowWinLabel");

		pQuestDialogReferences quest = GameObject.Find ("quest_dialogs_references").GetComponent<pQuestDialogReferences> ();
		quest.goldBarsDialog.tag = quest.bucksDialog.tag = "bucksDialog";
		for (int row = 0; row < quest.stars.Length; row++)
			for (int n = 0; n <= row; n++)
				new GameObject ("star").AddComponent<UISprite> ().transform.parent = quest.stars [row].transform;
		foreach (string card in new string[] { "Cannon", "Shield", "Dozer", "tornado", "Pigme", "AngryMonkey", "Fence", "Spirt" }) {
			Transform cells = ((GameObject)Resources.Load (card)).transform;	// loaded prefabs are kept over a scene load
			for (int cellId = cells.childCount + 1; cellId <= 12; cellId++) {
				GameObject cell = new GameObject ("cell_" + cellId);
				cell.transform.parent = cells;
				pQuestCellReferences refs = cell.AddComponent<pQuestCellReferences> ();
				refs.quantity.name = cell.name;
				refs.icon.transform.parent = refs.quantity.transform.parent = refs.cover.transform;	// the cover hides what it asks
				cell.AddComponent<eQuestCellClick> ().cellId = cellId;
			}
		}

		pUIReferences screens = GameObject.Find ("UIReferences").GetComponent<pUIReferences> ();
		GameObject.Find ("UIMainHudReferences").transform.parent = screens.uiMainHud.transform;
		pUIHudDialogReferences menu = hud.GetComponent<pUIHudDialogReferences> ();
		menu.MenuRefs.transform.parent = menu.starterPackTimer.transform.parent = menu.menuDlgGroup.transform;
		menu.menuDlgGroup.SetActive (false);
		slot.transform.parent = screens.uiSlotMachine.transform;
		GameObject.Find ("UIPrizeCabinetReferences").transform.parent = screens.uiPrizeCabinet.transform;
		quest.transform.parent = GameObject.Find ("quest_references").transform.parent = screens.uiQuest.transform;

		foreach (Component dialogs in new Component[] { hud, slot, quest, lab, screens.uiGrandWheel.transform.Find ("UIGrandWheelReferences").GetComponent<pUIGrandWheelReferences> (),
			GameObject.Find ("UIPrizeCabinetReferences").GetComponent<pUIPrizeCabinetReferences> () })
			foreach (FieldInfo field in dialogs.GetType ().GetFields ())
				if (field.FieldType == typeof(GameObject) && (field.Name.EndsWith ("Dialog") || field.Name.EndsWith ("Dlg")) || field.Name.EndsWith ("Regular")) {
					GameObject[] parts = field.GetValue (dialogs) as GameObject[] ?? new GameObject[] { (GameObject)field.GetValue (dialogs) };	// the lab's are lists
					GameObject title = new GameObject ("dialog");
					title.transform.parent = parts [0].transform;
					title.AddComponent<UILabel> ().text = field.Name;
					foreach (GameObject part in parts)
						part.SetActive (false);
				}
		hud.needCoinsDialog.AddComponent<cNeedMoreCoinsDailog> ();	// on the closed dialog, as the scene holds it
	}

	// a prefab of the table's items: a body with a box (GetComponent adds what the blank prefab lacks)
	static void Body (string prefab)
	{
		GameObject item = (GameObject)Resources.Load (prefab);
		item.GetComponent<Rigidbody> ();
		item.GetComponent<BoxCollider> ();
	}

	static void Trim (List<GameObject> slots, int count)
	{
		for (int i = count; i < slots.Count; i++)
			UnityEngine.Object.Destroy (slots [i]);
		slots.RemoveRange (count, slots.Count - count);
	}

	static void HandOn (UITweener tween, Component receiver, string method)
	{
		tween.eventReceiver = receiver.gameObject;
		tween.callWhenFinished = method;
	}

	// Sends OnClick to the handler NAME on the scene object that has it, or on a new one set with the given fields.
	static void Tap (string[] words)
	{
		Type type = typeof(AppstateHelper).Assembly.GetType (words [0 + 1]) ?? typeof(UICamera).Assembly.GetType (words [1]);
		if (type == null) {
			Console.WriteLine ("no such handler: " + words [1]);
			return;
		}
		// x=.. y=.. place the pointer (Input.mousePosition, screen pixels) for the tap
		List<string[]> pairs = new List<string[]> ();
		for (int i = 2; i < words.Length; i++) {
			string[] pair = words [i].Split ('=');
			if (pair [0] == "x")
				Input.mousePosition.x = float.Parse (pair [1]);
			else if (pair [0] == "y")
				Input.mousePosition.y = float.Parse (pair [1]);
			else
				pairs.Add (pair);
		}
		Component handler = (Component)UnityEngine.Object.FindObjectOfType (type);
		if (handler == null || pairs.Count > 0)
			handler = new GameObject (words [1]).AddComponent (type);
		foreach (string[] pair in pairs) {
			// name= and parent= place the button as the scene holds it (a quest island, a dialog's OK button)
			if (pair [0] == "name" || pair [0] == "parent") {
				if (pair [0] == "name")
					handler.name = pair [1];
				else
					handler.transform.parent = GameObject.Find (pair [1]).transform;
				continue;
			}
			FieldInfo field = type.GetField (pair [0], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			// a GameObject field names the scene object (e.g. a UIButtonMessage's target)
			field.SetValue (handler, field.FieldType == typeof(GameObject) ? GameObject.Find (pair [1])
				: field.FieldType.IsEnum ? Enum.Parse (field.FieldType, pair [1]) : Convert.ChangeType (pair [1], field.FieldType));
		}
		Engine.Frame ();
		handler.gameObject.SendMessage ("OnClick");
	}
}
