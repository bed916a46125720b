using UnityEngine;

/// <summary>
/// The player's options. The device has no vibrator here: each vibration the options allow is counted.
/// </summary>
public static class cOptions
{
	public static int vibrationCount = 0;

	public static void Initialize()
	{
		vibrationCount = 0;
	}

	/// <summary>
	/// Shakes the device on impacts (quakes, cannon shots), when the player has vibration on.
	/// </summary>
	public static void Vibrate()
	{
		if(!cMasterPrefs.Instance.VibrationOn)
			return;

		vibrationCount++;
	}
}
