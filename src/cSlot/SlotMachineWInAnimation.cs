/*
 * Drives the slot machine's win presentation with NGUI tweens on winSprite and with objects
 * toggled through NGUITools.SetActive. Enabling the component replays the scale tween.
 * PlayWinRotation chains two coroutines: 0.4 s later the rotation tween gives way to an alpha
 * tween, and 0.2 s after that the alpha tween gives way to a position tween. ShowWinLabel,
 * ShowBoxes and AddPrize reveal their parts, and resetStates hides them and returns winSprite to
 * its starting pose.
 */
using System.Collections;
using UnityEngine;
	
public class SlotMachineWInAnimation : MonoBehaviour
{
	public GameObject winSprite;
	public GameObject boxes;
	public GameObject label;
	public GameObject winShine;
	public UISprite winBoxLeft;
	public UISprite winBoxRight;
	public GameObject giftBoxParent;
	public GameObject giftBoxPrefab;
	public GameObject prize2D;
	public GameObject Prizelight;
	public GameObject prizeLabel;
	/// <summary>
	/// Together with prizeColor, builds the sprite name in AddPrize; for example, 4 and 1 give
	/// "prize_4_1", or "prize_jungle_4_1" when TableId is 1.
	/// </summary>
	public int prizeID ;
	public int prizeColor;
	GameObject box;
	
	void OnEnable() {
		winSprite.SetActive(true);
		winSprite.GetComponent<TweenScale>().Reset();
		winSprite.GetComponent<TweenScale>().Play(true);
		
	}
	
	
	public void ShowWinLabel() {
		NGUITools.SetActive(label, true);
		NGUITools.SetActive(winShine, true);
		// Invoked by name after 0.3 s, so PlayDelayedStarAnim must keep this exact name.
		Invoke("PlayDelayedStarAnim",0.3f);
	}
	
	private void PlayDelayedStarAnim(){ //it was starts a little bit before the animation of rotating the slot ..
		cSlot.PlayStarAnim();
	}
		
	public void PlayWinRotation() {
		winSprite.GetComponent<TweenRotation>().Reset();
		winSprite.GetComponent<TweenRotation>().Play(true);
		StartCoroutine("UpdateAlpha");
		
	}
	
	public void ShowBoxes () {
		NGUITools.SetActive(boxes, true);
		winBoxLeft.GetComponent<TweenAlpha>().Reset();
		winBoxLeft.GetComponent<TweenAlpha>().Play(true);
		winBoxRight.GetComponent<TweenAlpha>().Reset();
		winBoxRight.GetComponent<TweenAlpha>().Play(true);
		
	}
	
	 
	IEnumerator AddPrize() {
		yield return new WaitForSeconds(0.8f);
		Destroy(box);
	// TableId 1 selects the jungle sprite set; any other value uses the standard set.
	if (cMasterPrefs.Instance.TableId == 1) {
			prize2D.GetComponent<UISprite>().spriteName = "prize_jungle_" + prizeID + "_" + prizeColor;
		
	} else {
			prize2D.GetComponent<UISprite>().spriteName = "prize_" + prizeID + "_" + prizeColor;
	}
		prize2D.GetComponent<UISprite>().MakePixelPerfect();
		NGUITools.SetActive(prize2D, true);
		NGUITools.SetActive(Prizelight, true);
		// A label reading exactly "X1" stays hidden.
		if (prizeLabel.GetComponent<UILabel>().text != "X1") {
			NGUITools.SetActive(prizeLabel, true);
		}
		NGUITools.SetActive(winShine, true);
	}
	
	IEnumerator UpdateAlpha() {
		yield return new WaitForSeconds(0.4f);
		// Stops and disables the rotation tween, then zeroes the rotation, so the fade starts from
		// an upright sprite.
		winSprite.GetComponent<TweenRotation>().Play(false);
		winSprite.GetComponent<TweenRotation>().enabled = false;
		winSprite.transform.localRotation = Quaternion.identity;
		winSprite.GetComponent<TweenAlpha>().Play(true);
		StartCoroutine("UpdatePosition");
	}
	
	IEnumerator UpdatePosition() {
		yield return new WaitForSeconds(0.2f);
		winSprite.GetComponent<TweenAlpha>().Play(false);
		winSprite.GetComponent<TweenAlpha>().enabled = false;
		// Forces full opacity so the sprite is visible during the move, whatever alpha the fade
		// had reached.
		winSprite.GetComponent<UISprite>().alpha = 1;
		winSprite.GetComponent<TweenPosition>().Play(true);
	
	}
	
	public void resetStates() {
		NGUITools.SetActive(label, false);
		NGUITools.SetActive(boxes, false);
		NGUITools.SetActive(winShine, false);
		NGUITools.SetActive(prize2D, false);
		NGUITools.SetActive(Prizelight, false);
		NGUITools.SetActive(prizeLabel, false);
		// Restores the position and rotation that the next win sequence starts from.
		winSprite.transform.localPosition = new Vector3(0,80,0);
		winSprite.transform.localRotation = Quaternion.identity;
	}
}
