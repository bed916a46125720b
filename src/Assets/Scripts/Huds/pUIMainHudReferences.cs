/*
 * Holds the main HUD's scene references, assigned in the inspector: counter labels, XP and prize
 * fill bars, the karma bar parts, the tap limiter icons and the promo buttons. It has no logic of
 * its own.
 */
using UnityEngine;

// the main hud's scene objects
public class pUIMainHudReferences : MonoBehaviour
{
	public UILabel coinText;
	public UILabel regenText;
	public UILabel levelText;
	public UILabel score;
	public UILabel typeName;
	public UILabel karmaPotionCount;
	public UILabel questCounterLabel;
	public UILabel starterPackTimer;

	public UISprite type_img;
	/// <summary>
	/// Fill bars take fillAmount from 0 to 1; the host's screen command prints 0.456 as 46%.
	/// </summary>
	public UIFilledSprite xpFill;
	public UIFilledSprite prizeDropperFill;
	/// <summary>
	/// StartAlpha re-enables and resets its alpha tween, so it blinks from the start on each call.
	/// </summary>
	public eAlphaBlink karmaBlink;

	public GameObject plateGlow;
	public GameObject starOff;
	public GameObject counter_Glow;
	public GameObject plusOne;
	public GameObject plusOneMax;
	/// <summary>
	/// There are five icons, one per limiter star; cRegen caps limiterCount at 5 and refills
	/// gSimulation.limiterMode stars each second.
	/// </summary>
	public GameObject limiter1;
	public GameObject limiter2;
	public GameObject limiter3;
	public GameObject limiter4;
	public GameObject limiter5;

	public GameObject karmaBg;
	public GameObject karmaBtn;
	public GameObject karmaNeon;
	public GameObject karmaFill0Obj;
	public GameObject karmaFill1Obj;
	public GameObject karmaFill2Obj;
	public GameObject karmaFill3Obj;
	public GameObject karmaFill3BG;
	public GameObject karmaPotionBtn;
	public GameObject karmaPotionBtnCount;
	public GameObject disabled_state;
	public GameObject superLabel;

	public GameObject giftBox;
	public GameObject nextPrize2D;
	public GameObject prizeBarGlow;
	public GameObject flyingBox;
	public GameObject flyingBoxParticles;
	public GameObject questCounterParent;
	public GameObject tapHere;
	public GameObject tutorialArrow;
	public GameObject ZombieWarning;

	public GameObject freeCoinsBtn;
	public GameObject eventPrizeBtn;
	public GameObject eventSaleBtn;
	public GameObject weekendSaleBtn;
	public GameObject promoBtnHud;
	public GameObject starterPackBtn;
	public GameObject menuMegaspinSaleBanner;
	public GameObject devBtnEditor;
	public GameObject devBtnSpawner;

	// objects hidden when the hud starts
	public GameObject[] defaultDeactivationList;
}
