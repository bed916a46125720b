/*
 * Offers the same game-service surface as the Amazon and Google wrappers for iOS. Sign-in,
 * overlay, score and achievement methods have empty bodies, and IsSignedIn always returns false.
 * The callback methods forward logout and achievement results to cLeaderboards, and achievement
 * ids are turned back into their index in achievementIds.
 */
using UnityEngine;

public class cGameServiceIOS : MonoBehaviour {
    
    private static string leaderboardId = "hallOfFame";

    public static string[] achievementIds = new string[]
    {
        "coinThrone",
        "prizeNoble",
        "reignOfFire",
        "coinTraveller",
        "coinHero",
        "CoinCollector",
        "CoinAccumulator",
        "CoinBanker",
        "CoinPlayer",
        "HighRoller",
        "CoinHoarder",
        "CoinShark",
        "CoinKing",
        "CoinEmperor",
        "Millionaire",
        "Snorkeler",
        "Captain",
        "Aquaman",
        "Unlocker",
        "MasterQuester",
        "Dreamer",
        "Wayfarer",
        "Adventurer",
        "Renown",
        "Mythical",
        "Legendary",
        "PlatinumChip",
        "Tinkerer",
        "Manipulator",
        "Upgrader",
        "MaxedOut",
        "Trader",
        "CannonPower",
        "Paladin",
        "TheDozer",
        "NatureWrath",
        "FirstSteps",
        "NewKid",
        "TheWolf",
        "TheBoss",
        "Coinmaster",
        "CasinoLord",
        "Supporter",
        "Thumbsup"
        
        
    };
	
    private static bool autoOpenLeaderboard = false;
    private static bool autoOpenAchievements = false;
    /// <summary>
    /// Public so other code can ask for an achievement check when AuthenticationComplete next runs.
    /// </summary>
    public static bool autoCheckForAchievements = false;
    /// <summary>
    /// Empty body: no sign-in is started, so a pending flag is cleared only when
    /// AuthenticationComplete or AuthenticationFailed is called from outside.
    /// </summary>
    public void Authenticate()
    {
    }
    
    public void AuthenticationComplete()
    {
        // At most one pending action runs per call, in the order leaderboard, achievements, then
        // the achievement check.
        if (autoOpenLeaderboard)
        {
            autoOpenLeaderboard = false;
            ShowLeaderboard();
        }
        else if (autoOpenAchievements)
        {
            autoOpenAchievements = false;
            ShowAchievements();
        }
        else if(autoCheckForAchievements)
        {
            autoCheckForAchievements = false;
            cLeaderboards.CheckForAchievements();
        }
    }
    
    public void AuthenticationFailed(string error)
    {
        autoOpenLeaderboard = false;
        autoOpenAchievements = false;
        autoCheckForAchievements = false;
    }

    public void playerLoggedOut()
    {
        // Passes the logout on so cLeaderboards can update its own state.
        cLeaderboards.GamecenterPlayerLoggedOut();
    }
    
    public void ShowLeaderboard()
    {
    }

    public void ShowAchievements()
    {
    }
    
    public void ReportScore(int score)
    {
    }
    
    public void UnlockAchievement(int id)
    {
    }

    public void  unlockAchievementFailedEvent(string error)
    {
        cLeaderboards.unlockAchievementFailedEvent();
    }

     public void unlockAchievementSucceededEvent(string achievementId)
    {
        // The achievement id is turned into its index before being reported; an unknown id gives
        // -1.
        cLeaderboards.unlockAchievementSucceededEvent(getAchievementConstant(achievementId));
    }

    int getAchievementConstant(string achievementId)
    {
        // Case-sensitive search over the 44 entries in achievementIds.
        for(int i=0;i<44;i++)
        {
            if(achievementId.Equals(achievementIds[i]))
            {
                return i;
            }
        }

        return -1;
    }
    
    public bool IsSignedIn()
    {
		
        // Always false, so callers treat the player as never signed in on this service.
        return false;
    }
    
    public void ResetAchievements()
    {
    }
}
