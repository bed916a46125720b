using UnityEngine;

/// <summary>
/// Calls the cShop potion purchase for amount 15, 4 or 1; other values do nothing.
/// </summary>
public class eBuyPotions : MonoBehaviour {

	public int amount = 0;
	
	public void OnClick() {
		if (amount == 15) {
			cShop.Buy15Potions();
		} else if (amount == 4) {
			cShop.Buy4Potions();
		} else if (amount == 1) {
			cShop.Buy1Potions();
		}
	}
}
