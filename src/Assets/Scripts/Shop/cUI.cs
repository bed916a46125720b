using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Switches the game's screens: the table with its HUD (mainMenu), the shop, the slot machine, the grand wheel,
/// the coin lab, the quest map and its cards and the prize cabinet. One screen is up at a time (activeId).
/// </summary>
public static class cUI
{
	public enum UI {
		none,
		mainMenu,
		shop,
		slotMachine,
		grandWheel,
		coinLab,
		quest,
		questCard,
		prizeCabinet,
		// not screens: who sent the player to the shop (for the analytics)
		potion,
		outOfCoins
	}

	public static UI activeId = UI.none;

	/// <summary>
	/// The screen to come back to when the screen opened next is closed (closing always asks for mainMenu).
	/// </summary>
	public static UI redirectOnCloseUI = UI.none;

	// the coin lab clears it once its screen is up
	public static bool openingUI = false;

	private static UI senderId = UI.none;
	private static bool senderGiven = false;

	/// <summary>
	/// The screen the player came from. SetUI records the screen that was up, unless the caller named another sender first.
	/// </summary>
	public static UI sender {
		get { return senderId; }
		set {
			senderId = value;
			senderGiven = true;
		}
	}

	private static pUIReferences uiRefs = null;

	public static pUIReferences refs {
		get {
			if(uiRefs == null) {
				uiRefs = GameObject.Find("UIReferences").GetComponent<pUIReferences>();
				// every screen group is down until SetUI brings it up
				DeactivateList(new GameObject[] { uiRefs.uiMainHud, uiRefs.uiShop, uiRefs.uiSlotMachine, uiRefs.uiGrandWheel,
					uiRefs.uiCoinLab, uiRefs.uiQuest, uiRefs.uiPrizeCabinet });
			}
			return uiRefs;
		}
	}

	public static void SetUI(UI id) {
		if(id == UI.mainMenu && redirectOnCloseUI != UI.none) {
			// the closing screen was opened on the way from somewhere (the slot machine, a quest card ...): go back there
			id = redirectOnCloseUI;
			redirectOnCloseUI = UI.none;
		}

		if(id == UI.mainMenu && !IsTableSceneLoaded()) {
			// the table was changed (from the quest map): its scene opens the main menu once loaded
			ForceLoadMainScene();
			return;
		}

		UI previous = activeId;
		if(!senderGiven) {
			senderId = previous;
		}
		senderGiven = false;

		if(previous != id) {
			if(previous == UI.mainMenu)
				cMasterPrefs.Instance.CopyTableItemsToPrefsData();	// the table is left: what lies on it is saved, to come back after a table switch
			CloseScreen(previous);
		}
		activeId = id;
		OpenScreen(id);
	}

	/// <summary>
	/// Loads the scene of the current table again (after the player's state was taken from the server, or the table changed).
	/// The scene brings the main menu up (SetUI(UI.mainMenu)) when loaded.
	/// </summary>
	public static void ForceLoadMainScene() {
		CloseScreen(activeId);
		activeId = UI.none;
		redirectOnCloseUI = UI.none;

		// the scene's objects go with the old scene
		uiRefs = null;
		cHudDialogs.Reset();

		Application.LoadLevel(TableSceneName());
	}

	public static void DeactivateList(IEnumerable<GameObject> list) {
		if(list == null) {
			return;
		}
		foreach(GameObject go in list) {
			if(go != null) {
				NGUITools.SetActive(go, false);
			}
		}
	}

	private static string TableSceneName() {
		if(cTable.IsJungleTable()) {
			return Scenes.SceneJungle.ToString();
		}
		return Scenes.SceneMain.ToString();
	}

	private static bool IsTableSceneLoaded() {
		return Application.loadedLevelName == TableSceneName();
	}

	// the screen's group in the scene (a quest card comes up over the quest map)
	private static GameObject Group(UI id) {
		switch(id) {
		case UI.mainMenu: return refs.uiMainHud;
		case UI.shop: return refs.uiShop;
		case UI.slotMachine: return refs.uiSlotMachine;
		case UI.grandWheel: return refs.uiGrandWheel;
		case UI.coinLab: return refs.uiCoinLab;
		case UI.quest:
		case UI.questCard: return refs.uiQuest;
		case UI.prizeCabinet: return refs.uiPrizeCabinet;
		}
		return null;
	}

	private static void OpenScreen(UI id) {
		NGUITools.SetActive(Group(id), true);
		switch(id) {
		case UI.mainMenu:
			cHud.OnOpen();
			break;
		case UI.shop:
			cShop.OnOpen(refs.uiShop);
			break;
		case UI.slotMachine:
			cSlot.OnOpen();
			break;
		case UI.grandWheel:
			cWheel.OnOpen(refs.uiGrandWheel);
			break;
		case UI.coinLab:
			cCoinLab.OnOpen(refs.uiCoinLab);
			break;
		case UI.questCard:
			// the card of the current quest island, over the quest map
			gSimulation.isRedirectedToQuest = true;
			cQuest.OnOpen();
			break;
		case UI.quest:
			cQuest.OnOpen();
			break;
		case UI.prizeCabinet:
			cPrizeCabinet.OnOpen(refs.uiPrizeCabinet);
			break;
		}
	}

	private static void CloseScreen(UI id) {
		switch(id) {
		case UI.shop:
			cShop.OnClose();
			break;
		case UI.slotMachine:
			cSlot.OnClose();
			break;
		case UI.grandWheel:
			cWheel.OnClose();
			break;
		case UI.coinLab:
			cCoinLab.OnClose();
			break;
		case UI.quest:
		case UI.questCard:
			cQuest.OnClose();
			break;
		}
		NGUITools.SetActive(Group(id), false);
	}
}
