/*
 * Holds the main menu dialog's scene references for other code to fill: labels, sprites, a filled
 * sprite, a slider and GameObjects, all public fields. The component has no logic of its own, so
 * each field keeps whatever object is assigned to it.
 */
using UnityEngine;

// the objects of the main menu dialog
public class pMenuRefs : MonoBehaviour
{
	public UILabel level;
	public UIFilledSprite levelFill;
	public UILabel xpToNextLevel;
	public UILabel coins;
	public UILabel bucks;
	public UILabel spinTokens;
	public UILabel diamonds;
	public UILabel goldbars;
	public UILabel potions;
	public UILabel maxRegen;
	public UILabel offlineRegen;
	public UILabel currentQuestName;
	public UILabel currentQuestprogress;
	public UILabel upgradeProgress;
	public UISlider upgradeProgressBar;
	public UILabel spinTokenLabel;
	public UILabel fbName;
	public UISprite fbImg;
	public GameObject fbTexture;
	public GameObject fbConnectbtn;
	public GameObject userProfile;

	public GameObject shopSaleStrip;
	public GameObject spinStrip;
	public GameObject spinTokenNotification;

	/// <summary>
	/// The banner objects follow. Some are followed by the labels or sprite inside them, such as
	/// saveGameLevelLbl after saveGameFoundBanner and upgradesReadyName and upgradesReadyImg after
	/// upgradesReadyBanner.
	/// </summary>
	public GameObject bannersBgStrips;
	public GameObject saveGameFoundBanner;
	public UILabel saveGameLevelLbl;
	public GameObject videoTutorialBanner;
	public GameObject saleBanner;
	public GameObject unlockCellsReadyBanner;
	public UILabel cellsDescLbl;
	public UILabel cardNameLbl;
	public GameObject upgradesReadyBanner;
	public UILabel upgradesReadyName;
	public UISprite upgradesReadyImg;
	public GameObject rateUsBanner;
	public GameObject linkWithFbBanner;
	public GameObject likeOnFbBanner;
	public GameObject egyptPromo;
	public GameObject defaultBannerCoins;
	public GameObject defaultBannerBucks;
	public GameObject defaultBannerDiamonds;
}
