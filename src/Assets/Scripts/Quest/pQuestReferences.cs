using UnityEngine;

// the quest map's scene objects
public class pQuestReferences : MonoBehaviour
{
	/// <summary>
	/// Its event mask is 0 while a cell dialog is up, and goes back to the UIQuest layer once the
	/// cell is revealed or the dialog's button is used.
	/// </summary>
	public UICamera jigsawCam;
	public UIPanel subPanel;
	public GameObject backBtnQuest;
	/// <summary>
	/// Turned on by cQuestCard.CardCompleted when the last cell of a card is revealed.
	/// </summary>
	public GameObject miniFireWorks;
	public GameObject castleJungle;
	public GameObject castleJungleUnlockPFX;

	// locks over the islands not yet reachable
	public GameObject shieldLock;
	public GameObject dozerLock;
	public GameObject tornadoLock;
	public GameObject pigmeLock;
	public GameObject angryMonkeyLock;
	public GameObject fenceLock;
	public GameObject spirtLock;

	// ticks over the islands whose card is revealed
	public UISprite cannonTick;
	public UISprite shieldTick;
	public UISprite dozerTick;
	public UISprite tornadoTick;
	public UISprite pigmeTick;
	public UISprite angryMonkeyTick;
	public UISprite fenceTick;
	public UISprite spirtTick;

	// arrows pointing at the card in progress
	public GameObject arrowOcean;
	public GameObject arrowOcean_Cannon;
	public GameObject arrowOcean_Shield;
	public GameObject arrowOcean_MegaDozer;
	public GameObject arrowOcean_Tornado;
	public GameObject arrowJungle;
	public GameObject arrowJungle_Pigmy;
	public GameObject arrowJungle_JungleDozer;
	public GameObject arrowJungle_Fence;
	public GameObject arrowJungle_Spirit;
}
