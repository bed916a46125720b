using UnityEngine;

// The karma button: fires the power of the current table's karma type, then the bar starts over with the next type.
public class eKarmaClick : MonoBehaviour
{
	void OnClick()
	{
		if(cTableCurrentKarmas.GetKarmaFillForCurrentTable() < gEconomy.generalSettings.minKarma)
			return;

		int karmaType = cTableCurrentKarmas.GetKarmaTypeForCurrentTable();
		if(karmaType == 1)
			cTableShields.LaunchEventShields(cUpgradesData.GetUpgradeLevel(UpgradeType.Karma, karmaType));
		else if(karmaType == 2)
			cTable.DoCoinQuake();
		else if(karmaType == 3)
			cTable.DoMegaDozer();
		else if(karmaType == 4)
			cTableCannon.Launch();
		else if(karmaType == 5)
			cTable.DoTornado();
		else if(karmaType == 6)
			cTable.DoFence();
		else if(karmaType == 7)
			cTable.DoMonkeyDrum();
		else if(karmaType == 8)
			cTable.ActivateAngryMonkeyMegaDozer();
		else if(karmaType == 9)
			cTable.DoPigme();
		else if(karmaType == 10)
			cTable.DoSpirt();

		cLeaderboards.ValidatePowerUpAchievement(karmaType);
		cHud.ResetKarma();
	}
}
