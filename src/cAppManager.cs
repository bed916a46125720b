/*
 * Runs the app's startup sequence, then persists state on pause and quit. GameLaunched loads
 * economy data, migrates old preferences once, initialises the subsystems, encrypts prefs if
 * needed and finally loads the scene for the current table. GamePaused writes prefs to disk and
 * saves stats to the server. GameQuit only copies table items into the prefs data.
 */
using UnityEngine;

public static class cAppManager
{
	public static bool dataLoaded = false;
	public static bool awakeCalled = true;

	public static void GameLaunched (TextAsset economyData)
	{
		cSettingsLoader.LoadEconomy (economyData);
		
		cAnalyticsInterface.TrackPlatform();

		// The migration runs only until it has been recorded as converted. Deletion of the old
		// prefs is checked separately, so a run that converted but did not delete still finishes
		// the deletion on a later launch.
		if (!cMasterPrefs.Instance.HaveOldPrefsConvertedToMaster()) {
			cPlayerPrefs.LoadOldPrefsFromDisk ();
			cMasterPrefs.Instance.ConvertOldPrefsToToMaster ();
		}

		if (!cMasterPrefs.Instance.HaveOldPrefsDeleted()) {
			cMasterPrefs.Instance.DeleteOldPrefs ();
		}

		// Set after the prefs migration, before any subsystem is initialised.
		dataLoaded = true;

		gSimulation.regenTimerLastUpdateStamp = Time.time;
		gSimulation.limiterCount = 5;
		gSimulation.limiterMode = 1;

		cLoadingView.Init ();
		
		cAudio.Initialize ();
		cShop.Initialize ();
		cOptions.Initialize ();

		cNotifications.ProcessNotifications ();
		cLabNotification.Initialize ();
		
		cPool.Initialize ();
		cLeaderboards.Initialize ();
		cFBStateManager.Initialize ();
		Singleton<cServerReciptController>.Instance.Initialize ();
		
		if (!EncPlayerPrefs.HavePrefsEncrypted) {
			cMasterPrefs.Instance.EncryptAndSavePrefs ();
		}

		cUnityAnalytics.Instance.InitializeSdk ();
		cAudio.UpdateMusic ();
		// Loading the scene comes last, after every subsystem above is initialised.
		LoadGameScene ();
		
	}

	public static void GamePaused()
	{
		cMasterPrefs.Instance.CopyTableItemsToPrefsData ();
		EncPlayerPrefs.WriteToDisk ();
		cFBStateManager.SaveStatOnServer ();
	}

	public static void GameQuit()
	{
		cMasterPrefs.Instance.CopyTableItemsToPrefsData ();
	}

	private static void LoadGameScene()
	{
		// The scene is picked from the current table type. When the table is neither ocean nor
		// jungle, no scene is loaded.
		if (cTable.IsOceanTable ()) {
			Application.LoadLevel (Scenes.SceneMain.ToString ());
		} else if (cTable.IsJungleTable ()) {
			Application.LoadLevel (Scenes.SceneJungle.ToString ());
		}
	}
}
