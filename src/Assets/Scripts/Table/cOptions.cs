using UnityEngine;

/// <summary>
/// The player's options.
/// </summary>
public static class cOptions
{
	/// <summary>
	/// Nothing to set up; the vibration check reads the player's prefs on each call.
	/// </summary>
	public static void Initialize()
	{
	}

	/// <summary>
	/// Shakes the device on impacts (quakes, cannon shots), when the player has vibration on.
	/// </summary>
	public static void Vibrate()
	{
		// The setting is read on every call, so turning it off takes effect at once.
		if(!cMasterPrefs.Instance.VibrationOn)
			return;

		Handheld.Vibrate();
	}
}
