/*
 * Decides what a flying box gives. About 70% of the time it starts an ad with a random reward
 * type; otherwise it hands out a free reward at once. Free rewards are announced through the
 * static OnFlyingBoxRewardReceived event. Ad reward types leave out potions while the last potion
 * video is less than two days old.
 */
using UnityEngine;
using System;


public class cFlyingBox {
    
    private float probability;
    
    /// <summary>
    /// Draws at or below 0.3 give a free reward; higher draws start an ad.
    /// </summary>
    private float probabilityFreeReward = 0.3f;

    
    /// <summary>
    /// Called with no null check, so a handler has to be attached before a free reward is given.
    /// </summary>
    public static System.Action<RewardType> OnFlyingBoxRewardReceived;
    
    public cFlyingBox()
    {
        
    }


    public void CalculateReward()
    {
        probability = UnityEngine.Random.Range(0.0f, 1.0f);
        
        if(probability > probabilityFreeReward)
        {           
            cAdsManager.Instance.ShowAds(AdPlacement.Fairy, GetRandomRewardType());
        }
        else
        {
            GiveFreeReward();
        }
    }

    void GiveFreeReward()
    {
        float randomRewardProbability = UnityEngine.Random.Range(0.0f, 1.0f);
        
        // The bands are (0, 0.4) coins, (0.4, 0.8) gold bars, (0.8, 0.9) bucks and (0.9, 1.0) spin
        // tokens. For example, 0.55 gives gold bars. A draw exactly on 0, 0.4, 0.8, 0.9 or 1.0
        // matches no band and gives nothing.
        if(randomRewardProbability > 0.0f && randomRewardProbability < 0.4f)
        {
            cFlyingBox.OnFlyingBoxRewardReceived(RewardType.Coins);
        }
        else if(randomRewardProbability > 0.4f && randomRewardProbability < 0.8f)
        {
            cFlyingBox.OnFlyingBoxRewardReceived(RewardType.GoldBars);
        }
        else if(randomRewardProbability > 0.8f && randomRewardProbability < 0.9f)
        {
            cFlyingBox.OnFlyingBoxRewardReceived(RewardType.Bucks);
        }
        else if(randomRewardProbability > 0.9f && randomRewardProbability < 1.0f)
        {
            cFlyingBox.OnFlyingBoxRewardReceived(RewardType.SpinTokens);
        }
    }    
    
    RewardType GetRandomRewardType()
    {
        int randLimitLow = 1;
        int randLimitHigh = 6;


        double now = cUtils.ConvertFromTimeToUnix( System.DateTime.Now);

        



        // Within two days of the potion timestamp that cFreeShop sets, the upper limit drops to 5,
        // so potions cannot come up.
        if(now - cMasterPrefs.Instance.VideoForPotionTimeStamp<172800/*2 days 60 * 60 * 24 * 2*/)
        {
            randLimitHigh = 5;
        }
        
        // Integer Random.Range leaves out the upper bound: num is 1 to 5 normally, or 1 to 4
        // inside the two-day window, each with equal odds.
        int num = UnityEngine.Random.Range(randLimitLow, randLimitHigh);
        
        if(num ==1)
            return RewardType.Coins;
        else if(num ==2)
            return RewardType.Bucks;
        else if(num ==3)
            return RewardType.SpinTokens;
        else if(num ==4)
            return RewardType.GoldBars;
        else if(num ==5)
            return RewardType.Potions;

        return RewardType.Coins;
    }
}
