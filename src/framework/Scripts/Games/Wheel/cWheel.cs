/*
 * Runs a prize wheel through static state shared by UI callbacks. OnOpen binds the UI references
 * and must come before anything that touches them. DoSpin spends a token and picks a weighted slot
 * and a stop angle. StartSpin then pre-rotates the wheel so the fixed deceleration ends on that
 * angle, and SpinWheel, called each frame, moves it. When motion ends, ShowPrizeDialog pays the
 * reward and starts an animation, and AwardAnimComplete re-enables input. The flags initialized,
 * spinOn and dialogOn gate SpinWheel, and OnClose unbinds the references.
 */
using UnityEngine;
using System.Collections.Generic;

public static class cWheel
{
	public static Transform standardWheelTransform = null;
	public static pWheelSettings settings;
	private static pUIGrandWheelReferences refs;
	private static mPoolPrize winningPrize;
	private static GameObject box;

	//state
	public static bool spinOn;
	public static float spinStartTime;
	public static Transform spinTransform;
	/// <summary>
	/// Target z angle in degrees, chosen inside the winning slot by DoSpin and reached through
	/// StartSpin's pre-rotation.
	/// </summary>
	public static float spinStopAngle;
	public static float spinDecelDistance;
	public static float spinDecelTime;
	public static float spinCoastDecelDistance;
	public static float spinCoastDecelTime;
	/// <summary>
	/// Value of -spinDistance at the last tick sound; 0 means no tick yet, which makes the next
	/// frame tick.
	/// </summary>
	public static float spinLastAudioTickDistance;
	public static float spinDistance;
	public static mWheelSlot winningSlot;
	/// <summary>
	/// While true, SpinWheel does nothing; ShowPrizeDialog and ShowBuyMoreTokensDialog set it, and
	/// AwardAnimComplete and MoreTokensDialogClosed clear it.
	/// </summary>
	public static bool dialogOn;
	/// <summary>
	/// Holds the dialog objects turned on by Activate so DeactivateDialog can turn them off
	/// together; a new list is made each time a dialog opens, so Activate needs one of those to
	/// have run first.
	/// </summary>
	public static List<GameObject> dialogDeactivation;
	public static bool initialized;
	
	public static void OnOpen(GameObject wheelKit)
	{
		// FindChild returns null when the child is missing, and .gameObject then throws.
		GameObject go = wheelKit.transform.FindChild("UIGrandWheelReferences").gameObject;
		
		refs = go.GetComponent<pUIGrandWheelReferences>();
		settings = go.GetComponent<pWheelSettings>();
		
		standardWheelTransform = refs.imgWheelSpinner.transform;

		// refs must be assigned before this call and UpdateNewsFeed, because both read it.
		RefreshLabels();
		
		initialized = true;
		Resources.UnloadUnusedAssets();

		cLoadingView.Hide();
		UpdateNewsFeed();
	}
	
	public static void UpdateNewsFeed()
	{
		// Fewer than 3 tokens with a video ad ready shows the video offer; otherwise the spin-slot
		// feed shows.
		if(cMasterPrefs.Instance.SpinTokens < 3 && cAdsManager.Instance.isVideoAdsAvailable()) 
		{
			refs.newsFeedVideo.SetActive(true);
			refs.newsFeedSpinSlot.SetActive(false);
		}
		else
		{
			refs.newsFeedVideo.SetActive(false);
			refs.newsFeedSpinSlot.SetActive(true);
		}
	}
	

	public static void RefreshLabels()
	{
		refs.lblSpinTokens.text = cMasterPrefs.Instance.SpinTokens.ToString();
		refs.lblCoins.text 		= cMasterPrefs.Instance.Coins.ToString();
		refs.lblBucks.text 		= cMasterPrefs.Instance.Dollars.ToString();
		refs.lblGoldBar.text 	= cMasterPrefs.Instance.GoldBars.ToString();
		refs.lblDiamond.text	= cMasterPrefs.Instance.Diamonds.ToString();
	}
	
	public static void OnClose()
	{
		refs = null;
		standardWheelTransform = null;
		initialized = false;
	}
	
	public static void StartSpin()
	{
		// Disabling the colliders blocks buy, video and close taps until AwardAnimComplete turns
		// them back on.
		SetDuringSpinButtonsState(false);
		refs.btnSpin.enabled = false;
		
		spinOn = true;
		spinStartTime = Time.time;
		
		// Phase one runs from spinMaxSpeed to spinCoastSpeed under spinDecel, and phase two runs
		// from spinCoastSpeed to 0 under spinCoastDecel; each distance is v0*t + a*t*t/2. Both
		// times are positive only when each acceleration opposes its speed.
		spinDecelTime = (settings.spinCoastSpeed - settings.spinMaxSpeed) / settings.spinDecel;
		spinDecelDistance = settings.spinMaxSpeed * spinDecelTime + .5f * settings.spinDecel * spinDecelTime * spinDecelTime;
		spinCoastDecelTime = -1f * (settings.spinCoastSpeed / settings.spinCoastDecel);
		spinCoastDecelDistance = settings.spinCoastSpeed * spinCoastDecelTime + .5f * settings.spinCoastDecel * spinCoastDecelTime * spinCoastDecelTime;
		
		// % keeps the sign of its left side, so this is minus the total distance mod 360. Example:
		// z 30 with distances 1000 and 500 gives -1530 % 360 = -90; rotating by stop - 90 puts z
		// at stop - 60, and the 1500 still to travel lands it on stop + 1440, which is the stop
		// angle.
		float distToGo = -1f*(spinTransform.rotation.eulerAngles.z + spinDecelDistance + spinCoastDecelDistance) % 360f;
		distToGo += spinStopAngle;
		spinTransform.Rotate(new Vector3(0, 0, distToGo));
	}
	
	public static void SpinWheel()
	{	
		if(!initialized) return;
		if(!spinOn) return;
		if(dialogOn) return;
		
		if(spinTransform == null){
			UpdateSpinWheelVariable();
		}
		
		if(spinTransform == null){
			return;
		}
		
		float elapsed = Time.time - spinStartTime;
		
		float speed = 0;
		// Speed is linear within each of the two phases StartSpin measured; once both have passed,
		// the wheel is at spinStopAngle.
		if(elapsed < spinDecelTime)
		{
			speed = settings.spinMaxSpeed + settings.spinDecel*elapsed;
		}
		else if(elapsed < spinDecelTime + spinCoastDecelTime)
		{
			speed = settings.spinCoastSpeed + settings.spinCoastDecel*(elapsed - spinDecelTime);
		}
		else
		{		
			// spinOn stays true here, but the dialogOn set inside makes later frames return early
			// until AwardAnimComplete runs.
			ShowPrizeDialog();
			return;
		}
		
		spinTransform.Rotate(new Vector3(0, 0, speed*Time.deltaTime));
		spinDistance += speed*Time.deltaTime;
		// The measure uses -spinDistance, so it grows when speed is negative; a tick plays each
		// time it moves more than spinAudioTickDistance past the last tick.
		if(spinLastAudioTickDistance == 0 || -1*spinDistance - spinLastAudioTickDistance > settings.spinAudioTickDistance)
		{
			cAudio.PlaySound(cAudio.Sound.slotTing);
			spinLastAudioTickDistance = -1*spinDistance;
		}
	}

	public static void DoSpin()
	{
		// With no tokens, the buy dialog opens instead of a spin and nothing is spent.
		if(cMasterPrefs.Instance.SpinTokens == 0)
		{
			ShowBuyMoreTokensDialog();
			return;
		}

		cMasterPrefs.Instance.SpinTokens--;
		refs.lblSpinTokens.text = cMasterPrefs.Instance.SpinTokens.ToString();
		UpdateNewsFeed();

		Dictionary<int, mWheelSlot> wheelSlots = gEconomy.standardWheelSlots;
		UpdateSpinWheelVariable();
		
		// rnd lies in 0..100, so slot probabilities act as percentages read in key order 1..Count,
		// and every key must exist or the dictionary lookup throws. Example: probabilities 10, 30
		// and 60 with rnd 35 give cumulative 10 and then 40, which picks slot 2.
		float rnd = UnityEngine.Random.value * 100f;
		winningSlot = new mWheelSlot();
		float cumulative = 0;
		for(int i=1; i<=wheelSlots.Count; i++)
		{
			mWheelSlot slot = wheelSlots[i];
			cumulative += slot.probability;
			
			if(rnd <= cumulative)
			{
				winningSlot = slot;
				break;
			}
		}
		// A pick whose probability is 0 falls back to slot 1.
		if(winningSlot.probability == 0f)
		{
			winningSlot = wheelSlots[1];
		}

		float avoidAngle = 7f;

		// The stop lands at least avoidAngle degrees inside both slot edges, so the pointer does
		// not rest on a border. Example: a slot from 0 to 45 gives a stop between 7 and 38.
		spinStopAngle = winningSlot.startAngle + avoidAngle +
			(UnityEngine.Random.value * (winningSlot.endAngle - avoidAngle - (winningSlot.startAngle + avoidAngle)));

		StartSpin();
	}

	private static void UpdateSpinWheelVariable()
	{
		spinTransform = standardWheelTransform;
	}




	public static void ShowPrizeDialog()
	{
		cAudio.PlaySound(cAudio.Sound.rewardUp);
		
		// ShowDiamondDialog later adds to this list through Activate.
		dialogDeactivation = new List<GameObject>();

		dialogOn = true;

		// Types 1, 2, 3 and 7 credit coins, dollars, gold bars and diamonds by the slot quantity;
		// any other type draws a prize from the pools and records it for the current table.
		switch(winningSlot.rewardType)
		{
			case 1:
			{
				refs.starAnimator.PlayTrailAnim(winningSlot.quantity.ToString(), eStarsTrailWheel.PrizeType.Coins,string.Empty);
				cData.AddCoins(winningSlot.quantity);
			}
			break;
		
			case 2:
			{
				cData.AddDollars(winningSlot.quantity);
				refs.starAnimator.PlayTrailAnim(winningSlot.quantity.ToString(), eStarsTrailWheel.PrizeType.Bucks,string.Empty);
			}
			break;

			case 3:
			{
				cData.AddGoldbars(winningSlot.quantity);
				refs.starAnimator.PlayTrailAnim(winningSlot.quantity.ToString(), eStarsTrailWheel.PrizeType.Goldbars,string.Empty);
			}
			break;
			
			case 7:
			{
				cData.AddDiamond(winningSlot.quantity);
				refs.starAnimator.PlayTrailAnim(winningSlot.quantity.ToString(), eStarsTrailWheel.PrizeType.Diamonds,string.Empty);
			}
			break;
		
			default:
			{
				winningPrize = cPool.GetPrizeFromAllThreePools();
				
				cPrizeData.AddPrize(cMasterPrefs.Instance.TableId,winningPrize.id,winningPrize.color);

				string spriteName = string.Empty;
				string prizeText = string.Empty;

				// Table 0 uses the ocean names and sprites, and any other table uses the jungle
				// set.
				if(cMasterPrefs.Instance.TableId == 0)
				{
					spriteName = "prize_";
					prizeText = GetOceanPrizeText(winningPrize.id);
				}
				else
				{
					spriteName = "prize_jungle_";
					prizeText = GetJunglePrizeText(winningPrize.id);
				}

				// Example: id 4 with color 2 gives prize_4_2 on table 0 and prize_jungle_4_2
				// elsewhere.
				spriteName = spriteName + winningPrize.id + "_" + winningPrize.color;

				refs.starAnimator.PlayTrailAnim(prizeText, eStarsTrailWheel.PrizeType.Prize, spriteName);
			}
			break;
		}
	}

	private static string GetOceanPrizeText(int prizeId)
	{
		// Ids outside 1..10 return an empty string.
		string prizeText = string.Empty;
		
		if(prizeId == 1)
			prizeText += "A Candy";
			
		if(prizeId == 2)
			prizeText += "A Puppy";
		else
		if(prizeId == 3)
			prizeText += "A Boom Box";			
		else
		if(prizeId == 4)
			prizeText += "A Box of Chocolates";	
		else
		if(prizeId == 5)
			prizeText += "A Penguin";				
		else
		if(prizeId == 6)
			prizeText += "A Clock";				
		else
		if(prizeId == 7)
			prizeText += "A Panda";				
		else
		if(prizeId == 8)
			prizeText += "A Car";				
		else
		if(prizeId == 9)
			prizeText += "A Monkey";				
		else
		if(prizeId == 10)
			prizeText += "A Jester";		

		return prizeText;		
	}

	private static string GetJunglePrizeText(int prizeId)
	{
		string prizeText = string.Empty;
		
		switch(prizeId)
		{
			case 1:
				prizeText += "A Coconut";
			break;	
		
			case 2:
				prizeText += "Bongos";
			break;	
		
			case 3:
				prizeText += "A Mask";			
			break;	
		
			case 4:
				prizeText += "A Boar";				
			break;	
		
			case 5:
				prizeText += "Fruits";				
			break;	
		
			case 6:
				prizeText += "A Squirrel";				
			break;	
		
			case 7:
				prizeText += "A Parrot";				
			break;	
		
			case 8:
				prizeText += "A Zebra";				
			break;	
		
			case 9:
				prizeText += "A Lion";				
			break;	
		
			case 10:
				prizeText += "A Warrior";		
			break;	
		}
				
		return prizeText;		
	}
	
	public static void MoreTokensDialogClosed()
	{
		// Clears the flags ShowBuyMoreTokensDialog set, so the wheel accepts a new spin.
		spinOn = false;
		refs.btnSpin.enabled = true;
		dialogOn = false;
		refs.getMoreDialog.SetActive(false);
		refs.dlg_shade.SetActive(false);
	}

	public static void AwardAnimComplete()
	{
		RefreshLabels();		
		SetDuringSpinButtonsState(true);
		spinOn = false;

		// Diamond prizes get an extra dialog, which reuses the list ShowPrizeDialog created.
		if(winningSlot.rewardType == 7)
		{
			ShowDiamondDialog();
		}

		refs.btnSpin.enabled = true;
		dialogOn = false;
	}
	
	public static void ShowBuyMoreTokensDialog()
	{
		// With spinOn and dialogOn both true, SpinWheel stays idle while this dialog shows.
		spinOn = true;
		refs.btnSpin.enabled = false;
		dialogOn = true;
		
		dialogDeactivation = new List<GameObject>();

		TweenScale tween = refs.getMoreDialog.GetComponent<TweenScale>();
		// Resetting before activation makes the scale tween replay from its start each time.
		tween.Reset();
		refs.getMoreDialog.SetActive(true);
		refs.dlg_shade.SetActive(true);
		tween.Play(true);
	}

	private static void DeactivateDialog()
	{
		// The list is null until a dialog has opened once, and null entries are skipped.
		if(dialogDeactivation == null) return;

		foreach(GameObject go in dialogDeactivation)
		{
			if(go != null) 
				NGUITools.SetActive(go, false);
		}
	}
	
	private static void Activate(GameObject dlgItem)
	{
		NGUITools.SetActive(dlgItem, true);
		dialogDeactivation.Add(dlgItem);
	}
	
	private static void ActivateWithTween(GameObject dlgItem)
	{
		NGUITools.SetActive(dlgItem, true);
		dialogDeactivation.Add(dlgItem);
	}
	
	private static void ResetScale(GameObject item)
	{
		TweenScale tw = item.GetComponent<TweenScale>();
		tw.enabled = true;
		tw.duration = .2f;
		tw.Reset();
		tw.Play(true);
	}
	
	private static void SetDuringSpinButtonsState(bool state)
	{
        refs.btnBuyTokens.GetComponent<BoxCollider>().enabled = state; 
        refs.newsFeedVideoButton.GetComponent<BoxCollider>().enabled = state; 
        refs.btnClose.GetComponent<BoxCollider>().enabled =  state;
	}
	
	
	public static void RefreshTokenDisplay()
	{
		// The guard lets token changes be shown whether or not the wheel is open.
		if(refs != null)
		refs.lblSpinTokens.text = cMasterPrefs.Instance.SpinTokens.ToString();
	}
	
	public static void ChangeSpinBtnSprite(string spriteName)
	{
		if (refs == null || refs.btnSpin == null) return;
		// All three state sprites are set so hover or press does not bring back the old look; the
		// child sprite is then resized to its native size.
		refs.btnSpin.normalSprite = spriteName;		
		refs.btnSpin.hoverSprite = spriteName;
		refs.btnSpin.pressedSprite = spriteName;
        refs.btnSpin.gameObject.GetComponentInChildren<UISprite>().spriteName = spriteName;
        refs.btnSpin.gameObject.GetComponentInChildren<UISprite>().MakePixelPerfect();
	}
	
	public static void ShowDiamondDialog()
	{
		Activate(refs.dlg_shade);
		refs.dlgDiamondCountLabel.text = winningSlot.quantity.ToString();
		ActivateWithTween(refs.dimondDialog);
	}
	
	public static void HideDiamondDialog()
	{
		// Turns off the shade and anything else Activate recorded, then the diamond dialog itself.
		DeactivateDialog();
		NGUITools.SetActive(refs.dimondDialog, false);
	}	
}
