/*
 * Hides the party bucks dialog, then opens the shop at the bucks tab, with the slot machine set as
 * redirect and sender.
 */
using UnityEngine;

public class eMorePartyBucksDialogOKClick : MonoBehaviour {
	
	void OnClick(){
		cSlot.HideMorePartyBucksDialog();
		cShop.SetCameraSnap(ShopCameraSnapTabs.snapBucks);
		cUI.redirectOnCloseUI = cUI.UI.slotMachine;
		cUI.sender = cUI.UI.slotMachine;
		cUI.SetUI(cUI.UI.shop);
	}
    
}
