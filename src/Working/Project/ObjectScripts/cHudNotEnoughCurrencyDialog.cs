/*
 * Reuses one dialog for both gold bars and party bucks: Show sets the title, the reward type for
 * the watch-video button and the shop tab to open, then replays its scale tween. BuyMore opens the
 * shop on that tab with the main menu set as the return screen, then hides the dialog.
 */
using UnityEngine;

public class cHudNotEnoughCurrencyDialog : MonoBehaviour {

	public enum DialogType { goldBars, bucks };
	DialogType type;

	string NOT_ENOUGH_GOLDBARS = "NEED MORE GOLD BARS?";
	string NOT_ENOUGH_BUCKS = "NEED MORE PARTY BUCKS?";
	
	public UILabel titleLbl;
	public TweenScale tweenScale;
	public eWatchVideoClick watchVideoScript;

	/// <summary>
	/// Stays none until Show runs, so BuyMore before Show opens the shop with no tab snap.
	/// </summary>
	private ShopCameraSnapTabs shopTabToOpen = ShopCameraSnapTabs.none;

	public void Show(DialogType dialogType)
	{
		type=dialogType;
		watchVideoScript.placement = AdPlacement.GetMoreHUD;
		if(type==DialogType.goldBars)
		{
			shopTabToOpen = ShopCameraSnapTabs.snapGoldBar;
			titleLbl.text = NOT_ENOUGH_GOLDBARS;
			watchVideoScript.rewardType = RewardType.GoldBars;
		}
		else if(type==DialogType.bucks)
		{
			shopTabToOpen = ShopCameraSnapTabs.snapBucks;
			titleLbl.text = NOT_ENOUGH_BUCKS;
			watchVideoScript.rewardType = RewardType.Bucks;
		}
		
		gameObject.SetActive(true);
		tweenScale.Reset();
		tweenScale.Play(true);
	}
	
	public void Close()
	{
		gameObject.SetActive(false);
	}
	
	public void BuyMore()
	{
		cShop.SetCameraSnap (shopTabToOpen);
		// Closing the shop returns to the main menu.
		cUI.redirectOnCloseUI = cUI.UI.mainMenu;
		gSimulation.isMenuOpened = false;
		gSimulation.isMenuRedirected = false;
		cUI.SetUI( cUI.UI.shop );
		Close ();
	}
}
