/*
 * Sends in-app purchase receipts to the server for verification and for submission, and passes the
 * verdict to MSShopManager. The two flows are independent: each has its own current request, start
 * time and busy flag, while both set the one timeOutTime field. A public call builds a signed form
 * and starts a coroutine that yields on the request; Update polls both requests each frame, drops
 * any that ran too long and clears the busy flags. A coroutine whose request slot was cleared
 * skips its callbacks, and every error is reported through cServerController.SendBadData.
 */
#region

using System;
using System.Collections;
using UnityEngine;
using fastJSON;

#endregion

public class cServerReciptController : Singleton<cServerReciptController>
{
    #region Constants
    /// <summary>
    /// Measured against Time.time in seconds, so 10000 allows about 2 hours 47 minutes before a
    /// request is dropped.
    /// </summary>
    private const float TIME_OUT_VERIFY_RECIPT = 10000f;
    #endregion

    #region Variables
    /// <summary>
    /// Set by the coroutines and cleared either on completion or by Update on timeout; a null slot
    /// tells the coroutine that its result is to be ignored.
    /// </summary>
    private WWW currentVarificationRequest;
    private WWW currentSubmitRequest;
    private float startTimeVarification;
    private float startTimeSubmission;
    private float timeOutTime;
    /// <summary>
    /// Busy flags that keep each flow to one request at a time; Update also clears them whenever
    /// their request slot is empty.
    /// </summary>
    private bool isIAPVerficationInProgress;
    private bool isIAPSubmissionInProgress;
    #endregion

    public void Initialize()
    {
        // Starts the shop manager's server validation of its queued purchases.
        MSShopManager.PerformQueueValidationFromServer();
    }
    #region Verify Receipt

    private void Update()
    {
        // Verification timeout: clearing the slot makes VerifyIAPReceipt skip its callbacks once
        // the download ends, and hides the loading view it showed.
        if (currentVarificationRequest != null)
        {
            if (!currentVarificationRequest.isDone && Time.time - startTimeVarification > timeOutTime)
            {
                currentVarificationRequest = null;
                isIAPVerficationInProgress = false;
                cLoadingView.Hide();
            }
        }
        else if (isIAPVerficationInProgress)
        {
            cLoadingView.Hide();
            isIAPVerficationInProgress = false;
        }

        // The same timeout for submission, which shows no loading view; the flag is cleared
        // whenever no submission is tracked.
        if (currentSubmitRequest != null)
        {
            if (!currentSubmitRequest.isDone && Time.time - startTimeSubmission > timeOutTime)
            {
                currentSubmitRequest = null;
                isIAPSubmissionInProgress = false;
            }
        }
        else
        {
            isIAPSubmissionInProgress = false;
        }
    }

    public void VerifyReceipt(MSIAPDetail iapDetail)
    {
        // While a verification is pending, further calls are dropped without a result for that
        // purchase.
        if (!isIAPVerficationInProgress)
        {
            cLoadingView.Show();
            Debug.Log("Verifying Receipt ............");
            isIAPVerficationInProgress = true;
            // A null or empty id becomes "unknown" and then the empty string, so the form and the
            // key always carry "" when no id is stored.
            string userFBID = String.IsNullOrEmpty(cMasterPrefs.Instance.UserFbId)
                                   ? "unknown"
                                   : cMasterPrefs.Instance.UserFbId;

            if (userFBID == null || userFBID == "unknown")
            {
                userFBID = String.Empty;
            }

            // Because of the else-if chain, only the first empty field among transID, receipt and
            // productID is set to a single space; e.g. an empty transID and an empty receipt leave
            // the receipt empty.
            if (string.IsNullOrEmpty(iapDetail.transID))
            {
                iapDetail.transID = " ";
            }
            else if (string.IsNullOrEmpty(iapDetail.receipt))
            {
                iapDetail.receipt = " ";
            }
            else if (string.IsNullOrEmpty(iapDetail.productID))
            {
                iapDetail.productID = " ";
            }
            // The key is an MD5 digest of a fixed prefix, then fb id, product id, platform,
            // receipt, transaction id and "CP_" in this order, built from the same values sent in
            // the form.
            string accessKey =
                cUtils.Md5Sum("YOUR_PARAMETER_SECRET" + userFBID + iapDetail.productID +
                              gSimulation.platform.ToString()
                              + iapDetail.receipt +
                              iapDetail.transID + "CP_");
            var wwwform = new WWWForm();
            wwwform.AddField("platform", gSimulation.platform.ToString());
            wwwform.AddField("fb_id", userFBID);
            wwwform.AddField("pid", iapDetail.productID);
            wwwform.AddField("app_version", gSimulation.releaseVersion);
            wwwform.AddField("receipt", iapDetail.receipt);
            wwwform.AddField("tran_id", iapDetail.transID);
            wwwform.AddField("app_id", "CP_");
            wwwform.AddField("key", accessKey);
            wwwform.AddField("iap_sdk_version", 2);
            // The environment id is sent only from debug builds.
            if(Debug.isDebugBuild)
             wwwform.AddField("environment_id",gConstants.BUILD_ENVIRONMENT_ID);
            string url = gConstants.SERVER_URL_IAP;
            var request = new WWW(url, wwwform);
            startTimeVarification = Time.time;
            timeOutTime = TIME_OUT_VERIFY_RECIPT;
            StartCoroutine(VerifyIAPReceipt(request, iapDetail));
        }
    }

    private IEnumerator VerifyIAPReceipt(WWW www, MSIAPDetail iapDetail)
    {
        currentVarificationRequest = www;
        yield return www;

        // A null slot means Update timed this request out, so the late reply is discarded.
        if (currentVarificationRequest == null)
        {
            yield break;
        }

        // The slot and the flag are cleared before the callbacks so that the next purchase can be
        // verified.
        currentVarificationRequest = null;
        isIAPVerficationInProgress = false;
        cLoadingView.Hide();
        if (www.error == null)
        {
            IAPVerifyCallbackSuccess(www,iapDetail);
        }
        else
        {
            IAPVerifyCallbackFail(www);
        }
    }
    private void IAPVerifyCallbackFail(WWW request)
    {
        string badErrorReport = "Failed to Verify IAP From server. Error Response is :: " + request.error;
        Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.IAPExceptionError, badErrorReport);
    }

    private void IAPVerifyCallbackSuccess(WWW request, MSIAPDetail iapDetail)
    {
        try
        {
            System.Collections.Generic.Dictionary<string, object> dict = GetResponseDict(request.text);
            string errorType = dict["error"].ToString();
            string statusCode = dict["status"].ToString();
            // Only an empty error with status "S1" marks the purchase as verified.
            if (errorType.Equals(string.Empty) && statusCode.Equals("S1"))
            {
                MSShopManager.PurchaseVerifiedCE(iapDetail, true);
            }
            else if (errorType.Equals("E3"))
            {
                string badErrorReport = "Error in Response from server. ERROR in Parameters. Error Message ::" + errorType;
                Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.IAPExceptionError, badErrorReport);
            }
            else if (errorType.Equals("E12"))
            {
                MSShopManager.PurchaseVerifiedCE(iapDetail, false);
                string badErrorReport = "Error in Response from server. Invalid Receipt. Error Message ::" + errorType;
                Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.IAPExceptionError, badErrorReport);
            }
            else if (errorType.Equals("E13"))
            {
                MSShopManager.PurchaseVerifiedCE(iapDetail, false);
                string badErrorReport = "Error in Response from server. Reciept is Duplicated. Error Message ::" + errorType;
                Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.IAPExceptionError, badErrorReport);
            }
            else
            {
                MSShopManager.PurchaseVerifiedCE(iapDetail, false);
                string badErrorReport = "Error in Response from server. Error Message ::" + errorType;
                Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.IAPExceptionError, badErrorReport);
            }
        }
        catch (Exception exc)
        {
            // A parse failure is reported but sends no verdict to the shop manager.
            string badErrorReport = "request.text:: " + request.text + "\n exception::" + exc.Message;
            Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.IAPExceptionError, badErrorReport);
        }
    }

    #endregion

    #region Submit Receipt

    public void SubmitReceipt(MSIAPDetail iapDetail)
    {
        // Submission has its own busy flag, so it can run alongside a verification.
        if (!isIAPSubmissionInProgress)
        {
            isIAPSubmissionInProgress = true;
            string userFBID = String.IsNullOrEmpty(cMasterPrefs.Instance.UserFbId)
                                   ? "unknown"
                                   : cMasterPrefs.Instance.UserFbId;

            if (userFBID == null || userFBID == "unknown")
            {
                userFBID = String.Empty;
            }
            // This key covers only the platform, the receipt and "CP_" after the fixed prefix,
            // matching the fields sent in this form.
            string accessKey =
                cUtils.Md5Sum("YOUR_PARAMETER_SECRET" + gSimulation.platform.ToString() + iapDetail.receipt +
                              "CP_");
            var wwwform = new WWWForm();
            wwwform.AddField("platform", gSimulation.platform.ToString());
            wwwform.AddField("app_version", gSimulation.releaseVersion);
            wwwform.AddField("receipt", iapDetail.receipt);
            wwwform.AddField("app_id", "CP_");
            wwwform.AddField("key", accessKey);

            string url = gConstants.SERVER_URL_IAP_SUBMISSION;
            var request = new WWW(url, wwwform);
            startTimeSubmission = Time.time;
            timeOutTime = TIME_OUT_VERIFY_RECIPT;
            StartCoroutine(SubmitIAPReceipt(request, iapDetail));
        }
    }

    private IEnumerator SubmitIAPReceipt(WWW www, MSIAPDetail iapDetail)
    {
        currentSubmitRequest = www;
        yield return www;

        // Same timeout check as for verification: a cleared slot discards the late reply.
        if (currentSubmitRequest == null)
        {
            yield break;
        }

        currentSubmitRequest = null;
        isIAPSubmissionInProgress = false;
        if (www.error == null)
        {
            IAPSubmissionCallbackSuccess(www,iapDetail);
        }
        else
        {
            IAPSubmissionCallbackFail(www);
        }
    }

    private void IAPSubmissionCallbackFail(WWW request)
    {
        string badErrorReport = "Failed to Verify IAP From server. Error Response is :: " + request.error;
        Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.IAPExceptionError, badErrorReport);
    }

    private void IAPSubmissionCallbackSuccess(WWW request, MSIAPDetail iapDetail)
    {
        try
        {
            System.Collections.Generic.Dictionary<string, object> dict = GetResponseDict(request.text);
            string errorType = dict["error"].ToString();
            string statusCode = dict["status"].ToString();
            Debug.Log("IAPSubmissionCallbackSuccess:" + request.text);
            // Success needs no further action.
            if (errorType.Equals(string.Empty) && statusCode.Equals("S1"))
            {
            }
            else if (errorType.Equals("E3"))
            {
                string badErrorReport = "Error in Response from server. ERROR in Parameters. Error Message ::" + errorType;
                Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.IAPExceptionError, badErrorReport);
            }
            else if (errorType.Equals("E1"))
            {
                string badErrorReport = "Error in Response from server. Error Message ::" + errorType;
                Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.IAPExceptionError, badErrorReport);
            }
            else if (errorType.Equals("E2"))
            {
                MSShopManager.PurchaseVerifiedCE(iapDetail, false);
                string badErrorReport = "Error in Response from server. Error Message ::" + errorType;
                Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.IAPExceptionError, badErrorReport);
            }
            else
            {
                string badErrorReport = "Error in Response from server. Error Message ::" + errorType;
                Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.IAPExceptionError, badErrorReport);
            }
        }
        catch (Exception exc)
        {
            string badErrorReport = "request.text:: " + request.text + "\n exception::" + exc.Message;
            Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.IAPExceptionError, badErrorReport);
        }
    }
    #endregion

    #region Parse
    private static System.Collections.Generic.Dictionary<string, object> GetResponseDict(string serverResponse)
  {
      // Returns null for a reply that is not a JSON object, and the callers' catch blocks then
      // report it.
      return JSON.Instance.Parse(serverResponse) as System.Collections.Generic.Dictionary<string, object>;
  }
    #endregion
}
