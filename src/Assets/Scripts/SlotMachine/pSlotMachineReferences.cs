/*
 * Scene objects of the slot machine screen. eRotateReel reads the reels through cSlot.slotRefs,
 * and the star trail hands each finished win back to cSlot.
 */
using UnityEngine;

// the slot machine screen's scene objects
public class pSlotMachineReferences : MonoBehaviour
{
	/// <summary>
	/// A reel's place in this array is its index. The index picks the reel's strip as index modulo
	/// cSlot.reelsList.Count. When the reel stops, index 0, 1 or 2 sets cSlot.prizeSlot1, 2 or 3. A
	/// reel missing from the array counts as index 0.
	/// </summary>
	public GameObject[] reels;
	public TweenRotation handleAnimation;
	public BoxCollider tvButtonCollider;
	public UIImageButton spinButton;
	public UIImageButton betGoldBarsButton;
	public UIImageButton betBucksButton;
	public UIImageButton payTableBtn;
	public ePayTableDlg payTableDlgController;
	public TweenScale comingSoonAnim;
	public eStarsTrailWheel starAnimator;

	public UILabel lblCoins;
	public UILabel lblBucks;
	public UILabel lblGoldBars;
	public UILabel lblTokens;
	public UILabel lblPotion;
	public UILabel lblDiamonds;
	public UILabel lblBetAmount;
	public UILabel lblBetFactorCountMachine;
	public UISprite betMode;
	public UISprite betModeTotal;

	public GameObject normalTitle;
	public GameObject winTitle;
	public GameObject winningBoxes;
	public UILabel winningLabel;
	public UILabel WinPrizeLabel;
	public UISprite winningSmallSprite;
	public GameObject winningSlotAnimation_1;
	public GameObject winningSlotAnimation_2;
	public GameObject winningSlotAnimation_3;

	public GameObject touchBlocker;
	public GameObject moreGoldBarDlg;
	public GameObject moreBuckBarDlg;
	public GameObject diamondsDialog;
	public UILabel dlgDiamondCountLabel;
	public GameObject watchVideo;
	public GameObject bottomTreasure;
}
