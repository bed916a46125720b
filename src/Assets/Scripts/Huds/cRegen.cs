using System;
using UnityEngine;

/// <summary>
/// The coins that come back by themselves: while playing, one each gSimulation.regenTimer seconds as long as the
/// player has fewer than the regen max (the HUD counts the seconds down); while away, one each offline regen rate
/// seconds, also up to the regen max (cData, from the coin lab's specials). Each second also gives the tap limiter
/// back its stars (gSimulation.limiterMode of them) that the taps used.
/// </summary>
public static class cRegen
{
	const int REGEN_TIME = 30;
	const int LIMITER_MAX = 5;
	const string kLeaveTimeKey = "MPK_REGEN_LEAVE_TIME";

	public static void Tick()
	{
		if(Time.time - gSimulation.regenTimerLastUpdateStamp < 1f) {
			return;
		}
		gSimulation.regenTimerLastUpdateStamp += 1f;

		if(gSimulation.limiterCount < LIMITER_MAX) {
			gSimulation.limiterCount = Math.Min(LIMITER_MAX, gSimulation.limiterCount + gSimulation.limiterMode);
			cHud.UpdateLimiterIcons(gSimulation.limiterCount);
		}

		if(cMasterPrefs.Instance.Coins >= cData.GetRegenMax()) {
			gSimulation.regenTimer = REGEN_TIME;
		} else if(--gSimulation.regenTimer <= 0) {
			gSimulation.regenTimer = REGEN_TIME;
			cHud.SetCoinText(cData.AddCoins(1).ToString());
			cHud.PlayRegenAnimation();
		}
		cHud.SetCounterText(gSimulation.regenTimer);
	}

	/// <summary>
	/// The game goes to the background or quits: the time is kept to count the coins regenerated while away.
	/// </summary>
	public static void SaveLeaveTime()
	{
		PlayerPrefs.SetInt(kLeaveTimeKey, cUtils.ConvertFromTimeToUnix(DateTime.Now));
	}

	/// <summary>
	/// The game is back (scene loaded or resumed): the coins regenerated while away are given.
	/// </summary>
	public static void OfflineRegen()
	{
		int leaveTime = PlayerPrefs.GetInt(kLeaveTimeKey, 0);
		if(leaveTime <= 0) {
			return;
		}
		PlayerPrefs.SetInt(kLeaveTimeKey, 0);

		int away = cUtils.ConvertFromTimeToUnix(DateTime.Now) - leaveTime;
		int coins = Math.Min(away / cData.GetOfflineRegenRate(), cData.GetRegenMax() - cMasterPrefs.Instance.Coins);
		if(coins <= 0) {
			return;
		}
		cHud.SetCoinText(cData.AddCoins(coins).ToString());
		cHud.PlayRegenAnimationMax();
	}
}
