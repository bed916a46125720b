/*
 * Holds the prize wheel screen's scene objects: the spinner and buttons, currency labels, news
 * feed items and its dialogs.
 */
using UnityEngine;

// the prize wheel screen's scene objects
public class pUIGrandWheelReferences : MonoBehaviour
{
	public GameObject imgWheelSpinner;
	/// <summary>
	/// Setting isEnabled turns its BoxCollider on or off.
	/// </summary>
	public UIImageButton btnSpin;
	public GameObject btnBuyTokens;
	public GameObject btnClose;
	/// <summary>
	/// Shows the won prize's star trail, then calls cWheel.AwardAnimComplete.
	/// </summary>
	public eStarsTrailWheel starAnimator;

	public UILabel lblSpinTokens;
	public UILabel lblCoins;
	public UILabel lblBucks;
	public UILabel lblGoldBar;
	public UILabel lblDiamond;

	public GameObject newsFeedSpinSlot;
	public GameObject newsFeedVideo;
	public GameObject newsFeedVideoButton;

	public GameObject dlg_shade;
	public GameObject getMoreDialog;
	public GameObject dimondDialog;
	public UILabel dlgDiamondCountLabel;
}
