/*
 * Handles the buttons of the quest card's shortfall dialogs. The CoinScore button closes the coin
 * dialog and blocker, logs the attempt, buys a bronze key through cShop and refreshes the card
 * labels. The other buttons set the quest as the return screen and open the prize cabinet, the
 * coin lab at a chosen tab, or the slot machine.
 */
using UnityEngine;

public class eDialogPrizeClick : MonoBehaviour {
	public PrizeType type;
	private UpgradeType snapTab;
	private int idToSnap;

	public enum PrizeType {
		prize, 
		chip,
		Diamond,
		CoinScore
	};
	
	/// <summary>
	/// Filled by eQuestCellClick before the upgrades dialog opens; id is already zero-based.
	/// </summary>
	public void SetUpgradesSnapInfo(UpgradeType tab_, int id) {
		snapTab = tab_;
		idToSnap = id;
	
	}

	public void OnClick() {
		if (type == PrizeType.CoinScore) {//score		
			pQuestDialogReferences dlgRefs = GameObject.Find("quest_dialogs_references").GetComponent<pQuestDialogReferences>();
			NGUITools.SetActive(dlgRefs.CoinDialog, false);
			NGUITools.SetActive(dlgRefs.blocker, false);
			
			cAnalyticsInterface.QuestCellPurchaseTry(cQuestCard.cellRevealedId);
			
			cUI.sender = cUI.UI.questCard;
			cAnalyticsInterface.BankOpen();
			int prize = gEconomy.questCardsList[gSimulation.currentTier].cellsList[cQuestCard.cellRevealedId -1].key;
			cShop.BuyBronzeKey();
			cQuestCard.RefreshLabels();
			// One second later, restores the jigsaw camera mask that eQuestCellClick cleared when
			// the cell was clicked.
			Invoke("ResetEventMask", 1f);
		}else{
			cUI.redirectOnCloseUI = cUI.UI.quest;
			gSimulation.isRedirectedToQuest = true;
			cUI.sender = cUI.UI.questCard;
			if (type == PrizeType.prize){
				cUI.SetUI(cUI.UI.prizeCabinet);
			}else if (type == PrizeType.chip) {
				cCoinLab.SetTabToOpen(snapTab, idToSnap);
				cUI.SetUI(cUI.UI.coinLab);
			} else if (type == PrizeType.Diamond){
				cUI.SetUI(cUI.UI.slotMachine);
			}
		}
	}

	private void ResetEventMask() {
		cQuest.refs.jigsawCam.eventReceiverMask = 1 << LayerMask.NameToLayer("UIQuest");
	}
}
