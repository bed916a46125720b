/*
 * Holds a prize payout as a Coins amount and a Bucks amount.
 */
using UnityEngine;

public class mPrizeValues
{
    public int Coins;
    public int Bucks;

    public mPrizeValues()
    {
        
    }
}
