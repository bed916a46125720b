/*
 * Maps amount to a cShop bucks purchase; values other than 200, 75, 30 or 10 do nothing.
 */
using UnityEngine;

public class eBuyBucks : MonoBehaviour {
	
	public int amount = 0;
	
	public void OnClick() {
		if (amount == 200) {
			cShop.Buy200Bucks();
		} else if (amount == 75) {
			cShop.Buy75Bucks();
		} else if (amount == 30) {
			cShop.Buy30Bucks();
		} else if (amount == 10) {
			cShop.Buy10Bucks();
		}
	}
}
