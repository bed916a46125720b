/*
 * Sends player XP, game-state, device-token and error-report requests to the game server with
 * Unity's WWW class, and routes each reply to a success or failure handler. Each public
 * Send/Get/Set method builds a URL or form, starts a coroutine that yields on the request, and
 * then branches on the transport error and on the "error"/"status" fields parsed from the JSON
 * reply. The XP, state and device-token requests share one currentRequest slot and one start time
 * and timeout pair, which Update checks each frame. A request that runs past its timeout is
 * remembered as timedOutRequest, and its coroutine drops the reply when the request finally
 * completes. Most failure paths show a dialog and/or post an error report through SendBadData.
 */
#region

using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using fastJSON;

#endregion

public class cServerController : Singleton<cServerController>
{
  #region Constants

  /// <summary>
  /// Timeouts in seconds, compared with the Time.time elapsed since startTime in Update; only the
  /// value set by the most recently started request is in force.
  /// </summary>
  private const float TIME_OUT_GET_XP = 10f;
  private const float TIME_OUT_GET_STATE = 20f;
  private const float TIME_OUT_SET_STATE = 10f;
  private const float TIME_OUT_SET_DEVICE_TOKEN = 10f;
  private const float TIME_OUT_ERROR_LOG = 10f;

  #endregion

  #region Variables

  /// <summary>
  /// Busy flags that drop a new save or device-token call while one is pending; each is cleared in
  /// its coroutine once the request finishes, whether or not it timed out.
  /// </summary>
  private bool isSetServerStateInProgress;
  private bool isSetDeviceTokenInProgress;
  /// <summary>
  /// Holds the one request that Update watches for timeout; each new XP, state or device-token
  /// request replaces it.
  /// </summary>
  private WWW currentRequest;
  /// <summary>
  /// Holds the last request Update gave up on, so that its coroutine can tell it apart and skip the
  /// callbacks; it holds only one request at a time.
  /// </summary>
  private WWW timedOutRequest;
  /// <summary>
  /// Shared by all timed requests, so starting a new request restarts the clock for whatever
  /// currentRequest then holds.
  /// </summary>
  private float startTime;
  private float timeOutTime;
  /// <summary>
  /// Separate clock for error reports, which Update does not watch.
  /// </summary>
  private float startTimeErroLog;
  /// <summary>
  /// Suffix appended to the GET URLs so the server receives the client release, e.g. "/" +
  /// releaseVersion; it is fixed when the instance is created.
  /// </summary>
  private string GET_RELEASE_VERSION = "/" + gSimulation.releaseVersion;

  #endregion

  #region Functions

  #region Get XP

  public void GetServerXp(string userId)
  {
    // When no user is logged in, nothing is sent and no callback runs.
    if (cFBStateManager.IsUserLoggedIn())
    {
      // The URL has the form SERVER_URL_USER + "get_xp/" + userId + "/" + releaseVersion, e.g.
      // ".../get_xp/42/" plus the release.
      string url = gConstants.SERVER_URL_USER + "get_xp/" + userId + GET_RELEASE_VERSION;
      var request = new WWW(url);
      // Set before StartCoroutine, because the coroutine runs up to its first yield at once and
      // Update must see a fresh start time.
      startTime = Time.time;
      timeOutTime = TIME_OUT_GET_XP;
      StartCoroutine(GetXp(request));
    }
  }

  private IEnumerator GetXp(WWW www)
  {
    currentRequest = www;
    // Waits for the download to finish; a timeout in Update does not abort it, it only marks the
    // request so the result is discarded below.
    yield return www;

    if (www == timedOutRequest)
    {
      yield break;
    }

    // Clears the slot only when no newer request has taken it in the meantime.
    if (currentRequest == www) currentRequest = null;

    // A null error means only that the transport succeeded; the reply body is still checked in the
    // success handler.
    if (www.error == null)
    {
      GetXpCallbackSuccess(www);
    }
    else
    {
      GetXpCallbackFail(www);
    }
  }

  #endregion

  #region Get State

  public void GetServerState(string userId)
  {
    if (cFBStateManager.IsUserLoggedIn())
    {
      // Same pattern as the XP request, with the "get_u/" endpoint and the longer 20-second
      // timeout.
      string url = gConstants.SERVER_URL_USER + "get_u/" + userId + GET_RELEASE_VERSION;
      var request = new WWW(url);
      startTime = Time.time;
      timeOutTime = TIME_OUT_GET_STATE;
      StartCoroutine(GetState(request));
    }
  }

  private IEnumerator GetState(WWW www)
  {
    currentRequest = www;
    yield return www;

    if (www == timedOutRequest)
    {
      yield break;
    }

    if (currentRequest == www) currentRequest = null;

    if (www.error == null)
    {
      GetServerStateCallbackSuccess(www);
    }
    else
    {
      GetServerStateCallbackFail(www);
    }
  }

  #endregion

  #region Set State

  public void SetCurrentStateOnServer(string userId, string userName, string email, int queryType, string fbUserName)
  {
      // A second call while a save is pending is dropped without any callback.
      if (cFBStateManager.IsUserLoggedIn() && !isSetServerStateInProgress)
      {
          isSetServerStateInProgress = true;
          string userData = cMasterPrefs.Instance.GetStateJsonForServer();
          // MD5 digest of a fixed prefix concatenated with the exact JSON sent in "data", sent as
          // "key" beside it.
          string accessKey = cUtils.Md5Sum("YOUR_PARAMETER_SECRET" + userData);

          var wwwform = new WWWForm();
          wwwform.AddField("data", userData);
          wwwform.AddField("key", accessKey);
          wwwform.AddField("xp", cMasterPrefs.Instance.XP.ToString());
          wwwform.AddField("level", cMasterPrefs.Instance.Level.ToString());
          wwwform.AddField("email", email);
          wwwform.AddField("username", userName);
          wwwform.AddField("app_version", gSimulation.releaseVersion);
          wwwform.AddField("fb_username", fbUserName);

          // queryType is part of the path and is passed on to the callbacks, where 0 makes a
          // failure log the user out.
          string url = gConstants.SERVER_URL_USER + "ins_u/" + userId + "/" + queryType;
          var request = new WWW(url, wwwform);
          startTime = Time.time;
          timeOutTime = TIME_OUT_SET_STATE;
          StartCoroutine(SetState(request, queryType));
      }
  }

  private IEnumerator SetState(WWW www, int queryType)
  {
    currentRequest = www;
    yield return www;

    if (www == timedOutRequest)
    {
      // The busy flag must be cleared even for a timed-out save, or no later save could start.
      isSetServerStateInProgress = false;
      yield break;
    }

    if (currentRequest == www) currentRequest = null;
    // Cleared before the callbacks run, so a handler may start another save.
    isSetServerStateInProgress = false;
    if (www.error == null)
    {
        SetServerStateCallbackSuccess(www, queryType);
    }
    else
    {
      SetServerStateCallbackFail(www, queryType);
    }
  }

  #endregion

  #region Send Bad Data

  /// <summary>
  /// Fire-and-forget error report: there is no busy flag, and Update does not time it out; every
  /// error path in both controllers ends here.
  /// </summary>
  public void SendBadData(gConstants.ErrorCodes errorCode, string data)
  {
      Debug.Log("send bad data error:"+data);
      var wwwform = new WWWForm();
        wwwform.AddField("type", (int)errorCode);
        wwwform.AddField("data", data);
        wwwform.AddField("platform", gSimulation.platform.ToString());
        wwwform.AddField("os", SystemInfo.operatingSystem);
        wwwform.AddField("version", gSimulation.releaseVersion);
        wwwform.AddField("device", SystemInfo.deviceModel);
        wwwform.AddField("fb_id", cMasterPrefs.Instance.UserFbId);
      // Recorded just before the coroutine starts, so its elapsed-time check below sees about zero
      // seconds.
      startTimeErroLog = Time.time;
      string url = gConstants.SERVER_URL_ERRORS;
      var www = new WWW(url, wwwform);
      StartCoroutine(SendBadState(www, errorCode));
  }

  private IEnumerator SendBadState(WWW www, gConstants.ErrorCodes errorCode)
  {
      // Because the coroutine starts in the same frame, this returns early mainly when the request
      // has already completed, and in that case no result is logged.
      if (www.isDone || Time.time - startTimeErroLog > TIME_OUT_ERROR_LOG)
      {
          yield break;
      }

      yield return www;

      if (www.error == null)
      {
          Debug.Log("error report1 sent success:" + www.text  + " type: " + errorCode);
      }
      else
      {
          Debug.Log("error report error :" + www.error);
      }
  }
  #endregion

  #endregion

  #region Request Callbacks

  #region Call Back Handlers

  /// <summary>
  /// Runs each frame: once currentRequest is unfinished and older than its timeout, the request is
  /// marked as timed out and the slot is freed; the download itself keeps running.
  /// </summary>
  private void Update()
  {
    if (currentRequest != null && !currentRequest.isDone && Time.time - startTime > timeOutTime)
    {
      Debug.LogError("Time Out:" + currentRequest.url);
      timedOutRequest = currentRequest;
      currentRequest = null;
    }
  }

  #region XP Request callback

  private void GetXpCallbackSuccess(WWW request)
  {
      // Defaults that are only replaced after a successful parse; they are never passed on when
      // parsing fails.
      int xp = -1;
      int level = 1;

      try
      {
          System.Collections.Generic.Dictionary<string, object> dict = GetResponseDict(request.text);
          string errorType = dict["error"].ToString();
          string statusCode = dict["status"].ToString();

          // "E10" triggers user creation instead of loading XP, and no dialog is shown.
          if (errorType.Equals("E10"))
          {
              //server doesn't have the user, send create user state request
              cFBStateManager.CreateUserOnServer();
              return;
          }
          
          //got the data from server
          if (errorType.Equals(string.Empty) && statusCode.Equals("S1"))
          {
              System.Collections.Generic.Dictionary<string, object> playerDataDict = dict["data"] as System.Collections.Generic.Dictionary<string, object>;
              xp =
                  Convert.ToInt32(playerDataDict["u_xp"].ToString());
              level =
                  Convert.ToInt32(playerDataDict["u_level"].ToString());
              cFBStateManager.getServerXpCallback(xp, level);
          }
          else
          {
              // Any other error/status pair shows a dialog and reports the raw reply.
              cHudDialogs.ShowFBErrorDialog(gConstants.ErrorCodes.InvalidServerResponseGetXp.ToString() + "\nUnable to connect VelvomexStudios!", "Error!");
              Instance.SendBadData(gConstants.ErrorCodes.InvalidServerResponseGetXp,
                                   "invalid server response on GetServerXp. Server response is : " + request.text);
          }
      }
      catch (Exception exc)
      {
          // Also covers a reply that is not a JSON object (null dictionary) or that lacks a key,
          // since the indexing above throws in those cases.
          cHudDialogs.ShowFBErrorDialog(gConstants.ErrorCodes.InvalidServerResponseGetXp.ToString() + "\nUnable to connect VelvomexStudios!", "Error!");
          Instance.SendBadData(gConstants.ErrorCodes.ParseExceptionInServerResponseGetXp,
                               "Exception at parsing server response on GetServerXp. Server response is : " +
                               request.text + "\n exception::" + exc.Message);
      }
  }

  private void GetXpCallbackFail(WWW request)
  {
    Debug.Log(request.url);
    Debug.Log("XP call failed with error :" + request.error);
  }

  #endregion

  #region State Request Callback Xml & Json

  private static void GetServerStateCallbackSuccess(WWW request)
  {
      // data_type starts as "xml", so an exception thrown before it is read is reported as an xml
      // parse failure.
      string description = string.Empty, data_type = "xml";

      try
      {
          System.Collections.Generic.Dictionary<string, object> dict = GetResponseDict(request.text);
          string errorType = dict["error"].ToString();
          string statusCode = dict["status"].ToString();

          Debug.Log("error:" + errorType + " ,status:" + statusCode);

          // Only the error field is checked here; the status code is logged but does not affect
          // the branch.
          if ((errorType.Equals(string.Empty)))
          {
              System.Collections.Generic.Dictionary<string, object> data =
                  dict["data"] as System.Collections.Generic.Dictionary<string, object>;
              data_type = data["data_type"].ToString();
              Debug.Log("data_type : " + data_type);

              // Any data_type other than exactly "xml" is handled as JSON.
              if (data_type == "xml")
              {
                ServerStateIsXml(data);
              }
              else
              {
                ServerStateIsJson(data);
                
              }
          }
          else
          {
              description = "Error in server response on GetState. Server response is : " + request.text;
              GetServerStateFailued(gConstants.ErrorCodes.ErrorInServerResponseGetState, description);
          }
      }
      catch (Exception exc)
      {
          description = "Exception at parsing server" + data_type + " response on GetServerState. Server response is : " +
                      request.text + "\n exception::" + exc.Message;
          GetServerStateFailued(gConstants.ErrorCodes.ParseExceptionInServerResponseGetState, description);
      }
  }

  private static void ServerStateIsXml(System.Collections.Generic.Dictionary<string, object> data)
  {
      // XmlSerializer throws on malformed XML; that exception reaches the catch in
      // GetServerStateCallbackSuccess.
      string xml = data["user_data"].ToString();
      
      var serializer = new XmlSerializer(typeof(mPlayerJson));
      StringReader reader = new System.IO.StringReader(xml);
      var playerData = (mPlayerJson)serializer.Deserialize(reader);

      // All three parts must be present before the state is handed on; otherwise the failure is
      // reported and nothing is loaded.
      if (playerData == null || playerData.player == null || playerData.playerExt == null)
      {
          string badErrorReport = "Null Reference Error after Deserializeing GetUser server response with user id :" +
                                  cFBStateManager.fbId;
          GetServerStateFailued(gConstants.ErrorCodes.ErrorServerLoadStateNull, badErrorReport);
          return;
      }
     
      // A state whose player XP is below 2 is rejected and reported instead of loaded.
      if (playerData.player.xp < 2)
      {
          string badErrorReport =
              "Xp less than two in GetUser server response with user id :" + cFBStateManager.fbId;
          GetServerStateFailued(gConstants.ErrorCodes.ErrorServerLoadStateXpLessThanTwo, badErrorReport);
          return;
      }

      cFBStateManager.GetServerStateCallbackSuccessXml(playerData, data);

  }
  private static void ServerStateIsJson(System.Collections.Generic.Dictionary<string, object> data)
  {
      string jsonString = data["user_data"].ToString();

      // An empty user_data string is reported as a parse error; a missing or null value throws
      // instead and is caught by the caller.
      if (string.IsNullOrEmpty(jsonString))
      {
          string badErrorReport = "Server sent empty response in GetUser" +
                                  cFBStateManager.fbId;
          GetServerStateFailued(gConstants.ErrorCodes.ParseExceptionInServerResponseGetState, badErrorReport);
          return;
      }

      cFBStateManager.GetServerStateCallbackSuccessJson(jsonString);
  }

  /// <summary>
  /// Common failure path for a bad state reply: hides the loading view, shows a retry dialog and
  /// posts the report.
  /// </summary>
  public static void GetServerStateFailued(gConstants.ErrorCodes errorType, string badErrorReport)
  {
    Debug.LogWarning("badErrorReport: " + badErrorReport);
      cLoadingView.Hide();
      cHudDialogs.ShowFBErrorDialog("Internal server error occurred while getting your state. Try again later.",
                                    "Error!");
      Instance.SendBadData(errorType, badErrorReport);
  }

  /// <summary>
  /// A transport failure only hides the loading view and shows a dialog; unlike a bad reply, it
  /// sends no error report.
  /// </summary>
  private void GetServerStateCallbackFail(WWW request)
  {
    cLoadingView.Hide();
    cHudDialogs.ShowFBErrorDialog("Unable to connect VelvomexStudios!", "Error!");
  }

  #endregion

  #region State Set callback

  private void SetServerStateCallbackSuccess(WWW request, int queryType)
  {
      try
      {
          System.Collections.Generic.Dictionary<string, object> dict = GetResponseDict(request.text);
          string errorType = dict["error"].ToString();
          string statusCode = dict["status"].ToString();
          Debug.Log("ins_u:: error :" + errorType + " ,status: " + statusCode);

          // Creation errors are checked first, so a non-empty error with status S3–S6 logs the
          // user out even before success is considered.
          if (IsUserCreationError(errorType, statusCode))
          {
              UserCreationFailed(errorType, statusCode);
          }
              //user updation success
          else if (errorType.Equals(String.Empty) && statusCode.Equals("S1"))
          {
              Debug.Log("updation success.");
              // Success needs an empty error and status "S1".
              cFBStateManager.UpdateServerXpVariable();
          }
          else
          {
              // Any other reply, e.g. error "" with status "S4", is only reported; the user stays
              // logged in and sees no dialog.
              UserUpdationFailed(errorType, statusCode);
          }
      }
      catch (Exception exc)
      {
          // queryType 0 logs the user out when the save reply cannot be parsed; other query types
          // only get the dialog and the report.
          if (queryType == 0)
          {
              cFBStateManager.LogoutUserOnError();
          }

          cHudDialogs.ShowFBErrorDialog("Internal server error occurred while saving your state.", "Error!");
          string badErrorReport = "Exception at parsing server response on SetState. Server response is : " +
                                  request.text + "\n exception::" + exc.Message;
          Instance.SendBadData(gConstants.ErrorCodes.ErrorSetStateResponseParsing, badErrorReport);
      }
  }

  private bool IsUserCreationError(string error, string status)
  {
      // True only for a non-empty error together with one of S3, S4, S5 or S6; e.g. ("E5","S4")
      // gives true and ("","S4") gives false.
      return (!error.Equals(String.Empty) && (status.Equals("S6") || status.Equals("S3") || status.Equals("S4") || status.Equals("S5")));
  }
  private static void UserCreationFailed(string error, string status)
  {
      cFBStateManager.LogoutUserOnError();
      cHudDialogs.ShowFBErrorDialog("Internal server error occurred while saving your state. Try again later.",
                                    "Error!");
      string badErrorReport = "Server error on user creation error : " + error + " =status: " + status;
      Instance.SendBadData(gConstants.ErrorCodes.ErrorSetStateCreate, badErrorReport);
  }

  private static void UserUpdationFailed(string error, string status)
  {
      string badErrorReport = "Server error on user updation error : " + error + " =status: " + status;
      Instance.SendBadData(gConstants.ErrorCodes.ErrorSetStateUpdate, badErrorReport);
  }

  private void SetServerStateCallbackFail(WWW request, int queryType)
  {
      // Transport failures on saves with other query types are silent: no dialog, no logout and no
      // report.
      if (queryType == 0)
      {
          cFBStateManager.LogoutUserOnError();
          cHudDialogs.ShowFBErrorDialog("Internal server error occurred while saving your state. Try again later.",
                                        "Error!");
      }
  }

  #endregion

  #region IAP Data callback

  private static void SendIAPDataBadReport(string errorString)
  {
      // Posts an IAP error report under the ErrorSetIAPData code.
      Instance.SendBadData(gConstants.ErrorCodes.ErrorSetIAPData, errorString);
  }

  #endregion

  #region JSON

  private static System.Collections.Generic.Dictionary<string, object> GetResponseDict(string serverResponse)
  {
      // Returns null when the reply is valid JSON but not an object; the callers then throw on
      // indexing and fall into their catch blocks.
      return JSON.Instance.Parse(serverResponse) as System.Collections.Generic.Dictionary<string, object>;
  }

  #endregion

  #endregion

  #endregion
  #region Set Device Token

  public void SetDeviceTokenToServer(string deviceToken, string gameVerison, string fbID, string platform, string oldDeviceToken)
  {
      // Calls made while a token upload is pending are dropped.
      if (!isSetDeviceTokenInProgress)
      {
          isSetDeviceTokenInProgress = true;
          WWWForm wwwform = new WWWForm();
          wwwform.AddField("device_token", deviceToken);
          wwwform.AddField("fb_id", fbID);
          wwwform.AddField("game_version", gameVerison);
          wwwform.AddField("platform", platform);
          wwwform.AddField("old_device_token", oldDeviceToken);

          string url = gConstants.SEND_DEVICE_TOKEN_URL;
          Debug.Log("Set Device Token to URL :: " + url + " Form :: " + wwwform.ToString());
          WWW www = new WWW(url, wwwform);
          Debug.Log("WWW :: "+ www.ToString());
          // Overwrites the shared timing, so the request now tracked by Update uses the 10-second
          // device-token timeout.
          startTime = Time.time;
          timeOutTime = TIME_OUT_SET_DEVICE_TOKEN;
          StartCoroutine(SetDeviceToken(www, deviceToken));
      }
  }

  private IEnumerator SetDeviceToken(WWW www, string deviceToken)
  {
      currentRequest = www;
      yield return www;

      if (www == timedOutRequest)
      {
          // Clearing the flag on timeout lets a later call retry the upload.
          isSetDeviceTokenInProgress = false;
          yield break;
      }

      if (currentRequest == www) currentRequest = null;
      isSetDeviceTokenInProgress = false;
      if (www.error == null)
      {
          SetDeviceTokenCallbackSuccess(www, deviceToken);
      }
      else
      {
          SetDeviceTokenCallbackFail(www);
      }
  }

  private void SetDeviceTokenCallbackFail(WWW request)
  {
      Debug.Log("Failed to register device token to server. Error " + request.error);
      string badErrorReport = "Failed to register device token to server. Response From server is :: " + request.error;
      // Transport failures are reported but not retried.
      SendBadData(gConstants.ErrorCodes.DeviceTokenExceptionError,badErrorReport);
  }

  private void SetDeviceTokenCallbackSuccess(WWW request, string deviceToken)
  {
      try
      {
          System.Collections.Generic.Dictionary<string, object> dict = GetResponseDict(request.text);
          string error = dict["error"].ToString();
          string status = dict["status"].ToString();
          Debug.Log("ins_u:: error :" + error + " ,status: " + status);

          //user updation success
          if (error.Equals(String.Empty) && status.Equals("S1"))
          {
              Debug.Log("updation success.");
              // The uploaded token is stored as OldUserDeviceToken only after the server confirms
              // it.
              cMasterPrefs.Instance.OldUserDeviceToken = deviceToken;
          }
          else
          {
              string badErrorReport = "Error in Response from server. Error Message ::" + error;
              SendBadData(gConstants.ErrorCodes.DeviceTokenExceptionError, badErrorReport);
          }
      }
      catch (Exception exc)
      {
          
          // Reports any parse failure together with the raw reply text.
          string badErrorReport = "request.text:: " + request.text + "\n exception::" + exc.Message;
          SendBadData(gConstants.ErrorCodes.DeviceTokenExceptionError, badErrorReport);
      }
  }

  #endregion Set Device Token
}
