/*
 * Wraps Google Play Game Services, through the Prime31 plugin, for leaderboards and achievements.
 * Initialize attaches the plugin's event handlers and should run once, since each call adds
 * another set. ShowLeaderboard and ShowAchievements set a pending flag and start sign-in when the
 * player is not signed in. AuthenticationComplete then runs one pending action. Achievement
 * results are turned back into their index in achievementIds before going to cLeaderboards.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;
using DebugUtility;
using Debug = DebugUtility.Debug;

public class cGameServiceGoogle : MonoBehaviour {
    
    private static bool autoOpenLeaderboard = false;
    private static bool autoOpenAchievements = false;
    /// <summary>
    /// Public so other code can ask for an achievement check that runs after the next successful
    /// sign-in.
    /// </summary>
    public static bool autoCheckForAchievements = false;
    
    private static string leaderboardId = "YOUR_GOOGLE_LEADERBOARD_ID";

    public static string[] achievementIds = new string[]
    {
	    
	    "YOUR_GOOGLE_ACHIEVEMENT_ID_01",
"YOUR_GOOGLE_ACHIEVEMENT_ID_02",
"YOUR_GOOGLE_ACHIEVEMENT_ID_03",
"YOUR_GOOGLE_ACHIEVEMENT_ID_04",
"YOUR_GOOGLE_ACHIEVEMENT_ID_05",
"YOUR_GOOGLE_ACHIEVEMENT_ID_06",
"YOUR_GOOGLE_ACHIEVEMENT_ID_07",
"YOUR_GOOGLE_ACHIEVEMENT_ID_08",
"YOUR_GOOGLE_ACHIEVEMENT_ID_09",
"YOUR_GOOGLE_ACHIEVEMENT_ID_10",
"YOUR_GOOGLE_ACHIEVEMENT_ID_11",
"YOUR_GOOGLE_ACHIEVEMENT_ID_12",
"YOUR_GOOGLE_ACHIEVEMENT_ID_13",
"YOUR_GOOGLE_ACHIEVEMENT_ID_14",
"YOUR_GOOGLE_ACHIEVEMENT_ID_15",
"YOUR_GOOGLE_ACHIEVEMENT_ID_16",
"YOUR_GOOGLE_ACHIEVEMENT_ID_17",
"YOUR_GOOGLE_ACHIEVEMENT_ID_18",
"YOUR_GOOGLE_ACHIEVEMENT_ID_19",
"YOUR_GOOGLE_ACHIEVEMENT_ID_20",
"YOUR_GOOGLE_ACHIEVEMENT_ID_21",
"YOUR_GOOGLE_ACHIEVEMENT_ID_22",
"YOUR_GOOGLE_ACHIEVEMENT_ID_23",
"YOUR_GOOGLE_ACHIEVEMENT_ID_24",
"YOUR_GOOGLE_ACHIEVEMENT_ID_25",
"YOUR_GOOGLE_ACHIEVEMENT_ID_26",
"YOUR_GOOGLE_ACHIEVEMENT_ID_27",
"YOUR_GOOGLE_ACHIEVEMENT_ID_28",
"YOUR_GOOGLE_ACHIEVEMENT_ID_29",
"YOUR_GOOGLE_ACHIEVEMENT_ID_30",
"YOUR_GOOGLE_ACHIEVEMENT_ID_31",
"YOUR_GOOGLE_ACHIEVEMENT_ID_32",
"YOUR_GOOGLE_ACHIEVEMENT_ID_33",
"YOUR_GOOGLE_ACHIEVEMENT_ID_34",
"YOUR_GOOGLE_ACHIEVEMENT_ID_35",
"YOUR_GOOGLE_ACHIEVEMENT_ID_36",
"YOUR_GOOGLE_ACHIEVEMENT_ID_37",
"YOUR_GOOGLE_ACHIEVEMENT_ID_38",
"YOUR_GOOGLE_ACHIEVEMENT_ID_39",
"YOUR_GOOGLE_ACHIEVEMENT_ID_40",
"YOUR_GOOGLE_ACHIEVEMENT_ID_41",
"YOUR_GOOGLE_ACHIEVEMENT_ID_42",
"YOUR_GOOGLE_ACHIEVEMENT_ID_43",
"YOUR_GOOGLE_ACHIEVEMENT_ID_44"
        
        
    };


    
    public void Initialize()
    {
        // Only adds handlers; a second call would make every handler run once for each call.
        GPGManager.authenticationSucceededEvent += AuthenticationComplete;
        GPGManager.submitScoreFailedEvent += submitScoreFailedEvent;
        GPGManager.submitScoreSucceededEvent += submitScoreSucceededEvent;
        GPGManager.unlockAchievementFailedEvent += unlockAchievementFailedEvent;
        GPGManager.unlockAchievementSucceededEvent += unlockAchievementSucceededEvent;
    }
    

	
    public void Authenticate()
    {
        Debug.Log("Authenticating Google player...");
        // Authenticate the player with Google Play
        if (!PlayGameServices.isSignedIn())
        {
            // Starts sign-in; the outcome arrives through authenticationSucceededEvent, which is
            // wired to AuthenticationComplete.
            PlayGameServices.authenticate();

        }
        else
        {
            Debug.Log("Already authenticated.");
        }

		

    }
    
    public void AuthenticationComplete (string resp)
    {
        // Only one pending action runs per successful sign-in. The order is leaderboard, then
        // achievements, then the achievement check; the remaining flags stay set.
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
    
    public void AuthenticationFailed ()
    {
        // Clears every pending flag, so no deferred action fires on a later sign-in.
        autoOpenLeaderboard = false;
        autoOpenAchievements = false;
        autoCheckForAchievements = false;
    }

    public void ShowLeaderboard()
    {
        Debug.Log("Show leaderboard request...");
        if (!PlayGameServices.isSignedIn())
        {
            Debug.Log("Player not authenticated, authenticating...");
            autoOpenLeaderboard = true;
            Authenticate();
            return;
        }

        PlayGameServices.showLeaderboard(leaderboardId);
    }

    public void ShowAchievements()
    {
        Debug.Log("Show achievements request...");
        if (!PlayGameServices.isSignedIn())
        {
            Debug.Log("Player not authenticated, authenticating...");
            autoOpenAchievements = true;
            Authenticate();
            return;
        }
        PlayGameServices.showAchievements();
        
    }
    
    public void ReportScore(int score)
    {
		if(PlayGameServices.isSignedIn())
        	PlayGameServices.submitScore(leaderboardId, score, string.Empty);
    }
    void submitScoreFailedEvent(string leaderBoardId,string json)
    {
        Debug.Log("google submit score failed......" + json);
    }
    void submitScoreSucceededEvent(string leaderBoardId,Dictionary<string,object> info)
    {
        Debug.Log("google submit score succeeded......");
    }

    
    
    public void UnlockAchievement(int id)
    {
        Debug.Log("unlocking achievement " + id);
		// Unlike ReportScore this does not check sign-in first. id must be a valid index into
		// achievementIds.
		PlayGameServices.unlockAchievement(achievementIds[id],true);
    }


    void unlockAchievementFailedEvent(string achievementId,string error)
    {
        Debug.Log("google unlock achievement failed......" + error);
        cLeaderboards.unlockAchievementFailedEvent();
    }
    void unlockAchievementSucceededEvent(string achievementId,bool isNew)
    {
        Debug.Log("google unlock achievement succeeded......   isnew = " + isNew);
        // The returned id is mapped back to its array index; an id that is not in the table gives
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
		
        return PlayGameServices.isSignedIn ();
    }
    
    public void LogOut()
    {
		PlayGameServices.signOut();
    }
}
