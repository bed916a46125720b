using UnityEngine;

public static class cInstantKarma {

	/// <summary>
	/// Logs the attempt for analytics before opening the dialog.
	/// </summary>
	public static void ShowInstantKarmaDialog(){

		cAnalyticsInterface.PlayAreaKarmaTry ();
		
		cHudDialogs.ShowInstantKarmaDialog ();
	}

	/// <summary>
	/// Spends one instant karma only when the power is unlocked, the count is above zero and that
	/// power is not already active. If the count is zero or the power is active, nothing happens
	/// and no dialog is shown.
	/// </summary>
	public static void GetInstantKarma (int karmaType)
	{
		if(isPowerUnlocked(karmaType) == false)
		{
			cHudDialogs.ShowKarmaPowerLockedDialog ();
			return;
		}
		
		if( cMasterPrefs.Instance.InstantKarmaCount > 0)
		{
			// do not use an instant karma if this power is already active
			if(isPowerUpActive (karmaType) == false)
			{
				cMasterPrefs.Instance.InstantKarmaCount--;
				
				// close dialog
				cHudDialogs.CloseInstantKarmaDialog ();
				
				// reset karma values and save them
				cHud.ResetKarma ();

				cData.AddKarma( gEconomy.generalSettings.maxKarma );
				
				// set the type of karma
				cTableCurrentKarmas.SetKarmaTypeForCurrentTable (karmaType);
				
				// update karma fill meter and powerup icons
				cHud.UpdateKarmaFill (useFx: true);
				cHud.OnOpen();
				
				// "Coin Cannon" is the default label, so type 4 and any type not listed report
				// under that name.
				string chipName = "Coin Cannon";
				int karmaTableType = cTableCurrentKarmas.GetKarmaTypeForCurrentTable ();
				if (karmaTableType == 1)
					chipName = "Coin Shield";
				else if(karmaTableType == 3)
					chipName = "Mega Doze";
				else if(karmaTableType == 2)
					chipName = "Coin Quake";
				else if(karmaTableType == 5)
					chipName = "Tornado";
				else if(karmaTableType == 9)
					chipName = "Pigmy Ambush";
				else if(karmaTableType == 6)
					chipName = "Jungle Fence";
				else if(karmaTableType == 8)
					chipName = "Monkey Mega Dozer";
				else if(karmaTableType == 7)
					chipName = "Monkey Drum";
				else if(karmaTableType == 10)
					chipName = "Spirit Call";
				
				cAnalyticsInterface.PlayAreaKarmaSelected( chipName );
			}
		}
	}

	/// <summary>
	/// Only types 5, 6, 8, 9 and 10 depend on a revealed quest card; every other type counts as
	/// unlocked.
	/// </summary>
	private static bool isPowerUnlocked(int karmaType) {
		
		if (karmaType == 5)
		{
			// return if the powerup is unlocked
			return cQuestData.IsCardRevealed(cQuestData.cCard_Tornado);
		}
		
		if (karmaType == 9)
		{
			// return if the powerup is unlocked
			return cQuestData.IsCardRevealed(cQuestData.cCard_Pigme);
		}
		
		if (karmaType == 8)
		{
			// return if the powerup is unlocked
			return cQuestData.IsCardRevealed(cQuestData.cCard_Monkey);
		}
		
		if (karmaType == 6)
		{
			// return if the powerup is unlocked
			return cQuestData.IsCardRevealed(cQuestData.cCard_Fence);
		}
		
		if (karmaType == 10)
		{
			// return if the powerup is unlocked
			return cQuestData.IsCardRevealed(cQuestData.cCard_Spirt);
		}
		
		return true;
	}

	/// <summary>
	/// Types with no branch here report inactive.
	/// </summary>
	public static bool isPowerUpActive (int karmaType)	// check if its active
	{
		if(karmaType == 1)
			return cTable.isShieldActive ();
		
		if(karmaType == 3)
			return cTable.isMegaDozerActive ();
		
		if(karmaType == 5)
			return cTable.isTornadoActive ();
		
		if(karmaType == 4)
			return cTable.isCannonActive ();
		
		if(karmaType == 2)
			return cTable.isQuakeOn();
		
		if(karmaType == 9)
			return cTable.isPigmyAmbushActive ();
		
		if(karmaType == 6)
			return cTable.isJungleFenceActive  ();
		
		if(karmaType == 8)
			return cTable.isMonkeyMegaDozerActive ();
		
		if(karmaType == 7)
			return cTable.isMonkeyDrumQuakeOn  ();
		
		if(karmaType == 10)
			return cTable.isSpiritCallActive  ();
		return false;
		
	}
}
