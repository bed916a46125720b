using UnityEngine;

// the wheel's spin button: spends a spin token and spins (taps during a spin or a dialog are not taken)
public class eWheelSpinClick : MonoBehaviour
{
	void OnClick()
	{
		if (!cWheel.spinOn)
		{
			cWheel.DoSpin();
		}
	}
}
