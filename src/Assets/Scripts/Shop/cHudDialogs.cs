using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The HUD's dialogs. One dialog is up at a time: a dialog asked for while another is up waits in the queue
/// and comes up when that one closes. Dialogs that pop up by themselves (level up, saved game found ...)
/// also wait while a karma power plays on the table: cTable opens them when the power ends (OpenQuedDlgIfAny).
/// </summary>
public static class cHudDialogs
{
	public static bool dialogBusy = false;

	private static pHudDialogsReferences dlgRefs = null;
	private static GameObject openDialog = null;
	private static GameObject noticeDialog = null;	// a small notice over the open dialog
	private static List<GameObject> queue = new List<GameObject>();

	public static pHudDialogsReferences refs {
		get {
			if(dlgRefs == null) {
				Reset();
				dlgRefs = GameObject.Find("UIHudDialogReferences").GetComponent<pHudDialogsReferences>();
				cUI.DeactivateList(AllDialogs());
				NGUITools.SetActive(dlgRefs.waiter, false);
			}
			return dlgRefs;
		}
	}

	/// <summary>
	/// Forgets the dialogs of the scene that goes away.
	/// </summary>
	public static void Reset() {
		dlgRefs = null;
		openDialog = null;
		noticeDialog = null;
		queue.Clear();
		dialogBusy = false;
	}

	#region Open and close

	private static GameObject[] AllDialogs() {
		return new GameObject[] { dlgRefs.levelUpDialog, dlgRefs.needCoinsDialog, dlgRefs.changeUpcomingDialog,
			dlgRefs.instantKarmaDialog, dlgRefs.karmaPowerLockedDialog, dlgRefs.fbLoadingDialog, dlgRefs.fbErrorDialog,
			dlgRefs.fbRetrieveDialog, dlgRefs.hallOfFameLoginDialog, dlgRefs.leaderboardNotAvailableDialog,
			dlgRefs.videoNotAvailableDialog, dlgRefs.rewardNotAvailableDialog, dlgRefs.networkDialog, dlgRefs.errorDialog,
			dlgRefs.googleLoginErrorDialog, dlgRefs.enableIOSPaymentsDialog };
	}

	private static bool PowerUpPlaying() {
		return cUI.activeId == cUI.UI.mainMenu && cHud.isPowerUpActive();
	}

	private static void Open(GameObject dlg, bool waitForPowerUps) {
		if(dlg == openDialog || queue.Contains(dlg)) {
			return;
		}
		if(dialogBusy || openDialog != null || (waitForPowerUps && PowerUpPlaying())) {
			queue.Add(dlg);
			return;
		}
		openDialog = dlg;
		dialogBusy = true;
		NGUITools.SetActive(dlg, true);
	}

	private static void Close(GameObject dlg) {
		if(dlg == null) {
			return;
		}
		queue.Remove(dlg);
		if(dlg == noticeDialog) {
			HideNotice();
			return;
		}
		NGUITools.SetActive(dlg, false);
		if(dlg != openDialog) {
			return;
		}
		HideNotice();
		openDialog = null;
		dialogBusy = false;
		if(!PowerUpPlaying()) {
			OpenQuedDlgIfAny();
		}
	}

	private static void HideNotice() {
		if(noticeDialog != null) {
			NGUITools.SetActive(noticeDialog, false);
			noticeDialog = null;
		}
	}

	/// <summary>
	/// Brings up the next waiting dialog, if none is up.
	/// </summary>
	public static void OpenQuedDlgIfAny() {
		if(dialogBusy || openDialog != null || queue.Count == 0) {
			return;
		}
		GameObject dlg = queue[0];
		queue.RemoveAt(0);
		openDialog = dlg;
		dialogBusy = true;
		NGUITools.SetActive(dlg, true);
	}

	/// <summary>
	/// Closes the dialog on top (the notice over a dialog first).
	/// </summary>
	public static void CloseDialog() {
		if(noticeDialog != null) {
			HideNotice();
		} else if(openDialog != null) {
			Close(openDialog);
		}
	}

	#endregion

	#region Waiter

	public static void EnableWaiter() {
		NGUITools.SetActive(refs.waiter, true);
	}

	public static void DisableWaiter() {
		NGUITools.SetActive(refs.waiter, false);
	}

	#endregion

	#region Table dialogs

	public static void ShowLevelUpDialog(int level) {
		refs.levelUpLevelLbl.text = level.ToString();
		Open(refs.levelUpDialog, true);
	}

	public static void ShowNeedCoinsDialog() {
		Open(refs.needCoinsDialog, false);
	}

	/// <summary>
	/// The dialog to change the upcoming prize (cuUpcomingPrize); opening it completes that tutorial step.
	/// </summary>
	public static void ShowChangeUpcomingDialog() {
		Open(refs.changeUpcomingDialog, false);
		refs.changeUpcomingDialog.GetComponent<cuUpcomingPrize>().Show();
		cTutorialData.MarkTutorialStepComplete(TutorialSteps.tStepUpcomingPrizeChange);
		NGUITools.SetActive(cHud.refs.tutorialArrow, false);
	}

	public static void HideChangeUpcomingDialog() {
		Close(refs.changeUpcomingDialog);
	}

	public static void ShowInstantKarmaDialog() {
		UpdateKarmaDlgBuyBtn();
		refs.instantKarmaDialog.GetComponent<AdsOnInstantKarmaDlg>().UpdateDialog();	// the potion video waits out its 48 hours
		Open(refs.instantKarmaDialog, false);
	}

	public static void CloseInstantKarmaDialog() {
		Close(refs.instantKarmaDialog);
	}

	/// <summary>
	/// The potions count of the instant karma dialog; the buy button shows when none is left.
	/// </summary>
	public static void UpdateKarmaDlgBuyBtn() {
		int potions = cMasterPrefs.Instance.InstantKarmaCount;
		refs.instantKarmaCountLbl.text = potions.ToString();
		NGUITools.SetActive(refs.instantKarmaBuyBtn, potions <= 0);
	}

	/// <summary>
	/// Tells that the karma power picked in the instant karma dialog is not unlocked yet.
	/// </summary>
	public static void ShowKarmaPowerLockedDialog() {
		if(openDialog == refs.instantKarmaDialog) {
			OpenOver(refs.karmaPowerLockedDialog);
		} else {
			Open(refs.karmaPowerLockedDialog, false);
		}
	}

	#endregion

	#region Facebook and game services dialogs

	public static void ShowFBLoadingDialog() {
		Open(refs.fbLoadingDialog, false);
	}

	public static void CloseFBDlg() {
		Close(refs.fbLoadingDialog);
	}

	public static void ShowFBErrorDialog(string message, string title) {
		refs.fbErrorMessageLbl.text = message;
		refs.fbErrorTitleLbl.text = title;
		Open(refs.fbErrorDialog, false);
	}

	/// <summary>
	/// A saved game of a higher level was found on the server.
	/// </summary>
	public static void ShowFbRetrieveDialog(int level) {
		refs.fbRetrieveLevelLbl.text = level.ToString();
		Open(refs.fbRetrieveDialog, true);
	}

	public static void ShowHallOfFameLoginDialog() {
		Open(refs.hallOfFameLoginDialog, true);
	}

	public static void ShowLeaderboardNotAvailableDlg() {
		Open(refs.leaderboardNotAvailableDialog, false);
	}

	public static void ShowVideoNotAvailableDlg() {
		OpenOver(refs.videoNotAvailableDialog);
	}

	public static void ShowRewardNotAvailableDlg() {
		Open(refs.rewardNotAvailableDialog, false);
	}

	#endregion

	#region Purchase dialogs

	public static void ShowNetworkDialog() {
		ShowPurchaseDialog(refs.networkDialog);
	}

	public static void ShowErrorDialog() {
		ShowPurchaseDialog(refs.errorDialog);
	}

	public static void ShowGoogleLoginError() {
		ShowPurchaseDialog(refs.googleLoginErrorDialog);
	}

	public static void ShowEnableIOSPaymentsDialog() {
		ShowPurchaseDialog(refs.enableIOSPaymentsDialog);
	}

	private static void ShowPurchaseDialog(GameObject dlg) {
		// the purchase is over: the dialog takes the waiter's place
		DisableWaiter();
		OpenOver(dlg);
	}

	// an answer to a button of the open dialog (a purchase, a video) shows as a notice over it
	private static void OpenOver(GameObject dlg) {
		if(openDialog == null || openDialog == dlg) {
			Open(dlg, false);
			return;
		}
		HideNotice();
		noticeDialog = dlg;
		NGUITools.SetActive(dlg, true);
	}

	public static void ClosePurchaseDialog() {
		DisableWaiter();
		GameObject[] purchaseDialogs = { refs.networkDialog, refs.errorDialog, refs.googleLoginErrorDialog, refs.enableIOSPaymentsDialog };
		foreach(GameObject dlg in purchaseDialogs) {
			if(dlg == openDialog || dlg == noticeDialog) {
				Close(dlg);
			}
		}
	}

	#endregion
}
