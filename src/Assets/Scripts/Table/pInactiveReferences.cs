/*
 * Holds the table's scene objects, from the camera and collect zones to the cannons and their
 * flares. The prefabs that the table spawns follow them.
 */
using UnityEngine;

// scene objects and prefabs of the table that the table, the cannon, the fence and the hud reach
public class pInactiveReferences : MonoBehaviour
{
	public GameObject cam;

	public GameObject collectZone;
	public GameObject deadZone;
	public GameObject portalCollectZone;
	public GameObject quakePlate;
	public GameObject quakePresence;
	public GameObject dozerGlow;
	public GameObject dozerGlow1;
	public GameObject dozerGlow2;
	public GameObject fence;

	public GameObject cannonLeftMesh;
	public GameObject cannonRightMesh;
	public GameObject cannonLeftSource;
	public GameObject cannonRightSource;
	public GameObject cannonLeftMax;
	public GameObject cannonRightMax;
	public GameObject cannonMid;
	public GameObject cannonFlareL1;
	public GameObject cannonFlareL2;
	public GameObject cannonFlareL3;
	public GameObject cannonFlareR1;
	public GameObject cannonFlareR2;
	public GameObject cannonFlareR3;

	// prefabs
	public GameObject cannonMissile;
	public GameObject cannonCoinFireEffect;
	public GameObject coinSmall;
	public GameObject coinTypeBurnt;
	public GameObject cometFall;
	public GameObject pfx_groundImpact;
	public GameObject pfx_portal;
	public GameObject portalCoinFirWork;
	public GameObject pfx_karmaShine;
	public GameObject pfx_karma_glow;
	/// <summary>
	/// An eTornado that sits under a parent destroys that parent when its time runs out, so the
	/// object it was spawned in goes with it.
	/// </summary>
	public GameObject tornado;
	/// <summary>
	/// Three spirit prefabs, as mTornado.spirtCount runs from 1 to 3.
	/// </summary>
	public GameObject spirtLevel1;
	public GameObject spirtLevel2;
	public GameObject spirtLevel3;
}
