/*
 * Coin lab screen references, set in the scene; Program.SetUpScene reshapes them before the game
 * reads them.
 */
using System.Collections.Generic;
using UnityEngine;

// the coin lab screen's scene objects
public class pUICoinLabReferences : MonoBehaviour
{
	public UILabel dollars;
	public GameObject backBtn;
	public UISprite back_button_bg;
	public UITexture bgChessTexture;
	public UISprite bgGlowLeft;
	public GameObject oceanHeaderFooterParent;
	public GameObject jungleHeaderFooterParent;

	public UICamera camBackground;
	public UICamera camScroller;
	public GameObject draggable_camera;
	public BoxCollider scrollDetector;

	public GameObject tab_coins;
	public GameObject tab_karma;
	public GameObject tab_special;
	public GameObject textCoinsOn;
	public GameObject textCoinsOff;
	public GameObject textKarmaOn;
	public GameObject textKarmaOff;
	public GameObject textSpecialsOn;
	public GameObject textSpecialsOff;

	// the upgrade rows of each tab, in order
	public List<GameObject> coin_slot_set;
	public List<GameObject> karma_slot_set;
	public List<GameObject> special_slot_set;

	/// <summary>
	/// Set-up closes every element of the two Regular lists and labels the first element with the
	/// field's name; the Tweenables lists are left untouched.
	/// </summary>
	public GameObject[] dlgNeedDollarsRegular;
	public GameObject[] dlgNeedDollarsTweenables;
	public GameObject[] dlgNeedRecipeRegular;
	public GameObject[] dlgNeedRecipeTweenables;

	/// <summary>
	/// Set-up moves infoText and infoDlgBg under infoDialog, so closing the dialog hides both.
	/// </summary>
	public GameObject infoDialog;
	public GameObject infoDlgBg;
	public GameObject infoText;
}
