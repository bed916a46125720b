/*
 * Holds the shop screen's scene objects, set on the component in the scene, for the shop code to
 * reach: its camera and draggable scroll panel with their bounds, the tab titles, the sale
 * banners, the bundle offer with its item images and labels, the currency count labels and the
 * item cells of each currency.
 */
using UnityEngine;

// the shop screen's scene objects
public class pUIShopReferences : MonoBehaviour
{
	/// <summary>
	/// The new keyword hides the camera member that Component already has under this name.
	/// </summary>
	public new GameObject camera;
	public UIDraggablePanel dragComp;
	public GameObject scrollDetector;
	public GameObject scrollUI;
	public GameObject offerWallUI;
	public GameObject topLeftBound;
	public GameObject bottomRightBound;
	public GameObject countsGroup;
	/// <summary>
	/// Indexed by the ShopCameraSnapTabs values, so index 1 is bucks and 3 is gold bars.
	/// </summary>
	public GameObject[] tabTitles;

	public GameObject backBtn;
	public GameObject oceanHeaderFooterParent;
	public GameObject jungleHeaderFooterParent;
	public UISprite glow_right;
	public UILabel title;

	public GameObject banner;
	public GameObject banner20;
	public GameObject banner40;

	public GameObject iBundle;
	public UISprite iBundleItemImg2;
	public UISprite iBundleItemImg3;
	public UILabel iBundleItemLbl2;
	public UILabel iBundleItemLbl3;

	public UILabel lblCoins;
	public UILabel lblBucks;
	public UILabel lblTokens;
	public UILabel lblPotion;
	public UILabel lblGoldBars;

	public GameObject[] coinCells;
	public GameObject[] dollarCells;
	public GameObject[] spinTokenCells;
	public GameObject[] potionCells;
	public GameObject[] goldBarCells;
}
