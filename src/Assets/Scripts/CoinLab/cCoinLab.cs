using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The static class to access the CoinLab scene.
/// 
/// When Working with the Coin Lab Scene working in the following pattern will ensure easier maintance:
/// 
/// cTable.cs handles all calls from UI or 
/// </summary>
public static class cCoinLab
{
	public static pUICoinLabReferences refs;
	
	/// <summary>
	/// Time.time of the last slot tick; Tick runs TickSlots at most once per second.
	/// </summary>
	private static float coinTickStamp = 0;
	
	/// <summary>
	/// This is always going to track the current tab (coins, karma or special).
	/// </summary>
	private static UpgradeType currentTab = UpgradeType.Karma;
	// The dictionary must store the upgrade indices starting from 1.
	public static Dictionary<int, double> secondsLeftInUpgrade = new Dictionary<int, double>();
	
	/// <summary>
	/// This is the distance in which the camera is moved when an upgrade is selected
	/// and the lab scene needs to be shown in its tabs.  When 1200, it will scroll
	/// all the way to the top.
	/// </summary>
	public static float dragCameraOffset = 1200f;
	
	/// <summary>
	/// The above field needs to be legitimately set (as opposed to being based on the ugprade selected) and just showing the relevant tab should be shown.
	/// </summary>
	public static bool isNormalNavigation = true;
	
	/// <summary>
	/// This flag is used to check if the lab scene has scrolled and rendered all the UI correctly.  Because the scene got complex, this is needed
	/// to ensure updatings from the timer don't cause IndexOutOfRange exceptions.
	/// </summary>
	public static bool uiInitialized = false;
	
	/// <summary>
	/// This keeps references of currently displayed dialog elements, so to at once hide them (on OnButtonClicked).
	/// </summary>
	public static List<GameObject> activeDialogElements = new List<GameObject>();
	
	private static bool achievementsCheckedPerSession = false;
	
	/// <summary>
	/// This method is called when the player clicks on an upgrade specific visual cue.  For example, the header texts of Coins, Karma and Specials, for some
	/// reason will let you visit other tabs.  This is not important, but these methods help chart out a course for that.
	/// </summary>
	/// <param name='tab'>
	/// The tab the player would want to visit. 
	/// </param>
	/// <param name='id'>
	/// The upgrade type (or slot index). 
	/// </param>
	public static void SetTabToOpen(UpgradeType tab, int id)
	{
		// Tells OnOpen not to apply its jungle Karma offset, so the offset computed here is used.
		isNormalNavigation = false;
		currentTab = tab;
		
		// On Specials only the tab and the navigation flag change; the offset is left as it is.
		if (currentTab != UpgradeType.Special)
		{
			// Lowest offset the camera may get: -664 on the Karma tab, -280 on the Chip tab.
			float topLimit = (currentTab == UpgradeType.Karma) ? -664f : -280f;
			if (currentTab == UpgradeType.Karma)
			{
				// On Karma, ids 5 and 7 are positioned as if they were 9 and 8.
				if (id == 5)
					id = 9;
				if (id == 7)
					id = 8;
			}
			
			// Ids above 2 drop by 2 and the rest by 1, so ids 2 and 3 share row 1. Each row is 245
			// + 3 = 248 units, e.g. id 4 gives row 2 and 1200 - 496 = 704; Chip id 10 gives 1200 -
			// 1984 = -784, clamped to -280.
			int slotIndex = (id > 2) ? id - 2 : id - 1;
			
			// based on the index, the offset 
			dragCameraOffset = 1200 - (slotIndex * (245 + 3));
			// Only ids below 1 give a negative row and go above 1200.
			if (dragCameraOffset > 1200)
				dragCameraOffset = 1200f;
			else if (dragCameraOffset < topLimit)
				dragCameraOffset = topLimit;
		}
	}
	
	/// <summary>
	/// This method is for handling the coming of the scene to the active Scene in the game.  Here is where the lab should be prepped
	/// for the tab opened and the upgrades and research should be reflected correctly.
	/// </summary>
	/// <param name='sceneGroup'>
	/// The Scene Group component.
	/// </param>
	public static void OnOpen(GameObject sceneGroup)
	{
		// Chip timers are refilled by TickSlots, so entries from a previous visit are dropped
		// first.
		secondsLeftInUpgrade.Clear();
		
		// The scene group must have a child named "UICoinLabReferences" with this component, or
		// this throws.
		refs = sceneGroup.transform.Find("UICoinLabReferences").GetComponent< pUICoinLabReferences >();
		UpdateHeaderFooterTextures();
		
		// 1200 is beyond the upper threshold of the offset, when 1200, the scroller will not modify the scroll view's position at all.
		// and it will lead to a (probably) undefined state for the UI positions.
		if (isNormalNavigation && currentTab == UpgradeType.Karma && cTable.IsJungleTable())
			dragCameraOffset = -70f;

		// Forced because currentTab may already equal the tab, and SetTab would otherwise return
		// without building the slots or placing the camera.
		SetTab(currentTab, true);
		// Set only after the slots are built; ticks skip all cell access while it is false.
		uiInitialized = true;
		refs.scrollDetector.enabled = true;
		cUI.openingUI = false;
		
		Resources.UnloadUnusedAssets();
		
		cLeaderboards.ValidateCometCoinAchievement();
		
		// Static and never reset in OnClose, so the chip achievement is checked once per app run,
		// while the comet one is checked on every open.
		if (!achievementsCheckedPerSession)
		{
			cLeaderboards.ValidateUpgradeChipsAchievement();
			achievementsCheckedPerSession = true;
		}
		
		cLoadingView.Hide();
	}
	
	/// <summary>
	/// Based on the active table, lab screen's header footer textures are changed.
	/// </summary>
	private static void UpdateHeaderFooterTextures()
	{
		// if playing on Table 1 (Party), the header footer are fine, no need to modify.
		if (cMasterPrefs.Instance.TableId == 0)
			return;
		
		// Every non-zero TableId gets the jungle header and back button.
		refs.jungleHeaderFooterParent.SetActive(true);
		refs.backBtn.GetComponentsInChildren< UISprite >()[0].spriteName = "back_button_jungle";
		refs.oceanHeaderFooterParent.SetActive(false);
	}
	
	/// <summary>
	/// This is a handler that is called when the Scene is closed (navigated away from).
	/// </summary>
	public static void OnClose()
	{
		// Clearing refs makes RefreshBucks and the neon updates no-ops until the next OnOpen.
		refs = null;
		uiInitialized = false;
		
		// setting it to defaults.
		currentTab = UpgradeType.Karma;
		isNormalNavigation = true;
		
		activeDialogElements.Clear();
	}
	
	/// <summary>
	/// Refreshes the bucks on the Lab Scene.  This is a handler method.
	/// </summary>
	public static void RefreshBucks()
	{
		// May be called while the lab is closed, when refs is null.
		if (refs != null)
			refs.dollars.text = cMasterPrefs.Instance.Dollars.ToString();
	}
	
	/// <summary>
	/// This method updates all the labels with relevant details and  shows/hides the view elements based on the Upgrade State ( in progress, completed, locked )
	/// </summary>
	public static void LoadSlots(UpgradeType type)
	{
		// Requires the lab to be open: refs is used here without a null check.
		refs.dollars.text = cMasterPrefs.Instance.Dollars.ToString();
		
		List<GameObject> cells;
		if (type == UpgradeType.Chip)
		{
			UpdateCoinCellsBgNeon();
			cells = refs.coin_slot_set;
		}
		else if (type == UpgradeType.Karma)
		{
			UpdateKarmaCellsBgNeon();
			cells = refs.karma_slot_set;
		}
		else
		{
			UpdateSpecialsCellsBgNeon();
			cells = refs.special_slot_set;
		}
		
		/// This is the number that referes to a row in the set.
		/// notice it starts from 1 and not 0.  Therefore a subtraction is
		/// made when playing with arrays, as arrays start from 0.
		int rowId = 1;
		foreach (GameObject slot in cells)
		{
			pSlotReferences slotRefs = slot.GetComponent< pSlotReferences >();
			// Everything is hidden first so only the widgets for the current state end up shown;
			// cells are reused across loads.
			HideDynamic(slotRefs);

			if (type == UpgradeType.Karma)
			{
				// Karma rows 1, 3 and 4 are renamed once their quest card is revealed; otherwise
				// the prefab's name stays.
				if (rowId == 1)
				{
					if ( cQuestData.IsCardRevealed( cQuestData.cCard_Shield ) )
						slotRefs.lblName.text = "Super Shield";
				
				}
				else if (rowId == 3)
				{
					if ( cQuestData.IsCardRevealed( cQuestData.cCard_MegaDozer ) )
						slotRefs.lblName.text = "Super Dozer";
				}
				else if (rowId == 4)
				{
					if ( cQuestData.IsCardRevealed( cQuestData.cCard_Cannon ) )
						slotRefs.lblName.text = "Super Cannon";
				}
			}
			// Specials have no upgrade 3: the third cell shows upgrade 4 and each later cell is
			// one id ahead.
			if (type == UpgradeType.Special && rowId == 3)
			{
				rowId++;
			}
				
			int upgradeLevel = cUpgradesData.GetUpgradeLevel(type, rowId);
			slotRefs.lblLevel.text = "Level " + upgradeLevel.ToString();
			// levelStars must hold at least upgradeLevel entries, ten at the maximum level.
			for (int i = 0; i < upgradeLevel; i++)
			{
				NGUITools.SetActive(slotRefs.levelStars[ i ], true);
			}			
			
			// Karma rows above 5 draw their prizes from table 1's bin, the same rule StartResearch
			// uses when consuming them.
			int karmaTableId = 0;
			if (type == UpgradeType.Karma && rowId > 5)
				karmaTableId = 1;

			mRecipe recipeInfo = cData.GetRecipeForUpgrade(type, rowId, upgradeLevel);
			// The last argument is the prize's colour slot, 0 to 2, matching prize1 to prize3.
			int prize1InBin = cPrizeData.GetCountForPrizeWithColor(karmaTableId, recipeInfo.prize1, 0);
			int prize2InBin = cPrizeData.GetCountForPrizeWithColor(karmaTableId, recipeInfo.prize2, 1);
			int prize3InBin = cPrizeData.GetCountForPrizeWithColor(karmaTableId, recipeInfo.prize3, 2);
			int slotState = cUpgradesData.GetUpgradeState(type, rowId);
			// A requirement shows a check instead of a count when enough prizes are held, the
			// level is maxed, or research is running, since its prizes were already spent.
			if (prize1InBin >= recipeInfo.prize1Count || upgradeLevel == 10 || slotState == (int)SlotState.inProgress) // 1 means the slot is in progress for a research
			{
				NGUITools.SetActive(slotRefs.checks[ 0 ], true);
				NGUITools.SetActive(slotRefs.lblCount1.gameObject, false);
			}
			else
			{
				slotRefs.lblCount1.text = prize1InBin.ToString() + "/" + recipeInfo.prize1Count;
				NGUITools.SetActive(slotRefs.lblCount1.gameObject, true);
			}
			
			if (prize2InBin >= recipeInfo.prize2Count || upgradeLevel == 10 || slotState == (int)SlotState.inProgress)
			{
				NGUITools.SetActive(slotRefs.checks[ 1 ], true);
				NGUITools.SetActive(slotRefs.lblCount2.gameObject, false);
			}
			else
			{
				slotRefs.lblCount2.text = prize2InBin.ToString() + "/" + recipeInfo.prize2Count;
				NGUITools.SetActive(slotRefs.lblCount2.gameObject, true);
			}
			
			if (prize3InBin >= recipeInfo.prize3Count || upgradeLevel == 10 || slotState == (int)SlotState.inProgress)
			{
				NGUITools.SetActive(slotRefs.checks[ 2 ], true);
				NGUITools.SetActive(slotRefs.lblCount3.gameObject, false);
			}
			else
			{
				slotRefs.lblCount3.text = prize3InBin.ToString() + "/" + recipeInfo.prize3Count;
				NGUITools.SetActive(slotRefs.lblCount3.gameObject, true);
			}

			// Level 10 is the cap: only the maxed badge shows, no buttons.
			if (upgradeLevel == 10)
			{
				NGUITools.SetActive(slotRefs.maxedOut, true);
			}
			else if (slotState == (int)SlotState.none) // idle 
			{
				NGUITools.SetActive(slotRefs.btnResearch, true);
				NGUITools.SetActive(slotRefs.btnInstant, true);
				NGUITools.SetActive(slotRefs.lblInstantCost.gameObject, true);
				// Costs come from the entry for the next level, e.g. level 3 reads entry 4;
				// researchSpeedups must reach index 10.
				slotRefs.lblInstantCost.text = gEconomy.researchSpeedups[upgradeLevel + 1].instantCost.ToString();
			}
			else if (slotState == (int)SlotState.inProgress) // Research in progress.
			{
				NGUITools.SetActive(slotRefs.fillBar, true);
				NGUITools.SetActive(slotRefs.fillBarCover, true);
				NGUITools.SetActive(slotRefs.btnSpeedUp, true);
				NGUITools.SetActive(slotRefs.lblTime.gameObject, true);
				NGUITools.SetActive(slotRefs.btnSpeedUp, true);
				NGUITools.SetActive(slotRefs.lblSpeedUpCost.gameObject, true);
				slotRefs.lblSpeedUpCost.text = gEconomy.researchSpeedups[upgradeLevel + 1].dollars.ToString();
			}
			
			// Applied after the state widgets so the table's sprites replace the prefab defaults.
			UpdateBtnTextures(slotRefs );
			UpdateFillBarTextures(slotRefs);
			
			rowId++;
		}
	}
	
	/// <summary>
	/// Updates the textures for Lab buttons.
	/// </summary>
	private static void UpdateBtnTextures(pSlotReferences slotRefs)
	{
		string btnResearchBase = string.Empty;
		string btnInstantBase = string.Empty;
		string btnSpeedUpBase = string.Empty;
		
		switch ( cMasterPrefs.Instance.TableId )
		{
			case 0:		// Party table, default assets.
				return;
				// Jungle table specific assets here.
			case 1:
				btnResearchBase = "j.upgrade_btn";
				btnInstantBase = "j.instant_upgrade_btn";
				btnSpeedUpBase = "j.speedup_btn";
				break;
		}
		
		UISprite btnSprite = null;
		// Upgrade Button
		btnSprite = slotRefs.btnResearch.GetComponentInChildren< UISprite >();
		if (btnSprite != null)
		{
			btnSprite.spriteName = btnResearchBase;
			btnSprite.MakePixelPerfect();
		}
		
		// Instant Upgrade Button
		btnSprite = slotRefs.btnInstant.GetComponentInChildren< UISprite >();
		if (btnSprite != null)
		{
			btnSprite.spriteName = btnInstantBase;
			btnSprite.MakePixelPerfect();
		}
		
		// Speed Up Button
		btnSprite = slotRefs.btnSpeedUp.GetComponentInChildren< UISprite >();
		if (btnSprite != null)
		{
			btnSprite.spriteName = btnSpeedUpBase;
			btnSprite.MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// Updates the textures for the fill bar.
	/// </summary>
	/// <param name='slotRefs'>
	/// Slot references.
	/// </param>
	private static void UpdateFillBarTextures(pSlotReferences slotRefs)
	{
		string fillBarAnimationName = string.Empty;
		string fillBarCoverName = string.Empty;
		
		switch (cMasterPrefs.Instance.TableId )
		{
			case 0:		// Party table,, default assets.
				return;
			case 1:
				fillBarAnimationName = "j.anim_";
				fillBarCoverName = "j.upgrading_bar";
				break;
		}
		
		UISpriteAnimation spriteAnim = slotRefs.fillBar.GetComponent< UISpriteAnimation >();
		if (spriteAnim != null)
		{
			spriteAnim.namePrefix = fillBarAnimationName;
		}
		
		UISprite fillBarCover = slotRefs.fillBarCover.GetComponent< UISprite >();
		if (fillBarCover != null)
		{
			fillBarCover.spriteName = fillBarCoverName;
			fillBarCover.MakePixelPerfect();
		}
			
	}

	/// <summary>
	/// This should be called from Table.
	/// </summary>
	public static void Tick()
	{
		float now = Time.time;
		// Time.time is in seconds, so slots are ticked at most once a second; the stamp starts at
		// 0, so the first call after one second of play runs.
		if ( now - coinTickStamp < 1f )
			return;
		
		coinTickStamp = now;
		TickSlots();
	}

	/// <summary>
	/// Ticks the slots, and updates them if they are updated.
	/// </summary>
	private static void TickSlots()
	{
		int totalCellsForTab = GetTotalCellsForTab();
		// Null unless the lab is active, initialised and has refs.
		List< GameObject > cells = GetSlotCellsForTab();
		
		// Only the current tab is checked, so research on another tab is finished by this loop
		// only while that tab is current.
		for (int i = 1; i <= totalCellsForTab; i++)
		{
			mUpgradeState upgradeInfo = cUpgradesData.GetUpgrade(currentTab, i);
			
			int level = upgradeInfo.upgradelevel;
			if (upgradeInfo.slotState == (int)SlotState.inProgress) // In Progress
			{
				// Elapsed time uses the wall clock, so research keeps running while the game is
				// closed.
				DateTime rightNow = DateTime.Now;
				DateTime researchStart = upgradeInfo.GetResearchTime();
				
				TimeSpan elapsedTime = rightNow.Subtract(researchStart);
				// The running research targets level + 1, so its duration comes from that entry.
				// E.g. 3600 s with 1200 s elapsed leaves 2400.
				float researchPeriod = gEconomy.researchSpeedups[ level + 1].researchTime;
				
				double timeLeft = researchPeriod - elapsedTime.TotalSeconds;
					
				/// This is a hack to handle distinction between the coin lab's index and special lab's index.
				/// In coins, the upgrade's index is 1...10 and the same is displayed on the UI. In Specials, 4th element is missing
				/// in the lab's UI.  In the UI Lists, these are notified as null when the
				/// slot is missing. If searching by index of the cell (from the UI), the null values are allowed, while here since
				/// array is being searched, I need a different way of searching.
				int upgradeIndex = i - 1; // minus 1, 
				if (currentTab == UpgradeType.Chip) // coin upgrades (notifications and stuff)
				{
					// Only Chip timers are recorded for notifications.
					UpdateNotificationInfo(i, timeLeft);
				}
				else if (currentTab == UpgradeType.Special) // specials
				{
					upgradeIndex = (i >= 4) ? i - 2 : i - 1;
				}
				
				// Cells are touched only while the lab is on screen and built; the timers above
				// still update.
				if (cUI.activeId == cUI.UI.coinLab && uiInitialized)
				{
					pSlotReferences slotRefs = cells[upgradeIndex].GetComponent< pSlotReferences >();
					UpdateResearchBar(slotRefs, elapsedTime, researchPeriod, timeLeft);
				}
				
				// Under one second left counts as finished; the level is raised and the slots are
				// redrawn if the lab is on screen.
				if (timeLeft < 1)
				{
					cUpgradesData.IncrementUpgradeLevel(currentTab, i);
					level = level + 1;					
					cLabNotification.ShowNotification(currentTab, i, level, false, false, false, 1, 1);
					
					if (refs != null) // don't know if needed, but doesn't hurt
					{
						NGUITools.SetActive(cells[upgradeIndex].GetComponent< pSlotReferences >().bgNeon, false);
					}
					
					// reload the slots
					if (cUI.activeId == cUI.UI.coinLab && uiInitialized)
						LoadSlots(currentTab);
				}
			}
		}
	}
	
	/// <summary>
	/// Gets the slot cells for tab.
	/// </summary>
	/// <returns>
	/// The slot cells for tab.
	/// </returns>
	private static List< GameObject > GetSlotCellsForTab()
	{
		if (cUI.activeId == cUI.UI.coinLab && uiInitialized && refs != null)
		{
			if (currentTab == UpgradeType.Chip)
				return refs.coin_slot_set;
			else if (currentTab == UpgradeType.Karma)
				return refs.karma_slot_set;
			else
				return refs.special_slot_set;
		}

		return null;
	}
	
	/// <summary>
	/// Gets the total slots for the tab.  Consider that cells are fixed in all tabs (Coins, karma,specials),
	/// so only a static value is returned based on the current tab. Obviously. considering the fields recalculation
	/// takes much more time. :D
	/// </summary>
	/// <returns>
	/// The total cells.
	/// </returns>
	private static int GetTotalCellsForTab()
	{
		if (currentTab == UpgradeType.Chip)
			return 10;
		else if (currentTab == UpgradeType.Karma)
			return 10;
		
		return 4;
	} 
	
	
	private static void UpdateNotificationInfo(int upgradeId, double timeLeft)
	{
		// Remove then Add overwrites the entry; Add alone would throw on a key already present.
		if (secondsLeftInUpgrade.ContainsKey(upgradeId)) // still in research
		{
			// delete the record from dictionary as it is not complete.
			secondsLeftInUpgrade.Remove(upgradeId);
		}
		secondsLeftInUpgrade.Add(upgradeId, timeLeft);
	}
	
	/// <summary>
	/// Updates the research bar for any slot that is in progress.
	/// </summary>
	/// <param name='slotRefs'>
	/// References to the slot in question (cell).
	/// </param>
	/// <param name='elapsedTime'>
	/// The Amount of time spent so far in the research.
	/// </param>
	/// <param name='researchPeriod'>
	/// How long the research is.
	/// </param>
	/// <param name='timeLeft'>
	/// The time calculated by the upgrade state in seconds.  (currently used to prettify the journey of the track).
	/// </param>
	private static void UpdateResearchBar(pSlotReferences slotRefs, TimeSpan elapsedTime, float researchPeriod, double timeLeft)
	{
		// E.g. 3725 s left shows 01:02:05, and 1800 s elapsed of 3600 fills half the bar; the fill
		// is capped at 1 once time runs over.
		TimeSpan timeLeftSpan = TimeSpan.FromSeconds(timeLeft);
		
		// same could be calculated from TimeFromSeconds too.
		double fillBarValue = elapsedTime.TotalSeconds / researchPeriod;
		
		// Update the fill bar
		slotRefs.fillBar.GetComponent< UIFilledSprite >().fillAmount = Mathf.Min(1f, (float)fillBarValue);
		
		// Update the timer
		string timeString = string.Format("{0,2:D2}", timeLeftSpan.Hours);
		timeString += ":" + string.Format("{0,2:D2}", timeLeftSpan.Minutes);
		timeString += ":" + string.Format("{0,2:D2}", timeLeftSpan.Seconds);
		slotRefs.lblTime.text = timeString;
	}

	/// <summary>
	/// This method hides all the Dynamic widgets in the cell, that by default are loaded when the array's prefab is loaded.
	/// I have done this on purpose.
	/// 
	/// Since this is a very small screen, copying the prefab directly (vis Automatic prefabs) and loading it, was way simpler than having
	/// scripts do all that.
	/// </summary>
	/// <param name='slotRefs'>
	/// Slot references.
	/// </param>
	public static void HideDynamic(pSlotReferences slotRefs)
	{
		// Hide all the stars, these might not be displayed (state is zero).
		foreach (GameObject star in slotRefs.levelStars)
		{
			NGUITools.SetActive(star, false);
		}
		
		// Now hiding all the dependencies (checks and counters)
		foreach(GameObject obj in slotRefs.checks)
		{
			NGUITools.SetActiveSelf(obj, false);
		}
		
		NGUITools.SetActive(slotRefs.fillBar, false);
		NGUITools.SetActive(slotRefs.fillBarCover, false);
		
		NGUITools.SetActive(slotRefs.btnResearch, false);
		NGUITools.SetActive(slotRefs.btnSpeedUp, false);
		NGUITools.SetActive(slotRefs.maxedOut,false);
		
		NGUITools.SetActive(slotRefs.lblTime.gameObject, false);
		NGUITools.SetActive(slotRefs.btnInstant,false);
		NGUITools.SetActive(slotRefs.lblInstantCost.gameObject,false);
		NGUITools.SetActive(slotRefs.lblSpeedUpCost.gameObject, false);
	}
	
	// Tabs selection to be called by the UI EVENTS
	
	/// <summary>
	/// Sets the given lab tab.  This is a handler method.
	/// </summary>
	public static void SetTab( UpgradeType id, bool forceTab = false)
	{
		// Re-selecting the shown tab does nothing unless forced.
		if (currentTab == id && !forceTab)
			return;

		currentTab = id;
		if (id == UpgradeType.Chip)
			SetCoinTab();
		else if (id == UpgradeType.Karma)
			SetKarmaTab();
		else
			SetSpecialsTab();
		
		// The camera moves after the slots are built, using dragCameraOffset, which it then
		// resets.
		UpdateCameraPosition();
	}
	
	/// <summary>
	/// This sets the tab widgets to show the coin tab details.
	/// </summary>
	private static void SetCoinTab()
	{
		int rowId = 0;
		foreach (GameObject slot in refs.coin_slot_set)
		{
			NGUITools.SetActive( slot, true );
			rowId ++;
		}

		UpdateTabHeadings();
		UpdateBackground();
		HideOtherTabWidgets();
		LoadSlots( UpgradeType.Chip );		
	}
	
	/// <summary>
	/// Updates the Coin cell's background neon effect.
	/// </summary>
	private static void UpdateCoinCellsBgNeon()
	{
		if (!IsLabSceneAndRefrencesSet())
			return;
		
		int rowId = 1;
		foreach (GameObject slot in refs.coin_slot_set)
		{
			NGUITools.SetActive(slot.GetComponent<pSlotReferences>().bgNeon, cUpgradesData.IsUpgradeReady(UpgradeType.Chip, rowId));
			rowId++;
		}
	}
	
	/// <summary>
	/// This sets the tab widgets to show the karma tab details.
	/// </summary>
	private static void SetKarmaTab()
	{
		int rowId = 0;
		foreach (GameObject slot in refs.karma_slot_set)
		{		
			NGUITools.SetActive( slot, true );
			
			// rowId counts from 0 here, so case 4 is the fifth cell; the first four cells are
			// never locked.
			switch(rowId)
			{
				case 4:
					UpdateLockedCellUI(slot, cQuestData.IsCardRevealed( cQuestData.cCard_Tornado ));
					break;
				case 5:
					UpdateLockedCellUI(slot, cQuestData.IsCardRevealed( cQuestData.cCard_Fence ));
					break;
				case 6:
					UpdateLockedCellUI(slot, cQuestData.IsCardRevealed(cQuestData.cCard_Shield));
					break;
				case 7:
					UpdateLockedCellUI(slot, cQuestData.IsCardRevealed( cQuestData.cCard_Monkey ));
					break;
				case 8:
					UpdateLockedCellUI(slot, cQuestData.IsCardRevealed( cQuestData.cCard_Pigme ));
					break;
				case 9:
					UpdateLockedCellUI(slot, cQuestData.IsCardRevealed(cQuestData.cCard_Spirt));
					break;
			}			
			
			rowId ++;
		}

		UpdateTabHeadings();
		UpdateBackground();
		HideOtherTabWidgets();
		LoadSlots( UpgradeType.Karma );
	}
	
	/// <summary>
	/// Updates the slots UI state (locked, revealed).
	/// </summary>
	/// <param name='slot'>
	/// Slot.
	/// </param>
	/// <param name='isRevealed'>
	/// Is revealed.
	/// </param>
	private static void UpdateLockedCellUI(GameObject slot, bool isRevealed)
	{
		// Revealed cells show their unlocked widgets; unrevealed ones show the quest button
		// instead.
		NGUITools.SetActive( slot.GetComponent< pSlotReferences >().unlockStates, isRevealed );
		NGUITools.SetActive( slot.GetComponent< pSlotReferences >().btnQuest, !isRevealed );
	}
	
	/// <summary>
	/// Updates the Karma cell's background neon effect.
	/// </summary>
	private static void UpdateKarmaCellsBgNeon()
	{
		if (!IsLabSceneAndRefrencesSet())
			return;
		
		int rowId = 1;
		foreach (GameObject slot in refs.karma_slot_set)
		{
			NGUITools.SetActive(slot.GetComponent<pSlotReferences>().bgNeon, cUpgradesData.IsUpgradeReady(UpgradeType.Karma, rowId));
			rowId++;
		}
	}

	/// <summary>
	/// Determines whether this is lab scene and refrences set.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this is lab scene and refrences set otherwise, <c>false</c>.
	/// </returns>
	private static bool IsLabSceneAndRefrencesSet()
	{
		// Only the karma set is tested for null.
		return ( cUI.activeId == cUI.UI.coinLab && refs != null && refs.karma_slot_set != null );
	}
	
	/// <summary>
	/// This sets the tab widgets to show the specials tab details.
	/// </summary>
	private static void SetSpecialsTab()
	{
		foreach (GameObject slot in refs.special_slot_set)
		{
			NGUITools.SetActive( slot, true );
		}

		UpdateTabHeadings();
		UpdateBackground();
		HideOtherTabWidgets();
		LoadSlots( UpgradeType.Special );
	}
	
	/// <summary>
	/// Updates the Special's cell background neon effect.
	/// </summary>
	private static void UpdateSpecialsCellsBgNeon()
	{
		if (!IsLabSceneAndRefrencesSet())
			return;
		
		int rowId = 1;
		foreach (GameObject slot in refs.special_slot_set)
		{
			if (rowId == 3) // because in coinlab and karma lab the rowId is 1,2,3,4,5,6,7,8,9 and the 4th element is missing.
				++rowId;
			
			bool isReady = cUpgradesData.IsUpgradeReady(UpgradeType.Special, rowId);
			NGUITools.SetActive(slot.GetComponent<pSlotReferences>().bgNeon, isReady);
			rowId++;
		}
	}
	
	/// <summary>
	/// This Shows the correct tab heading and the flags the sprites in the tab headings.
	/// </summary>
	private static void UpdateTabHeadings()
	{		
		// Everything is switched off first, then the current tab's heading, its "on" text and the
		// other two "off" texts are switched on.
		NGUITools.SetActive( refs.tab_special, false );
		NGUITools.SetActive( refs.tab_coins, false );
		NGUITools.SetActive( refs.tab_karma, false );
		
		NGUITools.SetActive( refs.textCoinsOn, false );
		NGUITools.SetActive( refs.textKarmaOn, false );
		NGUITools.SetActive( refs.textSpecialsOn, false );
		
		NGUITools.SetActive( refs.textCoinsOff, false );
		NGUITools.SetActive( refs.textKarmaOff, false );
		NGUITools.SetActive( refs.textSpecialsOff, false );
		
		if ( currentTab == UpgradeType.Chip )
		{
			NGUITools.SetActive( refs.tab_coins, true );
			
			NGUITools.SetActive( refs.textCoinsOn, true );
			NGUITools.SetActive( refs.textKarmaOff, true );
			NGUITools.SetActive( refs.textSpecialsOff, true );
		}
		if (currentTab == UpgradeType.Karma)
		{
			NGUITools.SetActive(refs.tab_karma, true);
			
			NGUITools.SetActive( refs.textKarmaOn, true );
			NGUITools.SetActive( refs.textCoinsOff, true );
			NGUITools.SetActive( refs.textSpecialsOff, true );
		}
		if (currentTab == UpgradeType.Special )
		{
			NGUITools.SetActive( refs.tab_special, true );
			
			NGUITools.SetActive( refs.textSpecialsOn, true );
			NGUITools.SetActive( refs.textCoinsOff, true );
			NGUITools.SetActive( refs.textKarmaOff, true );
		}
	}
	
	/// <summary>
	/// This method updates the background of the camera and also the textures (chess patterns and glows)
	/// </summary>
	private static void UpdateBackground()
	{
		if (currentTab == UpgradeType.Chip)
		{
			refs.camBackground.camera.backgroundColor = new Color(0f, 0.19215687f, 0.15294118f);
			refs.bgChessTexture.color = new Color(1f, 1f, 1f,0.039215688f);
			refs.bgGlowLeft.color = new Color(0.05882353f, 0.45490196f, 0.3764706f);
			refs.back_button_bg.color = new Color(0.050980393f, 0.2509804f, 0.20392157f);
		}
		else if (currentTab == UpgradeType.Karma)
		{
			refs.camBackground.camera.backgroundColor = new Color(0.3529412f, 0.105882354f, 0.011764706f);
			refs.bgChessTexture.color = new Color(1f, 1f, 1f, 0.039215688f);
			refs.bgGlowLeft.color = new Color(0.6039216f, 0.1882353f, 0.03137255f);
			refs.back_button_bg.color = new Color(0.29803923f, 0.12156863f, 0.023529412f);
		}
		else
		{
			refs.camBackground.camera.backgroundColor = new Color(0.37254903f, 0.03529412f, 0.08235294f);
			refs.bgChessTexture.color = new Color(1f, 1f, 1f, 0.039215688f);
			refs.bgGlowLeft.color = new Color(0.6313726f, 0.14901961f, 0.21568628f);
			refs.back_button_bg.color = new Color(0.39215687f, 0.08627451f, 0.1254902f);
		}
	}
	
	/// <summary>
	/// This hides the other tab widgets.
	/// </summary>
	private static void HideOtherTabWidgets()
	{
		if (currentTab == UpgradeType.Chip)
		{
			//Karma
			foreach (GameObject slot in refs.karma_slot_set)
			{
				NGUITools.SetActive( slot, false );
			}
			
			//Special
			foreach (GameObject slot in refs.special_slot_set)
			{
				NGUITools.SetActive( slot, false );
			}
		}
		else if (currentTab == UpgradeType.Karma)
		{
			//Coing
			foreach (GameObject slot in refs.coin_slot_set)
			{
				NGUITools.SetActive( slot, false );
			}
			
			//Special
			foreach (GameObject slot in refs.special_slot_set)
			{
				NGUITools.SetActive( slot, false );
			}
		}
		else
		{
			//Karma
			foreach (GameObject slot in refs.karma_slot_set)
			{
				NGUITools.SetActive( slot, false );
			}
			
			//Coing
			foreach (GameObject slot in refs.coin_slot_set)
			{
				NGUITools.SetActive( slot, false );
			}
		}
	}

	/// <summary>
	/// This method moves the Scroll UI screen to the top to show the "Tabs" buttons on the screen.  The tween bugs me, not sure why I did that,
	/// and the offset was also based on a calculation.  Instead I could always just rely only on the magic constants and things would have
	/// been a lot simpler.
	/// </summary>
	private static void UpdateCameraPosition()
	{
		// Removing any running spring stops it from pulling the camera away from the position set
		// below.
		SpringPosition spring = refs.draggable_camera.GetComponent< SpringPosition >();
		if (spring != null)
		{
			UnityEngine.Object.Destroy(spring);
		}
		
		refs.draggable_camera.camera.transform.localPosition = new Vector3(0.0f, dragCameraOffset, 0);
		// this is to reset the offset, as some other tween might be animating from the last defined position
		// however if nothing is in state change, the field will be set and the camera is already in target position.
		dragCameraOffset = 1200f;
	}

	/// <summary>
	/// This method is called when player hits the research button. Before starting the research,
	/// necessary bits needs to be checked such as the player has the items, then the items
	/// are removed from the backpack. And at the end the state of the cell needs to be updated.
	/// </summary>
	/// <param name='upgradeId'>
	/// ID of the research to be made.
	/// </param>
	public static void StartResearch( int upgradeId )
	{
		int upgradeLevel = cUpgradesData.GetUpgradeLevel(currentTab, upgradeId);
		mRecipe recipeInfo = cData.GetRecipeForUpgrade(currentTab, upgradeId, upgradeLevel);
		
		// investigate the recipe and decide the table ID and tableFlag to be modified to Karma/Sepcial for Karma and Specials Lab
		bool isJungleRecipe = false;
		int tableId = 0;
		// Same rule as LoadSlots: Karma ids above 5 use table 1's bin, so counts and consumption
		// come from the same place.
		if (currentTab == UpgradeType.Karma && upgradeId > 5)
		{
			tableId = 1;
			isJungleRecipe = true;
		}
		
		// check for correct items
		bool recipePossible = PlayerHasItems(recipeInfo, isJungleRecipe);		
		if( !recipePossible )
		{
			ShowNeedRecipeDialog();
		}
		else // It is possible
		{
			// Reduce Bin here for the recipe Items.	
			// Consume these prizes
			cPrizeData.ConsumePrizeWithRecipe(tableId, recipeInfo);
			
			int indexForSlotVisible = upgradeId - 1;
			
			// Update upgrade level.
			cUpgradesData.StartUpgradeResearch(currentTab, upgradeId);
			if (currentTab == UpgradeType.Chip) // Coins
			{
				NGUITools.SetActive(refs.coin_slot_set[indexForSlotVisible].GetComponent<pSlotReferences>().bgNeon, false);
			}
			else if (currentTab == UpgradeType.Karma) // Karma
			{
				NGUITools.SetActive(refs.karma_slot_set[indexForSlotVisible].GetComponent<pSlotReferences>().bgNeon, false);
			}
			else // Specials
			{
				// because in coins and karma, the indices are distinct, in specials, indices are missing a wee bit so :
				indexForSlotVisible = indexForSlotVisible >= 3 ? indexForSlotVisible - 1 : indexForSlotVisible;
				NGUITools.SetActive(refs.special_slot_set[indexForSlotVisible].GetComponent<pSlotReferences>().bgNeon, false);
			}
			
			// UI updates
			LoadSlots(currentTab);
			
			// force reload the slots, to remove the bg if it is on.
			TickSlots();			
			// Research targets the next level, hence upgradeLevel + 1.
			cLabNotification.ShowNotification(currentTab, upgradeId, upgradeLevel + 1, true, false, false, 1, 1);
		}
	}
	
	/// <summary>
	/// Determines whether this the player has items.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this player has items; otherwise, <c>false</c>.
	/// </returns>
	public static bool PlayerHasItems(mRecipe recipe, bool checkJungleRecipe = false)
	{			
		
		int tableId = 0;
		if (checkJungleRecipe)
			tableId = 1;
		
		// Each prize is checked against its own colour slot; all three must be met.
		bool prize1Possible = cPrizeData.GetCountForPrizeWithColor(tableId, recipe.prize1, 0) >= recipe.prize1Count;
		bool prize2Possible = cPrizeData.GetCountForPrizeWithColor(tableId, recipe.prize2, 1) >= recipe.prize2Count;
		bool prize3Possible = cPrizeData.GetCountForPrizeWithColor(tableId, recipe.prize3, 2) >= recipe.prize3Count;

		return ( prize1Possible && prize2Possible && prize3Possible );
	}
	
	/// <summary>
	/// Shows the dialog telling you that you cannot take the speed up because of low bucks.
	/// </summary>
	public static void ShowNeedDollarsDialog()
	{
		foreach (GameObject appearingItem in refs.dlgNeedDollarsRegular)
		{
			Activate(appearingItem);
		}
		foreach (GameObject appearingItem in refs.dlgNeedDollarsTweenables)
		{
			ActivateWithTween(appearingItem);
		}
		DisableMasks();
	}
	
	/// <summary>
	/// Shows the dialog telling you that you cannot start the research 'cause you lack the items.
	/// </summary>
	public static void ShowNeedRecipeDialog()
	{
		foreach (GameObject appearingItem in refs.dlgNeedRecipeRegular)
		{
			Activate(appearingItem);
		}
		foreach (GameObject appearingItem in refs.dlgNeedRecipeTweenables)
		{
			ActivateWithTween(appearingItem);
		}
		DisableMasks();
	}
	
	/// <summary>
	/// This method is called when a dialog is shown and the scene behind it is no longer functional and should not respond to any controls.
	/// </summary>
	private static void DisableMasks()
	{
		// With a mask of 0 the cameras deliver no UI events; HideDialog restores them to each
		// camera's culling mask.
		refs.camScroller.eventReceiverMask = 0;
		refs.camBackground.eventReceiverMask = 0;
	}
	
	public static void DoSpeedUpUpgrade(int upgradeId)
	{
		DoUpgrade(true, upgradeId, currentTab);
	}

	public static void DoInstantUpgrade(int upgradeId)
	{
		DoUpgrade(false, upgradeId, currentTab);
	}
	
	/// <summary>
	/// This is the most important method in which the speed up or the instant upgrade is carried out.  The method checks the bucks the player
	/// has to see if he can do either thing, and based on the 'isSpeedUp' flag, the speedup dollars or instant upgrade dollars
	/// are taken out of the bank account.
	/// </summary>
	/// <param name='isSpeedUp'>
	/// Is the upgrade intended to be speedup?This was a legacy code left by me, but the process remains the same for speed up or an instant upgrade.
	/// </param>
	/// <param name='upgradeId'>
	/// The Upgrade's index in context.
	/// </param>
	/// <param name='upgradeType'>
	/// The type of the upgrade (Coins, karma, Specials).
	/// </param>
	private static void DoUpgrade(bool isSpeedUp, int upgradeId, UpgradeType upgradeType)
	{
		// Speed-up and instant upgrade both raise the level at once; only the price and the
		// analytics calls differ.
		int currentUpgradeLevel = cUpgradesData.GetUpgradeLevel(upgradeType, upgradeId);
		
		int dollars = 0;
		
		// Analytics
		if (isSpeedUp)
		{
			dollars = gEconomy.researchSpeedups[ currentUpgradeLevel + 1 ].dollars;
			// Analytics keys join the tab name and the id, e.g. "Chip3".
			cAnalyticsInterface.BucksConsSpeedTry(currentTab.ToString() + upgradeId, dollars);
		}
		else
		{
			dollars = gEconomy.researchSpeedups[ currentUpgradeLevel + 1 ].instantCost;
			cAnalyticsInterface.BucksConsTry(upgradeType.ToString() + upgradeId, dollars);
		}
		// A cost equal to the balance is allowed and leaves 0.
		if (dollars > cMasterPrefs.Instance.Dollars)
		{
			ShowNeedDollarsDialog();
			return;
		}
		
		// Spend the dollars
		cMasterPrefs.Instance.Dollars -= dollars;
		
		// Finish the current research or upgrade.
		cUpgradesData.IncrementUpgradeLevel(currentTab, upgradeId);
		
		// Get the new upgrade level after the research is made and the level is incremented.
		int upgradeLevel = cUpgradesData.GetUpgradeLevel(currentTab, upgradeId);
		cLabNotification.ShowNotification(currentTab, upgradeId, upgradeLevel, false, true, false, 1, 1);
		
		// UI again
		LoadSlots(currentTab);
		
		// Complete with analytics
		if (isSpeedUp)
		{
			cAnalyticsInterface.BucksConsSpeedSuccess(currentTab.ToString() + upgradeId, dollars);
		}
		else
		{
			cAnalyticsInterface.BucksConsSuccess(upgradeType.ToString() + upgradeId, dollars);
		}
	}
	
	/// <summary>
	/// This method is being called when the user dismisses the Dialog.
	/// </summary>
	public static void DialogClosed()
	{
		HideDialog();
	}
	
	/// <summary>
	/// Hides the used dialog.
	/// </summary>
	private static void HideDialog()
	{
		foreach (GameObject g in activeDialogElements)
		{
			NGUITools.SetActive(g, false);
		}
		// Masks go back to the cameras' culling masks, not to any value held before the dialog.
		refs.camScroller.eventReceiverMask = refs.camScroller.camera.cullingMask;
		refs.camBackground.eventReceiverMask = refs.camBackground.camera.cullingMask;
		
		activeDialogElements.Clear();
	}
	
	/// <summary>
	/// ActiveDialogElements keeps record of the elements of the dialogs being shown on UI- So to clear them in a chain reaction when the user hits OK button, this list is useful.
	/// </summary>
	/// <param name='dlgItem'>
	/// Dlg item.
	/// </param>
	private static void Activate(GameObject dlgItem)
	{
		NGUITools.SetActive(dlgItem, true);
		// Recorded so HideDialog can hide every element shown for the dialog at once.
		activeDialogElements.Add(dlgItem);
	}
	
	private static void ActivateWithTween(GameObject dlgItem)
	{
		NGUITools.SetActive(dlgItem, true);
		// Each item must carry a TweenScale; Reset restarts the 0.2 s scale-in from the start.
		TweenScale tween = dlgItem.GetComponent< TweenScale >();
		
		tween.enabled = true;
		tween.duration = 0.2f;
		tween.Reset();
		
		activeDialogElements.Add(dlgItem);
	}
	
	public static void ShowInfoDialog(int buttonIndex)
	{
		UILabel infoText = refs.infoText.GetComponent <UILabel>();
		GameObject infoBackground = refs.infoDlgBg;
		// Each index sets the text and resizes the background to fit it; indexes run from 0 to 23.
		switch (buttonIndex){
		     case 0: 
			{
				infoText.text = "Gold Bar Chips grant you Gold Bars\nthat can be used to unlock Quest Tiles, \nspin the Party Slots & get Quest Prizes. \nUpgrading this chip increases the \ndrop rate and chance for getting \ntwice the Gold Bars.";
				infoBackground.transform.localScale = new Vector3(506f, 237f, 1f);
				break;
			}
		    case 1: 
			{
				infoText.text = "Banking an XP Chip gives\n\t\t\t\tyou bonus XP. Upgrading \n\t\t\t\t\tthis chip increases the amount\n\t\t\t\t\tof XP that you will get.";
				infoBackground.transform.localScale = new Vector3(420f, 186f, 1f);
				break;
			}
		    case 2: 
			{
				infoText.text = "Banking a Karma Chip gives \nyou bonus karma. Upgrading\n this chip increases the amount \nof Karma that you will get.";
				infoBackground.transform.localScale = new Vector3(420f, 186f, 1f);
				break;
			}
		    case 3: 
			{
				infoText.text = "A Blitz Chip drops a shower \nof free coins onto the table.\n Upgrading this chip increases\n the number coins in the shower.";
				infoBackground.transform.localScale = new Vector3(420f, 186f, 1f);
				break;
			}
		    case 4: 
			{
				infoText.text = "A Comet Chip summons a comet \nthat lands on the table and helps\n you bank coins. Upgrading this\n chip increases the number of \ncomets that land.";
				infoBackground.transform.localScale = new Vector3(438f, 199f, 1f);
				break;
			}
		    case 5: 
			{
				infoText.text = "A Portal Chip creates a portal on \nthe sides of the table and coins that\n fall off the sides will be banked instead \nof lost while the portal is on. Upgrading\n this chip increases the amount of \ntime that the portal remains on.";
				infoBackground.transform.localScale = new Vector3(509f, 237f, 1f);
				break;
			}
		    case 6: 
			{
				infoText.text = "A Prize Chip instantly spawns prizes on \nthe table. Upgrading this chip increases\n the rarity of the prize that spawns and \nif you upgrade to level 5 and above, \nyou will get two prizes to spawn.";
				infoBackground.transform.localScale = new Vector3(509f, 214f, 1f);
				break;
			}
		    case 7: 
			{
				infoText.text = "A Buck Chip gives you Party Bucks \nused for instant upgrades and unlocking\nQuest Tiles. Upgrading this chip \nincreases the drop rate and \nchance for getting twice the Bucks.";
				infoBackground.transform.localScale = new Vector3(528f, 204f, 1f);
				break;
			}
		    case 8: 
			{
				infoText.text = "A Joker Chip spawns a mix of special \nchips. Upgrading this chip increases \nthe chance for getting more powerful \nchips in the mix, for example Prize \nChips instead of XP Chips.";
				infoBackground.transform.localScale = new Vector3(493f, 203f, 1f);
				break;
			}
		    case 9: 
			{
				infoText.text = "The Coin Shield summons shields \nonto the table that prevent coins\nfrom falling off the sides. Upgrading\nthis power increases the time that the\nshield stays on the table.";
				infoBackground.transform.localScale = new Vector3(488f, 204f, 1f);
				break;
			}
		    case 10: 
			{
				infoText.text = "The Coin Quake shakes the\ntable and helps you bank coins.\n Upgrading this power increases\n the duration of the quake and \nbanks more coins.";
				infoBackground.transform.localScale = new Vector3(425f, 193f, 1f);
				break;
			}
		    case 11: 
			{
				infoText.text = "The Mega Dozer pushes the\ndozer out to a greater distance.\nUpgrading this power increases \nthe distance that the dozer is \npushed out.";
				infoBackground.transform.localScale = new Vector3(425f, 193f, 1f);
				break;
			}
		    case 12: 
			{
				infoText.text = "The Coin Cannon shoots cannon \nballs that help bank coins. Upgrading \nthis power increases the number of \ncannon balls that shoot out.";
				infoBackground.transform.localScale = new Vector3(483f, 193f, 1f);
				break;
			}
		    case 13:
			{
				infoText.text = "The Tornado calls forth a \npowerful swirling wind that helps\nbank coins. Upgrading this power\nincreases the size of the tornado \nand banks more coins.";
				infoBackground.transform.localScale = new Vector3(436f, 193f, 1f);
				break;
			}
		    case 14: 
			{
				infoText.text = "Offline Regen decides how many \ncoins are regenerated while you are \naway from the game. Upgrading this \nability increases the amount of \ncoins that you regenerate.";
				infoBackground.transform.localScale = new Vector3(475f, 193f, 1f);
				break;
			}
		    case 15: 
			{
				infoText.text = "Regen Max decides how many\ncoins you can regenerate at \nmost while you are away. \nUpgrading this ability increases \nthe total number of coins you \ncan regenerate while away.";
				infoBackground.transform.localScale = new Vector3(438f, 227f, 1f);
				break;
			}
		    case 16: 
			{
				infoText.text = "Prize Luck decides how often \nprizes appear on the table. \nUpgrading this ability increases \nthe chance for prizes to spawn \non the table.";
				infoBackground.transform.localScale = new Vector3(426f, 205f, 1f);
				break;
			}
		    case 17: 
			{
				infoText.text = "Chips Luck decides how often \n\t\t\trare chips appear on the table. \n\t\t\t\tUpgrading this ability increases \n\t\t\t\tthe chance for rare chips to spawn \n\t\t\t\t\ton the table.";
				infoBackground.transform.localScale = new Vector3(461f, 207.5f, 1f);
				break;
			}
		    case 18: 
			{
				infoText.text = "Banking an XP Chip gives\n\t\t\t\tyou bonus XP.Upgrading \n\t\t\t\t\tthis chip increases the amount\n\t\t\t\t\tof XP that you will get.";
				infoBackground.transform.localScale = new Vector3(420f, 186f, 1f);
				break;
			}	
			case 19: 
			{
				infoText.text = "The very essence of the Jungle bends\n to your will as you summon a barrier \nthat prevents items from falling off \nthe sides of the table and pushes \nthem back in, maximizing your rewards. \nUse the Jungle Fence to save those \nprecious items while simultaneously \npushing your earnings in safely.";
				infoBackground.transform.localScale = new Vector3(538f, 276f, 1f);
				break;
			}
			case 20: 
			{
				infoText.text = "The Monkey Drum power bounces \nitems on the table, causing \nthem to move forward. Upgrading \nthis power makes items bounce \nfor longer.";
				infoBackground.transform.localScale = new Vector3(465f, 202f, 1f);
				break;
			}
			case 21: 
			{
				infoText.text = "This karma magic helps push the \ndozer out to a greater distance. \nUpgrading this power increases the \ndistance that the dozer extends to.";
				infoBackground.transform.localScale = new Vector3(491f, 198f, 1f);
				break;
			}
			case 22: 
			{
				infoText.text = "The Pigmy Ambush launches a \nswift and powerful attack that \nhelps bank items. Upgrading this \npower increases the effectiveness \nof the Pigmy assault.";
				infoBackground.transform.localScale = new Vector3(458f, 194f, 1f);
				break;
			}
			case 23: 
			{
				infoText.text = "Spirit Call invokes mystical \nJungle spirits that whoosh items \nup and forward. Upgrading this \npower increases the number of \nspirits that you can summon.";
				infoBackground.transform.localScale = new Vector3(434f, 184f, 1f);
				break;
			}
		    // An unknown index only logs; the dialog below still opens with the text last set.
		    default: DebugUtility.Debug.Log("Invalid Lab Slot (inc)"); break;
		}
			
		Activate(refs.infoDialog);
		TweenAlpha backgroundTween = infoBackground.GetComponent<TweenAlpha>();
		TweenAlpha textTween = infoText.GetComponent<TweenAlpha>();
		// Both fade from 0 to 1 over 0.25 s, restarted from the beginning each time.
		backgroundTween.from = 0;
		textTween.from = 0;
		
		backgroundTween.to = 1;
		textTween.to = 1;
			
		backgroundTween.duration = .25f;
		textTween.duration = .25f;
		
		// Clearing the receiver and callback means no finish handler runs when this fade ends.
		backgroundTween.eventReceiver = null;
		backgroundTween.callWhenFinished = string.Empty;
			
		backgroundTween.Reset();
		backgroundTween.Play(true);
		textTween.Reset();
		textTween.Play(true);
	}
}
