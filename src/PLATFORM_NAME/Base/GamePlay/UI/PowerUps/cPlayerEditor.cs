using System.Collections.Generic;
using UnityEngine;

//------------------------------------------------------------------------------

/// <summary>
/// The developers' player editor (its buttons change the player's values): shows the changed values
/// in the editor's read-out and on the screen that is up.
/// </summary>
public static class cPlayerEditor
{
	//--------------------------------------------------------------------------

	public static void Refresh()
	{
		// the read-out beside the editor's buttons
		SetText("editorXP", cMasterPrefs.Instance.XP.ToString());
		SetText("editorSpins", cMasterPrefs.Instance.SpinTokens.ToString());
		SetText("editorPrizes", PrizeCounts(cMasterPrefs.Instance.TableId));

		if (cUI.activeId == cUI.UI.mainMenu && cHud.levelText != null)
		{
			cHud.SetCoinText(cMasterPrefs.Instance.Coins.ToString());
			cHud.levelText.text = cMasterPrefs.Instance.Level.ToString();
			cHud.UpdateXP();
			cHud.UpdateCoinScore();
			cHud.UpdatePotionCount();
			if (gSimulation.isMenuOpened)
			{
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

	//--------------------------------------------------------------------------

	static void SetText(string labelName, string text)
	{
		GameObject.Find(labelName).GetComponent<UILabel>().text = text;
	}

	// the current table's prizes: "prizeId: yellow/blue/red" each
	static string PrizeCounts(int tableId)
	{
		Dictionary<int, mPrizeSet> prizes = cMasterPrefs.Instance.GetTablePrizes(tableId);
		if (prizes == null)
		{
			return string.Empty;
		}

		List<string> counts = new List<string>();
		foreach (KeyValuePair<int, mPrizeSet> prize in prizes)
		{
			counts.Add(prize.Key + ": " + prize.Value.yellowCount + "/" + prize.Value.blueCount + "/" + prize.Value.redCount);
		}
		return string.Join("  ", counts.ToArray());
	}
}
