using System.Collections.Generic;

/// <summary>
/// The prize pools that the prize dropper, the wheel and the upcoming prize draw from.
/// Each table has the prizes 1..10 in three colours: one pool per colour (0 yellow, 1 blue, 2 red).
/// The needed pool of a table holds the prizes its quest card in progress still lacks: its locked prize cells
/// whose prize the player has not enough of. It is worked out from the player's prizes each time it is drawn from.
/// </summary>
public static class cPool
{
	private const int PrizesCount = 10;
	private const int ColorsCount = 3;
	private const int CellsPerCard = 12;
	private const int NoCardInProgress = -1;

	private static List<mPoolPrize>[] colorPools;

	public static void Initialize()
	{
		// Three pools of prizes 1 to 10, one per colour, 30 entries in all.
		colorPools = new List<mPoolPrize>[ColorsCount];
		for (int color = 0; color < ColorsCount; color++)
		{
			colorPools[color] = new List<mPoolPrize>();
			for (int prizeId = 1; prizeId <= PrizesCount; prizeId++)
			{
				colorPools[color].Add(new mPoolPrize() { id = prizeId, color = color });
			}
		}
	}

	// after the player's state was replaced (from the server): the needed pools follow it, as they are worked out
	// from the player's prizes when drawn from
	public static void InitializeNeededPools()
	{
	}

	public static bool IsNeededPrizeAvailable()
	{
		return GetNeededPool().Count > 0;
	}

	/// <summary>
	/// A prize the current table's quest card needs; any prize when it needs none.
	/// </summary>
	public static mPoolPrize GetPrizeFromNeededPools()
	{
		List<mPoolPrize> pool = GetNeededPool();
		if (pool.Count == 0)
		{
			return GetPrizeFromAllThreePools();
		}
		// Random.Range with ints excludes the maximum, so any index from 0 to Count - 1 can come
		// up.
		return pool[UnityEngine.Random.Range(0, pool.Count)];
	}

	/// <summary>
	/// A random prize of any colour.
	/// </summary>
	public static mPoolPrize GetPrizeFromAllThreePools()
	{
		// Built on first use if Initialize has not run.
		if (colorPools == null)
		{
			Initialize();
		}
		// The colour and then the prize are picked evenly. As the pools are equal in size, each of
		// the 30 prizes has a 1 in 30 chance.
		List<mPoolPrize> pool = colorPools[UnityEngine.Random.Range(0, ColorsCount)];
		return pool[UnityEngine.Random.Range(0, pool.Count)];
	}

	/// <summary>
	/// The prize bought in place of the current table's next prize: a random one other than that.
	/// </summary>
	public static mPoolPrize GetRandomBoughtPrize()
	{
		mNextPrize current = cMasterPrefs.Instance.GetNextPrize(cMasterPrefs.Instance.TableId);
		mPoolPrize prize = GetPrizeFromAllThreePools();
		// Draws again until it differs from the table's next prize in id or colour. With no next
		// prize saved, the first draw stands.
		while (current != null && prize.id == current.prizeId && prize.color == current.prizeColor)
		{
			prize = GetPrizeFromAllThreePools();
		}
		return prize;
	}

	// the current table's needed pool, from the prizes the player holds now
	private static List<mPoolPrize> GetNeededPool()
	{
		int tableId = cMasterPrefs.Instance.TableId;
		List<mPoolPrize> needed = new List<mPoolPrize>();
		int cardId = cQuestData.GetCurrentCardInProgressId(tableId);
		if (cardId == NoCardInProgress)
		{
			return needed;
		}

		// A prize that several cells still need is added once per cell, so it is drawn more often.
		for (int cellId = 0; cellId < CellsPerCard; cellId++)
		{
			if (!cQuestData.IsCellLocked(cardId, cellId))
				continue;

			mQuestCell cell = gEconomy.questCardsList[cardId].cellsList[cellId];
			if ((CellType)cell.type != CellType.Prize)
				continue;

			if (!cPrizeData.HasEnoughPrize(tableId, cell.prizeId, cell.prizeColor, cell.quantity))
			{
				needed.Add(new mPoolPrize() { id = cell.prizeId, color = cell.prizeColor });
			}
		}
		return needed;
	}
}
