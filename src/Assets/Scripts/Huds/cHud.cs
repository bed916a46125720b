/*
 * Caches references to main-menu HUD widgets, found once by scene-object name, in static fields,
 * then keeps them in step with saved player data: coins, regen countdown, XP and level, a
 * four-segment karma power bar, the prize-dropper bar, a starter-pack countdown, the bottom-right
 * promo buttons and a periodically shown flying box. Initialize must run before any method that
 * uses the cached fields other than refs and dlgRefs, which OnOpen can look up again by itself.
 * OnOpen refreshes every widget on entering the menu and starts the flying-box coroutine. Tick
 * runs its body at most once per second of Time.time, updating the countdown and the timePassed
 * counter that the coroutine reads. The karmaShine flags persist across calls so each threshold's
 * shine effect plays once until ResetKarma clears them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class cHud  
{
	public static GameObject plateGlow;
	public static UILabel coinText;	
	public static UILabel regenText;	
	public static GameObject starOff;
	public static GameObject counter_Glow;
	public static GameObject plusOne;	
	public static GameObject plusOneMax;	
	
	public static ePlusOneUpdate plusOneUpdate;
	public static ePlusOneUpdate plusOneMaxUpdate;
	
	public static UIFilledSprite xpFill;
	public static UILabel levelText;
	
	public static GameObject karmaGlow;
	public static pInactiveReferences inactiveReferences;
	
	public static UIFilledSprite karmaFill0;
	public static UIFilledSprite karmaFill1;
	public static UIFilledSprite karmaFill2;
	public static UIFilledSprite karmaFill3;
	
	public static GameObject karmaFill0Obj;
	public static GameObject karmaFill1Obj;
	public static GameObject karmaFill2Obj;
	public static GameObject karmaFill3Obj;
	public static GameObject karmaActiveButton;
	public static GameObject karmaBg;
	
	public static bool karmaShine0	= false;
	public static bool karmaShine1  = false;
	public static bool karmaShine2  = false;
	public static bool karmaShine3  = false;
	
	/// <summary>
	/// Fixed at five icons; UpdateLimiterIcons shows the first limiterCount of them and hides the
	/// rest.
	/// </summary>
	public static GameObject[] limiters = new GameObject[5];

	/// <summary>
	/// Time.time of the last Tick that ran its body; starting at 0 means the first body run happens
	/// once Time.time reaches 1.
	/// </summary>
	private static float tickStamp;

	public static pUIMainHudReferences refs;
	public static pUIHudDialogReferences dlgRefs;

	public static bool showSetCompleteDialog = false;
	/// <summary>
	/// Unix seconds at which the starter-pack offer window opens, loaded in OnOpen and read by
	/// SetStarterPackTimer on each Tick.
	/// </summary>
	private static int starterPackFirstTimeStamp = 0;

	/// <summary>
	/// Seconds in a week: 7 * 24 * 3600 = 604800, the length of the starter-pack window.
	/// </summary>
	private const int ONE_WEEK = 604800;
	/// <summary>
	/// A percentage of the level's PrizeDropRate: with a rate of 50, a first-time user starts with
	/// 80 * 50 / 100 = 40 prize coins.
	/// </summary>
	private const int FIRST_PD_COLLECT_AMOUNT = 80;
	private const int SALE_STATE_ON = 1;

	/// <summary>
	/// Finds the two reference holders by name and copies their widgets into the static fields; if
	/// either object is missing or inactive, GameObject.Find returns null and the GetComponent call
	/// throws.
	/// </summary>
	public static void Initialize() {
		refs =  GameObject.Find("UIMainHudReferences").GetComponent<pUIMainHudReferences>();		
		dlgRefs = GameObject.Find("UIHudDialogReferences").GetComponent<pUIHudDialogReferences>();

		coinText = refs.coinText;
		regenText = refs.regenText;					
		plateGlow = refs.plateGlow;
		limiters[0] = refs.limiter1;
		limiters[1] = refs.limiter2;
		limiters[2] = refs.limiter3;
		limiters[3] = refs.limiter4;
		limiters[4] = refs.limiter5;
		
		starOff = refs.starOff;
		counter_Glow = refs.counter_Glow;
		plusOne = refs.plusOne;
		plusOneMax = refs.plusOneMax;
		plusOneUpdate = plusOne.GetComponent<ePlusOneUpdate>();
		plusOneMaxUpdate = plusOneMax.GetComponent<ePlusOneUpdate>();
		
		xpFill = refs.xpFill;			
		levelText = refs.levelText;
		
		// InactiveReferences holds the effect prefabs used later, pfx_karma_glow for GlowKarmaBar
		// and pfx_karmaShine for UpdateKarmaFill.
		inactiveReferences = GameObject.Find("InactiveReferences").GetComponent<pInactiveReferences>();
		karmaGlow = inactiveReferences.pfx_karma_glow;
		
		karmaFill0Obj = refs.karmaFill0Obj;
		karmaFill1Obj = refs.karmaFill1Obj;
		karmaFill2Obj = refs.karmaFill2Obj;
		karmaFill3Obj = refs.karmaFill3Obj;

		karmaFill0 = karmaFill0Obj.GetComponent<UIFilledSprite>();
		karmaFill1 = karmaFill1Obj.GetComponent<UIFilledSprite>();
		karmaFill2 = karmaFill2Obj.GetComponent<UIFilledSprite>();
		karmaFill3 = karmaFill3Obj.GetComponent<UIFilledSprite>();
		
		karmaBg = refs.karmaBg;

		coinText.text = cMasterPrefs.Instance.Coins.ToString();
		// Single-digit timers get a leading zero from the next branch: 7 gives "00:07", 12 stays
		// "00:12".
		regenText.text = "00:" + gSimulation.regenTimer;		
		if(gSimulation.regenTimer<10) {
			regenText.text = "00:0" + gSimulation.regenTimer;
		}
		levelText.text = cMasterPrefs.Instance.Level.ToString();
		xpFill.fillAmount = cData.GetXPProgress();
	}
	
	/// <summary>
	/// Refreshes the whole HUD each time the menu opens; only refs and dlgRefs are looked up again
	/// here, so the other cached widgets must already be set by Initialize.
	/// </summary>
	public static void OnOpen() {
		if(refs == null) {					
			refs = GameObject.Find("UIMainHudReferences").GetComponent<pUIMainHudReferences>();
		}
		
		if(dlgRefs == null) {					
			dlgRefs = GameObject.Find("UIHudDialogReferences").GetComponent<pUIHudDialogReferences>();
		}

		NGUITools.SetActiveSelf(refs.karmaFill3BG, false);
		cUI.DeactivateList(refs.defaultDeactivationList);		

		if(gSimulation.isDevelopmentBuild) {
			NGUITools.SetActive(refs.devBtnEditor, true);
			NGUITools.SetActive(refs.devBtnSpawner, true);
		}
		cBlastOuts.ResetAll();
		SetKarma();

				
		DisableMenuBanners();
		setSaleState();
		
		// Loaded before the window check below; Tick's countdown also reads this value.
		starterPackFirstTimeStamp = cMasterPrefs.Instance.StarterPackFirstTimeStamp;
		
		if(!cSpawner.zombieWarningShown) {
			NGUITools.SetActiveSelf(refs.ZombieWarning, false);
		}

		SetCoinText(cMasterPrefs.Instance.Coins.ToString()); 

		// The neon lights only once the current table's karma fill has reached maxKarma, matching
		// the last segment in UpdateKarmaFill.
		if(cTableCurrentKarmas.GetKarmaFillForCurrentTable() >= gEconomy.generalSettings.maxKarma) {
			NGUITools.SetActiveSelf(refs.karmaNeon, true);
		} else {
			NGUITools.SetActiveSelf(refs.karmaNeon, false);
		}
		
		UpdateCoinScore();
		
		NGUITools.SetActive(refs.karmaPotionBtn, true);
		UpdatePotionCount();
		
		Resources.UnloadUnusedAssets(); // should probably be elsewhere, because is relatively slow process
		UpdatePrizeDropperBar();
		
		// The menu dialog appears only if isMenuRedirected is already true, so the first open in a
		// session where nothing else set it skips the dialog.
		if(gSimulation.isMenuRedirected) {
			cMainMenu.ShowMenuDialog();
		}
		
		
		gSimulation.isMenuRedirected = true; // once opened once, we'll always be redirected on entering menu after table
		
		cLoadingView.Hide();
		UpdateBottomRightBtns();
		
		cAudio.UpdateMusic();
		
		NGUITools.SetActive(refs.tutorialArrow, false);
		if(cTutorialData.ShouldShowTutorial(TutorialSteps.tStepUpcomingPrizeChange)) {
			NGUITools.SetActive(refs.tutorialArrow, true);
		}
		
		// Runs on the refs MonoBehaviour; the loop inside ends only once the active UI is no
		// longer the main menu when the loop condition is checked.
		refs.StartCoroutine(AnimateFlyingBox());
		UpdateQuestBtnCounter();			
		
		int unixTime = cUtils.ConvertFromTimeToUnix(System.DateTime.Now);
		
		// this happens if a user makes a cash purchase directly but never sees starterpack
		// set it to show starter pack
		if(!cMasterPrefs.Instance.ShowStarterPack && !cMasterPrefs.Instance.PaidUserEventSent) {
			cMasterPrefs.Instance.ShowStarterPack = true;
		}
		// The button stays visible only from the stamp up to the stamp plus one week and only
		// while ShowStarterPack is true: with a stamp of 1000 it shows for unix times 1000 to
		// 605800. This code only hides it and never turns it back on.
		if(unixTime < starterPackFirstTimeStamp || unixTime > starterPackFirstTimeStamp + ONE_WEEK) {
			// hide starter pack
			NGUITools.SetActive(refs.starterPackBtn, false);
		} else if(!cMasterPrefs.Instance.ShowStarterPack) {					
			NGUITools.SetActive(refs.starterPackBtn, false);
		}
	}
	
	/// <summary>
	/// Counts timePassed in one-second steps while the main menu is up and the flying box is
	/// hidden. When the count reaches 179 it is set back to 0 in the same call, so it cycles from 0
	/// to 178.
	/// </summary>
	public static void Tick() {
		// this one does not rely on fps rate - timer will be accurate
		float now = Time.time;
		if(now - tickStamp < 1f) {
			return;
		}
		tickStamp = now;
		
		SetStarterPackTimer();
		if(cUI.activeId == cUI.UI.mainMenu && timePassed < flyingBoxInvisibleTime && !isFlyingBoxVisible) {
			timePassed++;
		}
		if(timePassed == (flyingBoxInvisibleTime-1)) {
			timePassed = 0f;
		}
	}
	
	/// <summary>
	/// Formats the time left in the starter-pack window. Under a day, 3725 seconds gives "
	/// 1h:02m:05s"; otherwise 90061 seconds gives " 1d:01h:01m". The {0,2:D1} format pads the
	/// leading number to two characters with a space.
	/// </summary>
	private static void SetStarterPackTimer() {
		int unixTime = cUtils.ConvertFromTimeToUnix(System.DateTime.Now);	
		int offersRemaining = (starterPackFirstTimeStamp + ONE_WEEK - unixTime);	
		System.TimeSpan time = System.TimeSpan.FromSeconds(offersRemaining);
		string offersTimeStr;
		if(time.Days < 1) {
			offersTimeStr = string.Format("{0,2:D1}", time.Hours);
			offersTimeStr += "h:"+string.Format("{0,2:D2}", time.Minutes);
			offersTimeStr += "m:"+string.Format("{0,2:D2}", time.Seconds);
			offersTimeStr += "s";
		} else {
			offersTimeStr = string.Format("{0,2:D1}", time.Days);
			offersTimeStr += "d:"+string.Format("{0,2:D2}", time.Hours);
			offersTimeStr += "h:"+string.Format("{0,2:D2}", time.Minutes);
			offersTimeStr += "m";
		}

		// Both the HUD label and the dialog label show the same string, so both references must be
		// set before Tick runs.
		refs.starterPackTimer.text = offersTimeStr;
		dlgRefs.starterPackTimer.text = offersTimeStr;
		
		// After the window ends the remaining time goes negative; the button is hidden only while
		// the main menu is the active UI.
		if(cUI.activeId == cUI.UI.mainMenu) {
			if(unixTime < starterPackFirstTimeStamp || unixTime > starterPackFirstTimeStamp + ONE_WEEK) {
				// hide starter pack
				NGUITools.SetActive(refs.starterPackBtn, false);
			}
		}
	}
	
	/// <summary>
	/// Picks at most one bottom-right offer, in this order of precedence: free coins (no event
	/// reward, a video ad available and fewer than 5 coins), then event prize, then event sale,
	/// then the promo or weekend-sale button.
	/// </summary>
	public static void UpdateBottomRightBtns() {
		if(cUI.activeId != cUI.UI.mainMenu) {
			return;
		}
		
		// The event prize button is hidden before the branches run; only the event-reward branch
		// turns it back on.
		if(!cMasterPrefs.Instance.ShouldShowEventRewardBtn) {
			refs.eventPrizeBtn.SetActive(false);
		}
		
		// Free coins are withdrawn at 5 or more coins and come back only through the first branch
		// below.
		if(cMasterPrefs.Instance.Coins >= 5) {
			refs.freeCoinsBtn.SetActive(false);
		}
		
		if(!cMasterPrefs.Instance.ShouldShowEventRewardBtn && cAdsManager.Instance.isVideoAdsAvailable() && cMasterPrefs.Instance.Coins < 5) {
			refs.eventSaleBtn.SetActive(false);
			refs.freeCoinsBtn.SetActive(true);
			refs.weekendSaleBtn.SetActive(false);
		} else if(cMasterPrefs.Instance.ShouldShowEventRewardBtn && cEventsManager.IsEventValid()) {
			refs.eventPrizeBtn.SetActive(true);
			refs.eventSaleBtn.SetActive(false);
			refs.promoBtnHud.SetActive(false);
			refs.weekendSaleBtn.SetActive(false);
		} else if(cEventsManager.IsEventSaleValid()) {
			refs.eventSaleBtn.SetActive(true);
			refs.eventPrizeBtn.SetActive(false);
			refs.promoBtnHud.SetActive(false);
			refs.weekendSaleBtn.SetActive(false);
		} 
		else {
			// The promo shows once the Spirit card is revealed and the promo has never been
			// clicked; the weekend sale shows only when the promo is hidden.
			bool revealed = cQuestData.IsCardRevealed(cQuestData.cCard_Spirt) && !cMasterPrefs.Instance.PromoClickedOnce;
			refs.promoBtnHud.SetActive(revealed);
			refs.eventSaleBtn.SetActive(false);
			refs.eventPrizeBtn.SetActive(false);
			bool weekendSale = !revealed && cUtils.IsWeekend && cSaleSettings.isWeekendSale == SALE_STATE_ON;
			refs.weekendSaleBtn.SetActive(weekendSale);
		}

	}
	
	/// <summary>
	/// Reset rewinds the alpha tween so each call replays the glow from the start.
	/// </summary>
	public static void GlowCoinCounter() {
		TweenAlpha tween =  counter_Glow.GetComponent<TweenAlpha>();
		tween.Reset();
		tween.enabled = true;
	}
	
	/// <summary>
	/// Same zero padding as Initialize: 5 gives "00:05".
	/// </summary>
	public static void SetCounterText(int number) {
		if(number < 10) {
			regenText.text = "00:" + "0" + number;
		} else {
			regenText.text = "00:" + number;
		}
	}

	/// <summary>
	/// The level label is refreshed before AdjustPrizeCoins, which reads the new level's drop rate
	/// to rescale the stored prize coins.
	/// </summary>
	public static void LevelUp(string text) {
		levelText.text = cMasterPrefs.Instance.Level.ToString();
		AdjustPrizeCoins();
		refs.StartCoroutine(ShowLevelUpDialogLater());
		cAnalyticsInterface.PlayAreaLevelUp();
		cLeaderboards.ValidateLevelUpAchievement();
	}
		
	/// <summary>
	/// Waits 1.5 seconds so the level-up dialog appears after the level-up itself.
	/// </summary>
	static IEnumerator ShowLevelUpDialogLater(){
		yield return new WaitForSeconds(1.5f);	
		cHudDialogs.ShowLevelUpDialog(cMasterPrefs.Instance.Level);
		if(cTutorialData.ShouldShowTutorial(TutorialSteps.tStepUpcomingPrizeChange)) {
			NGUITools.SetActive(refs.tutorialArrow, true);
		}
	}
	
	public static void UpdateXP() {	
		xpFill.fillAmount = cData.GetXPProgress(); 	
	}
	
	/// <summary>
	/// The label changes only on the main menu, but the offer buttons are re-evaluated either way;
	/// that method returns early off the menu.
	/// </summary>
	public static void SetCoinText(string text) {
		if(cUI.activeId == cUI.UI.mainMenu) {
			coinText.text = text;
		}
		UpdateBottomRightBtns();
	}
	
	/// <summary>
	/// Gated on the HUD object being active, while PlayRegenAnimationMax checks the active UI id.
	/// </summary>
	public static void PlayRegenAnimation() {
		if(cUI.refs.uiMainHud.activeSelf) {
			cAudio.PlaySound(cAudio.Sound.coinRegen);
			NGUITools.SetActive(plusOne, true);
			plusOneUpdate.FloatUp();
		}
	}
	
	public static void PlayRegenAnimationMax() {
		if(cUI.activeId == cUI.UI.mainMenu) {
			cAudio.PlaySound(cAudio.Sound.coinRegen);
			NGUITools.SetActive(plusOneMax, true);
			plusOneMaxUpdate.FloatUp();
		}
	}
	
	/// <summary>
	/// Index i is shown when i is at most limiterCount - 1: a count of 3 shows icons 0 to 2 and
	/// hides 3 and 4; 0 or less hides all five, and more than 5 shows all.
	/// </summary>
	public static void UpdateLimiterIcons(int limiterCount) {	
		for(int i = 0; i < limiters.Length; i++) {
			if(i <= limiterCount-1) {
				NGUITools.SetActive(limiters[i], true);
			} else {
				NGUITools.SetActive(limiters[i], false);
			}			
		}
	}
	
	/// <summary>
	/// After the scale tween starts, Reset and enabling it rewind the tween so a repeated buzz
	/// replays from the start.
	/// </summary>
	public static void BuzzLimiter() {
		TweenScale starScale = starOff.GetComponent<TweenScale>();
		starScale.Play(true);
		starScale.Reset();
		starScale.enabled = true;
		cAudio.PlaySound(cAudio.Sound.limiterBuzz);
	}
	
	public static void BuzzCoinShop() {
		
	}
	
	/// <summary>
	/// The glow effect is created once; while it exists, further GlowKarmaBar calls do nothing and
	/// play no sound. Unity's == null is also true for a destroyed object, so the glow would be
	/// created again after it is destroyed.
	/// </summary>
	private static GameObject glowPfx = null;
	
	public static void GlowKarmaBar() {
		if(glowPfx == null) {
			glowPfx = NGUITools.AddChild(karmaBg, inactiveReferences.pfx_karma_glow);
			// A fixed local offset that places the glow inside karmaBg.
			glowPfx.transform.localPosition = new Vector3(0.01022f, 0.2162f, 0f);
			cAudio.PlaySound(cAudio.Sound.karmaCoin);
		}
	}
	
	/// <summary>
	/// Sets the power-up icon and title for the current table's karma type: 1 shield, 2 quake, 3
	/// mega dozer, 4 cannon, 5 tornado. Types 6 to 10 hide both labels. An unknown type keeps the
	/// previous sprite. UpdateKarmaFill(false) then silently swaps in the active or inactive
	/// variant of the sprite.
	/// </summary>
	public static void SetKarma() {
		if(cQuestData.IsCardRevealed(gSimulation.currentTier)) {
			NGUITools.SetActive(refs.superLabel, true);
		} else {
			NGUITools.SetActive(refs.superLabel, false);
		}

		int karmaType = cTableCurrentKarmas.GetKarmaTypeForCurrentTable();
		// Shown again on every call because types 6 to 10 hide it.
		refs.typeName.gameObject.SetActive(true);
		if(karmaType == 1) {
			refs.type_img.spriteName = "shield";
			refs.typeName.text = "COIN SHIELD";
		} else if(karmaType == 4) {
			refs.type_img.spriteName = "canon";
			refs.typeName.text = "COIN CANNON";
		} else if(karmaType == 2) {
			refs.type_img.spriteName = "quake";			
			refs.typeName.text = "COIN QUAKE";
		} else if(karmaType == 5) {
			refs.type_img.spriteName = "tornado";
			refs.typeName.text = "TORNADO";
			NGUITools.SetActive(refs.superLabel, false);
		} else if(karmaType == 3) {
			refs.type_img.spriteName = "mega_dozer";
			refs.typeName.text = "MEGA DOZER";
		} else if(karmaType == 6) {
			refs.type_img.spriteName = "jungle_fence_active";
			refs.superLabel.SetActive(false);
			refs.typeName.gameObject.SetActive(false);
		} else if(karmaType == 7) {
			refs.type_img.spriteName = "monkey_drums_active";
			refs.superLabel.SetActive(false);
			refs.typeName.gameObject.SetActive(false);
		} else if(karmaType == 8) {
			refs.type_img.spriteName = "mega_dozer_active";
			refs.superLabel.SetActive(false);
			refs.typeName.gameObject.SetActive(false);
		} else if(karmaType == 9) {
			refs.type_img.spriteName = "pigme_active";
			refs.superLabel.SetActive(false);
			refs.typeName.gameObject.SetActive(false);
		} else if(karmaType == 10) {
			refs.type_img.spriteName = "spirit_call_active";
			refs.superLabel.SetActive(false);
			refs.typeName.gameObject.SetActive(false);
		}
		
		refs.type_img.MakePixelPerfect();
		UpdateKarmaFill(false);
	}
	
	/// <summary>
	/// Empties the current table's karma, then draws a new type at random. Index 0 is used for
	/// ocean tables and index 1 for jungle tables. A table of neither kind keeps its type.
	/// </summary>
	public static void ResetKarma() {
		cTableCurrentKarmas.SetKarmaFillForCurrentTable(0f);
		// With the fill at 0, no shine is triggered, but the default useFx plays the collect sound
		// and blink.
		UpdateKarmaFill();
		
		List<int> possibleKarmas = new List<int>();
		if(cTable.IsOceanTable()) {			
			// The ocean pool holds the four base types minus the current one, plus tornado if its
			// card is revealed and it is not current, so the pool is never empty. Random.Range
			// with ints excludes the upper bound, so each entry is equally likely.
			if(cTableCurrentKarmas.GetKarmaTypeForTable(0) != 1) { //shield
				possibleKarmas.Add(1);
			}
			
			if(cTableCurrentKarmas.GetKarmaTypeForTable(0) != 4) { //cannon
				possibleKarmas.Add(4);
			}
			
			if(cTableCurrentKarmas.GetKarmaTypeForTable(0) != 2) { //quake
				possibleKarmas.Add(2);
			}
			
			if(cTableCurrentKarmas.GetKarmaTypeForTable(0) != 3) { //dozer
				possibleKarmas.Add(3);
			}
			
			if(cTableCurrentKarmas.GetKarmaTypeForTable(0) != 5 &&  cQuestData.IsCardRevealed(cQuestData.cCard_Tornado)) { //tornado
				possibleKarmas.Add(5);
			}
			int drawnKarma = possibleKarmas[UnityEngine.Random.Range(0, possibleKarmas.Count)];
			
			int nextKarma = cTableCurrentKarmas.GetKarmaTypeForTable(0); 
			if(drawnKarma == 1) {
				nextKarma = 1;
			} else if(drawnKarma == 4) {
				nextKarma = 4;
			} else if(drawnKarma == 2) {
				nextKarma = 2;
			} else if(drawnKarma == 3) {
				nextKarma = 3;
			} else {
				nextKarma = 5;
			}			
			cTableCurrentKarmas.SetKarmaTypeForTable(0, nextKarma);
		} else if (cTable.IsJungleTable()) {
			// Type 7 is always added, even when it is already current, so the jungle pool is never
			// empty and 7 can repeat. The other types need their card revealed and must differ
			// from the current type. With current type 9 and only Fence revealed, the pool is {7,
			// 6} at 50% each.
			possibleKarmas.Add(7);
			if(cTableCurrentKarmas.GetKarmaTypeForTable(1) != 6 &&  cQuestData.IsCardRevealed(cQuestData.cCard_Fence)) { //jungle_fence_active
				possibleKarmas.Add(6);
			}
			
			if(cTableCurrentKarmas.GetKarmaTypeForTable(1) != 8 &&  cQuestData.IsCardRevealed(cQuestData.cCard_Monkey)) { //mega_dozer_active
				possibleKarmas.Add(8);
			}
			
			if(cTableCurrentKarmas.GetKarmaTypeForTable(1) != 9 &&  cQuestData.IsCardRevealed(cQuestData.cCard_Pigme)) { //pigme_active
				possibleKarmas.Add(9);
			}
			
			if(cTableCurrentKarmas.GetKarmaTypeForTable(1) != 10 &&  cQuestData.IsCardRevealed(cQuestData.cCard_Spirt)) { //spirit_call_active
				possibleKarmas.Add(10);
			}
			int drawnKarma = possibleKarmas[UnityEngine.Random.Range(0, possibleKarmas.Count)];
			
			int nextKarma = 10; 
			if(drawnKarma == 6) {
				nextKarma = 6;
			} else if(drawnKarma == 8) {
				nextKarma = 8;
			} else if(drawnKarma == 7) {
				nextKarma = 7;
			} else if(drawnKarma == 9) {
				nextKarma = 9;
			} else {
				nextKarma = 10;
			}			
			cTableCurrentKarmas.SetKarmaTypeForTable(1, nextKarma);
		}
		
		// Clearing the shine flags lets each threshold's shine effect play again as karma refills;
		// karmaShine0 is left as is.
		karmaShine1 = false;
		karmaShine2 = false;
		karmaShine3 = false;			
		NGUITools.SetActive(refs.karmaNeon, false);
		SetKarma();
	}
	
	/// <summary>
	/// Clears all four segments, then fills only the one matching the threshold band, scaled by 0.9
	/// after capping the fill at 100: a fill of 50 gives 0.45, and 100 gives 0.9. Next it picks the
	/// active or inactive icon, plays a one-time shine for the highest newly reached threshold, and
	/// blinks unless useFx is false.
	/// </summary>
	public static void UpdateKarmaFill(bool useFx = true) {
		DisableKarmaBtn();
		karmaFill0.fillAmount = 0.0f;
		karmaFill1.fillAmount = 0.0f;
		karmaFill2.fillAmount = 0.0f;
		karmaFill3.fillAmount = 0.0f;
		
		
				
		float karmaFill = Mathf.Min(100, cTableCurrentKarmas.GetKarmaFillForCurrentTable());				
		float fillFactor = (karmaFill / 100f) * 0.9f;
		NGUITools.SetActiveSelf(refs.karmaFill3BG, false);
		if(karmaFill < gEconomy.generalSettings.minKarma) {
			karmaFill0.fillAmount = fillFactor;			
		} else if(karmaFill < gEconomy.generalSettings.midKarma) {
			karmaFill1.fillAmount = fillFactor;
		} else if(karmaFill < gEconomy.generalSettings.maxKarma) {
			karmaFill2.fillAmount = fillFactor;
		} else {
			NGUITools.SetActiveSelf(refs.karmaFill3BG, true);
			karmaFill3.fillAmount = fillFactor;
		}
		
		int karmaType = cTableCurrentKarmas.GetKarmaTypeForCurrentTable();
		if(karmaFill >= gEconomy.generalSettings.minKarma) {
			EnableKarmaBtn();
			if(karmaType == 1) {			
				cTableCannon.DisableAllFlares();
				refs.type_img.spriteName = "shield";
			} else if(karmaType == 4) {
				refs.type_img.spriteName = "canon";
			} else if(karmaType == 3) {
				cTableCannon.DisableAllFlares();
				refs.type_img.spriteName = "mega_dozer";
			} else if(karmaType == 5) {
				cTableCannon.DisableAllFlares();
				refs.type_img.spriteName = "tornado";
			} else if(karmaType == 6) {
				cTableCannon.DisableAllFlares();
				refs.type_img.spriteName = "jungle_fence_active";
			} else if(karmaType == 7) {
				cTableCannon.DisableAllFlares();
				refs.type_img.spriteName = "monkey_drums_active";
			} else if(karmaType == 8) {
				cTableCannon.DisableAllFlares();
				refs.type_img.spriteName = "mega_dozer_active";
			} else if(karmaType == 9) {
				cTableCannon.DisableAllFlares();
				refs.type_img.spriteName = "pigme_active";
			} else if(karmaType == 10) {
				cTableCannon.DisableAllFlares();
				refs.type_img.spriteName = "spirit_call_active";
			} else {
				cTableCannon.DisableAllFlares();
				refs.type_img.spriteName = "quake";
			}
		} else {
			if(karmaType == 1) {
				refs.type_img.spriteName = "shield_deactive";
			} else if(karmaType == 4) {
				refs.type_img.spriteName = "canon_deactive";
			} else if(karmaType == 3) {
				refs.type_img.spriteName = "mega_dozer_deactive";
			} else if(karmaType == 5) {
				refs.type_img.spriteName = "tornado_deactive";
			} else if(karmaType == 2) {
				refs.type_img.spriteName = "quake_deactive";
			} else if(karmaType == 6) {
				refs.type_img.spriteName = "jungle_fence_inactive";
			} else if(karmaType == 7) {
				refs.type_img.spriteName = "monkey_drums_inactive";
			} else if(karmaType == 8) {
				refs.type_img.spriteName = "mega_dozer_inactive";
			} else if(karmaType == 9) {
				refs.type_img.spriteName = "pigme_inactive";
			} else if(karmaType == 10) {
				refs.type_img.spriteName = "spirit_call_inactive";
			}
		}
		
		bool shine = false;
		int shineStep = 0;

		// Only one threshold fires per call. If karma jumps from 0 to max, this call sets
		// karmaShine3 only; the next call with the fill still at max skips this branch and fires
		// the mid-threshold shine with step 2.
		if(karmaFill >= gEconomy.generalSettings.maxKarma && !karmaShine3) {			
			shine = true;			
			karmaShine3 = true;
			shineStep = 3;
			cAudio.PlaySound(cAudio.Sound.karmaUp);
			refs.karmaNeon.SetActive(true);
		} else if(karmaFill >= gEconomy.generalSettings.midKarma && !karmaShine2) {			
			shine = true;
			karmaShine2 = true;
			shineStep = 2;
		} else if(karmaFill >= gEconomy.generalSettings.minKarma && !karmaShine1) {
			shine = true;
			karmaShine1 = true;
			shineStep = 1;
		}
		
		if(shine) {
			// The shine prefab is added under the karma button; for cannon type the table flares
			// follow the reached step.
			NGUITools.AddChild(refs.karmaBtn, inactiveReferences.pfx_karmaShine);
			if(cTableCurrentKarmas.GetKarmaTypeForCurrentTable() == 4) {
				cTableCannon.UpdateFlares(shineStep);
			}
		}	
		// On a jungle table with type 9, the umbrella is activated on every call once the fill is
		// at or above minKarma, not only on the first crossing.
		if(cTable.IsJungleTable() && karmaFill >= gEconomy.generalSettings.minKarma && cTableCurrentKarmas.GetKarmaTypeForTable(1) == 9) {
			PigmeUmbrella.ActivatePigmeUmbrella();
		}
		
		
		
		// The collect feedback plays unless this call reached the max shine; SetKarma passes false
		// so a plain refresh stays silent.
		if(shineStep < 3 && useFx) {
			cAudio.PlaySound(cAudio.Sound.karmaCollect);
			refs.karmaBlink.StartAlpha();
		}

	}
	
	/// <summary>
	/// The disabled placeholder and the real button are toggled as a pair so exactly one of them
	/// shows.
	/// </summary>
	public static void DisableKarmaBtn() {
		NGUITools.SetActive(refs.disabled_state, true);
		NGUITools.SetActive(refs.karmaBtn, false);
	}
	
	public static void EnableKarmaBtn(GameObject btn = null) {
		NGUITools.SetActive(refs.disabled_state, false);
		NGUITools.SetActive(refs.karmaBtn, true);		
	}

	#region Star prize drop bar

	/// <summary>
	/// Also refreshes the quest counter, since the shown score may change what is ready to unlock.
	/// </summary>
	public static void UpdateCoinScore() {
		refs.score.text = cMasterPrefs.Instance.CoinScore.ToString();
		UpdateQuestBtnCounter();
	}
	
	/// <summary>
	/// amount is a percentage of the level's drop rate. With amount 50 and rate 200, 100 coins are
	/// stored and the fill is 1 / 200 * 100 = 0.5. Integer division truncates, so amount 33 at rate
	/// 10 stores 3.
	/// </summary>
	public static void UpdatePrizeDropperBarSantaCollect(int amount) {
		int coinsToCollect = gEconomy.levels[cMasterPrefs.Instance.Level].PrizeDropRate;
		cMasterPrefs.Instance.PrizeDropperCoins = amount * coinsToCollect / 100;
		
		float prizeFill = 1.0f / coinsToCollect * cMasterPrefs.Instance.PrizeDropperCoins;
		refs.prizeDropperFill.fillAmount = prizeFill;
	}
	
	/// <summary>
	/// The fill is stored coins divided by the level's PrizeDropRate; the glow shows from 0.8
	/// upward. When the bar is full, the coins are reset, the next-prize icon is hidden again right
	/// after any show above, the table's visible flag is cleared, and AnimatePrizeBar is started by
	/// name on the gift box's parent.
	/// </summary>
	public static void UpdatePrizeDropperBar() {
		int coinsToCollect = gEconomy.levels[cMasterPrefs.Instance.Level].PrizeDropRate;
		// Only the first call after install seeds the bar with 80% of the drop rate, then clears
		// the default-user flag so this never repeats.
		if(cPlayerPrefs.IsDefaultUser) { // first time collect after install
			cMasterPrefs.Instance.PrizeDropperCoins = FIRST_PD_COLLECT_AMOUNT * coinsToCollect / 100;
			cPlayerPrefs.IsDefaultUser = false;
		}
		
		float prizeFill = 1.0f / coinsToCollect * cMasterPrefs.Instance.PrizeDropperCoins;
		refs.prizeDropperFill.fillAmount = prizeFill;
		
		NGUITools.SetActive(refs.prizeBarGlow, prizeFill >= 0.8f);
		
		if(cMasterPrefs.Instance.GetHudPrizeVisible(cMasterPrefs.Instance.TableId)) {
			ShowNextPrizeOnFillBar2D();
		} else {
			HideNextPrizeOnFillBar2D();
		}
		
		if(prizeFill >= 1.0f) {
			cData.ResetPrizeDroperCoins();
			HideNextPrizeOnFillBar2D();
			cMasterPrefs.Instance.SetHudPrizeVisible(cMasterPrefs.Instance.TableId, false);
		
			refs.giftBox.transform.parent.GetComponent<ePrizeAnimate>().StartCoroutine("AnimatePrizeBar");  
		}
	}
	
	public static void ShowGlowOnPrizeChange() {
		NGUITools.SetActive(refs.prizeBarGlow, true);
	}
	
	private static bool alreadyShowingNextPrize = false;
	
	private static void HideNextPrizeOnFillBar2D() {
		refs.giftBox.SetActive(true);
		refs.nextPrize2D.SetActive(false);	
		alreadyShowingNextPrize = false;
	}
	
	/// <summary>
	/// Swaps the gift box for the sprite of the upcoming prize, chosen by table, prize id and
	/// color, at a fixed scale.
	/// </summary>
	public static void ShowNextPrizeOnFillBar2D() {
		refs.giftBox.SetActive(false);  // hide "loading" gift box
		refs.nextPrize2D.SetActive(true);
		mNextPrize nextPrize = cNextBarPrize.GetNextPrize();
		string prizeSpriteName = cQuestCard.GetPrizeSpriteName(cMasterPrefs.Instance.TableId, nextPrize.prizeId, nextPrize.prizeColor);
		refs.nextPrize2D.GetComponent<UISprite>().spriteName = prizeSpriteName;
		refs.nextPrize2D.transform.localScale = new Vector3(185f, 186f, 1f); // set to to nice size for coins and letters
		alreadyShowingNextPrize = true;
	}
	
	/// <summary>
	/// GetComponentsInChildren with true includes inactive children and go's own Transform, so the
	/// whole hierarchy gets the layer.
	/// </summary>
	private static void SetLayerRecursively(GameObject go, int layerNumber) {
		Transform[] trans = go.GetComponentsInChildren<Transform>(true);
		foreach (Transform trans2 in trans) {
			trans2.gameObject.layer = layerNumber;
		}
	}
	
	/// <summary>
	/// Clears the bar visuals and then spawns a prize.
	/// </summary>
	public static void ResetPrizeBar() {
		NGUITools.SetActive( refs.prizeBarGlow, false);
		refs.prizeDropperFill.fillAmount = 0.0f;
		cSpawner.SpawnPrize();
	}
	
	/// <summary>
	/// Rebuilds the stored coin count from the bar's current fill at the current level's rate, so
	/// the bar keeps its proportion when the rate changes: a fill of 0.5 at a new rate of 120
	/// stores 60. The cast truncates.
	/// </summary>
	public static void AdjustPrizeCoins(){
		int coinsToCollect = gEconomy.levels[cMasterPrefs.Instance.Level].PrizeDropRate;
		cMasterPrefs.Instance.PrizeDropperCoins = (int)(refs.prizeDropperFill.fillAmount*coinsToCollect);	
	}
	
	
	#endregion

	
	/// <summary>
	/// Uses the device's local clock; on Saturday or Sunday with the weekend sale on, the megaspin
	/// banner is turned on after the banners are cleared.
	/// </summary>
	private static void setSaleState() {
		if(System.DateTime.Now.DayOfWeek == System.DayOfWeek.Saturday ||
		   System.DateTime.Now.DayOfWeek == System.DayOfWeek.Sunday) {
			if(cSaleSettings.isWeekendSale == SALE_STATE_ON) {
				DisableMenuBanners();
				NGUITools.SetActive(refs.menuMegaspinSaleBanner, true);
			}
		}
	}
	
	private static void DisableMenuBanners() {
		NGUITools.SetActive(refs.menuMegaspinSaleBanner, false);
	}
	
	/// <summary>
	/// Runs at most once per session because the flag is set even when the table is not an ocean
	/// table; after that, later ocean visits never show the hint.
	/// </summary>
	public static void EnableTapHere() {
		if(gSimulation.taphereShown) {
			return;
		}
				
		gSimulation.taphereShown = true;
		if(cTable.IsOceanTable()) {
			NGUITools.SetActiveSelf(refs.tapHere, (cMasterPrefs.Instance.Level < 3)); 
		}
	}
	
	public static void DisableTapHere() {		
		if(cTable.IsOceanTable() && refs.tapHere != null) {	
			NGUITools.SetActiveSelf(refs.tapHere, false);
		}
	}

	/// <summary>
	/// The count badge is hidden when no instant-karma potions are left.
	/// </summary>
	public static void EnablePotionBtn() {
		NGUITools.SetActive(refs.karmaPotionBtn, true);
		if(cMasterPrefs.Instance.InstantKarmaCount == 0) {
			NGUITools.SetActive(refs.karmaPotionBtnCount, false);
		} else {
			NGUITools.SetActive(refs.karmaPotionBtnCount, true);
		}
	}
	
	/// <summary>
	/// Returns early when the HUD references are not set yet, so it can be called before Initialize
	/// or OnOpen.
	/// </summary>
	public static void UpdatePotionCount() {
		if(refs == null || refs.karmaPotionBtnCount == null) {
			return;
		}

		NGUITools.SetActive(refs.karmaPotionBtnCount, cMasterPrefs.Instance.InstantKarmaCount != 0);
		refs.karmaPotionBtnCount.GetComponent<UILabel>().text = cMasterPrefs.Instance.InstantKarmaCount.ToString();
		refs.karmaPotionCount.text = cMasterPrefs.Instance.InstantKarmaCount.ToString();
	}

	/// <summary>
	/// True if any ocean or jungle power-up is currently running on the table.
	/// </summary>
	public static bool isPowerUpActive() {
		if(cTable.isPortalActive() || cTable.isQuakeOn() || cTable.isShieldActive() || cTable.isTornadoActive() || cTable.isMegaDozerActive() || cTable.isCannonActive()
				|| cTable.isMonkeyDrumQuakeOn() || cTable.isPigmyAmbushActive() || cTable.isMonkeyMegaDozerActive() || cTable.isSpiritCallActive() || cTable.isJungleFenceActive()) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Seconds of hidden time counted by Tick while on the main menu, read by AnimateFlyingBox to
	/// shorten its next wait.
	/// </summary>
	private static float timePassed = 0f;
	private static bool isFlyingBoxVisible = false;
	
	/// <summary>
	/// The box stays hidden for 180 seconds between appearances and stays visible for 12.
	/// </summary>
	private const float flyingBoxInvisibleTime = 180f;
	private const float flyingBoxVisibleTime = 12f;
	
	/// <summary>
	/// Each cycle waits the remaining hidden time, 180 - timePassed, so seconds already counted by
	/// Tick shorten the wait: at timePassed 100 it waits 80 seconds. When the difference is exactly
	/// 1, it waits the full 180 instead. After the wait it zeroes the counter, shows the box for 12
	/// seconds and hides it. The menu check runs only at the top of each loop, so a cycle already
	/// in progress finishes after leaving the menu.
	/// </summary>
	private static IEnumerator AnimateFlyingBox() {
			isFlyingBoxVisible = false;		
		
			while(cUI.activeId == cUI.UI.mainMenu) {
				if(flyingBoxInvisibleTime - timePassed == 1) {
					yield return new WaitForSeconds(flyingBoxInvisibleTime);
				} else {
					yield return new WaitForSeconds(flyingBoxInvisibleTime-timePassed);
				}
				timePassed = 0;	
				ShowFlyingBox();
				yield return new WaitForSeconds(flyingBoxVisibleTime);
				HideFlyingBox();
			}					
	}
	
	private static void ShowFlyingBox() {
		// Without an available video ad the box stays hidden and isFlyingBoxVisible stays false,
		// so Tick keeps counting.
		if(!cAdsManager.Instance.isVideoAdsAvailable()) {
			return;
		}
		
		NGUITools.SetActive(refs.flyingBox, true);
		NGUITools.SetActive(refs.flyingBoxParticles, true);
		// The collider is enabled only while the box is shown, so it can be tapped only then;
		// HideFlyingBox disables it.
		refs.flyingBox.GetComponent<BoxCollider>().enabled = true;
		TweenAlpha tween =  refs.flyingBox.GetComponent<TweenAlpha>();
		tween.Reset();
		tween.from = 0.0f;
		tween.to = 1.0f;
		tween.duration = 1.0f;
		tween.Play(true);

		isFlyingBoxVisible = true;
	}
	
	/// <summary>
	/// Fades the box out over one second but leaves its GameObject active. The visible flag is
	/// cleared even if the box was not showing.
	/// </summary>
	public static void HideFlyingBox() {		
		if(isFlyingBoxVisible) {
			NGUITools.SetActive(refs.flyingBoxParticles, false);
			TweenAlpha tween =  refs.flyingBox.GetComponent<TweenAlpha>();
			tween.Reset();
			tween.from = 1.0f;
			tween.to = 0.0f;
			tween.duration = 1.0f;
			tween.Play(true);
			refs.flyingBox.GetComponent<BoxCollider>().enabled = false;
		}
		isFlyingBoxVisible = false;
	}
	
	/// <summary>
	/// Shows a badge with the number of quest cells ready to unlock, and hides it when none are; it
	/// does nothing off the main menu or before refs is set.
	/// </summary>
	public static void UpdateQuestBtnCounter() {
		if(cUI.activeId != cUI.UI.mainMenu || refs == null) {
			return;
		}
		int readyToUnlock = cQuestData.GetReadyToUnlockCellsCurrentQuest();	
		if(readyToUnlock > 0) {
			refs.questCounterParent.SetActive(true);
			refs.questCounterLabel.text = readyToUnlock.ToString();
		} else {
			refs.questCounterParent.SetActive(false);
		}
	}
}
