/*
 * Holds only references set in the scene and has no behaviour, so whatever shows a row's state
 * reads and toggles these objects.
 */
using UnityEngine;

// one upgrade row (slot) of the coin lab
public class pSlotReferences : MonoBehaviour
{
	public UILabel lblName;
	public UILabel lblLevel;
	public UILabel lblTime;
	public UILabel lblCount1;
	public UILabel lblCount2;
	public UILabel lblCount3;
	public UILabel lblInstantCost;
	public UILabel lblSpeedUpCost;

	public GameObject btnResearch;
	public GameObject btnInstant;
	public GameObject btnSpeedUp;
	public GameObject btnQuest;
	public GameObject fillBar;
	public GameObject fillBarCover;
	public GameObject maxedOut;
	public GameObject bgNeon;
	public GameObject unlockStates;

	public GameObject[] checks;
	public GameObject[] levelStars;
}
