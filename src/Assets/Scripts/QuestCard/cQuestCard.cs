using UnityEngine;

/// <summary>
/// 	The quest card screen: the 12 cells of the card picked on the quest map (gSimulation.currentTier).
/// 	A cell is revealed once its need is met (or bought with a key); all 12 reveal the card.
/// </summary>
public static class cQuestCard
{
	/// <summary>
	/// Cells are numbered 1 to 12 on screen (cellId) but stored at index 0 to 11 in the economy
	/// data and in cQuestData.
	/// </summary>
	private const int TotalCellsPerCard = 12;

	// the islands of the quest map, by card (tier) id
	private static readonly string[] islandNames = new string[] {
		"island_cannon", "island_shield", "island_dozer", "island_tornado",
		"island_pigme", "island_angry_monkey", "island_fence", "island_spirit"
	};

	public static int cardsTableId = 0;			// the table whose prizes the card asks for
	public static int cellRevealedId = 0;		// the cell the player tapped, 1 to 12
	public static GameObject cellRevealedObj = null;
	public static bool isCellPurchased = false;	// the tapped cell was bought with a key: it costs nothing more

	private static GameObject card = null;
	private static GameObject bottomBar = null;
	private static bool cardCompleted = false;

	public static void OnOpen(GameObject card_, GameObject bottomBar_)
	{
		// the card is part of the quest screen: it hides with it, and a card opened again replaces it
		if (card != null)
		{
			UnityEngine.Object.Destroy(card);
			UnityEngine.Object.Destroy(bottomBar);
		}
		card_.transform.parent = cUI.refs.uiQuest.transform;
		bottomBar_.transform.parent = cUI.refs.uiQuest.transform;
		card = card_;
		bottomBar = bottomBar_;
		cardCompleted = false;
		cellRevealedId = 0;
		cellRevealedObj = null;
		isCellPurchased = false;
		// Cards up to the tornado card ask for prizes of the first table, and later cards ask for
		// the jungle table's.
		cardsTableId = gSimulation.currentTier <= cQuestData.cCard_Tornado ? (int)TableType.TT_First : (int)TableType.TT_Jungle;

		RefreshLabels();
	}

	public static string GetPrizeSpriteName(int tableId, int prizeId, int prizeColor)
	{
		// For example, the jungle table with prize 3 and color 1 gives "prize_jungle_3_1".
		string prefix = tableId == (int)TableType.TT_Jungle ? "prize_jungle_" : "prize_";
		return prefix + prizeId + "_" + prizeColor;
	}

	public static void RefreshLabels()
	{
		int tier = gSimulation.currentTier;
		// The tier picks islandNames[tier - 1]. Outside 1 to 8 there is no card, so nothing is
		// refreshed.
		if (tier < 1 || tier > islandNames.Length)
		{
			return;
		}

		if (card != null)
		{
			// Passing true also finds cells whose objects are inactive.
			foreach (eQuestCellClick cellClick in card.GetComponentsInChildren<eQuestCellClick>(true))
			{
				ShowCell(cellClick.gameObject, tier, cellClick.cellId);
			}
		}

		if (bottomBar != null)
		{
			SetBottomBarLabel("lblProgress", cQuestData.GetUnlockedCellsCount(tier) + " / " + TotalCellsPerCard);
			SetBottomBarLabel("lblGoldBars", cMasterPrefs.Instance.GoldBars.ToString());
			SetBottomBarLabel("lblBucks", cMasterPrefs.Instance.Dollars.ToString());
		}
	}

	private static void ShowCell(GameObject cellObj, int tier, int cellId)
	{
		pQuestCellReferences cellRefs = cellObj.GetComponent<pQuestCellReferences>();
		if (cellRefs == null || cellId < 1 || cellId > TotalCellsPerCard)
		{
			return;
		}

		bool revealed = cQuestData.IsCellUnLocked(tier, cellId - 1);
		NGUITools.SetActive(cellRefs.cover, !revealed);
		if (revealed)
		{
			return;
		}

		// The economy list is indexed by the tier itself, unlike islandNames, and by the cell
		// index 0 to 11.
		mQuestCell cell = gEconomy.questCardsList[tier].cellsList[cellId - 1];
		if (cell.type == mQuestCell.Type.prize)
		{
			cellRefs.icon.spriteName = GetPrizeSpriteName(cardsTableId, cell.prizeId, cell.prizeColor);
			int have = cPrizeData.GetCountForPrizeWithColor(cardsTableId, cell.prizeId, cell.prizeColor);
			// Progress is capped at the need, so having 7 when 5 are needed shows "5/5".
			cellRefs.quantity.text = Mathf.Min(have, cell.quantity) + "/" + cell.quantity;
		}
		else
		{
			cellRefs.quantity.text = cell.quantity.ToString();
		}
	}

	private static void SetBottomBarLabel(string childName, string text)
	{
		// A label missing from the bar is skipped.
		Transform child = bottomBar.transform.Find(childName);
		if (child != null)
		{
			UILabel label = child.GetComponent<UILabel>();
			if (label != null)
			{
				label.text = text;
			}
		}
	}

	/// <summary>
	/// 	Reveals the tapped cell (cellRevealedId) of the open card, taking what the cell asks for
	/// 	unless it was bought with a key.
	/// </summary>
	public static void RevealCell(int tableId)
	{
		cardsTableId = tableId;
		int tier = gSimulation.currentTier;
		int cellIndex = cellRevealedId - 1;

		// The key purchase counts for this reveal only. It is cleared before any early return, so
		// a later tap has to pay again.
		bool purchased = isCellPurchased;
		isCellPurchased = false;

		if (cQuest.refs != null)
		{
			// Touch on the quest map comes back however the reveal ends, because eQuestCellClick
			// sets the mask to 0 on every tap.
			cQuest.refs.jigsawCam.eventReceiverMask = 1 << LayerMask.NameToLayer("UIQuest");
		}

		// Nothing is taken twice. A cell out of range, a card not in progress, or a cell already
		// revealed is left as it is.
		if (cellIndex < 0 || cellIndex >= TotalCellsPerCard || !cQuestData.IsCardInProgress(tier) || cQuestData.IsCellUnLocked(tier, cellIndex))
		{
			return;
		}

		if (!purchased)
		{
			TakeCellNeed(gEconomy.questCardsList[tier].cellsList[cellIndex]);
		}

		// The cell is unlocked before IsCardRevealed is checked, so revealing the 12th cell
		// completes the card in this same call.
		cQuestData.UnlockCell(tier, cellIndex);
		cAnalyticsInterface.QuestCellunlocked(cellRevealedId);
		cLeaderboards.ValidateQuestCellsAchievement();

		if (cellRevealedObj != null)
		{
			ShowCell(cellRevealedObj, tier, cellRevealedId);
		}
		RefreshLabels();

		if (cQuestData.IsCardRevealed(tier))
		{
			CardCompleted(tier);
		}
	}

	// what the cell asks for: currencies and prizes are spent; upgrade levels and the coin score only have to be reached
	private static void TakeCellNeed(mQuestCell cell)
	{
		switch (cell.type)
		{
			case mQuestCell.Type.gold:
				cMasterPrefs.Instance.GoldBars -= cell.quantity;
				break;
			case mQuestCell.Type.bucks:
				cMasterPrefs.Instance.Dollars -= cell.quantity;
				break;
			case mQuestCell.Type.diamonds:
				cMasterPrefs.Instance.Diamonds -= cell.quantity;
				break;
			case mQuestCell.Type.prize:
				cPrizeData.ConsumePrizeWithAmount(cardsTableId, cell.prizeId, cell.prizeColor, cell.quantity);
				break;
		}
	}

	private static void CardCompleted(int tier)
	{
		cardCompleted = true;

		cAnalyticsInterface.QuestCardCompleted();
		cLeaderboards.ValidateQuestCardsAchievement();

		if (cQuest.refs != null)
		{
			NGUITools.SetActive(cQuest.refs.miniFireWorks, true);
		}
		cFireworks.isQuestFireWork = true;
		cFireworks.StartFireworks();

		// The jungle table dialog shows only after the shield card, and only when the jungle table
		// is unlocked by then.
		if (tier == cQuestData.cCard_Shield && cQuest.IsJungleTableUnlocked() && cQuest.dlgRefs != null)
		{
			cQuest.ShowJungleTableUnlockDlg();
		}
	}

	/// <summary>
	/// 	Closes the card and goes back to the quest map; the map is refreshed when asked
	/// 	or when the card was completed meanwhile.
	/// </summary>
	public static void CloseCardGoBackToQuest(bool refreshQuestMap)
	{
		if (card != null)
		{
			UnityEngine.Object.Destroy(card);
		}
		if (bottomBar != null)
		{
			UnityEngine.Object.Destroy(bottomBar);
		}
		card = null;
		bottomBar = null;
		cellRevealedObj = null;
		cellRevealedId = 0;
		isCellPurchased = false;

		if (cQuest.dlgRefs != null)
		{
			cQuest.hideISlandLockedIcons();
		}

		// the island tapped to open the card took its touch away
		int tier = gSimulation.currentTier;
		if (tier >= 1 && tier <= islandNames.Length)
		{
			// islandNames starts at index 0 while tiers start at 1.
			GameObject island = GameObject.Find(islandNames[tier - 1]);
			if (island != null && island.GetComponent<BoxCollider>() != null)
			{
				island.GetComponent<BoxCollider>().enabled = true;
			}
		}

		cUI.activeId = cUI.UI.quest;

		if (refreshQuestMap || cardCompleted)
		{
			// This is cleared so that a later close does not rebuild the map again.
			cardCompleted = false;
			cQuest.OnOpen();
		}
	}
}
