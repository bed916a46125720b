using UnityEngine;

/// <summary>
/// The collect zone at the table's front edge (cTable.refs.collectZone): what the dozer pushes off into it is won.
/// A coin comes back to the player with one xp, one point of coin score, one coin for the prize bar and one point
/// of karma; a prize ("Prize_table_id_color") goes to the table's prizes, and fireworks go off when it completes the prize's set of colours.
/// </summary>
public class eCollectZone : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		GameObject item = other.gameObject;
		// Unity adds "(Clone)" to instances. Stripping it gives back the prefab name, so anything
		// not shaped like "Prize_t_p_c" counts as a coin.
		string[] prize = item.name.Replace("(Clone)", "").Split('_');
		if(prize.Length == 4 && prize[0] == "Prize") {
			// int.Parse throws if any of the three parts is not a number.
			CollectPrize(int.Parse(prize[1]), int.Parse(prize[2]), int.Parse(prize[3]));
		} else {
			CollectCoin();
		}

		// Removing the item from both lists keeps the saved table state from bringing back an item
		// that was already collected.
		gSimulation.tableItems_Ocean.RemoveAll(i => i.instance == item);
		gSimulation.tableItems_Jungle.RemoveAll(i => i.instance == item);
		Destroy(item);
	}

	static void CollectCoin()
	{
		cHud.SetCoinText(cData.AddCoins(1).ToString());
		cHud.GlowCoinCounter();
		cMasterPrefs.Instance.CoinScore++;
		cHud.UpdateCoinScore();
		cLeaderboards.ValidateCoinsAchievement();
		cLeaderboards.ValidateCoinThroneAchievement();

		cMasterPrefs.Instance.XP++;
		mLevel next;
		// A loop, so one xp can pass several level thresholds. It stops at the first level missing
		// from gEconomy.levels.
		while(gEconomy.levels.TryGetValue(cMasterPrefs.Instance.Level + 1, out next) && cMasterPrefs.Instance.XP >= next.exp) {
			cMasterPrefs.Instance.Level++;
			cHud.LevelUp(cMasterPrefs.Instance.Level.ToString());
		}
		cHud.UpdateXP();

		cData.AddPrizeDropperCoins();
		cHud.UpdatePrizeDropperBar();

		cData.AddKarma(1);
		cHud.UpdateKarmaFill();
	}

	static void CollectPrize(int tableId, int prizeId, int color)
	{
		// Read before AddPrize, so fireworks go off only for the prize that completes the set.
		bool wasComplete = IsSetComplete(tableId, prizeId);
		cPrizeData.AddPrize(tableId, prizeId, color);
		// Only table 0 counts toward the prize total and its achievements.
		if(tableId == 0) {
			cMasterPrefs.Instance.TotalPrizesOceanTable++;
			cLeaderboards.ValidatePrizeAchievement();
			cLeaderboards.ValidatePrizeNobleAchievement();
		}
		if(!wasComplete && IsSetComplete(tableId, prizeId)) {
			cFireworks.StartFireworks();
		}
	}

	static bool IsSetComplete(int tableId, int prizeId)
	{
		mPrizeSet set = cPrizeData.GetPrizeForTable(tableId, prizeId);
		return set != null && set.yellowCount > 0 && set.blueCount > 0 && set.redCount > 0;
	}
}
