using UnityEngine;

/// <summary>
/// The coin shield karma power of the ocean table: the shield walls rise along the table sides for a time,
/// so no coin falls off the sides, then go down again (scene object "TableShields").
/// </summary>
public class cTableShields : MonoBehaviour
{
	public GameObject shields;

	/// <summary>
	/// Shield upgrade keys are "1_" plus the level.
	/// </summary>
	const int SHIELD_KARMA_TYPE = 1;

	static cTableShields instance = null;
	static bool shieldOn = false;
	static float launchStamp = 0;
	static float duration = 0;

	/// <summary>
	/// Found by name on first use, so the static launch works from anywhere.
	/// </summary>
	static cTableShields Instance()
	{
		if(instance == null)
			instance = GameObject.Find("TableShields").GetComponent<cTableShields>();
		return instance;
	}

	void Start()
	{
		// Matches the shield walls to the static state when the scene object starts.
		NGUITools.SetActiveSelf(shields, shieldOn);
	}

	void Update()
	{
		// Expiry is checked only while this object is active and updating.
		if(shieldOn && Time.time - launchStamp > duration)
		{
			shieldOn = false;
			NGUITools.SetActiveSelf(shields, false);
			cTable.OpenQuedDlgs();
		}
	}

	public static bool isShieldActive()
	{
		return shieldOn;
	}

	public static void LaunchEventShields(int level)
	{
		string karmaKey = SHIELD_KARMA_TYPE + "_" + level;
		duration = gEconomy.upgradesKarma[karmaKey].value3;
		launchStamp = Time.time;
		shieldOn = true;
		NGUITools.SetActiveSelf(Instance().shields, true);
	}
}
