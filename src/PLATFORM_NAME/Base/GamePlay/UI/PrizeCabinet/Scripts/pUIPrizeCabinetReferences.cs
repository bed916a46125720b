using UnityEngine;

// the prize cabinet screen's scene objects
public class pUIPrizeCabinetReferences : MonoBehaviour
{
	public GameObject dragCamera;

	// the prize counts, one label per prize and colour: index (prizeId - 1) * 3 + colour
	public UILabel[] oceanCountLabels;
	public UILabel[] jungleCountLabels;
	public UILabel lblCoins;
	public UILabel lblBucks;

	// the cabinet's looks of each table
	public GameObject oceanTxtrs;
	public GameObject jungleTxtrs;

	// "+coins" and "+bucks" that float up to the counters when a prize is sold
	public GameObject floatingCoins;
	public GameObject floatingBucks;
	public UILabel floatingCoinsLabel;
	public UILabel floatingBucksLabel;

	// asks before selling a prize that the current quest card needs
	public GameObject sellConfirmationDialog;
	public UISprite confirmationPrizeImg;
}
