/*
 * Unless a spin is running, closes the slot machine and opens the shop at the gold bar tab, with
 * the slot machine as redirect.
 */
using UnityEngine;

public class eMoreGoldBarsOk : MonoBehaviour {
	
	void OnClick(){
		if (!cSlot.isSpinning){
			cSlot.OnClose();
			cShop.SetCameraSnap(ShopCameraSnapTabs.snapGoldBar);
			cUI.redirectOnCloseUI = cUI.UI.slotMachine;
			cUI.sender = cUI.UI.slotMachine;
			cUI.SetUI(cUI.UI.shop);
		}
	}
}
