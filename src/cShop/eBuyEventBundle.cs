/*
 * Logs the click, then calls cShop.BuyEBundle, just as eBuyEBundle does.
 */
using UnityEngine;

public class eBuyEventBundle : MonoBehaviour {

    public void OnClick()
    {
        DebugUtility.Debug.Log("Click");
        cShop.BuyEBundle();
    }
}
