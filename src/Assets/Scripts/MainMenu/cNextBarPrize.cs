/*
 * Picks the next prize for the current table from cPool and saves it with
 * cMasterPrefs.SetNextPrize. Both change methods also make the HUD prize visible first.
 * GetNextPrize returns the saved prize, or picks a random one when none is stored.
 */
using UnityEngine;

public static class cNextBarPrize
{
    public static mNextPrize DecideNextRandomPrize()
    {
        mPoolPrize poolPrize = cPool.GetPrizeFromAllThreePools();
        return SaveNextPrize(poolPrize);
    }

    public static mNextPrize ChangeNextToNeeded()
    {
        cMasterPrefs.Instance.SetHudPrizeVisible(cMasterPrefs.Instance.TableId, true);
        mPoolPrize poolPrize = cPool.GetPrizeFromNeededPools();
        return SaveNextPrize(poolPrize);
    }

    public static mNextPrize ChangeNextToRandomOnBuy()
    {
        cMasterPrefs.Instance.SetHudPrizeVisible(cMasterPrefs.Instance.TableId, true);
        mPoolPrize poolPrize = cPool.GetRandomBoughtPrize();
        
        return SaveNextPrize(poolPrize);
    }

    private static mNextPrize SaveNextPrize(mPoolPrize poolPrize)
    {
        mNextPrize nextPrize = new mNextPrize();
        nextPrize.prizeId = poolPrize.id;
        nextPrize.prizeColor = poolPrize.color;
        cMasterPrefs.Instance.SetNextPrize(cMasterPrefs.Instance.TableId, nextPrize);
        return nextPrize;
    }

    public static mNextPrize GetNextPrize()
    {
        mNextPrize nextPrize = cMasterPrefs.Instance.GetNextPrize(cMasterPrefs.Instance.TableId);
        if (nextPrize == null)
        {
            nextPrize = DecideNextRandomPrize();
        }
	
        // Any saved id outside 1 to 10, such as 0 or 11, is replaced and saved as id 10.
        if (nextPrize.prizeId < 1 || nextPrize.prizeId > 10)
            return SaveNextPrize(new mPoolPrize(){id=10});
        return nextPrize;
    }
}
