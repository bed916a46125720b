/*
 * Fills and toggles the main menu dialog from player data. Initialize stores the HUD references
 * that every other method reads through MenuRefs, so it must run first. ShowMenuDialog sets the
 * gSimulation menu flags, fills the stats and Facebook fields, picks one bottom banner and sends
 * analytics events. CloseMenuDialog clears those flags and hides the dialog. The recipe banner
 * also leaves tabToOpen and idToFocus behind for later use.
 */
using UnityEngine;
using System;

public static class cMainMenu
{
	public static pUIHudDialogReferences refs = null;
	private static GameObject menuRoot;
	static pMenuRefs MenuRefs;
	public static bool shouldShowRetrieveBtn = false;
	public static int usersServerLevel;
	/// <summary>
	/// Indexed by chip upgrade id minus 1, so ids 1 to 10 map to entries 0 to 9.
	/// </summary>
	static string[] recipecompleteCoinText = new string[] {
		"Gold Bar Chip",
		"XP Chip",
		"Mad Magnet",
		"Karma Chip",
		"Blitz Chip",
		"Comet Chip",
		"Portal Chip",
		"Prize Chip",
		"Buck Chip",
		"Joker Chip"		
	};
	static string[] recipecompleteKarmaText = new string[] {
		"Coin Shield",
		"Coin Quake",
		"Mega Dozer",
		"Coin Cannon",
		"Coin Tornado",
		"Jungle Fence",
		"Monkey Drum",
		"Jungle Dozer",
		"Pigmy Ambush",
		"Spirit Call"		
	};
	static string[] recipecompleteSpecialText = new string[] {
		"Coin Regen",
		"Regen Max",
		"Prize Luck",
		"Chips Luck"		
	};
	/// <summary>
	/// Image names that run parallel to recipecompleteKarmaText, using the same karma id minus 1
	/// index.
	/// </summary>
	static string[] recipecompleteKarmaCoins = new string[] {
		"img_icon_karma_1",
		"img_icon_karma_2",
		"img_icon_karma_3",
		"img_icon_karma_4",
		"tornado",
		"junglefence",
		"drum",
		"megadozer",
		"pigmyambush",
		"spiritCall"		
	};

	/// <summary>
	/// Set by ShowRecipeReadyBanner to the tab and id of the first ready recipe. idToFocus becomes
	/// -1 when none is found.
	/// </summary>
	public static UpgradeType tabToOpen = UpgradeType.Karma;
	public static int idToFocus = 0;

	public static void Initialize (pUIHudDialogReferences refs_)
	{
		refs = refs_;
		menuRoot = refs.menuDlgGroup;
		MenuRefs = refs.MenuRefs;
	}

	public static void ShowMenuDialog ()
	{
		gSimulation.isMenuOpened = true;
		gSimulation.isMenuRedirected = true;
		NGUITools.SetActiveSelf (menuRoot, true);
		PopulateMenuWithUserStats ();
		PopulateMenuWithFbInfo ();		
		UpdateBottomBanner ();
		
		cAnalyticsInterface.PlayAreaMenu ();
		cAnalyticsInterface.PlayAreaEnd ();
	}

	static void PopulateMenuWithUserStats ()
	{
		MenuRefs.level.text = cMasterPrefs.Instance.Level.ToString ();
		MenuRefs.levelFill.fillAmount = cData.GetXPProgress ();
		MenuRefs.coins.text = cMasterPrefs.Instance.Coins.ToString ();
		MenuRefs.bucks.text = cMasterPrefs.Instance.Dollars.ToString ();	
		MenuRefs.spinTokens.text = cMasterPrefs.Instance.SpinTokens.ToString ();
		MenuRefs.diamonds.text = cMasterPrefs.Instance.Diamonds.ToString ();
		MenuRefs.goldbars.text = cMasterPrefs.Instance.GoldBars.ToString ();
		MenuRefs.potions.text = cMasterPrefs.Instance.InstantKarmaCount.ToString ();	
		MenuRefs.maxRegen.text = cData.GetRegenMax ().ToString ();
		// levels is indexed by level number. The guard below 999 keeps the Level + 1 read in
		// range, so at 999 the label shows MAXED. If level 5 needs 1000 exp and level 6 needs
		// 1500, the label shows 500.
		float currentLevelXpValue = gEconomy.levels [cMasterPrefs.Instance.Level].exp;
		if (cMasterPrefs.Instance.Level < 999) {
			float nextLevelXpValue = gEconomy.levels [cMasterPrefs.Instance.Level + 1].exp;
			float nextLevelXpValueSub = nextLevelXpValue - currentLevelXpValue;
			MenuRefs.xpToNextLevel.text = nextLevelXpValueSub.ToString ();
		} else {
			MenuRefs.xpToNextLevel.text = "MAXED";
		}
		// Saturday and Sunday are checked against the device's local clock.
		bool isWeekend = (DateTime.Now.DayOfWeek == DayOfWeek.Sunday || DateTime.Now.DayOfWeek == DayOfWeek.Saturday);
		
		MenuRefs.shopSaleStrip.SetActive (isWeekend);			
		
		MenuRefs.spinStrip.SetActive (true);
		if (cMasterPrefs.Instance.SpinTokens > 0) {
			MenuRefs.spinTokenNotification.SetActive (true);	
			MenuRefs.spinTokenLabel.text = cMasterPrefs.Instance.SpinTokens.ToString ();	
		} else
			MenuRefs.spinTokenNotification.SetActive (false);

		// Written as quotient:remainder by 60, with the remainder padded to two digits, so 125
		// gives "2:05".
		int offlineRegenTime = cData.GetOfflineRegenRate ();
		
		MenuRefs.offlineRegen.text = (offlineRegenTime / 60) + ":";
		
		if ((offlineRegenTime % 60) < 10)
		MenuRefs.offlineRegen.text += "0";
		
		MenuRefs.offlineRegen.text += (offlineRegenTime % 60).ToString ();
		int cardInProgressId = cQuestData.GetCurrentCardInProgressId (cMasterPrefs.Instance.TableId);
		MenuRefs.currentQuestName.text = GetCurrentTierName ();
		// A card id of -1 means every card is done, so the label reads "12 / 12".
		MenuRefs.currentQuestprogress.text = cardInProgressId == -1 ? "12" : "" + cQuestData.GetUnlockedCellsCount (cardInProgressId);
		MenuRefs.currentQuestprogress.text += " / 12";
		// Multiplied by 100 and truncated for the label, so 0.456 shows "45 % COMPLETED". The raw
		// value drives the slider.
		float totalUpgradeLevel = cUpgradesData.GetAllUpgradesProgressPercentage ();
		MenuRefs.upgradeProgress.text = ((int)(totalUpgradeLevel * 100)).ToString ();
		MenuRefs.upgradeProgress.text += " % COMPLETED";
		MenuRefs.upgradeProgressBar.sliderValue = totalUpgradeLevel;		
	}

	public static void PopulateMenuWithFbInfo ()
	{
		DisplayUsersDp ();
		NGUITools.SetActive (cHudDialogs.refs.retrieveBtn, shouldShowRetrieveBtn);
		// A null or empty name hides the label instead of showing blank text.
		if (string.IsNullOrEmpty (gSimulation.fbUserName)) {
			NGUITools.SetActive (MenuRefs.fbName.gameObject, false);
		} else {
			NGUITools.SetActive (MenuRefs.fbName.gameObject, true);
			MenuRefs.fbName.text = gSimulation.fbUserName;
		}
	}

	public static void ShowUserProfile ()
	{
		PopulateMenuWithUserStats ();
		MenuRefs.userProfile.SetActive (true);
	}

	public static void HideUserProfile ()
	{
		MenuRefs.userProfile.SetActive (false);
	}

	/// <summary>
	/// Hides every banner, then shows only the first that applies, in this order: found save, level
	/// below 3, weekend sale, cells ready, recipes ready, review not accepted, no Facebook like,
	/// Facebook not linked, under 10 coins, Spirit card revealed, and otherwise a random one.
	/// </summary>
	public static void UpdateBottomBanner ()
	{
		bool isWeekend = (System.DateTime.Now.DayOfWeek == System.DayOfWeek.Sunday || System.DateTime.Now.DayOfWeek == System.DayOfWeek.Saturday);
		int totalCellsReadyToUnlock = cQuestData.GetReadyToUnlockCellsCurrentQuest ();
		int upgradesReadyCount = cUpgradesData.GetRecepiesReadyCount ();
		bool fbLogged = cFBStateManager.IsUserLoggedIn ();
		MenuRefs.bannersBgStrips.SetActive (true);
		MenuRefs.saveGameFoundBanner.SetActive (false);
		MenuRefs.videoTutorialBanner.SetActive (false);
		MenuRefs.saleBanner.SetActive (false);
		MenuRefs.unlockCellsReadyBanner.SetActive (false);
		MenuRefs.upgradesReadyBanner.SetActive (false);
		MenuRefs.rateUsBanner.SetActive (false);
		MenuRefs.linkWithFbBanner.SetActive (false);
		MenuRefs.defaultBannerBucks.SetActive (false);
		MenuRefs.defaultBannerCoins.SetActive (false);
		MenuRefs.defaultBannerDiamonds.SetActive (false);
		MenuRefs.likeOnFbBanner.SetActive (false);
		MenuRefs.linkWithFbBanner.SetActive (false);
		MenuRefs.egyptPromo.SetActive (false);
		if (shouldShowRetrieveBtn) {
			MenuRefs.saveGameFoundBanner.SetActive (true);
			MenuRefs.saveGameLevelLbl.text = usersServerLevel.ToString ();
		} else if (cMasterPrefs.Instance.Level < 3) {
			MenuRefs.videoTutorialBanner.SetActive (true);
		} else if (isWeekend) {
			MenuRefs.saleBanner.SetActive (true);
		} else if (totalCellsReadyToUnlock > 0) {	
			MenuRefs.unlockCellsReadyBanner.SetActive (true);
			MenuRefs.cellsDescLbl.text = totalCellsReadyToUnlock + " cells ready to unlock";
			MenuRefs.cardNameLbl.text = GetCurrentTierName ().ToUpper ();
		} else if (upgradesReadyCount > 0) {
			ShowRecipeReadyBanner ();
		} else if (!cMasterPrefs.Instance.IsReviewDialogAccepted ()) {		
			MenuRefs.rateUsBanner.SetActive (true);
		} else if (!cMasterPrefs.Instance.UserLikedUsOnFb) {		
			MenuRefs.likeOnFbBanner.SetActive (true);
		} else if (!fbLogged) {		
			MenuRefs.linkWithFbBanner.SetActive (true);
		} else if (cMasterPrefs.Instance.Coins < 10) {
			MenuRefs.defaultBannerCoins.SetActive (true);
		} else if (cQuestData.IsCardRevealed (cQuestData.cCard_Spirt)) {
			MenuRefs.egyptPromo.SetActive (true);
		} else {
			// Random.Range over 0 to 2 gives diamonds below 0.9, about 45 percent of the time, and
			// bucks otherwise.
			float randNum = UnityEngine.Random.Range (0, 2.0f);
			Debug.Log (randNum);
			if (randNum < 0.9)
				MenuRefs.defaultBannerDiamonds.SetActive (true);
			else
				MenuRefs.defaultBannerBucks.SetActive (true);
		}
	}

	/// <summary>
	/// A card id of -1 means every card on the table is unlocked. Table 0 then shows "Coin Tornado"
	/// and any other table "Spirit Call". Ids not listed keep "Card".
	/// </summary>
	private static string GetCurrentTierName ()
	{
		string name = "Card";
		int cardInProgressId = cQuestData.GetCurrentCardInProgressId (cMasterPrefs.Instance.TableId);
		if (cardInProgressId == -1) {//all table cards unlocked
			name = cMasterPrefs.Instance.TableId == 0 ? "Coin Tornado" : "Spirit Call";
			return name;
		}
		if (cardInProgressId == cQuestData.cCard_Cannon) {
			name = "Super Coin Cannon";
		} else if (cardInProgressId == cQuestData.cCard_Shield) {
			name = "Super Coin Shield";
		} else if (cardInProgressId == cQuestData.cCard_MegaDozer) {
			name = "Super Mega Dozer";
		} else if (cardInProgressId == cQuestData.cCard_Tornado) {
			name = "Coin Tornado";
		} else if (cardInProgressId == cQuestData.cCard_Pigme) {
			name = "Pigmy Ambush";
		} else if (cardInProgressId == cQuestData.cCard_Monkey) {
			name = "Jungle Dozer";
		} else if (cardInProgressId == cQuestData.cCard_Fence) {
			name = "Jungle Fence";
		} else if (cardInProgressId == cQuestData.cCard_Spirt) {
			name = "Spirit Call";
		}
		return name;
	}

	/// <summary>
	/// The connect button shows only when logged out, and is hidden whenever an image exists. With
	/// an image, a new Unlit/Texture material is built on every call and set on the UITexture, and
	/// the placeholder fbImg is hidden.
	/// </summary>
	static void DisplayUsersDp ()
	{		
		NGUITools.SetActive (MenuRefs.fbConnectbtn, !cFBStateManager.IsUserLoggedIn ());
		if (gSimulation.fbImage == null) {
			NGUITools.SetActive (MenuRefs.fbTexture.gameObject, false);
			NGUITools.SetActive (MenuRefs.fbImg.gameObject, true);
		} else {
			MenuRefs.fbTexture.gameObject.SetActive (true);
			MenuRefs.fbConnectbtn.SetActive (false);
			MenuRefs.fbTexture.gameObject.SetActive (true);
			Material imgMat = new Material (Shader.Find ("Unlit/Texture"));
			imgMat.mainTexture = gSimulation.fbImage;
			UITexture userFbTexture = MenuRefs.fbTexture.GetComponent<UITexture> ();
			if (userFbTexture != null) {
				if (gSimulation.fbImage != null && imgMat != null) {
					MenuRefs.fbTexture.GetComponent<UITexture> ().material = imgMat;
				}
			}
			NGUITools.SetActive (MenuRefs.fbImg.gameObject, false);
		}
	}

	/// <summary>
	/// Clears cHudDialogs.dialogBusy along with both menu flags. PlayAreaStart pairs with the
	/// PlayAreaEnd sent in ShowMenuDialog.
	/// </summary>
	public static void CloseMenuDialog ()
	{
		cHudDialogs.dialogBusy = false;
		gSimulation.isMenuRedirected = false;
		gSimulation.isMenuOpened = false;
		cAnalyticsInterface.PlayAreaStart ();
		refs.menuDlgGroup.SetActive (false);
	}

	/// <summary>
	/// Also refreshes the banner, because the save-found banner depends on shouldShowRetrieveBtn.
	/// That refresh uses MenuRefs, so Initialize must have run.
	/// </summary>
	public static void UpdateRetrieveBtn ()
	{
		if (cHudDialogs.refs != null && cHudDialogs.refs.retrieveBtn != null) {
			NGUITools.SetActive (cHudDialogs.refs.retrieveBtn, shouldShowRetrieveBtn);
			UpdateBottomBanner ();
		}
	}

	/// <summary>
	/// Checks Chip, then Karma, then Special, and the first ready recipe wins. Ids are 1-based, so
	/// chip id 3 gives "Mad Magnet" and the sprite "img_icon_coin_3".
	/// </summary>
	static void ShowRecipeReadyBanner ()
	{
		int firstReadyId = cUpgradesData.GetFirstUpgradeReadyId (UpgradeType.Chip);
		string coinName = string.Empty;
		string coinImage = string.Empty;
		if (firstReadyId != -1) {
			tabToOpen = UpgradeType.Chip;
			coinName = recipecompleteCoinText [firstReadyId - 1];
			coinImage = "img_icon_coin_" + firstReadyId;
		} else {
			firstReadyId = cUpgradesData.GetFirstUpgradeReadyId (UpgradeType.Karma);
			if (firstReadyId != -1) {
				tabToOpen = UpgradeType.Karma;
				coinName = recipecompleteKarmaText [firstReadyId - 1];
				coinImage = recipecompleteKarmaCoins [firstReadyId - 1];
			} else {
				firstReadyId = cUpgradesData.GetFirstUpgradeReadyId (UpgradeType.Special);
				if (firstReadyId != -1) {
					tabToOpen = UpgradeType.Special;
					coinName = recipecompleteSpecialText [firstReadyId - 1];
					coinImage = "img_icon_special_" + firstReadyId;
				}
			}
		}		
		idToFocus = firstReadyId;
		// When no type has a ready recipe, the bucks banner is shown instead.
		if (string.IsNullOrEmpty (coinImage) || string.IsNullOrEmpty (coinName)) {
			Debug.Log ("this condition should not have met!!!!");
			MenuRefs.defaultBannerBucks.SetActive (true);
		} else {
			MenuRefs.upgradesReadyBanner.SetActive (true);
			MenuRefs.upgradesReadyName.text = coinName;
			MenuRefs.upgradesReadyImg.spriteName = coinImage;
		}
	}
	
}
