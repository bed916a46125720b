using UnityEngine;

// the permanent UI that lives through the scene loads: the loading screen and the lab notification.
// It is the start that Unity calls: it launches the game, sets each loaded game scene going and ticks it.
public class AppstateHelper : MonoBehaviour
{
	public GameObject LoadingUI;
	public GameObject uiLabNotification;

	bool sceneReady = false;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		gameObject.AddComponent<cMasterPrefs>();
		gameObject.AddComponent<cFBStateManager>();
		cAppManager.GameLaunched(Resources.Load("economy") as TextAsset);
	}

	void OnLevelWasLoaded(int level)
	{
		cTable.Initialize(GameObject.Find("dozer"));
		cTableCannon.Initialize();
		cHud.Initialize();
		cMainMenu.Initialize(cHud.dlgRefs);
		cFireworks.Initialize();
		cSpawner.SpawnSavedTableItems();
		cUI.SetUI(cUI.UI.mainMenu);
		cRegen.OfflineRegen();
		if (cTutorialData.ShouldShowTutorial(TutorialSteps.tStepTapHere))
			cHud.EnableTapHere();
		sceneReady = true;
	}

	void Update()
	{
		if (!sceneReady)
			return;
		cTable.Tick();
		cTableCannon.Update();
		cTableFence.Tick();
		cHud.Tick();
		cRegen.Tick();
		cFireworks.TickFireWorks();
		cCoinLab.Tick();
		cLeaderboards.Tick();
		cWheel.SpinWheel();
	}

	void OnApplicationPause(bool paused)
	{
		if (paused) {
			cRegen.SaveLeaveTime();
			cAppManager.GamePaused();
		} else if (sceneReady) {
			cRegen.OfflineRegen();
		}
	}

	void OnApplicationQuit()
	{
		cRegen.SaveLeaveTime();
		cAppManager.GameQuit();
	}
}
