/*
 * Wraps the native in-app purchase manager for a game shop: it maps product ids to in-game
 * currency grants, drives the shop screen's layout, and switches between full-price and discounted
 * (d20) product ids. Initialize registers the purchase and video callbacks once. OnOpen then
 * builds the screen from the refs it finds, picks the sale mode, bundle and banner, and positions
 * the scroll view. A Buy method calls Purchase, which stores the pending pid and price in static
 * state. The native manager later calls PurchaseComplete, PurchaseFailed or PurchaseCanceled,
 * which read that state for analytics. OnClose clears refs, so UI updates after closing depend on
 * the null guards in RefreshLabels.
 */
using UnityEngine;

public static class cShop {
    /// <summary>
    /// Pricing mode for the whole shop. d20 makes every Buy method with a discounted product id use
    /// the discounted id and its lower price, for example 19.99 becomes 15.99.
    /// </summary>
    public enum Sale {
        none,
        d20
    }
    private const float WEEKEND_SALE_FACTOR = 0.2f; // 20% off all puchases during weekends
    private const float EVENT_SALE_FACTOR   = 0.4f;
    /// <summary>
    /// Set by Purchase and read by PurchaseFailed and PurchaseCanceled for analytics. It holds only
    /// the most recent attempt.
    /// </summary>
    private static string           currentPid = string.Empty;
    /// <summary>
    /// Price recorded when the purchase started. PurchaseComplete reports it to analytics because
    /// the result object carries no price.
    /// </summary>
    public static float             currentItemPrice = 0f;
    /// <summary>
    /// Found under the active kit in OnOpen and set to null in OnClose. Most UI methods here
    /// dereference it without checking, so they must only run while the shop screen is open.
    /// </summary>
    public static pUIShopReferences refs = null;
    /// <summary>
    /// Written only by SetSaleMode, which Initialize and OnOpen call. It decides which product id
    /// each Buy method sends.
    /// </summary>
    public static Sale              sale = Sale.none;
    /// <summary>
    /// Set from outside before the shop opens. OnOpen reads it to show the free shop instead of the
    /// paid shop, and Initialize and OnClose reset it.
    /// </summary>
    public static bool              isFreeShopRedirect = false;
    /// <summary>
    /// Tracks whether the free shop view is on screen. ShowFreeShopUI sets it, and HideFreeShopUI
    /// and OnClose clear it.
    /// </summary>
    public static bool              isFreeShopOpen = false; 

    /// <summary>
    /// Thresholds for GetBundleType. Row 0 is used in the first pass and row 1 in the second. The
    /// columns follow the order potions, dollars, spin tokens, gold bars, and an item qualifies
    /// when the player's count is at or below the threshold.
    /// </summary>
    public static int[,] itemsCheckValueLst = new[,]{ { 0, 10, 0, 30 }, {5, 100, 5, 200} }; 
    /// <summary>
    /// Bundle quantity for each item, in the same column order as the thresholds: 3 potions, 15
    /// bucks, 8 spin tokens, 30 gold bars.
    /// </summary>
    public static int[] itemsValueLst = new[]{ 3, 15, 8, 30 };
    /// <summary>
    /// The code everywhere refers to these ids by index, so inserting or reordering entries changes
    /// what is charged and granted. The layout is: 0-4 coins full price, 5-9 coins discounted,
    /// 10-13 bucks, 14-16 bucks discounted, 17-19 spin tokens, 20-22 discounted spin tokens, 23
    /// bronze key, 24-27 potions, 28-33 gold bars alternating full and discounted, 34-37 bundles.
    /// The list is passed to the iOS and Amazon initializers.
    /// </summary>
    public static string[] productIds = new string[] {
        "com.alvezo.coinparty.google.coins_d0_v50_v3",
        "com.alvezo.coinparty.google.coins_d0_v300_v3",
        "com.alvezo.coinparty.google.coins_d0_v650_v3",
        "com.alvezo.coinparty.google.coins_d0_v1500_v3",
        "com.alvezo.coinparty.google.coins_d0_v4000_v3",
        "com.alvezo.coinparty.google.coins_d20_v50_v3",
        "com.alvezo.coinparty.google.coins_d20_v300_v3",
        "com.alvezo.coinparty.google.coins_d20_v650_v3",
        "com.alvezo.coinparty.google.coins_d20_v1500_v3",
        "com.alvezo.coinparty.google.coins_d20_v4000_v3",
        "com.alvezo.coinparty.google.partybucks_d0_v200_v3",
        "com.alvezo.coinparty.google.partybucks_d0_v30_v3",
        "com.alvezo.coinparty.google.partybucks_d0_v75_v3",
        "com.alvezo.coinparty.google.partybucks_d0_v10_v3",
        "com.alvezo.coinparty.google.partybucks_d20_v200_v3",
        "com.alvezo.coinparty.google.partybucks_d20_v30_v3",
        "com.alvezo.coinparty.google.partybucks_d20_v75_v3",
        "com.alvezo.coinparty.google.spintokens_d0_v100_v3",
        "com.alvezo.coinparty.google.spintokens_d0_v15_v3",
        "com.alvezo.coinparty.google.spintokens_d0_v35_v3",
        "com.alvezo.coinparty.google.spintokens_d20_v100_v3",
        "com.alvezo.coinparty.google.spintokens_d20_v15_v3",
        "com.alvezo.coinparty.google.spintokens_d20_v35_v3",
        "com.alvezo.coinparty.google.bronzekey_d0_v1_v3",
        "com.alvezo.coinparty.google.potions_d0_v1_v3",
        "com.alvezo.coinparty.google.potions_d0_v4_v3",
        "com.alvezo.coinparty.google.potions_d0_v15_v3",
        "com.alvezo.coinparty.google.potions_d20_v15_v3",
        "com.alvezo.coinparty.google.gbars_d0_v200_v3",
        "com.alvezo.coinparty.google.gbars_d20_v200_v3",
        "com.alvezo.coinparty.google.gbars_d0_v500_v3",
        "com.alvezo.coinparty.google.gbars_d20_v500_v3",
        "com.alvezo.coinparty.google.gbars_d0_v1200_v3",
        "com.alvezo.coinparty.google.gbars_d20_v1200_v3",
        "com.alvezo.coinparty.google.ibundle_v3",
        "com.alvezo.coinparty.google.ebundle_v3",
        "com.alvezo.coinparty.google.bbundle_v3",
        "com.alvezo.coinparty.google.starterpack_v3"
    };

    /// <summary>
    /// True only while GetBundleType found two qualifying items. AdjustScrollAndPrices reads it to
    /// choose the scroll layout.
    /// </summary>
    private static bool isBundleEnabled = false;
    private static bool isSaleEnabled = false;

    /// <summary>
    /// Latest result of GetBundleType, or null. BuyIBundle copies it at purchase time.
    /// </summary>
    public static mBundleItems[] bundleItems = null;

    /// <summary>
    /// Tab to scroll to the next time the shop opens. SnapCameraToTab resets it to none after using
    /// it, so each request is used once.
    /// </summary>
    private static ShopCameraSnapTabs shopCameraSnap = ShopCameraSnapTabs.none;

    /// <summary>
    /// Side-channel output of GetItemNamesFromUI. It is read right after that call, so the two
    /// calls must stay adjacent.
    /// </summary>
    private static int quantityFromUI = 0;
    #region Initiaization
    /// <summary>
    /// Initializes the shop.  Needs to be very happy.  Also sets up callbacks
    /// for all possible messages sent from the Native Shop Manager.
    /// </summary>
    public static void Initialize() {
        // Only the Google path passes a key instead of the product list. A platform not listed
        // here skips native initialization but still registers the listeners below.
        if(gSimulation.platform == gSimulation.Platform.iOS) {
            MSShopManager.InitializeIOS(productIds);
        } else if(gSimulation.platform == gSimulation.Platform.Google) {
            MSShopManager.InitializeGoogle(gSimulation.googleKey);
        } else if(gSimulation.platform == gSimulation.Platform.Amazon) {
            MSShopManager.InitializeAmazon(productIds);
        } else if(gSimulation.platform == gSimulation.Platform.WP8) {
            MSShopManager.InitializeWP8();
        }

        // These are multicast delegates appended with +=, so calling Initialize more than once
        // would run each handler once per call.
        MSShopManager.networkUnavailableListeners += NetworkUnavailable;
        MSShopManager.purchasesDisabledListeners += PurchasesDisabled;
        MSShopManager.purchaseSuccessListeners += PurchaseComplete;
        MSShopManager.purchaseFailedListeners += PurchaseFailed;
        MSShopManager.purchaseCanceledListeners += PurchaseCanceled;
        // Rewarded-video results are sent to the free shop rather than handled here.
        cAdsManager.Instance.videoFinishedListeners += cFreeShop.GiveRewardOnVideoSuccess;
        cAdsManager.Instance.videoNotAvailableListeners += cFreeShop.NoVideoAvailable;

        isFreeShopRedirect  = false;

        // Sets the sale mode here so Buy methods choose correct ids even before the shop screen
        // has been opened.
        SetSaleMode();
    }

    /// <summary>
    /// An active event sale takes priority. Otherwise a weekend with the weekend-sale setting equal
    /// to 1 also gives d20. Both cases use the same discounted products. The same test is repeated
    /// in SetBanner and HideFreeShopUI, so changing the rule means changing all three.
    /// </summary>
    public static void SetSaleMode() {
        if (cEventsManager.IsEventSaleValid()) {
            sale = Sale.d20;
        } else if (cUtils.IsWeekend && cSaleSettings.isWeekendSale == 1) {
            sale = Sale.d20;
        } else {
            sale = Sale.none;
        }
    }

        /// <summary>
        /// Called when the shop UI is brought online
        /// </summary>
    public static void OnOpen(GameObject activeKit) {
        // Every later step in OnOpen uses refs, so this lookup must run first.
        refs = activeKit.transform.FindChild("UIShopReferences").GetComponent<pUIShopReferences>();

        UpdateHeaderFooterTextures();

        UpdateTabTitlesTextures();

        // Runs again on every open because an event or weekend may have started or ended since
        // Initialize.
        SetSaleMode();

        RefreshLabels();

        Resources.UnloadUnusedAssets();

        cLoadingView.Hide();

        cAnalyticsInterface.BankOpen();
        cAdsManager.Instance.PreLoadAds();

        // In the free shop path SetBundleData and SetBanner are skipped, so isBundleEnabled and
        // isSaleEnabled keep their values from the last time they were computed.
        if(isFreeShopRedirect) {
            ShowFreeShopUI();
            isFreeShopOpen = true;
        } else {
            SetBundleData();
            SetBanner();

            isFreeShopOpen = false;
        }

        // Must come after SetBundleData and SetBanner, because both flags it reads are set there.
        AdjustScrollAndPrices();

        // Runs only when a caller queued a tab through SetCameraSnap before opening.
        if (shopCameraSnap != ShopCameraSnapTabs.none) {
            SnapCameraToTab();
        }
    }

    /// <summary>
    /// Queues a tab for the next OnOpen. Calling SnapCameraToTab directly while the shop is open
    /// also uses the queued value.
    /// </summary>
    public static void SetCameraSnap(ShopCameraSnapTabs snap) {
        shopCameraSnap = snap;
    }

    public static void SnapCameraToTab() {

        // Returns without clearing the snap flag, so a request made before the shop is up is kept
        // for OnOpen.
        if(cUI.activeId != cUI.UI.shop || refs == null || refs.tabTitles == null || refs.dragComp == null) {
            return;
        }

        // The enum value is used as an index into tabTitles, so the enum order must match the tab
        // order. none must fall outside the valid range, or the bounds check below will reject it.
        int tabIndex = (int)shopCameraSnap;
        if(tabIndex < 0 || tabIndex >= refs.tabTitles.Length) {
            return;
        }
        // Get the camera's default target position

        Vector3 panelPos = refs.dragComp.gameObject.transform.position;

        // Get the center that the scroll view should be snapping to, then compute how far away
        // it is from the camera's target back by how much the bottom means extends below the
        // scroll view
        float camOffset = sale == Sale.none ? -.6f : -.51f;
        // Example: a tab title at world y 1.2 with no sale gives targetY 1.2 - 0.6 = 0.6. During a
        // sale the offset is -0.51, which gives 0.69.
        float targetY = refs.tabTitles[tabIndex].transform.position.y + camOffset;

        // Set the new camera target and snap to it
        Vector3 newCamCenter = new Vector3(panelPos.x, targetY, panelPos.z);
        // Springs the scroll panel to the new position with strength 2 instead of jumping there.
        SpringPosition spring = SpringPosition.Begin(refs.dragComp.gameObject, newCamCenter, 2f);
        // Ignoring time scale lets the spring move even while game time is paused or slowed.
        spring.ignoreTimeScale = true;
        // World space is needed because targetY was computed from world positions, not local ones.
        spring.worldSpace = true;

        // Clear the snap flag
        shopCameraSnap = ShopCameraSnapTabs.none;
    }

    /// <summary>
    /// Updates the header and footer textures.
    /// </summary>
    private static void UpdateHeaderFooterTextures() {
        // Table 0 keeps the default (ocean) setup. Only table 1 swaps in the jungle header and
        // footer, and any other id changes nothing.
        switch(cMasterPrefs.Instance.TableId)    {         
            case 0:         
                //Section for Ocean Table         
                break;
            case 1:          
                //Section for Jungle Table     
                refs.jungleHeaderFooterParent.SetActive(true);
                refs.oceanHeaderFooterParent.SetActive(false);    
                break;
        }
    }

    /// <summary>
    /// Updates the tab titles textures.
    /// </summary>
    private static void UpdateTabTitlesTextures() {
        string       mainTitle       = string.Empty;
        string       backButton      = string.Empty;

        // Table 0 returns before touching any tab, so the default sprites and label colors stay as
        // they are.
        switch(cMasterPrefs.Instance.TableId) {
            case 0:         
                //Section for Ocean Table   
                return;
            case 1:         
                //Section for Jungle Table
                mainTitle           = "j_main_title_all_four_tabs_bg"; 
                backButton          = "back_button_jungle";           
                break;
        }

        // Every tab title gets the same background sprite and a fixed label color. The title must
        // have a UISprite and a UILabel in its children.
        foreach (GameObject tabTitle in refs.tabTitles) {
            tabTitle.GetComponentInChildren<UISprite>().spriteName = mainTitle;
            tabTitle.GetComponentInChildren<UILabel>().color = new Color(56f / 255f, 30f / 255f, 2f / 255f);
        }
        // Only the first UISprite under the back button is renamed.
        refs.backBtn.GetComponentsInChildren<UISprite>()[0].spriteName = backButton;
    }

    public static void SetBundleData() {
        bundleItems = GetBundleType();
        // A bundle needs exactly two valid entries. GetBundleType returns null when fewer than two
        // items qualify, which leads to the else branch.
        if(bundleItems != null && bundleItems.Length >= 2 && bundleItems[0] != null && bundleItems[1] != null) {
            isBundleEnabled = true;
            // Takes its visibility from the scroll view, so the bundle stays hidden while the free
            // shop has the scroll view off.
            NGUITools.SetActive(refs.iBundle, refs.scrollUI.activeSelf);
            refs.iBundleItemLbl2.text = "" + bundleItems[0].value;
            refs.iBundleItemLbl3.text = "" + bundleItems[1].value;
            string imgName = string.Empty;
            // An item type with no matching branch keeps the previous sprite name, or an empty
            // name for slot 0. PurchaseCompletIBundle may later read these sprite names back to
            // decide what to grant.
            for(int i = 0; i < 2; i++) {
                if(bundleItems[i].itemType == mBundleItems.ItemType.bucks) {
                    imgName = "bottom_buck_icon";
                } else if(bundleItems[i].itemType == mBundleItems.ItemType.goldBars) {
                        imgName = "goldbar_bottom";
                } else if(bundleItems[i].itemType == mBundleItems.ItemType.potion) {
                        imgName = "potion_bottom";
                } else if(bundleItems[i].itemType == mBundleItems.ItemType.spinToken) {
                    imgName = "bottom_token_icon";
                }
                if(i == 0) {
                        refs.iBundleItemImg2.spriteName = imgName;
                    } else {
                    refs.iBundleItemImg3.spriteName = imgName;
                }
            }
            // Resizes the sprites to their native pixel size, since different icons can have
            // different sizes.
            refs.iBundleItemImg2.MakePixelPerfect();
            refs.iBundleItemImg3.MakePixelPerfect();
        } else {
            isBundleEnabled = false;
            NGUITools.SetActive(refs.iBundle, false);
        }
    }
    #endregion

    #region Callbacks from the Native Shop Manager

    /// <summary>
    /// All Purchases are processed through here.
    /// </summary>
    /// <param name="pid">SKU of the item to purchase</param>
    /// <param name="price">used for logging in analytics</param>
    public static void Purchase(string pid, float price) {

        // Analytics is logged before the native call, so a try is counted even if StartPurchase
        // fails at once.
        currentItemPrice = price;
		cAnalyticsInterface.BankIAPTry(pid);
        
		currentItemPrice    = price;
        currentPid          = pid;
     
		// The waiter stays up until a completion or cancel callback calls DisableWaiter.
		cHudDialogs.EnableWaiter();
        // The result comes back asynchronously through the listeners registered in Initialize, not
        // as a return value.
        MSShopManager.StartPurchase(pid);
    }

    public static void NetworkUnavailable() {
        cHudDialogs.ShowNetworkDialog();
    }

    public static void PurchasesDisabled() {
        if(gSimulation.platform == gSimulation.Platform.iOS) {
            cHudDialogs.ShowEnableIOSPaymentsDialog();
        }
    }

    /// <summary>
    /// Called if any purchases fail for any one of the reasons documented in the Native shop manager
    /// </summary>
    /// <param name="result">fer some unknown reason</param>
    public static void PurchaseFailed(MSShopTranResult result) {
        // Uses the pid stored by the last Purchase call, not one taken from the result.
        cAnalyticsInterface.BankIAPFailed(currentPid);

        // Error code 3 gets a Google login dialog. Every other code gets the generic error dialog.
        if(result.errorCode == 3) {
            cHudDialogs.ShowGoogleLoginError();
        }
        else { 
            cHudDialogs.ShowErrorDialog();
        }
    }

    /// <summary>
    /// For those souless users who pressed the cancel button...
    /// </summary>
    public static void PurchaseCanceled() {
        cAnalyticsInterface.BankIAPCancel(currentPid);

        cHudDialogs.DisableWaiter();
    }

    /// <summary>
    /// All is well in Whoville, the benevelent hand of Dr. Seuss has blessed us with a happy user
    /// </summary>
    /// <param name="result">contains all the relevant data pertaining the the item purchased</param>
    public static void PurchaseComplete(MSShopTranResult result) {
        // Wraps the result in a nullable so the null check below can run before any field is read.
        MSShopTranResult? checkedResult = result;
        if (checkedResult.HasValue) {
            // The paid-user event is sent once per install, guarded by a saved flag.
            if (!cMasterPrefs.Instance.PaidUserEventSent) {
                cAnalyticsInterface.UserPaid();
                cMasterPrefs.Instance.PaidUserEventSent = true;
            }

            string pid = result.productId;
            cHudDialogs.DisableWaiter();

            int itemValue = 0;

            // Each full-price id and its discounted twin grant the same amount, so a sale changes
            // only the price. itemValue is recorded for analytics and stays 0 for the key and the
            // bundles.
            if (pid == productIds[0] || pid == productIds[5]) {
                itemValue = 50;
                AddCoins(50);             
            } else if (pid == productIds[1] || pid == productIds[6]) {
                itemValue = 300;
                AddCoins(300);
            } else if (pid == productIds[2] || pid == productIds[7]) {
                itemValue = 650;
                AddCoins(650);
            } else if (pid == productIds[3] || pid == productIds[8]) {
                itemValue = 1500;
                AddCoins(1500);
            } else if (pid == productIds[4] || pid == productIds[9]) {
                itemValue = 4000;
                AddCoins(4000);
            } else if (pid == productIds[10] || pid == productIds[14]) {
                itemValue = 200;
                AddBucks(200);
            } else if (pid == productIds[12] || pid == productIds[16]) {
                itemValue = 75;
                AddBucks(75);
            } else if(pid == productIds[11] || pid == productIds[15]) {
                itemValue = 30;
                AddBucks(30);
            } else if(pid == productIds[13]) {
                itemValue = 10;
                AddBucks(10);
            } else if(pid == productIds[17] || pid == productIds[20]) {
                itemValue = 100;
                AddTokens(100);
            } else if (pid == productIds[19] || pid == productIds[22]) {
                itemValue = 35;
                AddTokens(35);
            } else if (pid == productIds[18] || pid == productIds[21]) {
                itemValue = 15;
                AddTokens(15);
            } else if(pid == productIds[24]) {
                itemValue = 1;
                AddPotions(1);
            } else if (pid == productIds[25]) {
                itemValue = 4;
                AddPotions(4);
            } else if (pid == productIds[26] || pid == productIds[27]) {
                itemValue = 15;
                AddPotions(15);
            }  else if (pid == productIds[28] || pid == productIds[29]) {
                itemValue = 200;
                AddGoldBars(itemValue);
            } else if (pid == productIds[30] || pid == productIds[31]) {
                itemValue = 500;
                AddGoldBars(itemValue);
            } else if (pid == productIds[32] || pid == productIds[33]) {
                itemValue = 1200;
                AddGoldBars(itemValue);
            } else if (pid == productIds[23]) {              
                cQuestCard.isCellPurchased = true;
                cQuestCard.RevealCell(cQuestCard.cardsTableId);
            } else if(pid == productIds[34]) {
                PurchaseCompletIBundle();
            } else if(pid == productIds[35]) {
                PurchaseCompletEBundle();
            } else if(pid == productIds[36]) {
                PurchaseCompletBBundle();
            } else if (pid == productIds[37]) {
                PurchaseCompletSBundle();
            }

            // Saves the new balances to disk right away, before analytics and sound, so a grant is
            // stored even if something later fails.
            EncPlayerPrefs.WriteToDisk();

            // The price comes from the last Purchase call. If this completion belongs to a
            // different purchase, the logged price can be for another product.
            cAnalyticsInterface.BankIAPSuccess(result.productId, currentItemPrice, itemValue);

            cAudio.PlaySound(cAudio.Sound.coinBuyComplete);         
            // Rebuilding the bundle after a grant can remove it, because higher balances may no
            // longer meet the thresholds.
            RecalculateBundle(); //Hide Bundle if all items are maxed            
        } else {
            string errorString = string.Empty;
            
            if(!checkedResult.HasValue) {
                errorString = "MSShopTranResult object is null";
            }

            Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.InAppNullExceptionError, errorString);            
        }
    }

    /// <summary>
    /// Grants 150 coins plus the two dynamic bundle items. For each slot it first tries the copy
    /// queued by BuyIBundle. If there is none and the shop is showing, it reads the item back from
    /// the slot sprites. Otherwise it grants fixed amounts of all four currencies and returns.
    /// </summary>
    private static void PurchaseCompletIBundle() {
        cData.AddCoins(150);
        mBundleItems.ItemType itemType;
        int value;
        for(int i = 0; i < 2; i++) {
            // The queue holds values copied when the purchase started, so a bundle recalculated in
            // between does not change the grant.
            if(gSimulation.bundleItemsInBuyQueue != null && gSimulation.bundleItemsInBuyQueue[i] != null) {
                itemType = gSimulation.bundleItemsInBuyQueue[i].itemType;
                value = gSimulation.bundleItemsInBuyQueue[i].value;
                AwardUserBundleItem(itemType, value);
            }else if(cUI.activeId == cUI.UI.shop && refs != null && refs.iBundleItemImg2 != null) {
                string imgName = i == 0 ? refs.iBundleItemImg2.spriteName : refs.iBundleItemImg3.spriteName;
                itemType = GetItemNamesFromUI(imgName);
                AwardUserBundleItem(itemType, quantityFromUI);
            } else {
                // The fallback grants all four currencies and returns at once, so it replaces any
                // later slot.
                cData.AddDollars(15); //3 minimum
                cData.AddGoldbars(30); //20 minimun
                cData.AddPotions(5); //3 minimum
                cData.AddSpinTokens(8); //5 minimum
                RefreshLabels();
                return;
            }            
        }
        RefreshLabels();        
    }

    /// <summary>
    /// Converts a slot sprite name back to an item type and stores a fixed quantity in
    /// quantityFromUI as a side effect.
    /// </summary>
    private static mBundleItems.ItemType GetItemNamesFromUI(string imgName) {
        mBundleItems.ItemType type = mBundleItems.ItemType.none;
        if(imgName == "bottom_buck_icon") {
            type = mBundleItems.ItemType.bucks;
            quantityFromUI = 15;            
        } else if(imgName == "goldbar_bottom") {
            type = mBundleItems.ItemType.goldBars;
            quantityFromUI = 30;        
        } else if(imgName == "potion_bottom") {
            quantityFromUI = 5;      
            type = mBundleItems.ItemType.potion;
        } else if(imgName == "bottom_token_icon") {
            quantityFromUI = 8;     
            type = mBundleItems.ItemType.spinToken;
        } else {
            // Any unknown sprite name, including an empty one, is treated as 8 spin tokens.
            quantityFromUI = 8;
            type = mBundleItems.ItemType.spinToken;
        }
        return type;
    }

    /// <summary>
    /// A type of none or any type not listed grants nothing.
    /// </summary>
    private static void AwardUserBundleItem(mBundleItems.ItemType type, int quantity) {
        if(type == mBundleItems.ItemType.bucks) {
            cData.AddDollars(quantity);
        } else if(type == mBundleItems.ItemType.goldBars) {
            cData.AddGoldbars(quantity);
        } else if(type == mBundleItems.ItemType.potion) {
            cData.AddPotions(quantity);
        } else if(type == mBundleItems.ItemType.spinToken) {
            cData.AddSpinTokens(quantity);
        }
    }

    /// <summary>
    /// Fixed-content bundle. Only the HUD for the currently active screen is refreshed, and on any
    /// other screen the grant is applied without a visible update.
    /// </summary>
    private static void PurchaseCompletEBundle() {
        cData.AddCoins(300); 
        cData.AddDollars(30);
        cData.AddPotions(6);
        cData.AddSpinTokens(15); 
        // In the main menu with the menu dialog open, the dialog is rebuilt. Without it, only the
        // potion count and coin text on the HUD are updated.
        if(cUI.activeId == cUI.UI.shop) {
            RefreshLabels();
        } else if(cUI.activeId == cUI.UI.mainMenu) {
            if(gSimulation.isMenuOpened) {
                cMainMenu.ShowMenuDialog();
                cHud.UpdatePotionCount();
            } else {
                cHud.UpdatePotionCount();
                cHud.SetCoinText(cMasterPrefs.Instance.Coins.ToString());
            }
        }
    }

    /// <summary>
    /// Same contents and HUD refresh as PurchaseCompletBBundle. PurchaseComplete calls this one for
    /// the starter pack id at index 37.
    /// </summary>
    private static void PurchaseCompletSBundle() {
        DebugUtility.Debug.Log("Hello i am in B purchase complete B bundle");
        cData.AddGoldbars(300);  	
        cData.AddCoins(600);
		cData.AddDollars(50);
		cData.AddPotions(12);
		cData.AddSpinTokens(30);
        if(cUI.activeId == cUI.UI.shop) {
            RefreshLabels();
        } else if(cUI.activeId == cUI.UI.mainMenu) {
            if(gSimulation.isMenuOpened) {
                cMainMenu.ShowMenuDialog();
                cHud.UpdatePotionCount();
            } else {
                cHud.UpdatePotionCount();
                cHud.SetCoinText(cMasterPrefs.Instance.Coins.ToString());
            }
        }
    }
    /// <summary>
    /// Called for the id at index 36 and grants the same amounts as PurchaseCompletSBundle.
    /// </summary>
    private static void PurchaseCompletBBundle() {
        DebugUtility.Debug.Log("Hello i am in S purchase complete S bundle");
        cData.AddGoldbars(300);
        cData.AddCoins(600);
        cData.AddDollars(50);
        cData.AddPotions(12);
        cData.AddSpinTokens(30);
        if(cUI.activeId == cUI.UI.shop) {
            RefreshLabels();
        } else if(cUI.activeId == cUI.UI.mainMenu) {
            if(gSimulation.isMenuOpened) {
                cMainMenu.ShowMenuDialog();
                cHud.UpdatePotionCount();
            } else {
                cHud.UpdatePotionCount();
                cHud.SetCoinText(cMasterPrefs.Instance.Coins.ToString());
            }
        }
    }

    /// <summary>
    /// Does nothing outside the shop screen, because refs may be null there.
    /// </summary>
    private static void RecalculateBundle() {
        if(cUI.activeId == cUI.UI.shop) {
            SetBundleData();
            AdjustScrollAndPrices();//Weekend Sale will set the prices too from within
        }
    }

    /// <summary>
    /// Clearing refs makes later RefreshLabels calls no-ops. The redirect flag is reset so the next
    /// open shows the paid shop.
    /// </summary>
    public static void OnClose() {
        isFreeShopOpen = false;
        isFreeShopRedirect = false;
        refs = null;

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Gets the and show the good deal.
    /// </summary>
    public static void SetBanner() {       

        // Sets isSaleEnabled with the same rule SetSaleMode uses for sale. Both sale cases show
        // the 20% banner and hide the plain banner and the 40% banner.
        if(cEventsManager.IsEventSaleValid()) {
            isSaleEnabled = true;
            NGUITools.SetActive(refs.banner20, true);
            NGUITools.SetActive(refs.banner, false);
            NGUITools.SetActive(refs.banner40, false);
        } else if(cUtils.IsWeekend && cSaleSettings.isWeekendSale == 1) {
            isSaleEnabled = true;
            NGUITools.SetActive(refs.banner20, true);
            NGUITools.SetActive(refs.banner, false);
            NGUITools.SetActive(refs.banner40, false);
        } else {
            // banner40 is not touched in this branch, so it keeps its current state.
            isSaleEnabled = false;
            NGUITools.SetActive(refs.banner20, false);
            NGUITools.SetActive(refs.banner, true);
        }
    }

    /// <summary>
    /// Updates the prices.
    /// </summary>
    private static void UpdatePrices(bool shouldShow) {
        UpdatePricesOfCellsGroup(refs.coinCells, shouldShow);
        UpdatePricesOfCellsGroup(refs.dollarCells, shouldShow);
        UpdatePricesOfCellsGroup(refs.spinTokenCells, shouldShow);
        UpdatePricesOfCellsGroup(refs.potionCells, shouldShow);
        UpdatePricesOfCellsGroup(refs.goldBarCells, shouldShow);
    }

    /// <summary>
    /// Updates the prices of cells group.
    /// </summary>
    /// <param name="cellsGroup">Cells group.</param>
    private static void UpdatePricesOfCellsGroup(GameObject[] cellsGroup, bool shouldShow) {
        // Every cell must carry pShopTabRef. The 0.2 factor is passed for both event and weekend
        // sales.
        foreach(GameObject cell in cellsGroup) {
            cell.GetComponent<pShopTabRef>().UpdateCell(WEEKEND_SALE_FACTOR, shouldShow);
        }
    }

    /// <summary>
    /// Places the scroll bounds and panel for the four combinations of bundle and sale. Panel y is
    /// 298 for bundle only, 323 for both, 250 for sale only and 210 for neither. topLeftBound is
    /// moved only in the two sale layouts.
    /// </summary>
    private static void AdjustScrollAndPrices() {
        if(isBundleEnabled && !isSaleEnabled) {            
            refs.bottomRightBound.transform.localPosition = new Vector3(258, -245f, 0);
            refs.dragComp.transform.localPosition = new Vector3(refs.dragComp.transform.localPosition.x, 298f, 0);
        } else if(isBundleEnabled && isSaleEnabled) {
            refs.topLeftBound.transform.localPosition = new Vector3(-260, 297f, 0);
            refs.bottomRightBound.transform.localPosition = new Vector3(258, -245f, 0);
            refs.dragComp.transform.localPosition = new Vector3(refs.dragComp.transform.localPosition.x, 323f, 0);
        } else if(isSaleEnabled && !isBundleEnabled) {
            refs.topLeftBound.transform.localPosition = new Vector3(-260, 297f, 0);
            refs.bottomRightBound.transform.localPosition = new Vector3(258, -390f, 0);
            refs.dragComp.transform.localPosition = new Vector3(refs.dragComp.transform.localPosition.x, 250f, 0);
        } else if(!isSaleEnabled && !isBundleEnabled) {
            refs.bottomRightBound.transform.localPosition = new Vector3(258, -390f, 0);
            refs.dragComp.transform.localPosition = new Vector3(refs.dragComp.transform.localPosition.x, 210, 0);
        }
        // Only turns sale pricing on. Turning it off is done by HideFreeShopUI through
        // UpdatePrices(false).
        if(isSaleEnabled) {
            UpdatePrices(true);
        }
    }

    /// <summary>
    /// Shows the free shop UI.
    /// </summary>
    public static void ShowFreeShopUI() {

        // Disables dragging and the scroll detector so the hidden paid-shop list cannot be
        // scrolled behind the offer wall.
        isFreeShopOpen = true;


        refs.dragComp.enabled = false;
        refs.scrollDetector.SetActive(false);

        NGUITools.SetActive(refs.offerWallUI, true);
        NGUITools.SetActive(refs.banner20, false);
        NGUITools.SetActive(refs.banner40, false);
        NGUITools.SetActive(refs.scrollUI, false);
        refs.iBundle.SetActive(false);
       
        refs.camera.camera.backgroundColor = new Color(9f / 255f, 38f / 255f, 46f / 255f);
        refs.glow_right.color = new Color(15f / 255f, 68f / 255f, 77f / 255f);        

        refs.title.text = "FREE SHOP";
        refs.countsGroup.transform.localPosition = new Vector3(refs.countsGroup.transform.localPosition.x, -390f, 0);

        cFreeShop.OnOpen();
    }

    /// <summary>
    /// Hides the free shop UI.
    /// </summary>
    public static void HideFreeShopUI() {      
        isFreeShopOpen = false;

        NGUITools.SetActive(refs.offerWallUI, false);
        NGUITools.SetActive(refs.scrollUI, true);        

        RecalculateBundle();

        refs.camera.camera.backgroundColor = new Color(0f / 255f, 62f / 255f, 57f / 255f);
        refs.dragComp.enabled = true;
        refs.scrollDetector.SetActive(true);

        // Repeats the sale rule of SetSaleMode: an event sale, or a weekend with the weekend
        // setting equal to 1.
        bool isEvent = cEventsManager.IsEventSaleValid();

        if(!isEvent && cSaleSettings.isWeekendSale == 1 && cUtils.IsWeekend) {
            isEvent = true;
        }       

        // Clears sale prices only when no sale applies. When a sale applies, the earlier
        // RecalculateBundle call has already gone through AdjustScrollAndPrices.
        if(!isEvent) {
            UpdatePrices(false);
        }

        // Moves the counts group back from the free-shop y of -390.
        refs.countsGroup.transform.localPosition = new Vector3(refs.countsGroup.transform.localPosition.x, 368.7f, 0);

        refs.glow_right.color = new Color(0f, 135f / 255f, 107f / 255f);

        refs.title.text = "COIN SHOP";

        SetBanner();
    }
    #endregion

    /// <summary>
    /// Refreshes the label on the top toolbar
    /// </summary>
    public static void RefreshLabels() {
        // Safe to call from any screen. It writes only when the shop is active and its refs and
        // labels exist.
        if(cUI.activeId == cUI.UI.shop && refs!=null && refs.lblBucks != null) {
            refs.lblBucks.text      = "" + cMasterPrefs.Instance.Dollars;
            refs.lblCoins.text      = "" + cMasterPrefs.Instance.Coins;
            refs.lblTokens.text     = "" + cMasterPrefs.Instance.SpinTokens;
            refs.lblPotion.text     = "" + cMasterPrefs.Instance.InstantKarmaCount;
            refs.lblGoldBars.text   = "" + cMasterPrefs.Instance.GoldBars;
        }
    }

    /// <summary>
    /// Uses the total returned by cData.AddCoins so the main menu HUD shows the new balance without
    /// reading prefs again.
    /// </summary>
    public static void AddCoins(int amount) {
        int totalCoins = cData.AddCoins(amount);
        if(cUI.activeId == cUI.UI.mainMenu) {
            cHud.SetCoinText(totalCoins.ToString());
        }
        RefreshLabels();
    }

    public static void AddBucks(int amount) {
        cData.AddDollars(amount);
        RefreshLabels();
    }

    public static void AddTokens(int amount) {
        cData.AddSpinTokens(amount);
        RefreshLabels();
    }

    /// <summary>
    /// In the main menu, both the HUD potion count and the karma dialog buy button are updated,
    /// since that dialog may be showing.
    /// </summary>
    public static void AddPotions(int amount) {
        cData.AddPotions(amount);
        if(cUI.activeId == cUI.UI.mainMenu) {
            cHud.UpdatePotionCount();
            cHudDialogs.UpdateKarmaDlgBuyBtn();
        }
        if(cUI.activeId == cUI.UI.shop) {
            RefreshLabels();
        }
    }

    public static void AddGoldBars(int amount) {
        cData.AddGoldbars(amount);
        RefreshLabels();
    }

    /// <summary>
    /// The discounted id is chosen only when sale is d20, for example 39.99 instead of 49.99. The
    /// price given here is what analytics reports on completion.
    /// </summary>
    public static void Buy4000Coins() {
        if(sale == Sale.d20) {
            Purchase(productIds[9], 39.99f);
        } else {
            Purchase(productIds[4], 49.99f);
        }
    }

    public static void Buy1500Coins() {
        if(sale == Sale.d20) {
            Purchase(productIds[8], 15.99f);
        } else {
            Purchase(productIds[3], 19.99f);
        }
    }

    public static void Buy650Coins() {
        if(sale == Sale.d20) {
            Purchase(productIds[7], 7.99f);
        } else {
            Purchase(productIds[2], 9.99f);
        }
    }

    public static void Buy300Coins() {
        if(sale == Sale.d20) {
            Purchase(productIds[6], 3.99f);
        } else {
            Purchase(productIds[1], 4.99f);
        }
    }

    /// <summary>
    /// Has no discounted variant, even though ids 5 and 25 exist elsewhere in the list.
    /// </summary>
    public static void Buy50Coins() {
        Purchase(productIds[0], 0.99f);
    }

    public static void Buy200Bucks() {
        if(sale == Sale.d20) {
            Purchase(productIds[14], 15.99f);
        } else {
            Purchase(productIds[10], 19.99f);
        }
    }

    public static void Buy75Bucks() {
        if(sale == Sale.d20) {
            Purchase(productIds[16], 7.99f);
        } else {
            Purchase(productIds[12], 9.99f);
        }
    }

    public static void Buy30Bucks() {
        if(sale == Sale.d20) {
            Purchase(productIds[15], 3.99f);
        } else {
            Purchase(productIds[11], 4.99f);
        }
    }

    public static void Buy10Bucks() {
        Purchase(productIds[13], 1.99f);
    }

    public static void Buy100Tokens() {
        if(sale == Sale.d20) {
            Purchase(productIds[20], 15.99f);
        } else {
            Purchase(productIds[17], 19.99f);
        }
    }

    public static void Buy35Tokens() {
        if(sale == Sale.d20) {
            Purchase(productIds[22], 7.99f);
        } else {
            Purchase(productIds[19], 9.99f);
        }
    }

    public static void Buy15Tokens() {
        if(sale == Sale.d20) {
            Purchase(productIds[21], 3.99f);
        } else {
            Purchase(productIds[18], 4.99f);
        }
    }

    public static void Buy15Potions() {
        if(sale == Sale.d20) {
            Purchase(productIds[27], 3.99f);
        } else {
            Purchase(productIds[26], 4.99f);
        }
    }

    public static void Buy4Potions() {
        Purchase(productIds[25], 1.99f);
    }

    /// <summary>
    /// Unlike the other Buy methods, this one sets the UI sender and logs a bank-open event itself
    /// before starting the purchase.
    /// </summary>
    public static void Buy1Potions() {
        cUI.sender = cUI.UI.potion;
        cAnalyticsInterface.BankOpen();

        Purchase(productIds[24], 0.99f);
    }

    public static void Buy1200GoldeBars() {
        if(sale == Sale.d20) {
            Purchase(productIds[33], 15.99f);
        } else {
            Purchase(productIds[32], 19.99f);
        }
    }

    public static void Buy500GoldeBars() {
        if(sale == Sale.d20) {
            Purchase(productIds[31], 7.99f);
        } else {
            Purchase(productIds[30], 9.99f);
        }
    }

    public static void Buy200GoldeBars() {
        if(sale == Sale.d20) {
            Purchase(productIds[29], 3.99f);
        } else {
            Purchase(productIds[28], 4.99f);
        }
    }

    public static void BuyBronzeKey() {
        Purchase(productIds[23], 4.99f);
    }

    /// <summary>
    /// Before charging, it snapshots the two displayed bundle items into new objects in
    /// gSimulation.bundleItemsInBuyQueue. PurchaseCompletIBundle then grants exactly what was
    /// shown. If the bundle data is incomplete, it hides the bundle and relayouts instead of
    /// purchasing.
    /// </summary>
    public static void BuyIBundle() {
        if(bundleItems != null && bundleItems.Length >= 2 && bundleItems[0] != null && bundleItems[1] != null) {
            // New objects are built instead of copying references, so a later SetBundleData cannot
            // change the queued contents.
            mBundleItems[] arrBundleItemsCopy = new mBundleItems[2];
            arrBundleItemsCopy[0] = new mBundleItems();
            arrBundleItemsCopy[0].itemType = bundleItems[0].itemType;
            arrBundleItemsCopy[0].value = bundleItems[0].value;
            arrBundleItemsCopy[1] = new mBundleItems();
            arrBundleItemsCopy[1].itemType = bundleItems[1].itemType;
            arrBundleItemsCopy[1].value = bundleItems[1].value;
            gSimulation.bundleItemsInBuyQueue = arrBundleItemsCopy;
            Purchase(productIds[34], 4.99f);
        } else {
            //We are here means there is some issue with data and bundle should not have been displayed
            isBundleEnabled = false;
            NGUITools.SetActive(refs.iBundle, false);
            AdjustScrollAndPrices();
        }
    }

    public static void BuyEBundle() {
        Purchase(productIds[35], 9.99f);
    }

    public static void BuyBBundle() {
        Purchase(productIds[36], 19.99f);
    }

    public static void BuyStarterBundle() {
        Purchase(productIds[37], 9.99f);
    }	

    /// <summary>
    /// Picks up to two items the player is low on. The first pass checks each type against the row
    /// 0 thresholds and the second pass against the looser row 1 thresholds. It returns null unless
    /// two items are found.
    /// </summary>
    public static mBundleItems[] GetBundleType() {       
        int itemTypeId = -1;
        int itemsCount = 0;

        // The order here must match the columns of itemsCheckValueLst and itemsValueLst and the
        // order of arrItemTypes.
        int[] arrPlayerItems = { cMasterPrefs.Instance.InstantKarmaCount, cMasterPrefs.Instance.Dollars, cMasterPrefs.Instance.SpinTokens, cMasterPrefs.Instance.GoldBars};
        mBundleItems.ItemType[] arrItemTypes = { mBundleItems.ItemType.potion, mBundleItems.ItemType.bucks, mBundleItems.ItemType.spinToken, mBundleItems.ItemType.goldBars };
        mBundleItems[] bundles = new mBundleItems[2];
        // Example: 0 potions, 50 bucks, 3 tokens and 500 gold bars. Pass 0 picks potion, since 0
        // <= 0. In pass 1 potion is skipped as the last pick, and bucks qualify since 50 <= 100.
        // The result is {potion 3, bucks 15}.
        for(int j = 0 ; j < 2 ; j++) {
            for(int i = 0; i < arrPlayerItems.Length; i++) {
                // Only the last chosen index is excluded. That is enough, because a second pick
                // always returns at once, so only one earlier pick can exist.
                if(arrPlayerItems[i] <= itemsCheckValueLst[j,i] && itemTypeId != i) {
                    itemsCount++;
                    itemTypeId = i;
                    bundles[itemsCount - 1] = new mBundleItems();
                    bundles[itemsCount - 1].itemType = arrItemTypes[i];
                    bundles[itemsCount - 1].value = itemsValueLst[i];
                    if(itemsCount == bundles.Length) {
                        return bundles;
                    }
                }
            }
        }      
        // Returned when fewer than two items qualify over both passes. SetBundleData then hides
        // the bundle.
        return null;
    }   
}
