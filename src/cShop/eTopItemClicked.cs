using UnityEngine;


/// <summary>
/// Snaps the shop camera to snapToTab on click, unless the free shop is open.
/// </summary>
public class eTopItemClicked : MonoBehaviour {
	public ShopCameraSnapTabs snapToTab;
	void OnClick () {
		if (cShop.isFreeShopOpen == false) {
			cShop.SetCameraSnap(snapToTab);
			cShop.SnapCameraToTab();
		}
	}
}
