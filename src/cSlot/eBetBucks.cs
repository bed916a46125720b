/*
 * Advances cSlot.betBucksFactorIndex by one, then calls cSlot.UpdateBetBucks to apply it.
 */
using UnityEngine;

public class eBetBucks : MonoBehaviour
{
    void OnClick() {
			cSlot.betBucksFactorIndex++;
            cSlot.UpdateBetBucks();
    }
}
