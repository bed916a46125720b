using UnityEngine;

/// <summary>
/// On click, closes the purchase dialog through cHudDialogs.ClosePurchaseDialog.
/// </summary>
public class eShopDlgClosed : MonoBehaviour
{

    public void OnClick()
    {
        cHudDialogs.ClosePurchaseDialog();
    }
}
