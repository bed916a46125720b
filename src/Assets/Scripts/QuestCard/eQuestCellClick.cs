/*
 * Handles a click on one quest card cell. Start loads the cell's data for the current tier, and
 * picks a key sprite and price from the cell's key type. OnClick records the clicked cell in
 * cQuestCard and clears the jigsaw camera's event mask. It then checks whether the player holds
 * what the cell demands: gold, bucks, a prize count, an upgrade level, coins or diamonds. If so it
 * calls RevealCell; if not it shows a shortfall dialog behind the blocker. The follow-up buttons
 * live in eDialogPrizeClick, whose coin path restores the mask.
 */
using System;
using UnityEngine;
	
public class eQuestCellClick : MonoBehaviour
{
	/// <summary>
	/// Static, so all cells share one reference; every Start looks it up again from the scene
	/// object quest_dialogs_references.
	/// </summary>
	public static pQuestDialogReferences dlgRefs;
    private pQuestCellReferences cellRefs;
    /// <summary>
    /// One-based: Start reads cellsList[cellId - 1], so cell 1 is the list's first entry.
    /// </summary>
    public int cellId = 1;
    private string KeySpriteName = "golden_key";
    private string price = "$14.99";
	/// <summary>
	/// Replaced in Start by the entry for this cellId on the current tier's quest card.
	/// </summary>
	mQuestCell cell= new mQuestCell();
    // Use this for initialization
    private void Start()
    {
        cellRefs = gameObject.GetComponent<pQuestCellReferences>();
		cell = gEconomy.questCardsList[gSimulation.currentTier].cellsList[cellId-1];
        dlgRefs = GameObject.Find("quest_dialogs_references").GetComponent<pQuestDialogReferences>();
		if (cell.key == gConstants.kBronzeKey){
			KeySpriteName = "bronze_key";
			price = "$4.99";
		}else if(cell.key == gConstants.kSilverKey) {
			KeySpriteName = "copper_key";
			price = "$9.99";
			
		}
    }
	
		/// <summary>
		/// Indexed [prizeId - 1, prizeColor] for tiers up to 4; for example prizeId 3 with color 2
		/// gives "prize_3_2". Rows cover prizeId 1 to 10 and columns colors 0 to 2.
		/// </summary>
		private static string[,] prizeCollection = new string[,] {{ "prize_1_0", "prize_1_1", "prize_1_2" }, //0  
				   { "prize_2_0", "prize_2_1", "prize_2_2" }, //1
				   { "prize_3_0", "prize_3_1", "prize_3_2" }, //2
				   { "prize_4_0", "prize_4_1", "prize_4_2" }, //3
				   { "prize_5_0", "prize_5_1", "prize_5_2" }, //4
				   { "prize_6_0", "prize_6_1", "prize_6_2" }, //5
				   { "prize_7_0", "prize_7_1", "prize_7_2" }, //6
				   { "prize_8_0", "prize_8_1", "prize_8_2" }, //7
				   { "prize_9_0", "prize_9_1", "prize_9_2" }, //8
				   { "prize_10_0", "prize_10_1","prize_10_2" } //9
					}; 
	
	/// <summary>
	/// Same layout as prizeCollection, used when currentTier is above 4.
	/// </summary>
	private static string[,] prizeCollectionJungle = new string[,] {{ "prize_jungle_1_0", "prize_jungle_1_1", "prize_jungle_1_2" }, //0  
				   { "prize_jungle_2_0", "prize_jungle_2_1", "prize_jungle_2_2" }, //1
				   { "prize_jungle_3_0", "prize_jungle_3_1", "prize_jungle_3_2" }, //2
				   { "prize_jungle_4_0", "prize_jungle_4_1", "prize_jungle_4_2" }, //3
				   { "prize_jungle_5_0", "prize_jungle_5_1", "prize_jungle_5_2" }, //4
				   { "prize_jungle_6_0", "prize_jungle_6_1", "prize_jungle_6_2" }, //5
				   { "prize_jungle_7_0", "prize_jungle_7_1", "prize_jungle_7_2" }, //6
				   { "prize_jungle_8_0", "prize_jungle_8_1", "prize_jungle_8_2" }, //7
				   { "prize_jungle_9_0", "prize_jungle_9_1", "prize_jungle_9_2" }, //8
				   { "prize_jungle_10_0", "prize_jungle_10_1","prize_jungle_10_2" } //9
				 };
	
	/// <summary>
	/// Chip sprites for upgradesChip cells, indexed by prizeId - 1, so prizeId runs from 1 to 10.
	/// </summary>
	private static  string[] coinChips = new string[] {
		"img_icon_coin_1",
		"img_icon_coin_2",
		"img_icon_coin_3",
		"img_icon_coin_4",
		"img_icon_coin_5",
		"img_icon_coin_6",
		"img_icon_coin_7",
		"img_icon_coin_8",
		"img_icon_coin_9",
		"img_icon_coin_10"
	};
	
	/// <summary>
	/// Karma sprites for upgradesKarma cells, also indexed by prizeId - 1.
	/// </summary>
	private static  string[] karmaChips = new string[] {
		"img_icon_karma_1",
		"img_icon_karma_2",
		"img_icon_karma_3",
		"img_icon_karma_4",
		"tornado",
		"junglefence",
		"drum",
		"megadozer",
		"pigmyambush",
		"spiritCall"
	};
	
	/// <summary>
	/// Only four entries, so upgradesSpecial cells need prizeId 1 to 4.
	/// </summary>
	private static  string[] specialChips = new string[] {
		"img_icon_special_1",
		"img_icon_special_2",
		"img_icon_special_3",
		"img_icon_special_4"
	};
	
	/// <summary>
	/// Static and set by each OnClick before use; ShowNotEnghPrizesDlg reads the value set by the
	/// latest click.
	/// </summary>
	static int cardsTableId  = 0;
	
    private void OnClick()
    {
		// Empty cells return before anything is recorded, so the camera mask stays as it was.
		if (cell.type == mQuestCell.Type.empty ){
			DebugUtility.Debug.Log("returning ...... cel type is not valid.......");
			return;
		}
		
		// Stored before any dialog opens, because the dialog buttons read
		// cQuestCard.cellRevealedId to find the cell.
		cQuestCard.cellRevealedObj = gameObject;
		cQuestCard.cellRevealedId = cellId;
		// A zero mask stops the jigsaw camera from sending events to any layer while the dialog or
		// the reveal is up.
		cQuest.refs.jigsawCam.eventReceiverMask = 0;
		// Tiers 1 to 4 use table 0; any other tier, including 0, uses table 1.
		if (gSimulation.currentTier == 1 || 
				gSimulation.currentTier == 2 || 
				gSimulation.currentTier == 3 || 
				gSimulation.currentTier == 4 ){
			cardsTableId = 0;
		}else{
			cardsTableId = 1;
		}
		
		switch(cell.type){
			case mQuestCell.Type.gold:
					if ( !cData.HasEnoughBonusCoins(cell.quantity) ) {
						NGUITools.SetActive(dlgRefs.blocker, true);
						NGUITools.SetActive(dlgRefs.goldBarsDialog, true);
						// Shows the shortfall; for example, a cell needing 50 when GoldBars is 20
						// shows "30".
						dlgRefs.countGoldBars.text = ( cell.quantity -  cMasterPrefs.Instance.GoldBars).ToString();
						ActivateTween(dlgRefs.goldBarsDialog);
				}else {
				cQuestCard.RevealCell(cardsTableId);
				}
				break;
			case mQuestCell.Type.bucks:
					if ( !cData.HasEnoughPartyBucks(cell.quantity) ) {
							NGUITools.SetActive(dlgRefs.blocker, true);
							NGUITools.SetActive(dlgRefs.bucksDialog, true);
							// Same pattern as gold, with the shortfall measured against Dollars.
							dlgRefs.countBucks.text = ( cell.quantity -  cMasterPrefs.Instance.Dollars).ToString();
							ActivateTween(dlgRefs.bucksDialog);
					}else {
						cQuestCard.RevealCell(cardsTableId);
					}
				break;
			case mQuestCell.Type.prize:
					// The prize check covers table, prize id, color and quantity together; the
					// prize dialog then shows the missing count.
					if (cPrizeData.HasEnoughPrize(cardsTableId,cell.prizeId, cell.prizeColor,cell.quantity ) == false) {
						ShowNotEnoughDialog();
					} else {
						cQuestCard.RevealCell(cardsTableId);
					}
				break;
			case mQuestCell.Type.upgradesChip :
					// Here quantity is the upgrade level required; for example, a cell with
					// quantity 3 fails while the chip is at level 1.
					if (cUpgradesData.GetUpgradeLevel(UpgradeType.Chip, cell.prizeId) < cell.quantity){
						ShowNotEnoughDialog();
					}else {
						cQuestCard.RevealCell(cardsTableId);
					}
				break;
			case mQuestCell.Type.upgradesKarma:
					if (cUpgradesData.GetUpgradeLevel(UpgradeType.Karma, cell.prizeId) < cell.quantity){
						ShowNotEnoughDialog();
					}else {
						cQuestCard.RevealCell(cardsTableId);
					}
				break;
			case mQuestCell.Type.upgradesSpecial:
					if (cUpgradesData.GetUpgradeLevel(UpgradeType.Special, cell.prizeId) < cell.quantity){
						ShowNotEnoughDialog();
					}else {
						cQuestCard.RevealCell(cardsTableId);
					}
				break;
			case mQuestCell.Type.coins:
					if (cMasterPrefs.Instance.CoinScore < cell.quantity) {
						NGUITools.SetActive(dlgRefs.blocker, true);
						NGUITools.SetActive(dlgRefs.CoinDialog, true);
						// For example, 500 needed with a CoinScore of 320 shows "180"; this
						// dialog's button buys a bronze key in eDialogPrizeClick.
						dlgRefs.countCoins.text = (cell.quantity - cMasterPrefs.Instance.CoinScore).ToString();
						ActivateTween(dlgRefs.CoinDialog);
					} else {
						cQuestCard.RevealCell(cardsTableId);
					}
				break;
			case mQuestCell.Type.diamonds:
					if (cMasterPrefs.Instance.Diamonds < cell.quantity) {
						NGUITools.SetActive(dlgRefs.blocker, true);
						NGUITools.SetActive(dlgRefs.diamondDialog, true);
						dlgRefs.countDiamonds.text = (cell.quantity - cMasterPrefs.Instance.Diamonds).ToString();
						ActivateTween(dlgRefs.diamondDialog);
					} else {
						cQuestCard.RevealCell(cardsTableId);
					}
					break;
			default:
				// Any unhandled type is only logged; no dialog opens and the cell is not revealed.
				DebugUtility.Debug.Log("type not matched........." + cell.type);
				break;
		}
    }
	
	/// <summary>
	/// Turns on the blocker, then shows the prize dialog for prize cells or the upgrade dialog for
	/// any other type.
	/// </summary>
	private void ShowNotEnoughDialog() {
		NGUITools.SetActive(dlgRefs.blocker, true);
		if (cell.type == mQuestCell.Type.prize) {
			ShowNotEnghPrizesDlg();
		} else {
			ShowNotEnghUpgradeDlg();
		}
	}
	
	private void ShowNotEnghPrizesDlg() {
		// Only jungle sprites are made pixel perfect.
		if (gSimulation.currentTier > 4){//is jungle 
			dlgRefs.prize_img.spriteName = prizeCollectionJungle[cell.prizeId -1, cell.prizeColor];
			dlgRefs.prize_img.MakePixelPerfect();
		}else{
			dlgRefs.prize_img.spriteName = prizeCollection[cell.prizeId -1, cell.prizeColor];
		}
		// Missing count is quantity minus the count held for this table, prize and color.
		dlgRefs.count.text = (cell.quantity - cPrizeData.GetCountForPrizeWithColor(cardsTableId,cell.prizeId, cell.prizeColor)).ToString();
		NGUITools.SetActive(dlgRefs.prizesDialog, true);
		ActivateTween(dlgRefs.prizesDialog);
	}
	
	private void ShowNotEnghUpgradeDlg() {
		// Hides every star group and shows only group quantity - 1, so quantity must lie between 1
		// and stars.Length.
		for (int i =0 ; i < dlgRefs.stars.Length; i ++){
			dlgRefs.stars[i].SetActive(false);
		}
		dlgRefs.stars[cell.quantity -1].SetActive(true);
		GameObject starsParent;
		UpgradeType curentUpgradeType = UpgradeType.Chip;
		if (cell.type == mQuestCell.Type.upgradesChip) {
			curentUpgradeType = UpgradeType.Chip;
			dlgRefs.chip_img.spriteName = coinChips[cell.prizeId -1];
		dlgRefs.count.text = (cell.quantity - cUpgradesData.GetUpgradeLevel(UpgradeType.Chip, cell.prizeId)).ToString();
		
		} else if (cell.type == mQuestCell.Type.upgradesKarma) {
			curentUpgradeType = UpgradeType.Karma;
			dlgRefs.chip_img.spriteName = karmaChips[cell.prizeId -1];
			dlgRefs.count.text = (cell.quantity - cUpgradesData.GetUpgradeLevel(UpgradeType.Karma, cell.prizeId)).ToString();
		} else if (cell.type == mQuestCell.Type.upgradesSpecial) {
			curentUpgradeType = UpgradeType.Special;
			dlgRefs.chip_img.spriteName = specialChips[cell.prizeId -1];
			dlgRefs.count.text = (cell.quantity - cUpgradesData.GetUpgradeLevel(UpgradeType.Special, cell.prizeId)).ToString();
		}
		starsParent = dlgRefs.stars[cell.quantity -1];
		// The true argument also collects sprites on inactive children.
		UISprite[] starSprites = starsParent.GetComponentsInChildren<UISprite>(true);
		int unlockedLevel = cUpgradesData.GetUpgradeLevel(curentUpgradeType, cell.prizeId);
		for (int i = 0; i < starSprites.Length; i++){
			starSprites[i].spriteName = "star";
		}
		
		// Marks sprites unlockedLevel to quantity - 1 as silver. For example, level 1 with
		// quantity 4 runs i = 0 to 2 and marks sprites 1 to 3; at level 0 the loop starts at i =
		// -1, so sprite 0 is marked too.
		for (int i = unlockedLevel - 1; i < (cell.quantity-1 ); i++){
			starSprites[i+1].spriteName = "silver_star_big";
			
		}
		// The Upgrade Now button gets the zero-based id, which eDialogPrizeClick passes to
		// cCoinLab.SetTabToOpen.
		dlgRefs.upgradeNowClickScript.SetUpgradesSnapInfo(curentUpgradeType, cell.prizeId -1);
		string upgradeName = cData.GetNameStringForId( cell.prizeId-1, curentUpgradeType);		
		dlgRefs.upgradeName.text = upgradeName;
		dlgRefs.upgradesDialog.SetActive(true);
		ActivateTween(dlgRefs.upgradesDialog);
	}
	
	/// <summary>
	/// Restarts the dialog's scale tween from its beginning; a dialog without TweenScale simply
	/// appears.
	/// </summary>
	private void ActivateTween(GameObject target) {
		TweenScale t = target.GetComponent<TweenScale>();
		if (t != null) {
			t.Reset();
			t.Play(true); //showing dialog
		}
	}
	

}
