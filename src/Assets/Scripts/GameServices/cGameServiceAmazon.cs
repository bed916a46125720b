/*
 * Wraps the GameCircle client for leaderboards and achievements. Initialize attaches readiness
 * handlers and starts the client. The ready handler then attaches the score and achievement
 * handlers and opens any overlay that was asked for before the service was ready. Achievements are
 * addressed by their index in achievementIds, and update results are turned back into that index
 * for cLeaderboards.
 */
using UnityEngine;
using DebugUtility;
using Debug = DebugUtility.Debug;

public class cGameServiceAmazon : MonoBehaviour {
    
    private static bool autoOpenLeaderboard = false;
    private static bool autoOpenAchievements = false;

    /// <summary>
    /// Single leaderboard that every ReportScore call submits to.
    /// </summary>
    private static string leaderboardId = "hallOfFame";

    //the achievement constant is the index in the array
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
        "CasinoLord ",
        "Supporter",
        "Thumbsup"
        
        
    };

    
    public void Initialize()
    {
        // Removing each handler before adding it keeps exactly one subscription, even though
        // ShowLeaderboard and ShowAchievements call Initialize again each time the service is not
        // ready.
        AGSClient.ServiceReadyEvent -= serviceReadyHandler;
        AGSClient.ServiceNotReadyEvent -= serviceNotReadyHandler;
        AGSClient.ServiceReadyEvent += serviceReadyHandler;
        AGSClient.ServiceNotReadyEvent += serviceNotReadyHandler;
        ClientInit();
    }
    
    private void ClientInit()
    {
        const bool supportsLeaderboards = true;
        const bool supportsAchievements = true;
        // Leaderboards and achievements are on; Whispersync is off.
        const bool supportsWhispersync = false;
        
        AGSClient.Init(supportsLeaderboards, supportsAchievements, supportsWhispersync);
    }

    private void serviceNotReadyHandler(string error)
    {
        Debug.Log("GameCircle: Service is not ready:" + error);
        // The pending overlay flags are left set here, so a later ready event still opens the
        // overlay.
        cHudDialogs.ShowLeaderboardNotAvailableDlg();
    }

    private void serviceReadyHandler()
    {
        // Same remove-then-add pattern, because each ready event runs this handler again.
        AGSLeaderboardsClient.SubmitScoreSucceededEvent -= submitScoreSucceeded;
        AGSLeaderboardsClient.SubmitScoreFailedEvent -= submitScoreFailed;
        AGSLeaderboardsClient.SubmitScoreSucceededEvent += submitScoreSucceeded;
        AGSLeaderboardsClient.SubmitScoreFailedEvent += submitScoreFailed;

        AGSAchievementsClient.UpdateAchievementFailedEvent -= updateAchievementsFailed;
        AGSAchievementsClient.UpdateAchievementSucceededEvent -= updateAchievementsSucceeded;
        AGSAchievementsClient.UpdateAchievementFailedEvent += updateAchievementsFailed;
        AGSAchievementsClient.UpdateAchievementSucceededEvent += updateAchievementsSucceeded;
		
        Debug.Log("GameCircle: Service is ready........ ");
        
        // Only one deferred overlay opens per ready event, and the leaderboard comes first. If
        // both were asked for, the achievements flag waits for the next ready event.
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
		
    }
    
    public void ShowLeaderboard()
    {
     	if(!AGSClient.IsServiceReady())
        {
            autoOpenLeaderboard = true;
            
            Initialize();
            return;
        }
        AGSLeaderboardsClient.ShowLeaderboardsOverlay();
    }

    public void ShowAchievements()
    {
     	if(!AGSClient.IsServiceReady())
        {
            autoOpenAchievements = true;
            
            Initialize();
            return;
        }
        AGSAchievementsClient.ShowAchievementsOverlay();
    }
    
    public void ReportScore(int score)
    {
		// Scores reported while the service is not ready are dropped, with no retry.
		if(AGSClient.IsServiceReady())
        	AGSLeaderboardsClient.SubmitScore(leaderboardId, score);
	}

    void submitScoreFailed(string leaderboardId, string error)
    {
        Debug.Log("Submit score failed......." + leaderboardId + " , " + error);
    }

    void submitScoreSucceeded(string leaderboardId)
    {
        Debug.Log("submitScoreSucceeded......." + leaderboardId);
    }
    
    public void UnlockAchievement(int id)
    {
        if(AGSClient.IsServiceReady())
			AGSAchievementsClient.UpdateAchievementProgress(achievementIds[id],100);
    }

    void updateAchievementsFailed(string leaderBoardId, string error)
    {
        Debug.Log("updateAchievementsFailed......." + error);
        // The failure callback passes no achievement index on to cLeaderboards.
        cLeaderboards.unlockAchievementFailedEvent();
    }

    void updateAchievementsSucceeded(string id)
    {
        Debug.Log("updateAchievementsSucceeded......." + id);
        cLeaderboards.unlockAchievementSucceededEvent(getAchievementConstant(id));
    }

    int getAchievementConstant(string achievementId)
    {
        // Case-sensitive linear search over the 44 entries, which is the length of achievementIds.
        // An id that is not in the table gives -1.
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
		
        return AGSClient.IsServiceReady();
    }

    public void CheckInit()
    {
        // Only restarts the client and attaches no handlers, so it depends on an earlier
        // Initialize for the event wiring.
        if(!AGSClient.IsServiceReady())
        {
            ClientInit();
        }
    }
}
