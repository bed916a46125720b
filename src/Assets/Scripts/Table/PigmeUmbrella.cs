using UnityEngine;

/// <summary>
/// The pigmy ambush karma power of the jungle table (the jungle's coin cannon): the pigmies wait in the trees
/// while the karma is charged, and when launched throw their umbrellas onto the coins, one after another,
/// until none remains (scene object "PigmeUmbrella").
/// </summary>
public class PigmeUmbrella : MonoBehaviour
{
	public GameObject pigmies;
	public GameObject umbrella;

	const int PIGME_KARMA_TYPE = 9;
	const float throwDelay = 0.33f;

	/// <summary>
	/// Static, so the count and the throwing state outlive the scene object.
	/// </summary>
	public static int umbrellaRemaining = 0;

	static PigmeUmbrella instance = null;
	static bool throwing = false;
	static float throwStamp = 0;

	static PigmeUmbrella Instance()
	{
		if(instance == null)
			instance = GameObject.Find("PigmeUmbrella").GetComponent<PigmeUmbrella>();
		return instance;
	}

	void Start()
	{
		// The pigmies show on start only while a throw is still in progress.
		NGUITools.SetActiveSelf(pigmies, throwing);
	}

	void Update()
	{
		if(throwing && Time.time - throwStamp > throwDelay)
			ThrowUmbrella();
	}

	/// <summary>
	/// The karma is charged for the ambush: the pigmies show up.
	/// </summary>
	public static void ActivatePigmeUmbrella()
	{
		NGUITools.SetActiveSelf(Instance().pigmies, true);
	}

	public static void launchPigmeUmbrella()
	{
		// Refills only when empty, so launching mid-throw carries on with the umbrellas left
		// instead of restarting.
		if(umbrellaRemaining <= 0)
		{
			// The key is the karma type and upgrade level, e.g. "9_3" at level 3; value1 is cut to
			// an int umbrella count.
			string karmaKey = PIGME_KARMA_TYPE + "_" + cUpgradesData.GetUpgradeLevel(UpgradeType.Karma, PIGME_KARMA_TYPE);
			umbrellaRemaining = (int)gEconomy.upgradesKarma[karmaKey].value1;
		}
		NGUITools.SetActiveSelf(Instance().pigmies, true);
		throwing = true;
		// A zero stamp lets the first umbrella fall on the next Update.
		throwStamp = 0;
	}

	void ThrowUmbrella()
	{
		throwStamp = Time.time;
		umbrellaRemaining--;

		Vector3 loc = Vector3.zero;
		loc.y = 11;
		// Each umbrella drops from height 11 at x in -4.4 to -1.3 and z in -0.1 to 4.3.
		loc.x = -4.4f + UnityEngine.Random.value * 3.1f;
		loc.z = -0.1f + UnityEngine.Random.value * 4.4f;
		UnityEngine.Object.Instantiate(umbrella, loc, Quaternion.Euler(0,0,0));
		cOptions.Vibrate();

		if(umbrellaRemaining <= 0)
		{
			// The last umbrella ends the ambush, hides the pigmies and opens the dialogs queued
			// meanwhile.
			umbrellaRemaining = 0;
			throwing = false;
			NGUITools.SetActiveSelf(pigmies, false);
			cTable.pigmyAmbush = false;
			cTable.OpenQuedDlgs();
		}
	}
}
