using UnityEngine;

// the prize cabinet screen's scene objects
public class pUIPrizeCabinetReferences : MonoBehaviour
{
	/// <summary>
	/// The camera whose height the cabinet slides reset and whose y sets where the floating labels
	/// end.
	/// </summary>
	public GameObject dragCamera;

	// the prize counts of each table, one label per colour slot: index prizeId - 1
	public UILabel[] oceanYellowCounts;
	public UILabel[] oceanBlueCounts;
	public UILabel[] oceanRedCounts;
	public UILabel[] jungleYellowCounts;
	public UILabel[] jungleBlueCounts;
	public UILabel[] jungleRedCounts;
	/// <summary>
	/// The counters that the floating labels fly toward.
	/// </summary>
	public UILabel lblCoins;
	public UILabel lblBucks;

	// the cabinet's looks of each table
	public GameObject oceanTxtrs;
	public GameObject jungleTxtrs;

	// "+coins" and "+bucks" (their labels) that float up to the counters when a prize is sold
	public GameObject floatingCoins;
	public GameObject floatingBucks;

	// asks before selling a prize that the current quest card needs
	public GameObject sellConfirmationDialog;
	public UISprite confirmationPrizeImg;
}
