/*
 * Holds the free-reward side of the shop. OnOpen preloads ads and refreshes the shop.
 * GiveRewardOnVideoSuccess credits the reward tied to a finished video, and the remaining methods
 * show error dialogs.
 */
using UnityEngine;


public static class cFreeShop
{

    private const int coinRewards = 10;
    private const int otherRewards = 1;
    public const int kVideoSeenCoinsReward = 15;
    public const int kVideoSeenBucksReward = 1;
    public const int kVideoSeenSpinTokenReward = 1;

    private static bool spinReward = false;
    
    /// <summary>
    /// This nested enum hides the top-level RewardType inside the class, which is why the video
    /// callback writes global::RewardType.
    /// </summary>
    public enum RewardType { bucks, token, coin };
    
    private static bool flurryVideoAvailable = false;
    private static bool adColonyVideoAvailable = false;

    private static RewardType rewardType; 
    private static string flurryAdSpace = string.Empty;
    public static bool interstitialAdsRecieved = false;
    

    private static cAdMobWp8Helper adMobHelper;

    public static void OnOpen()
    {
        cAdsManager.Instance.PreLoadAds();
        cAnalyticsInterface.BankFree();
        cShop.RefreshLabels();
    }

    /// <summary>
    /// Only records whether the video is for a spin reward; nothing else happens here.
    /// </summary>
    public static void ShowVideo(bool isSpinReward = false)
    {
        spinReward = isSpinReward;
    }

    public static void GiveRewardOnVideoSuccess(System.Enum placement, System.Enum reward)
    {
        // Unboxes the reward; the boxed value has to be a top-level RewardType or the cast throws.
        global::RewardType type = (global::RewardType)reward;
        if (type == global::RewardType.Coins)
        {
            cShop.AddCoins(kVideoSeenCoinsReward);
        }
        else if (type == global::RewardType.Bucks)
        {
            cShop.AddBucks(kVideoSeenBucksReward);
        }
        else if (type == global::RewardType.SpinTokens)
        {
            cShop.AddTokens(kVideoSeenSpinTokenReward);
        }
        else if (type == global::RewardType.GoldBars)
        {
            // Gold bars and potions both give otherRewards, which is 1; coins give 15, bucks 1 and
            // spin tokens 1.
            cShop.AddGoldBars(otherRewards);
        }
        else if (type == global::RewardType.Potions)
        {
            // The potion timestamp is what cFlyingBox reads to keep potions out of its ad rewards
            // for two days.
            cMasterPrefs.Instance.VideoForPotionTimeStamp = cUtils.ConvertFromTimeToUnix(System.DateTime.Now);
            cShop.AddPotions(otherRewards);
        }
    }

    public static void NoVideoAvailable()
    {
        cHudDialogs.ShowVideoNotAvailableDlg();
    }

    public static void NoInternetAccess()
    {
    }
    public static void RewardFailed()
    {
        cHudDialogs.ShowRewardNotAvailableDlg();
    }
}
