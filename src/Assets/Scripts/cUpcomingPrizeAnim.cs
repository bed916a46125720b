/*
 * Cycles a UISprite through random prize sprites, then lands on a chosen one. PlayAnim stores the
 * callback and starts a self-rescheduling ChangeToRandom chain via Invoke. AnimComplete sets the
 * final sprite, replays the scale tween and messages the receiver. StopAnim cancels both pending
 * invokes. Start must run before PlayAnim, since it fetches the components.
 */
using UnityEngine;

public class cUpcomingPrizeAnim : MonoBehaviour {

	private UISprite spriteObj;
	
	[System.NonSerialized]
	public TweenScale endAnim;
	
	private int totalRuns=10;
	private int currentRun;
	
	public float initialDelay=0.1f;
	public float DelayDecFactor=0.1f;
	
	private string PrizeChangeAnimCB;
	private GameObject cbRecvr;
	private string nextPrizeSprite;
	
	void Start(){
		spriteObj=gameObject.GetComponent<UISprite>();
		endAnim=gameObject.GetComponent<TweenScale>();
	}
	
	public void PlayAnim(string nextPrizeSprite_, GameObject cbRecvr_, string cb){
		cbRecvr=cbRecvr_;
		PrizeChangeAnimCB=cb;
		
		currentRun=0;
		Invoke("ChangeToRandom", initialDelay);
		
		nextPrizeSprite=nextPrizeSprite_;
	}
	
	void ChangeToRandom(){
		if(currentRun <totalRuns){
			// Random.Range with ints excludes the maximum, so ids are 1–10 and colours 0–2.
			int prizeId=Random.Range(1, 11);
			
			int prizeColor=Random.Range(0, 3);
			
			string spName=cQuestCard.GetPrizeSpriteName(cMasterPrefs.Instance.TableId, prizeId, prizeColor);

			spriteObj.spriteName=spName;
			
			cAudio.PlaySound(cAudio.Sound.upcomingPrizeStart);
			
			// Delays grow each step; with defaults they run 0.1, 0.2 … 1.0 seconds.
			Invoke("ChangeToRandom", initialDelay+DelayDecFactor*currentRun);
			currentRun++;
		}
		else{
			// With currentRun at 10 and defaults: 0.1 + 0.1 × 8 = 0.9 seconds.
			Invoke("AnimComplete", initialDelay+DelayDecFactor*(currentRun-2));
		}
	}
	
	public void StopAnim(){
		currentRun=0;
		CancelInvoke("ChangeToRandom");
		CancelInvoke("AnimComplete");
	}
	
	void AnimComplete(){
		cAudio.PlaySound(cAudio.Sound.upcomingPrizeEnd);
		spriteObj.spriteName=nextPrizeSprite;
		endAnim.Reset();
		endAnim.enabled=true;
		currentRun=0;
		cbRecvr.SendMessage(PrizeChangeAnimCB);
	}
}
