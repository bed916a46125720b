using UnityEngine;

public class AdsOnInstantKarmaDlg : MonoBehaviour {

	public GameObject background, ad_Btn, bottomLeftStars, bottomRightStars;
	float fullHeight = -1f;	// the background's height with the ad button, as the scene sets it
	
	void OnEnable() {
		UpdateDialog();
	}
	
	public void UpdateDialog(){
		
		
		double curTimeStamp = cUtils.ConvertFromTimeToUnix( System.DateTime.Now );  //current timestamp
		
		double timeCheckForVideoPotion = curTimeStamp - cMasterPrefs.Instance.VideoForPotionTimeStamp; //Time elasped since Video played
		// Read only on the first update, before any shrink, so the else branch can restore it.
		if (fullHeight < 0f)
			fullHeight = background.gameObject.transform.localScale.y;
		// If 48 Hours aren't completed
		if ( timeCheckForVideoPotion < 172800 ){
			// 172800 s is 48 × 3600. Within that time of the last potion video, the ad row is
			// hidden and the height is fixed at 530.
			background.gameObject.transform.localScale = new Vector2(background.gameObject.transform.localScale.x, 530);
			NGUITools.SetActive(ad_Btn, false);
			NGUITools.SetActive(bottomLeftStars, false);
			NGUITools.SetActive(bottomRightStars, false);
		} else {
			background.gameObject.transform.localScale = new Vector2(background.gameObject.transform.localScale.x, fullHeight);
			NGUITools.SetActive(ad_Btn, true);
			NGUITools.SetActive(bottomLeftStars, true);
			NGUITools.SetActive(bottomRightStars, true);
		}
		
	}
	
	
}
