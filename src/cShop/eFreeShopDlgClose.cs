using UnityEngine;

/// <summary>
/// On click, hides the assigned free shop dialog and its touch blocker.
/// </summary>
public class eFreeShopDlgClose : MonoBehaviour {
	public GameObject freeShopDlg;
	public GameObject FreeShopBlocker;
	void OnClick() {
		NGUITools.SetActive(freeShopDlg, false);
		NGUITools.SetActive(FreeShopBlocker, false);
	}
}
