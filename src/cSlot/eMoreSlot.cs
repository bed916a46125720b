/*
 * When no spin is running, hides the party bucks dialog and opens the shop snapped to snapPoint.
 * The slot machine is set as redirect and sender, and a click during a spin is ignored.
 */
using UnityEngine;

public class eMoreSlot : MonoBehaviour {
    public ShopCameraSnapTabs snapPoint;
	void OnClick () {
        if (cSlot.isSpinning == false) {
			cSlot.HideMorePartyBucksDialog();
            cShop.SetCameraSnap(snapPoint);
            cUI.redirectOnCloseUI = cUI.UI.slotMachine;
            cUI.sender = cUI.UI.slotMachine;
            cUI.SetUI(cUI.UI.shop);
        }
	}
}
