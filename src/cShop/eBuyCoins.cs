/*
 * On click, calls the cShop coin purchase matching amount: 50, 300, 650, 1500 or 4000. Any other
 * value does nothing.
 */
using UnityEngine;

public class eBuyCoins : MonoBehaviour {
	public int amount = 0;
	void OnClick () {
		if (amount == 1500) {
			cShop.Buy1500Coins();
		} else if (amount == 650) {
			cShop.Buy650Coins();
		} else if (amount == 300) {
			cShop.Buy300Coins();
		} else if (amount == 50) {
			cShop.Buy50Coins();
		} else if (amount == 4000) {
			cShop.Buy4000Coins();
		}
	}
}
