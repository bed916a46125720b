using UnityEngine;

public class cNeedMoreCoinsDailog : MonoBehaviour {

	/***********
	*  Need more coins dialog
	************/
	
	
	
	public GameObject video_dlg;
	public GameObject wheel_dlg;
	public GameObject slot_dlg;
	public GameObject buy_Coins_dlg;
	
	void OnEnable() {
		Debug.LogWarning("Opening get more coin");
		ManageUI();
	}
	
	/// <summary>
	/// Shows exactly one offer, and the first match wins: video ad, then a spin token, then 10 gold
	/// bars or 5 dollars, else buying coins. If any dialog is unset, nothing changes.
	/// </summary>
	public void ManageUI(){
		
		if(video_dlg== null || wheel_dlg == null || slot_dlg == null || buy_Coins_dlg == null){
			Debug.LogWarning("I m returning due to null");
			return;
		}
		
		//Disable all Dlg
		DisableAllUIDlgForFreeCoins();
		
		if(cAdsManager.Instance.isVideoAdsAvailable())// Condition to check Active Ad minutes
			video_dlg.SetActive(true);
		else if(cMasterPrefs.Instance.SpinTokens >= 1){ 
			wheel_dlg.SetActive(true);
		} else if( cMasterPrefs.Instance.GoldBars >=10 || cMasterPrefs.Instance.Dollars >= 5 )
			slot_dlg.SetActive(true);
		else
			buy_Coins_dlg.SetActive(true);
	}
	
	private void DisableAllUIDlgForFreeCoins(){
		video_dlg.SetActive(false);
		wheel_dlg.SetActive(false);
		slot_dlg.SetActive(false);
		buy_Coins_dlg.SetActive(false);
	}
	
	//For Bug PR-30 (App suspended and came back after 48. Wheel was still displaying)
	void OnApplicationPause(bool pauseStatus) {
	    if(!pauseStatus){
	    	
	    	Debug.LogWarning("Resume Application");
	    	// Ad and token state can change while paused, so the choice is made again on resume.
	    	ManageUI();
	    }
	}
	
}
