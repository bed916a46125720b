using UnityEngine;

// the HUD's event prize button: the event's reward bank opens, and the button is gone once its reward is taken
public class eEventPrizeClick : MonoBehaviour
{
	public cEventRewardBankDlg rewardBankDlg;

	void OnClick()
	{
		// The pref is cleared as well as the object hidden, so the button does not come back.
		cMasterPrefs.Instance.ShouldShowEventRewardBtn = false;
		gameObject.SetActive(false);
		rewardBankDlg.InitializeDlg();
	}
}
