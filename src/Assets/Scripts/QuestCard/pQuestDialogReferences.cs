/*
 * Holds the scene objects of the quest map's dialogs: a dialog per kind of cell need (gold bars,
 * bucks, coins, diamonds, prizes, upgrades), each with the label or images it fills, and the
 * locked and unlocked island dialogs.
 */
using UnityEngine;

// the dialogs of the quest map and the quest cards
public class pQuestDialogReferences : MonoBehaviour
{
	public GameObject blocker;

	public GameObject goldBarsDialog;
	public UILabel countGoldBars;
	public GameObject bucksDialog;
	public UILabel countBucks;
	public GameObject CoinDialog;
	public UILabel countCoins;
	public GameObject diamondDialog;
	public UILabel countDiamonds;

	public GameObject prizesDialog;
	public UISprite prize_img;
	public UILabel count;

	public GameObject upgradesDialog;
	public UISprite chip_img;
	public UILabel upgradeName;
	public GameObject[] stars;
	public eDialogPrizeClick upgradeNowClickScript;

	public GameObject lockedIslandDialog;
	public GameObject lockedIslandIcon;
	public GameObject jungleLockedDialog;
	public GameObject jungleUnlockedDialog;
}
