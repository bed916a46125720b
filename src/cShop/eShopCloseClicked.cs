using UnityEngine;

/// <summary>
/// Close button: if the free shop was opened by redirect, goes to the main menu; if it is open
/// otherwise, only hides it; if it is closed, goes to the main menu.
/// </summary>
public class eShopCloseClicked : MonoBehaviour {
  public void OnClick()
    {
		if (cShop.isFreeShopOpen) {
			if (cShop.isFreeShopRedirect) {
				//quit FreeShop
				cUI.SetUI(cUI.UI.mainMenu);
			} else {
				//close FreeShop dialog
				cShop.HideFreeShopUI();
			}
		}else{
       		 cUI.SetUI(cUI.UI.mainMenu);
		}
    }
}
