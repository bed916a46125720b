/*
 * Holds counters and timing totals for sessions, drops, banked items and quest reveals, and the
 * constructor allocates the fixed-size tally arrays.
 */
using UnityEngine;

public class mStats
{
    public float startTime;
    public float lastSessionStart;
    public int coinsBanked;
    public int coinsGuttered;
    public int coinsEarned;
    public int bonusCoinsBanked;
    public int partyBucks;
    public float netSessionLength;
    public int sessionCount;
    public float netOfflinePeriod;
    public int offlineCount;
    public int BounusCoinsDropped;
    public int coinsDropped;
    public int spinTokensDropped;
    public int spinTokensBanked;
    public int[,] totalPrizesDroped;
    public int[,] totalPrizesBanked;
    public int[,] questCellsRevealed;
    public int[] questCardsRevealed;
    public int totalPrizeSold;

    public struct PrizeCount
    {
        public int a;
        public int b;
        public int c;
    }

    public mStats()
    {
        // Prize tallies are 11 rows by 3 columns. The quest tally is 4 by 12, which matches the
        // four-card, twelve-cell quest layout that mPlayerExt.Load copies.
        totalPrizesBanked = new int[11, 3];
        totalPrizesDroped = new int[11, 3];
        questCellsRevealed = new int[4, 12];
        questCardsRevealed = new int[4];
    }

}
