using UnityEngine;

/// <summary>
/// On click, opens the free shop interface through cShop.ShowFreeShopUI.
/// </summary>
public class eOpenOfferWall : MonoBehaviour {
		
	void OnClick() {
		cShop.ShowFreeShopUI();
	}
}
