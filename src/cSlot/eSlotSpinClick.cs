using UnityEngine;

// the slot machine's spin button and handle: pulls the handle and spins the reels
public class eSlotSpinClick : MonoBehaviour
{
	void OnClick()
	{
		if (!cSlot.isSpinning)
		{
			cSlot.AnimateHandle();
			cSlot.SpinSlots();
		}
	}
}
