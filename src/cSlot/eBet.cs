/*
 * Advances cSlot.betGoldFactorIndex by one, then calls cSlot.UpdateBet to apply it.
 */
using UnityEngine;

public class eBet : MonoBehaviour
{
    void OnClick() {
	        cSlot.betGoldFactorIndex++;
            cSlot.UpdateBet();
    }
}
