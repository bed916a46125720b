using UnityEngine;

/// <summary>
/// The dialogs of the HUD that cHudDialogs opens and closes, with their labels (on the scene object "UIHudDialogReferences").
/// </summary>
public class pHudDialogsReferences : MonoBehaviour
{
	public GameObject retrieveBtn;
	public GameObject waiter;

	public GameObject levelUpDialog;
	public UILabel levelUpLevelLbl;
	public GameObject needCoinsDialog;
	public GameObject changeUpcomingDialog;

	public GameObject instantKarmaDialog;
	public UILabel instantKarmaCountLbl;
	public GameObject instantKarmaBuyBtn;
	public GameObject karmaPowerLockedDialog;

	public GameObject fbLoadingDialog;
	public GameObject fbErrorDialog;
	public UILabel fbErrorTitleLbl;
	public UILabel fbErrorMessageLbl;
	public GameObject fbRetrieveDialog;
	public UILabel fbRetrieveLevelLbl;

	public GameObject hallOfFameLoginDialog;
	public GameObject leaderboardNotAvailableDialog;
	public GameObject videoNotAvailableDialog;
	public GameObject rewardNotAvailableDialog;

	// the purchase dialogs
	public GameObject networkDialog;
	public GameObject errorDialog;
	public GameObject googleLoginErrorDialog;
	public GameObject enableIOSPaymentsDialog;
}
