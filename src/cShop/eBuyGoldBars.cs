using UnityEngine;

/// <summary>
/// Calls the cShop gold bar purchase that matches purchaseType. The three checks are separate ifs,
/// and any other enum value buys nothing.
/// </summary>
public class eBuyGoldBars : MonoBehaviour {
	
	public IAPGoldbars purchaseType;

	public void OnClick() {
		if (purchaseType == IAPGoldbars.IAPGoldbars_v200){
			cShop.Buy200GoldeBars();
		}
		if (purchaseType == IAPGoldbars.IAPGoldbars_v500){
			cShop.Buy500GoldeBars();
		}
		if (purchaseType == IAPGoldbars.IAPGoldbars_v1200){
			cShop.Buy1200GoldeBars();
		}
	}
}
