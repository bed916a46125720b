using UnityEngine;


public static class cFreeShop
{

    private const int coinRewards = 10;
    private const int otherRewards = 1;
    public const int kVideoSeenCoinsReward = 15;
    public const int kVideoSeenBucksReward = 1;
    public const int kVideoSeenSpinTokenReward = 1;

    private static bool spinReward = false;
    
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

    public static void ShowVideo(bool isSpinReward = false)
    {
        spinReward = isSpinReward;
    }

    public static void GiveRewardOnVideoSuccess()
    {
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
