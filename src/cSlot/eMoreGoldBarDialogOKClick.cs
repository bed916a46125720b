/*
 * Hides the gold bar dialog, then opens the shop at the gold bar tab, with the slot machine set as
 * redirect and sender.
 */
using UnityEngine;

public class eMoreGoldBarDialogOKClick : MonoBehaviour{
	
	void OnClick(){
		cSlot.HideMoreGoldBarDialog();
		cShop.SetCameraSnap(ShopCameraSnapTabs.snapGoldBar);
		cUI.redirectOnCloseUI = cUI.UI.slotMachine;
		cUI.sender = cUI.UI.slotMachine;
		cUI.SetUI(cUI.UI.shop);
	}
}
