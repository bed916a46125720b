/*
 * Handles the OK button of a quest dialog by the tag of the button's parent. A bucks dialog closes
 * the quest and opens the shop, returning to the quest afterwards. A keys dialog hides the prize,
 * upgrade and blocker objects and refreshes the card labels. Any other dialog is closed through
 * cQuest.
 */
using UnityEngine;

public class eQuestDialogOkClick : MonoBehaviour
{
	public ShopCameraSnapTabs shopCameraSnap = ShopCameraSnapTabs.none;
	pQuestDialogReferences dlgRefs;

	public void Start()
	{
		dlgRefs = GameObject.Find("quest_dialogs_references").GetComponent<pQuestDialogReferences>();
	}


	/// <summary>
	/// Clciked the OK Dialog Button
	/// </summary>
	void OnClick()
	{
		// The shift 1 << layer turns the UIQuest layer index into a single mask bit, so the jigsaw
		// camera answers only that layer.
		cQuest.refs.jigsawCam.eventReceiverMask = 1 << LayerMask.NameToLayer("UIQuest");

		if (gameObject.transform.parent.gameObject.CompareTag("bucksDialog"))
		{
			cQuest.OnClose();
			cAnalyticsInterface.QuestCellPurchaseTry(cQuestCard.cellRevealedId);

			cUI.redirectOnCloseUI = cUI.UI.quest;
			gSimulation.isRedirectedToQuest = true;
			cShop.SetCameraSnap(shopCameraSnap);
			cUI.SetUI(cUI.UI.shop);

		}
		else if (gameObject.transform.parent.gameObject.CompareTag("keysDialog"))
		{
			NGUITools.SetActive(dlgRefs.prizesDialog, false);
			NGUITools.SetActive(dlgRefs.upgradesDialog, false);
			NGUITools.SetActive(dlgRefs.blocker, false);

			cAnalyticsInterface.QuestCellPurchaseTry(cQuestCard.cellRevealedId);

			cUI.sender = cUI.UI.questCard;
			cAnalyticsInterface.BankOpen();

			int currentPrice = gEconomy.questCardsList[gSimulation.currentTier].cellsList[cQuestCard.cellRevealedId - 1].key;

			cQuestCard.RefreshLabels();

		}
		else
		{
			cQuest.CloseQuestDialog(this.gameObject);
		}
	}


}
