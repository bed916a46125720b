/*
 * Drives the shop, the free shop, the HUD dialogs and purchases through the game's own handlers,
 * each test starting from a new game with the weekend sale off. A purchase fails unless
 * MSShopManager.TestSucceedNextPurchase was called just before it. A paid purchase also leads to a
 * receipt check on GameServer, whose lists are read under GameServer.sync. RunUntil advances
 * frames with short real sleeps between them until a condition holds or its round limit is spent.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
	// a start with no weekend sale whatever the day (cSaleSettings is the economy's switch)
	static void Start()
	{
		GameRun.Start();
		// Set after GameRun.Start, so this value is in force when a test opens the shop.
		cSaleSettings.isWeekendSale = 0;
	}

	static bool Shown(GameObject dialog)
	{
		// activeInHierarchy makes a dialog count as shown only while its parents are active too.
		return dialog.activeInHierarchy;
	}

	static int ReceiptChecks()
	{
		// The receipt list is counted under GameServer.sync, the same lock used when reading its
		// lists below.
		lock (GameServer.sync)
			return GameServer.receiptChecks.Count;
	}

	// runs frames until the server stand-in has answered the game's requests
	static void RunUntil(Func<bool> done)
	{
		// At most 100 rounds of 0.1 s game time plus 10 ms real time. It returns whether or not
		// done() held, so the caller's asserts report a timeout.
		for (int i = 0; i < 100 && !done(); i++) {
			Engine.Run(0.1f);
			System.Threading.Thread.Sleep(10);
		}
		// A last 0.2 s lets the UI react to the final answer.
		Engine.Run(0.2f);
	}

	[Fact]
	public void TheShopOpensWithTheCountersAndClosesBackToTheTable()
	{
		Start();
		cData.AddGoldbars(7);
		cUI.SetUI(cUI.UI.shop);
		Assert.Equal(cUI.UI.shop, cUI.activeId);
		Assert.Equal(cMasterPrefs.Instance.Coins.ToString(), GameRun.Label("lblCoins"));
		Assert.Equal(cMasterPrefs.Instance.GoldBars.ToString(), GameRun.Label("lblGoldBars"));
		// With no sale, the normal banner shows and banner20 is hidden. The event sale test checks
		// the reverse.
		Assert.True(cShop.refs.banner.activeInHierarchy);
		Assert.False(cShop.refs.banner20.activeInHierarchy);
		GameRun.Tap<eShopCloseClicked>();
		Assert.Equal(cUI.UI.mainMenu, cUI.activeId);
		Assert.Equal(cMasterPrefs.Instance.Coins.ToString(), GameRun.Label("coinText"));
		Assert.DoesNotContain("Exception: ", GameRun.log.ToString());
	}

	[Fact]
	public void AnUnpaidPurchaseShowsTheErrorDialogAndGrantsNothing()
	{
		Start();
		cUI.SetUI(cUI.UI.shop);
		// Receipt checks are counted before the buy to show that an unpaid purchase never reaches
		// the server.
		int coins = cMasterPrefs.Instance.Coins, checks = ReceiptChecks();
		GameRun.Tap<eBuyCoins>(b => b.amount = 650);
		Assert.Equal(coins, cMasterPrefs.Instance.Coins);
		Assert.True(Shown(cHudDialogs.refs.errorDialog));
		Assert.False(Shown(cHudDialogs.refs.waiter));
		Assert.Equal(checks, ReceiptChecks());
		// Closing the error dialog stays in the shop.
		GameRun.Tap<eShopDlgClosed>();
		Assert.False(Shown(cHudDialogs.refs.errorDialog));
		Assert.Equal(cUI.UI.shop, cUI.activeId);
	}

	[Fact]
	public void APaidPurchaseGrantsItsItemsAndItsReceiptIsRefusedByTheServer()
	{
		Start();
		cUI.SetUI(cUI.UI.shop);
		int coins = cMasterPrefs.Instance.Coins, checks = ReceiptChecks();
		MSShopManager.TestSucceedNextPurchase();
		GameRun.Tap<eBuyCoins>(b => b.amount = 650);
		// Coins are granted as soon as the purchase is paid, before the server answers. The
		// refusal then shows the error dialog and an error report without taking the coins back.
		Assert.Equal(coins + 650, cMasterPrefs.Instance.Coins);
		Assert.Equal((coins + 650).ToString(), GameRun.Label("lblCoins"));
		RunUntil(() => Shown(cHudDialogs.refs.errorDialog));
		lock (GameServer.sync) {
			Assert.Equal(checks + 1, GameServer.receiptChecks.Count);
			Assert.Contains(GameServer.errorReports, r => r.Values.Any(v => v.Contains("Error in Response from server")));
		}
		Assert.True(Shown(cHudDialogs.refs.errorDialog));
		Assert.Equal(coins + 650, cMasterPrefs.Instance.Coins);
		Assert.DoesNotContain("Exception: ", GameRun.log.ToString());
	}

	[Fact]
	public void TheFreeShopOpensInTheShopAndCloseGoesBackToTheCoinShop()
	{
		Start();
		cUI.SetUI(cUI.UI.shop);
		// The offer wall opens inside the shop, retitled with the scroll list hidden. The first
		// close returns to the coin shop and the second to the table.
		GameRun.Tap<eOpenOfferWall>();
		Assert.Equal("FREE SHOP", cShop.refs.title.text);
		Assert.True(cShop.refs.offerWallUI.activeInHierarchy);
		Assert.False(cShop.refs.scrollUI.activeInHierarchy);
		GameRun.Tap<eShopCloseClicked>();
		Assert.Equal(cUI.UI.shop, cUI.activeId);
		Assert.Equal("COIN SHOP", cShop.refs.title.text);
		Assert.True(cShop.refs.scrollUI.activeInHierarchy);
		GameRun.Tap<eShopCloseClicked>();
		Assert.Equal(cUI.UI.mainMenu, cUI.activeId);
	}

	[Fact]
	public void AVideoWithNoAdShowsNotAvailableAndAnAdPlayedToItsEndGivesTheReward()
	{
		Start();
		int bucks = cMasterPrefs.Instance.Dollars;
		// With no ad ready, the tap shows "not available" and grants nothing. After
		// TestPlayNextAdToEnd the same tap grants cFreeShop.kVideoSeenBucksReward bucks.
		GameRun.Tap<eWatchVideoClick>(v => { v.placement = AdPlacement.GetMoreHUD; v.rewardType = RewardType.Bucks; });
		Assert.True(Shown(cHudDialogs.refs.videoNotAvailableDialog));
		Assert.Equal(bucks, cMasterPrefs.Instance.Dollars);
		cHudDialogs.CloseDialog();
		cAdsManager.Instance.TestPlayNextAdToEnd();
		GameRun.Tap<eWatchVideoClick>(v => { v.placement = AdPlacement.GetMoreHUD; v.rewardType = RewardType.Bucks; });
		Assert.Equal(bucks + cFreeShop.kVideoSeenBucksReward, cMasterPrefs.Instance.Dollars);
		Assert.False(Shown(cHudDialogs.refs.videoNotAvailableDialog));
		Assert.DoesNotContain("Exception: ", GameRun.log.ToString());
	}

	[Fact]
	public void TheNeedCoinsDialogWaitsBehindTheVideoDialogAndComesUpWhenItsButtonClosesIt()
	{
		Start();
		GameRun.Tap<eWatchVideoClick>(v => v.rewardType = RewardType.Coins);
		// The coin video tap leaves its not-available dialog open, so asking for the need-coins
		// dialog does not show it yet.
		cHudDialogs.ShowNeedCoinsDialog();
		Assert.False(Shown(cHudDialogs.refs.needCoinsDialog));
		// Closing the video dialog brings up the waiting need-coins dialog, and a second close
		// hides it.
		GameRun.Tap<eHudDialogCloseClick>();
		Assert.False(Shown(cHudDialogs.refs.videoNotAvailableDialog));
		Assert.True(Shown(cHudDialogs.refs.needCoinsDialog));
		GameRun.Tap<eHudDialogCloseClick>();
		Assert.False(Shown(cHudDialogs.refs.needCoinsDialog));
	}

	[Fact]
	public void InAnEventSaleTheShopSellsTheSaleIdsWhichGrantTheSameItems()
	{
		Start();
		// The sale runs from a minute ago to an hour ahead in Unix seconds: with now 1000,
		// saleStart is 940 and saleEnd 4600.
		long now = cUtils.ConvertFromTimeToUnix(DateTime.Now);
		cMasterPrefs.Instance.EventsServerDates = "{\"saleStart\":" + (now - 60) + ",\"saleEnd\":" + (now + 3600) + "}";
		cUI.SetUI(cUI.UI.shop);
		Assert.True(cShop.refs.banner20.activeInHierarchy);
		Assert.False(cShop.refs.banner.activeInHierarchy);
		int bars = cMasterPrefs.Instance.GoldBars;
		MSShopManager.TestSucceedNextPurchase();
		GameRun.Tap<eBuyGoldBars>(b => b.purchaseType = IAPGoldbars.IAPGoldbars_v500);
		// The log names the sale product at index 31 of cShop.productIds, yet the grant is the
		// same 500 gold bars.
		Assert.Contains("paid for " + cShop.productIds[31], GameRun.log.ToString());
		Assert.Equal(bars + 500, cMasterPrefs.Instance.GoldBars);
		Assert.Equal((bars + 500).ToString(), GameRun.Label("lblGoldBars"));
	}

	[Fact]
	public void TheBundleGrantsTheItemsShownWhenItWasBoughtAndThenHidesWhenNoneAreLow()
	{
		Start();
		cUI.SetUI(cUI.UI.shop);
		Assert.True(cShop.refs.iBundle.activeInHierarchy);
		// The items are read as shown before buying, because the grant is compared per kind
		// against that set.
		mBundleItems[] shown = cShop.bundleItems;
		Assert.Equal(shown[0].value.ToString(), cShop.refs.iBundleItemLbl2.text);
		int coins = cMasterPrefs.Instance.Coins;
		int potions = cMasterPrefs.Instance.InstantKarmaCount, bucks = cMasterPrefs.Instance.Dollars;
		int tokens = cMasterPrefs.Instance.SpinTokens, bars = cMasterPrefs.Instance.GoldBars;
		MSShopManager.TestSucceedNextPurchase();
		GameRun.Tap<eBuyBundle>();
		Assert.Equal(coins + 150, cMasterPrefs.Instance.Coins);
		// got is the change in potions, bucks, spin tokens and gold bars, in the order of types. A
		// kind absent from the bundle sums to 0 and so must not change.
		int[] got = { cMasterPrefs.Instance.InstantKarmaCount - potions, cMasterPrefs.Instance.Dollars - bucks,
			cMasterPrefs.Instance.SpinTokens - tokens, cMasterPrefs.Instance.GoldBars - bars };
		mBundleItems.ItemType[] types = { mBundleItems.ItemType.potion, mBundleItems.ItemType.bucks, mBundleItems.ItemType.spinToken, mBundleItems.ItemType.goldBars };
		for (int i = 0; i < 4; i++)
			Assert.Equal(shown.Where(b => b.itemType == types[i]).Sum(b => b.value), got[i]);
		// Raising every counter leaves none low. Reopening the shop by way of the main menu then
		// hides the bundle.
		cData.AddPotions(50); cData.AddDollars(500); cData.AddSpinTokens(500); cData.AddGoldbars(500);
		cUI.SetUI(cUI.UI.mainMenu);
		cUI.SetUI(cUI.UI.shop);
		Assert.False(cShop.refs.iBundle.activeInHierarchy);
	}

	[Fact]
	public void TheEventBundleBoughtFromTheTableShowsOnTheHud()
	{
		Start();
		int coins = cMasterPrefs.Instance.Coins, potions = cMasterPrefs.Instance.InstantKarmaCount;
		MSShopManager.TestSucceedNextPurchase();
		GameRun.Tap<eBuyEventBundle>();
		// The event bundle grants 300 coins and 6 potions, and the HUD labels show the new totals
		// at once.
		Assert.Equal(coins + 300, cMasterPrefs.Instance.Coins);
		Assert.Equal(potions + 6, cMasterPrefs.Instance.InstantKarmaCount);
		Assert.Equal((coins + 300).ToString(), GameRun.Label("coinText"));
		Assert.Equal((potions + 6).ToString(), GameRun.Label("karmaPotionCount"));
	}

	// the dialog's buy button and potion video: their answers come up over it, not after it closes
	[Fact]
	public void FromTheInstantKarmaDialogAFailedPotionPurchaseAndAMissingVideoShowOverIt()
	{
		Start();
		GameRun.Tap<eKarmaPotionClick>();
		// With no purchase armed, the potion buy from inside the karma dialog shows the error
		// without the waiter.
		GameRun.Tap<eBuyPotions>(b => b.amount = 1);
		Assert.True(Shown(cHudDialogs.refs.errorDialog));
		Assert.False(Shown(cHudDialogs.refs.waiter));
		GameRun.Tap<eShopDlgClosed>();
		Assert.False(Shown(cHudDialogs.refs.errorDialog));
		// With no ad, the potion video shows "not available". Selecting karma type 5 replaces it
		// with the locked-power dialog, and closing that leaves the instant karma dialog showing.
		GameRun.Tap<eWatchVideoClick>(v => { v.placement = AdPlacement.PlacementName1; v.rewardType = RewardType.Potions; });
		Assert.True(Shown(cHudDialogs.refs.videoNotAvailableDialog));
		GameRun.Tap<eInstantKarmaSelect>(k => k.karmaType = 5);
		Assert.False(Shown(cHudDialogs.refs.videoNotAvailableDialog));
		Assert.True(Shown(cHudDialogs.refs.karmaPowerLockedDialog));
		cHudDialogs.CloseDialog();
		Assert.False(Shown(cHudDialogs.refs.karmaPowerLockedDialog));
		Assert.True(Shown(cHudDialogs.refs.instantKarmaDialog));
	}
}
