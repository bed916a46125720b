/*
 * On click, calls cShop.BuyEBundle, the same purchase eBuyEventBundle makes.
 */
using UnityEngine;

public class eBuyEBundle : MonoBehaviour {
	
	public void OnClick() {
			cShop.BuyEBundle();
	}
}
