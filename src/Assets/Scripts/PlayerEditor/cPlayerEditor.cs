using UnityEngine;

//------------------------------------------------------------------------------

/// <summary>
/// The developers' player editor (its buttons change the player's values): shows the changed values
/// on the screen that is up.
/// </summary>
public static class cPlayerEditor
{
	//--------------------------------------------------------------------------

	public static void Refresh()
	{
		// Only the screen that is up is redrawn. The main menu also needs its HUD level label to
		// exist before anything is written to it.
		if (cUI.activeId == cUI.UI.mainMenu && cHud.levelText != null)
		{
			cHud.SetCoinText(cMasterPrefs.Instance.Coins.ToString());
			cHud.levelText.text = cMasterPrefs.Instance.Level.ToString();
			cHud.UpdateXP();
			cHud.UpdateCoinScore();
			cHud.UpdatePotionCount();
			if (gSimulation.isMenuOpened)
			{
				// An open menu dialog is shown again along with the HUD.
				cMainMenu.ShowMenuDialog();
			}
		}
		else if (cUI.activeId == cUI.UI.shop)
		{
			cShop.RefreshLabels();
		}
		else if (cUI.activeId == cUI.UI.slotMachine)
		{
			cSlot.RefreshLabels();
		}
		else if (cUI.activeId == cUI.UI.grandWheel)
		{
			cWheel.RefreshLabels();
		}
		else if (cUI.activeId == cUI.UI.prizeCabinet)
		{
			cPrizeCabinet.RefreshCountLables();
		}
	}
}
