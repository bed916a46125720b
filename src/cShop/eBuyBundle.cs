/*
 * On click, starts the cShop bundle purchase through BuyIBundle.
 */
using UnityEngine;

public class eBuyBundle : MonoBehaviour {
	
	public void OnClick() {
			cShop.BuyIBundle();
	}
}
