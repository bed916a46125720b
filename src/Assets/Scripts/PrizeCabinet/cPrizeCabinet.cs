/*
 * Runs the prize cabinet screen. OnOpen caches the scene references in pcRefs, hides the floating
 * labels and the sell dialog, shows the current table's look and fills every count label. A sale
 * goes through ShowSellConfirmationDialog, which stores the picked prize in the current fields.
 * SellSelectedPrize then sells that stored prize through SellPrize, which writes the gained
 * amounts into the floating labels. FloatCoinsAndBucks moves those labels from sellbuttonPos and
 * refreshes the counts on a coroutine. OnOpen must run first, because several methods use pcRefs
 * without checking it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 	The prize cabinet: the prizes won on each table by colour, with their counts.
/// 	A prize sold lowers its count and gives coins and bucks.
/// </summary>
public static class cPrizeCabinet
{
	private const int ColorsPerPrize = 3;

	// what a prize sells for: coins per prize id of each colour (yellow, blue, red), bucks of each colour;
	// the jungle table's prizes are worth twice as much
	private static readonly int[] coinsPerPrizeId = new int[] { 5, 10, 20 };
	/// <summary>
	/// Example: a blue prize 4 from the jungle table sells for 10 * 4 * 2 = 80 coins and 2 * 2 = 4
	/// bucks.
	/// </summary>
	private static readonly int[] bucksForColor = new int[] { 1, 2, 3 };

	public static pUIPrizeCabinetReferences pcRefs;

	// the prize the player picked to sell
	public static int currentPrizeId;
	public static int currentPrizeColor;
	public static int currentTableId;
	public static Vector3 sellbuttonPos;

	public static void OnOpen(GameObject sceneKit)
	{
		// Needs an object named UIPrizeCabinetReferences in the scene that carries this component.
		pcRefs = GameObject.Find("UIPrizeCabinetReferences").GetComponent<pUIPrizeCabinetReferences>();

		NGUITools.SetActive(pcRefs.floatingCoins, false);
		NGUITools.SetActive(pcRefs.floatingBucks, false);
		NGUITools.SetActive(pcRefs.sellConfirmationDialog, false);

		UpdateTableSpecificTxtrs(cMasterPrefs.Instance.TableId);
		RefreshCountLables();

		// Frees assets that are no longer referenced, while the loading view still covers the
		// screen.
		Resources.UnloadUnusedAssets();
		cLoadingView.Hide();
	}

	public static void RefreshCountLables()
	{
		// Before OnOpen there are no labels to fill; cPlayerEditor.Refresh also calls this method.
		if (pcRefs == null)
		{
			return;
		}

		// The arrays go in the order yellow, blue, red, so position 0, 1, 2 matches the colour
		// number.
		RefreshTableCountLabels((int)TableType.TT_First, new UILabel[][] { pcRefs.oceanYellowCounts, pcRefs.oceanBlueCounts, pcRefs.oceanRedCounts });
		RefreshTableCountLabels((int)TableType.TT_Jungle, new UILabel[][] { pcRefs.jungleYellowCounts, pcRefs.jungleBlueCounts, pcRefs.jungleRedCounts });

		pcRefs.lblCoins.text = cMasterPrefs.Instance.Coins.ToString();
		pcRefs.lblBucks.text = cMasterPrefs.Instance.Dollars.ToString();
	}

	// labelsByColor: the yellow, blue and red count labels of the table, each by prizeId - 1
	private static void RefreshTableCountLabels(int tableId, UILabel[][] labelsByColor)
	{
		Dictionary<int, mPrizeSet> prizes = cMasterPrefs.Instance.GetTablePrizes(tableId);
		if (prizes == null)
		{
			return;
		}

		// Only prizes present in the dictionary get updated; the other labels keep their previous
		// text.
		foreach (KeyValuePair<int, mPrizeSet> prize in prizes)
		{
			SetCountLabel(labelsByColor[0], prize.Key, prize.Value.yellowCount);
			SetCountLabel(labelsByColor[1], prize.Key, prize.Value.blueCount);
			SetCountLabel(labelsByColor[2], prize.Key, prize.Value.redCount);
		}
	}

	private static void SetCountLabel(UILabel[] labels, int prizeId, int count)
	{
		// Prize ids start at 1, so prize 10 uses label 9. Ids outside the array and missing labels
		// are skipped.
		int index = prizeId - 1;
		if (labels != null && index >= 0 && index < labels.Length && labels[index] != null)
		{
			labels[index].text = count.ToString();
		}
	}

	public static void UpdateTableSpecificTxtrs(int index)
	{
		// Any table other than the jungle shows the ocean look.
		bool isJungle = index == (int)TableType.TT_Jungle;
		NGUITools.SetActive(pcRefs.oceanTxtrs, !isJungle);
		NGUITools.SetActive(pcRefs.jungleTxtrs, isJungle);
	}

	public static void SetSelectedPrizeInfo(int prizeId, int colorId, int tableId)
	{
		currentPrizeId = prizeId;
		currentPrizeColor = colorId;
		currentTableId = tableId;
	}

	public static void ShowSellConfirmationDialog(int prizeId, int colorId, int tableId)
	{
		// The selection is stored first, so that confirming through SellSelectedPrize sells this
		// same prize.
		SetSelectedPrizeInfo(prizeId, colorId, tableId);

		pcRefs.confirmationPrizeImg.spriteName = cQuestCard.GetPrizeSpriteName(tableId, prizeId, colorId);
		NGUITools.SetActive(pcRefs.sellConfirmationDialog, true);

		TweenScale tween = pcRefs.sellConfirmationDialog.GetComponent<TweenScale>();
		if (tween != null)
		{
			tween.enabled = true;
			// Reset before Play makes the scale tween restart from its beginning each time the
			// dialog opens.
			tween.Reset();
			tween.Play(true);
		}
	}

	public static void HideDialog()
	{
		if (pcRefs != null)
		{
			NGUITools.SetActive(pcRefs.sellConfirmationDialog, false);
		}
	}

	public static void SellSelectedPrize()
	{
		SellPrize(currentPrizeId, currentPrizeColor, currentTableId);
	}

	/// <summary>
	/// 	Sells one of the prize when the player has it; the floating labels show what it gave
	/// </summary>
	public static void SellPrize(int prizeId, int color, int tableId)
	{
		// When the player lacks the prize, the value stays zero and the floating labels read "+0".
		mPrizeValues value = new mPrizeValues();
		if (HasPrize(tableId, prizeId, color))
		{
			value = GetSellValue(tableId, prizeId, color);

			cPrizeData.ConsumePrizeWithAmount(tableId, prizeId, color, 1);
			cData.AddCoins(value.Coins);
			cData.AddDollars(value.Bucks);

			cAnalyticsInterface.PrizeSold(prizeId);
			cLeaderboards.ValidateSellPrizeAchievement();
		}

		if (pcRefs != null)
		{
			pcRefs.floatingCoins.GetComponentInChildren<UILabel>().text = "+" + value.Coins;
			pcRefs.floatingBucks.GetComponentInChildren<UILabel>().text = "+" + value.Bucks;
		}
	}

	/// <summary>
	/// 	Floats the coins and bucks of the sale (SellPrize sets them) from the sell button up to the counters
	/// </summary>
	public static void FloatCoinsAndBucks()
	{
		// iTween.Stop() with no target stops every running iTween, so a float still under way from
		// an earlier sale does not fight the new one.
		iTween.Stop();
		NGUITools.SetActive(pcRefs.floatingCoins, true);
		NGUITools.SetActive(pcRefs.floatingBucks, true);

		pcRefs.floatingCoins.transform.localPosition = sellbuttonPos;
		pcRefs.floatingBucks.transform.localPosition = sellbuttonPos;

		// The x targets are fixed world positions; the y target follows the drag camera's height.
		float counterY = pcRefs.dragCamera.transform.position.y + 1f;
		FloatTo(pcRefs.floatingBucks, new Vector3(1004.22f, counterY, 0));
		FloatTo(pcRefs.floatingCoins, new Vector3(1004.1f, counterY, 0));

		pcRefs.StartCoroutine(RefreshAfterFloat());
	}

	private static void FloatTo(GameObject floating, Vector3 target)
	{
		Hashtable hash = new Hashtable();
		hash.Add("time", 0.75f);
		hash.Add("easetype", iTween.EaseType.easeOutCubic);
		hash.Add("looptype", iTween.LoopType.none);
		// The path starts at the world position the label has just been moved to.
		hash.Add("path", new Vector3[] { floating.transform.position, target });
		iTween.MoveTo(floating, hash);
	}

	private static IEnumerator RefreshAfterFloat()
	{
		// The counts refresh partway through the 0.75 second float, and the labels hide when it
		// ends (0.35 + 0.4).
		yield return new WaitForSeconds(0.35f);
		RefreshCountLables();

		yield return new WaitForSeconds(0.4f);
		if (pcRefs == null)
		{
			yield break;
		}
		NGUITools.SetActive(pcRefs.floatingCoins, false);
		NGUITools.SetActive(pcRefs.floatingBucks, false);
	}

	private static bool HasPrize(int tableId, int prizeId, int color)
	{
		// Both checks must pass: the table holds a record for the prize and has more than zero of
		// that colour.
		return cPrizeData.GetPrizeForTable(tableId, prizeId) != null && cPrizeData.GetCountForPrizeWithColor(tableId, prizeId, color) > 0;
	}

	private static mPrizeValues GetSellValue(int tableId, int prizeId, int color)
	{
		mPrizeValues value = new mPrizeValues();
		// A colour outside 0..2 sells for nothing instead of indexing past the price tables.
		if (color < 0 || color >= ColorsPerPrize)
		{
			return value;
		}

		int tableFactor = tableId == (int)TableType.TT_Jungle ? 2 : 1;
		value.Coins = coinsPerPrizeId[color] * prizeId * tableFactor;
		value.Bucks = bucksForColor[color] * tableFactor;
		return value;
	}
}
