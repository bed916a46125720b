using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Puts coins and prizes on the table, and keeps the list of what lies on it (gSimulation.tableItems_*),
/// that cMasterPrefs saves.
/// </summary>
public static class cSpawner
{
	const string kCoinPrefab = "Coin";
	const string kPrizePrefab = "Prize";

	public static bool zombieWarningShown = false;

	/// <summary>
	/// The player tapped the table: one of the player's coins drops there, using one of the tap limiter's stars.
	/// </summary>
	public static void DropTapCoin(Vector3 position)
	{
		// With no coins nothing happens, and the limiter is not touched either.
		if(cMasterPrefs.Instance.Coins <= 0) {
			return;
		}
		// The coin is paid before it is spawned.
		cHud.SetCoinText(cData.AddCoins(-1).ToString());
		gSimulation.limiterCount--;
		cHud.UpdateLimiterIcons(gSimulation.limiterCount);
		cTutorialData.MarkTutorialStepComplete(TutorialSteps.tStepTapHere);

		GameObject prefab = Resources.Load(kCoinPrefab) as GameObject;
		GameObject coin = Object.Instantiate(prefab, position, Quaternion.identity) as GameObject;
		RegisterSpawn(prefab, coin);
	}

	/// <summary>
	/// The prize bar is full: the upcoming prize drops on the table and the next one is picked.
	/// </summary>
	public static void SpawnPrize()
	{
		int tableId = cMasterPrefs.Instance.TableId;
		mNextPrize nextPrize = cNextBarPrize.GetNextPrize();
		// The name "Prize_<table>_<prize>_<color>" is what eCollectZone parses back from the
		// instance name, so both have to change together.
		GameObject prefab = Resources.Load(kPrizePrefab + "_" + tableId + "_" + nextPrize.prizeId + "_" + nextPrize.prizeColor) as GameObject;

		// x is the middle of the drop range; the prize lands at dropY, dropMinZ.
		Vector3 position = new Vector3((gSimulation.dropMinX + gSimulation.dropMaxX) / 2f, gSimulation.dropY, gSimulation.dropMinZ);
		GameObject prize = Object.Instantiate(prefab, position, Quaternion.identity) as GameObject;
		RegisterSpawn(prefab, prize);

		// The next prize is picked only after this one spawns, so GetNextPrize above returns the
		// prize the bar was showing.
		cNextBarPrize.DecideNextRandomPrize();
	}

	/// <summary>
	/// The table's scene was loaded: what was saved as lying on it is made again from its prefab where it lay.
	/// </summary>
	public static void SpawnSavedTableItems()
	{
		(cTable.IsJungleTable() ? gSimulation.tableItems_Jungle : gSimulation.tableItems_Ocean).Clear();
		// The current table's list is emptied first and refilled through RegisterSpawn, so loading
		// twice does not duplicate entries. A saved prefabName missing from Resources makes Load
		// return null.
		foreach(mTableItemState item in cTable.IsJungleTable() ? cMasterPrefs.Instance.JungleTableItems : cMasterPrefs.Instance.OceanTableItems) {
			GameObject prefab = Resources.Load(item.prefabName) as GameObject;
			RegisterSpawn(prefab, Object.Instantiate(prefab, new Vector3(item.posX, item.posY, item.posZ), Quaternion.Euler(item.rotX, item.rotY, item.rotZ)) as GameObject);
		}
	}

	/// <summary>
	/// Adds an object made from the prefab to the items of the current table.
	/// </summary>
	public static void RegisterSpawn(GameObject prefab, GameObject spawned)
	{
		mTableInstance item = new mTableInstance();
		item.prefab = prefab;
		item.instance = spawned;

		// The table is taken at registration time, so objects spawned during a table switch go to
		// the new table.
		if(cTable.IsJungleTable()) {
			gSimulation.tableItems_Jungle.Add(item);
		} else {
			gSimulation.tableItems_Ocean.Add(item);
		}
	}
}
