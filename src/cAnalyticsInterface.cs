/*
 * Records game analytics events and drives the startup, pause and quit steps of the app, then runs
 * the upcoming-prize panel. cAnalytics turns event ids and parameters into GameAnalytics design
 * and business events. cAnalyticsInterface builds those event ids from game actions and fills in
 * parameters from cMasterPrefs, cUI and gSimulation at the moment of each call. It also keeps two
 * coin tallies that PlayAreaEnd turns into a banking percentage and then resets. Ad impressions
 * and the platform are sent through cUnityAnalytics as custom events with string dictionaries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameAnalyticsSDK;
using GameAnalyticsSDK.Events;
using GameAnalyticsSDK.Wrapper;

/// <summary>
/// Thin wrappers over GameAnalytics. String parameters are joined with colons into the design event
/// id. An int argument is sent as the event's numeric value, not as part of the id.
/// </summary>
public static class cAnalytics
{
    /// <summary>
    /// GameAnalytics.NewBusinessEvent takes currency, amount, item type, item id and cart type, in
    /// that order. Here evt becomes the item type and productId the item id. The amount is an
    /// integer in minor units, which is why BankIAPSuccess converts dollars to cents before calling
    /// this.
    /// </summary>
    public static void LogGABusinessEvent(string evt, string productId, int price, string currency)
    {
		GameAnalytics.NewBusinessEvent(currency, price, evt , productId, String.Empty );
    }

    public static void LogGADesignEvent(string evt)
    {
		GameAnalytics.NewDesignEvent(evt);
    }

    public static void LogGADesignEvent(string evt, string param)
    {
        GameAnalytics.NewDesignEvent(evt+":"+param);
    }

	public static void LogGADesignEvent(string evt, string param1, string param2)
    {
		GameAnalytics.NewDesignEvent(evt+":"+param1+":"+param2);
    }
	
    /// <summary>
    /// Only param1 joins the id; param2 is the value. For example ("Bank:Free:Earned", "video", 5)
    /// sends id "Bank:Free:Earned:video" with value 5.
    /// </summary>
    public static void LogGADesignEvent(string evt, string param1, int param2)
    {
		GameAnalytics.NewDesignEvent(evt+":"+param1,param2);
    }
    public static void LogGADesignEvent(string evt, int param)
    {
		GameAnalytics.NewDesignEvent(evt,param);
    }

	public static void LogGADesignEvent(string evt, string param1,string param2,int param3)
    {
		GameAnalytics.NewDesignEvent(evt+":"+param1+":"+param2,param3);
    }

    public static void LogTimedEvent(string evt)
    {
    }

    public static void EndTimedEvent(string evt)
    {
    }
}


/// <summary>
/// Maps game actions to fixed event ids. Most methods read the current level, coins or UI state at
/// call time, so the values logged depend on when the caller fires them.
/// </summary>
public static class cAnalyticsInterface
{
    private const string Bank_Open = "Bank:Open";
    private const string Bank_IAP_Try = "Bank:IAP:Try";
    private const string Bank_IAP_Success = "Bank:IAP:Success";

    private const string Soft_Currency_Earned = "Currency:Earned";
    private const string Soft_Currency_Consumed = "Currency:Consumed";    

    /// <summary>
    /// Running coin tallies for the current play area. They are read and zeroed only by
    /// PlayAreaEnd, so each tally spans the calls made since the last PlayAreaEnd.
    /// </summary>
    public static float coinsGuttered;
    public static float coinsBanked = 0;

    public static void BankOpen()
    {
        // The enum value's name becomes the last id segment. BuyMoreClicked in the upcoming-prize
        // panel sets sender to outOfCoins just before it opens the shop.
        cAnalytics.LogGADesignEvent(Bank_Open,cUI.sender.ToString());
    }

    public static void BankIAPTry(string producId)
    {
        cAnalytics.LogGADesignEvent("IAP_Item", producId);
    }

    public static void UserPaid()
    {
        cAnalytics.LogGADesignEvent("User:Paid", "Level", cMasterPrefs.Instance.Level);
    }
 
    public static void BankIAPSuccess(string producId, float price, int quantity)
    {
        // Converts dollars to whole cents: 4.99 becomes 499. Rounding first stops a float product
        // such as 498.9999 from truncating to 498.
        cAnalytics.LogGABusinessEvent(Bank_IAP_Success, producId, (int) Math.Round(price * 100) ,"USD");
        // A second, separate design event records which UI the shop returns to on close.
        cAnalytics.LogGADesignEvent("Bank:IAP:Success:Sender",cUI.redirectOnCloseUI.ToString());
    }

    public static void BankIAPCancel(string producId)
    {
        cAnalytics.LogGADesignEvent("Bank:IAP:Cancel", producId);
    }

    public static void BankIAPFailed(string producId)
    {
        cAnalytics.LogGADesignEvent("Bank:IAP:Failed", producId);
    }

    public static void BankFree()
    {
        cAnalytics.LogGADesignEvent("Bank:Free", cUI.redirectOnCloseUI.ToString());
    }
    public static void BankFreeHud()
    {
        cAnalytics.LogGADesignEvent("Bank:Free", cUI.redirectOnCloseUI.ToString());
    }

    public static void BankFreeEarned(string option, string CurrencyType, int count)
    {
        cAnalytics.LogGADesignEvent("Bank:Free:Earned", option,count);
    }

    public static void PlayAreaStart()
    {
        cAnalytics.LogGADesignEvent("PlayArea:Start", "Level", cMasterPrefs.Instance.Level);

    }

    public static void PlayAreaEnd()
    {        
        // The percentage of coins that were banked rather than guttered. With 30 banked and 10
        // guttered it is 30/40*100 = 75. The guard leaves it at 0 when nothing was banked, which
        // also avoids dividing by zero when both tallies are 0.
        float bankRate = 0f;

        if (coinsBanked > 0)
        {
            bankRate = (coinsBanked / (coinsBanked + coinsGuttered)) * 100;
        }

        // The tallies are zeroed before logging, so the next play area starts its count from
        // nothing.
        coinsBanked = 0;
        coinsGuttered = 0;

        // The level becomes an id segment and the rate is the value. The int cast truncates, so
        // 66.67 is sent as 66.
        cAnalytics.LogGADesignEvent("PlayArea:End", cMasterPrefs.Instance.Level.ToString(), "Bank_Rate", (int)bankRate);
    }

    public static void PlayAreaPU(string karmaType, string karmaLevel)
    {
        cAnalytics.LogGADesignEvent("PlayArea:PU", karmaType, karmaLevel);
    }

    public static void PlayAreaCoinTry()
    {
        cAnalytics.LogGADesignEvent("PlayArea:Coin:Try", cMasterPrefs.Instance.Coins);
    }

    public static void PlayAreaKarmaTry()
    {
        cAnalytics.LogGADesignEvent("PlayArea:Karma:Try", cMasterPrefs.Instance.Coins);
    }

    public static void PlayAreaKarmaSelected(string karmaType)
    {
        cAnalytics.LogGADesignEvent("PlayArea:Karma", karmaType);
    }

    public static void PlayAreaMenu()
    {
        cAnalytics.LogGADesignEvent("PlayArea:Menu", cMasterPrefs.Instance.Coins);
    }

    public static void PlayAreaLevelUp()
    {
        // The level number is built into the id, so each level gets its own pair of events. At
        // level 7 these are "PlayArea:LevelUp:7_GB" with the gold bar count and
        // "PlayArea:LevelUp:7_Bucks" with the dollar count.
        cAnalytics.LogGADesignEvent("PlayArea:LevelUp:" + cMasterPrefs.Instance.Level.ToString()+"_GB", cMasterPrefs.Instance.GoldBars);
        cAnalytics.LogGADesignEvent("PlayArea:LevelUp:"+ cMasterPrefs.Instance.Level.ToString()+"_Bucks", cMasterPrefs.Instance.Dollars);
    }

    public static void PlayAreaPrize(int prizeId, int prizeColor)
    {
        // The prize id and colour are joined with an underscore into one segment: prize 3, colour
        // 2 gives "PlayArea:Prize:3_2".
        cAnalytics.LogGADesignEvent("PlayArea:Prize", prizeId+"_"+prizeColor);
    }

    

    public static void MenuSelected(string button)
    {
        cAnalytics.LogGADesignEvent("Menu:Selected", button);
    }

    public static void QuestCardCompleted()
    {
        cAnalytics.LogGADesignEvent("Quest:Card:Completed", gSimulation.currentTier.ToString(), cMasterPrefs.Instance.Level);
    }

    public static void QuestCellunlocked(int cellId)
    {
        cAnalytics.LogGADesignEvent("Quest:Cell:unlocked", cellId.ToString(), cMasterPrefs.Instance.Level);
    }

    public static void QuestCellPurchaseTry(int cellId)
    {
        cAnalytics.LogGADesignEvent("Quest:Cell:Purchase:Try", cellId.ToString(), cMasterPrefs.Instance.Level);
    }

    public static void PUUpgrade(string chipId, int chipLevel)
    {
        cAnalytics.LogGADesignEvent("PU:Upgrade", chipId, chipLevel);
        
    }

    #region FACT_BUCKSCONUMSUME
    public static void BucksConsTry(string chipId, int price)
    {
        cAnalytics.LogGADesignEvent("BucksCons:Try", chipId, price);
    }

    public static void BucksConsSuccess(string chipId, int price)
    {
        cAnalytics.LogGADesignEvent("BucksCons:Success", chipId, price);
    }

    public static void BucksConsSpeedTry(string chipId, int price)
    {
        cAnalytics.LogGADesignEvent("BucksCons:Speed:Try", chipId, price);
    }

    public static void BucksConsSpeedSuccess(string chipId, int price)
    {
        cAnalytics.LogGADesignEvent("BucksCons:Speed:Success", chipId, price);
    }
    #endregion

    public static void PrizeSold(int prizeId)
    {
        cAnalytics.LogGADesignEvent("Prize:Sold", prizeId.ToString(),cMasterPrefs.Instance.Level);
    }

    public static void SoftCurrency(SoftCurrencyType currenctyType, int deltaAmount)
    {
        // Only a positive delta counts as earned; a delta of zero is logged as consumed.
        string evt = deltaAmount > 0 ? Soft_Currency_Earned : Soft_Currency_Consumed;
        // The value is sent without a sign, since the direction is already in the id. A delta of
        // -50 of a type logs "Currency:Consumed:<type>" with value 50.
        deltaAmount = Mathf.Abs(deltaAmount);
        cAnalytics.LogGADesignEvent(evt+":"+currenctyType.ToString(), deltaAmount);
    }

    public static void PlayAreaNextPrizeOpen()
    {
        cAnalytics.LogGADesignEvent("PlayArea:NextPrize:Open");
    }

    public static void PlayAreaNextPrizeBuy(int amount)
    {
        cAnalytics.LogGADesignEvent("PlayArea:NextPrize:Buy", amount);
    }

    public static void AdImpression(AdPlacement placement, RewardType rewardType)
    {
        // Goes through cUnityAnalytics rather than GameAnalytics, with enum names as string values
        // under fixed keys.
        Dictionary<string, object> customEventDict = new Dictionary<string, object>();
        customEventDict.Add("Reward Type", rewardType.ToString());
        customEventDict.Add("Location", placement.ToString());
        cUnityAnalytics.Instance.SendCustomEvent("Ad Impression", customEventDict);
    }

    public static void TrackPlatform()
    {
        Dictionary<string, object> customEventDict = new Dictionary<string, object>();
        customEventDict.Add("platform", gSimulation.platform.ToString());
        cUnityAnalytics.Instance.SendCustomEvent("Platform", customEventDict);
    }
}
