/*
 * Connects the game to a Facebook account and keeps the player's progress in step with the game
 * server, using static fields for the profile and the last known server XP. After a valid session
 * or a login, getMe fills the profile in GetUsersFbInfoCallback. That callback ties the device to
 * one Facebook id, downloads the picture and asks the server for XP. getServerXpCallback then
 * uploads the local state if it is ahead, or offers a retrieve if the server is ahead. Retrieve
 * pulls the server state, which is applied and followed by a forced reload of the main scene. A
 * coroutine on the single instance hides the loading view once that reload ends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;


public class cFBStateManager : MonoBehaviour {
    public static cFBStateManager Instance;
    private static string userPictureURL = string.Empty;

    public static string fbId           = string.Empty;
    public static string fbName         = "unknown";
    public static string fbEmail        = "unknown";
    public static string fbUserName     = "unknown";
    /// <summary>
    /// Last XP known to be on the server. SaveStatOnServer uploads only while the local XP is above
    /// this value.
    /// </summary>
    public static int UserXpOnServer = 1;

    /// <summary>
    /// Set only by LoginCallbackSuccess, so the retrieve dialog pops up only after an explicit
    /// login and not after a session restored at start-up.
    /// </summary>
    public static bool UserLoggedInThisSession = false;
    private static string profilePicturePath;

    private static bool isNewUser = false;

    void Awake()
    {
        // Only the instance is kept, because ReloadMainScene starts its coroutine on it.
        // DontDestroyOnLoad keeps the object alive through the scene reload that the coroutine
        // waits on.
        cFBStateManager.Instance = this;
        DontDestroyOnLoad(cFBStateManager.Instance);

    }
    

    public static bool IsUserLoggedIn()
    {
		return FacebookAndroid.isSessionValid();
    }

	
	public static void Initialize()
	{
		FacebookAndroid.init(true);
		if(IsUserLoggedIn()){
			// The stored id is used until getMe answers; the callback then overwrites fbId with
			// the id Facebook returns.
			fbId    = cMasterPrefs.Instance.UserFbId;
            GetUsersFBInfo();	
		}
	}
	
    public static void GetUsersFBInfo()
    {
		Facebook.instance.getMe(GetUsersFbInfoCallback);
    } 

    public static void LoginUser()
    {
        cHudDialogs.ShowFBLoadingDialog();

        // The handlers are attached for each login attempt. Both callbacks detach both handlers,
        // so after success or failure no handler stays attached for the next attempt.
        FacebookManager.sessionOpenedEvent += LoginCallbackSuccess;
        FacebookManager.loginFailedEvent += LoginCallbackFailure;
		
		FacebookAndroid.loginWithReadPermissions(new[] { "email" });
    }    

    public static   void GetUsersFbInfoCallback(string error, FacebookMeResult usersData)
    {
        if(string.IsNullOrEmpty(error) && usersData != null)
        {
            // Blank name, user name and email become "unknown"; the id is copied as it is.
            fbName = string.IsNullOrEmpty(usersData.name) ?"unknown": usersData.name;
            gSimulation.fbUserName = fbName;
            fbUserName = string.IsNullOrEmpty(usersData.username) ?"unknown": usersData.username;
            fbEmail = string.IsNullOrEmpty(usersData.email) ?"unknown": usersData.email;
            fbId = usersData.id;
            
            // The first account seen claims the device. A later login with a different id goes to
            // UsersMisMatch, which logs out and clears the stored id.
            if(string.IsNullOrEmpty(cMasterPrefs.Instance.UserFbId) || cMasterPrefs.Instance.UserFbId.Equals(fbId))
            {
				// The picture download starts before the id is saved. The XP request follows, and
				// its answer arrives in getServerXpCallback.
				DldUsersDP();
                cMasterPrefs.Instance.UserFbId = fbId;
                Singleton<cServerController>.Instance.GetServerXp(fbId);
            }
            else
            {
                UsersMisMatch();
            }

            
        }
        else
        {
             
        }
    }
    
    static void UsersMisMatch()
    {
        LogoutUserOnError();
        cHudDialogs.ShowFBErrorDialog("This game is already registered with another facebook account.", "Error!");
    }
    static void DldUsersDP()
    {
        if(!string.IsNullOrEmpty(fbId))
        {
            Facebook.instance.fetchProfileImageForUserId(fbId, DpDownloadComplete);
        }
        else
        {
            // With no id the completion handler still runs with null, so fbImage is cleared and an
            // open menu is still redrawn.
            DpDownloadComplete(null);
        }   
    }
    static void DpDownloadComplete(Texture2D result)
    {
        gSimulation.fbImage = result;
        // The main menu is redrawn only if it is open; otherwise the picture just waits in
        // gSimulation.
        if(gSimulation.isMenuOpened)
        {
            cMainMenu.ShowMenuDialog();
        }
    }

    /// <summary>
    /// Calls if facebook login is success.
    /// </summary>
    public static void LoginCallbackSuccess() {

        UserLoggedInThisSession = true;
        FacebookManager.sessionOpenedEvent -= LoginCallbackSuccess;
        FacebookManager.loginFailedEvent -= LoginCallbackFailure;
        
        cHudDialogs.CloseFBDlg();
        GetUsersFBInfo();
        // Runs after GetUsersFBInfo has been started, not after it finishes, because getMe answers
        // through a callback.
        cLeaderboards.ValidateFacebookAchievement();
    }

    public static void LoginCallbackFailure(P31Error error)
    {
        FacebookManager.loginFailedEvent -= LoginCallbackFailure;
        FacebookManager.sessionOpenedEvent -= LoginCallbackSuccess;
        
        cHudDialogs.CloseFBDlg();
        cHudDialogs.ShowFBErrorDialog("Unable to connect\n facebook!\n" + error.message, "Error!");
    }
    /// <summary>
    /// Creates a new user if user does not exists on server.
    /// </summary>
    public static void CreateUserOnServer()
    {
        //set new user data on server
        Singleton<cServerController>.Instance.SetCurrentStateOnServer(fbId, fbName, fbEmail, 0, fbUserName);

    }
    /// <summary>
    /// Logouts the user on error.
    /// </summary>
    public static void LogoutUserOnError()
    {
        // Undoes the login on the device. Clearing UserFbId lets the next login bind any account,
        // and the menu is redrawn so it loses the picture and the retrieve button.
        cLoadingView.Hide();
        gSimulation.fbImage = null;
        gSimulation.fbUserName = null;
        cMainMenu.shouldShowRetrieveBtn = false;
        cMasterPrefs.Instance.UserFbId = string.Empty;
		FacebookAndroid.logout();
        if(gSimulation.isMenuOpened)
        {           
            cMainMenu.ShowMenuDialog();
        }
    }
    
    public static void getServerXpCallback(int serverXp, int level)
    {
        UserXpOnServer = serverXp;
        
        Debug.Log("UserXpOnServer :" + UserXpOnServer);
        Debug.Log("cMasterPrefs.Instance.XP:" + cMasterPrefs.Instance.XP);
        // Example: server 120 and local 150 pushes the local state; server 200 and local 150 shows
        // the retrieve button with the server's level. Equal values change nothing.
        if(serverXp < cMasterPrefs.Instance.XP)
        {
            Singleton<cServerController>.Instance.SetCurrentStateOnServer(fbId, fbName, fbEmail, 1, fbUserName);
        }                
        else if(serverXp > cMasterPrefs.Instance.XP)
        {
            cMainMenu.shouldShowRetrieveBtn = true;
            cMainMenu.usersServerLevel = level;
            cMainMenu.UpdateRetrieveBtn();
            // The button is always updated, but the dialog appears only after a login made in this
            // session.
            if(UserLoggedInThisSession)
            {
               
                cHudDialogs.ShowFbRetrieveDialog(level);
            }
            
        }
    }
    
    public static void UpdateServerXpVariable()
    {
        // Treats the local XP as already on the server, so SaveStatOnServer stays quiet until XP
        // grows past it.
        UserXpOnServer = cMasterPrefs.Instance.XP;
    }

    public static void SaveStatOnServer()
    {
        // Uploads only when a session is valid and local XP is above the last known server XP.
        if(IsUserLoggedIn() && UserXpOnServer < cMasterPrefs.Instance.XP)
            Singleton<cServerController>.Instance.SetCurrentStateOnServer(fbId, fbName, fbEmail, 1, fbUserName);
    }

    /// <summary>
    /// Applies a full server state in a fixed order: it clears the table items, makes sure the
    /// prefs objects exist, loads prizes and prefs, refreshes master prefs, reloads the scene and
    /// finally sends the merged state back.
    /// </summary>
    public static void GetServerStateCallbackSuccessXml(mPlayerJson jsonPlayer, Dictionary<string,System.Object> data)
    {
        ClearTableItemsAndHideRtvBtn();
        
        //initialize object if null to avoid null refrence exception
        cPlayerPrefs.InitializeOldPrefsObjectsIfNull();
        
        //load Data
		
        gPlayer.storedPrizes.LoadPrizesFromServerResponse(data);
        cPlayerPrefs.LoadPrefsFromServerResponse(jsonPlayer, data);
        
        //update masterPrefs icons.
        cMasterPrefs.Instance.RepopulateAllMasterPrefs();
        
        //Reload main scene
        ReloadMainScene();
        SendUpdatedJsonStateToServer();
    }
    
    
    static void SendUpdatedJsonStateToServer()
    {
        Singleton<cServerController>.Instance.SetCurrentStateOnServer(fbId, fbName, fbEmail, 1, fbUserName);
    }

    public static void GetServerStateCallbackSuccessJson(string jsonDataString)
    {        
        
        // SetStateFromServerJson returns an error text; empty means success. "Server State
        // Outdated." is still applied, and the local state is then sent back to the server.
        string errorMessage = cMasterPrefs.Instance.SetStateFromServerJson(jsonDataString);
        
        if(errorMessage == string.Empty || errorMessage == "Server State Outdated.")
        {
            ClearTableItemsAndHideRtvBtn();                        
            //Reload main scene
            ReloadMainScene();
            if(errorMessage == "Server State Outdated.")
                SendUpdatedJsonStateToServer();
        }
        else if(errorMessage == "local and server facebook Ids mismatch.")
        {   
            UsersMisMatch();
        }
        
        else
        {
            // Any other error text is reported as a parse failure, with the Facebook id appended
            // to the message.
            cServerController.GetServerStateFailued(gConstants.ErrorCodes.ParseExceptionInServerResponseGetState, errorMessage + fbId);
        }
    }
    
    static void ClearTableItemsAndHideRtvBtn()
    {
        cMainMenu.shouldShowRetrieveBtn = false;
        
        // Both table item lists are emptied before the reload.
        gSimulation.tableItems_Ocean.Clear();
        gSimulation.tableItems_Jungle.Clear();                
    }
    static void ReloadMainScene()
    {
        // Syncs UserXpOnServer before loading. The coroutine is started by name on Instance, so
        // Instance has to exist at this point.
        UpdateServerXpVariable();
        cUI.ForceLoadMainScene();
        //hide loading view when scene has loaded
        Instance.StartCoroutine("HideLoadingViewAfterSceneLoad");
    }

    IEnumerator HideLoadingViewAfterSceneLoad()
    {        
        // Waits one frame at a time while Unity reports a level loading. It then hides the loading
        // view, builds the dialog pools and writes the player prefs to disk.
        while(Application.isLoadingLevel)
        {
            yield return 0;
        }
        cLoadingView.Hide();
        //initialize needed dialogs pool after scene load
        cPool.InitializeNeededPools();
        EncPlayerPrefs.WriteToDisk();
    }

    

    public static void GetServerState()
    {
        // The loading view is hidden again by the scene-reload coroutine or by LogoutUserOnError.
        cLoadingView.Show();
        Singleton<cServerController>.Instance.GetServerState(fbId);
    }
    
    
    #region HANDLE CONNECT BUTTON

    public static void Retrieve()
    {
		// With a valid session the server state is fetched at once. Otherwise it logs in, which
		// leads to the XP comparison and not to a direct fetch.
		if(IsUserLoggedIn())
        {
            GetServerState();
        }
        else
        {
            LoginUser();
        }
    }
    #endregion

}
