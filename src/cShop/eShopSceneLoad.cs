using UnityEngine;

/// <summary>
/// From Awake, hands its own GameObject to cShop.OnOpen, like eShopSceneHelper.
/// </summary>
public class eShopSceneLoad : MonoBehaviour {
	
	void Awake () {
		cShop.OnOpen(gameObject);
	}
}
