/*
 * Runs the two table cannons. Launch or DoEventLaunch loads a count of missiles and, with the
 * cannon card revealed, an equal count of coins; Update then fires them one at a time every 0.33
 * s. Fire and FireCoins share shootLeft and fireStamp, so shots alternate left and right. Because
 * balls are checked first in each Update, every missile goes out before the first coin. Each shot
 * kicks its cannon mesh to a fixed recoil position, which Update restores after 0.05 s, and flare
 * particles show a karma level only while both counts are zero.
 */
using System;
using UnityEngine;

public static class cTableCannon
{
	static pInactiveReferences refs;
	static bool shootLeft = true;
	static float recoilDelay = 0.05f;
	static float leftRecoilStamp = 0;
	static float rightRecoilStamp = 0;	
	static Vector3 leftOriginalPos = Vector3.zero;
	static Vector3 rightOriginalPos = Vector3.zero;
	/// <summary>
	/// Local positions each mesh jumps to on a shot; Update returns the meshes to leftOriginalPos
	/// and rightOriginalPos, which Initialize captures.
	/// </summary>
	static Vector3 leftRecoilPos = new Vector3(12.92909f,-5.866361f, -11.61481f);
	static Vector3 rightRecoilPos = new Vector3 (-10.68366f,-4.584135f, -10.31056f);
	static bool leftRecoiled = false;
	static bool rightRecoiled = false;
	public static int ballsLeft = 0;
	public static int coinsLeft = 0;
	/// <summary>
	/// Shared by missiles and coins, so the two never fire within the same 0.33 s interval.
	/// </summary>
	static float fireStamp = 0;
	static float fireDelay = 0.33f;
	static float coinFireVelocityFactor = 5.0f;
	/// <summary>
	/// Must run before Update or any firing, since every method here reads refs.
	/// </summary>
	public static void Initialize()
	{
		refs = GameObject.Find("InactiveReferences").GetComponent<pInactiveReferences>();
		leftOriginalPos = refs.cannonLeftMesh.transform.localPosition;
		rightOriginalPos =	refs.cannonRightMesh.transform.localPosition;
		DisableAllFlares();
	}

	public static void Update()
	{
		if(leftRecoiled && Time.time - leftRecoilStamp > recoilDelay)
		{
			leftRecoiled = false;
			refs.cannonLeftMesh.transform.localPosition = leftOriginalPos;
		}

		if(rightRecoiled && Time.time - rightRecoilStamp > recoilDelay)
		{
			rightRecoiled = false;		
			refs.cannonRightMesh.transform.localPosition = rightOriginalPos;
		}
		if(ballsLeft > 0)
		{
			if(Time.time - fireStamp > fireDelay)
				Fire();	
		}

		if(coinsLeft > 0)
		{
			// Coins also need the card revealed at the moment of firing, and the flares are
			// stopped before each coin shot.
			if(Time.time - fireStamp > fireDelay && cQuestData.IsCardRevealed(cQuestData.cCard_Cannon))
			{
				DisableAllFlares();
				FireCoins();			
			}		
		}
	}

	public static void DoEventLaunch(int level)
	{
		// The ball count is value3 of upgradesKarma keyed "4_" plus the level; the event launch
		// from cTable reads "4_3".
		string karmaKey = 4 + "_" + level;
		ballsLeft = (int)gEconomy.upgradesKarma[karmaKey].value3;
		if(cQuestData.IsCardRevealed(cQuestData.cCard_Cannon))
		{
			coinsLeft = ballsLeft;
		}
	}
	public static void Launch()
	{
		ballsLeft = cData.GetBallsForCoinCannon();
		if(cQuestData.IsCardRevealed(cQuestData.cCard_Cannon))
		{
			coinsLeft = ballsLeft;
		}
	}
	/// <summary>
	/// Alternates sides. The left cannon aims at a random x between cannonMid and cannonLeftMax,
	/// the right one between cannonRightMax and cannonMid, keeping the target's y and z. The
	/// missile leaves toward that point at speed 25.
	/// </summary>
	public static void Fire()
	{
		fireStamp = Time.time;
		ballsLeft--;
		// The last missile opens queued dialogs even if coins are still waiting.
		if(ballsLeft == 0)
		{
			DisableAllFlares();
			cTable.OpenQuedDlgs();
		}

		Vector3 source = Vector3.zero;
		Vector3 velocity = Vector3.zero;
		GameObject missile = null;
		Vector3 aim = Vector3.zero;
		if(shootLeft == true)
		{
			source = refs.cannonLeftSource.transform.position;
			shootLeft = false;
			aim = refs.cannonLeftMax.transform.position;
			aim.x = UnityEngine.Random.Range(refs.cannonMid.transform.position.x, aim.x);
			missile = UnityEngine.Object.Instantiate(refs.cannonMissile, source, Quaternion.Euler(0,0,0)) as GameObject;
			velocity = (aim - source).normalized * 25;
			refs.cannonLeftMesh.transform.localPosition = leftRecoilPos;
			leftRecoilStamp = Time.time;
			leftRecoiled = true;
		}
		else
		{
			source = refs.cannonRightSource.transform.position ;
			shootLeft = true;
			aim = refs.cannonRightMax.transform.position;
			aim.x = UnityEngine.Random.Range(aim.x, refs.cannonMid.transform.position.x);
			missile = UnityEngine.Object.Instantiate(refs.cannonMissile, source, Quaternion.Euler(0,0,0)) as GameObject;
			velocity = (aim - source).normalized * 25;
			refs.cannonRightMesh.transform.localPosition = rightRecoilPos;
			rightRecoilStamp = Time.time;
			rightRecoiled = true;
		}				
		missile.rigidbody.velocity = velocity;
        cAudio.PlaySound(cAudio.Sound.cannonShot);
        cOptions.Vibrate();
	}

	/// <summary>
	/// Mirrors Fire with a small coin at speed 5 and a muzzle effect at a fixed world point for
	/// each side.
	/// </summary>
	public static void FireCoins()
	{
		fireStamp = Time.time;
		coinsLeft--;
		if(coinsLeft == 0)
		{
			DisableAllFlares();
			cTable.OpenQuedDlgs();
		}

		Vector3 source = Vector3.zero;
		Vector3 velocity 	= Vector3.zero;
		GameObject coin = null;
		Vector3 aim 	= Vector3.zero;
		
		if(shootLeft == true)
		{
			source = refs.cannonLeftSource.transform.position;
			shootLeft = false;
			aim = refs.cannonLeftMax.transform.position;
			aim.x = UnityEngine.Random.Range(refs.cannonMid.transform.position.x, aim.x);
			
			coin = UnityEngine.Object.Instantiate(refs.coinSmall, source, Quaternion.Euler(0,0,0)) as GameObject;
			velocity = (aim - source).normalized * coinFireVelocityFactor;
			refs.cannonLeftMesh.transform.localPosition = leftRecoilPos;
			leftRecoilStamp = Time.time;
			leftRecoiled = true;
			UnityEngine.Object.Instantiate(refs.cannonCoinFireEffect,new Vector3(-0.75f, 1.75f, -1f),Quaternion.Euler(0,0,0));
		}else
		{
			source = refs.cannonRightSource.transform.position ;
			shootLeft = true;
			aim = refs.cannonRightMax.transform.position;
			aim.x = UnityEngine.Random.Range(aim.x, refs.cannonMid.transform.position.x);
			coin = UnityEngine.Object.Instantiate(refs.coinSmall, source, Quaternion.Euler(0,0,0)) as GameObject;
			velocity = (aim - source).normalized * coinFireVelocityFactor;
			refs.cannonRightMesh.transform.localPosition = rightRecoilPos;
			rightRecoilStamp = Time.time;
			rightRecoiled = true;
			UnityEngine.Object.Instantiate(refs.cannonCoinFireEffect,new Vector3(-4.53f, 1.75f, -1f),Quaternion.Euler(70,0,0));
		}				
		coin.rigidbody.velocity = velocity;		
        cAudio.PlaySound(cAudio.Sound.CannonCoinShoot);
        cOptions.Vibrate();
	}
	
	/// <summary>
	/// Acts only while both counts are zero: threshold 1 lights flare set 3, threshold 2 lights set
	/// 2, and any other value lights set 1.
	/// </summary>
	public static void UpdateFlares(int karmaThreshold)
	{
		if(ballsLeft == 0 && coinsLeft == 0)
		{
			DisableAllFlares();

			if(karmaThreshold == 1)
			{
				StartPFX(refs.cannonFlareL3);
				StartPFX(refs.cannonFlareR3);	
			}else if(karmaThreshold == 2)
			{
				StartPFX(refs.cannonFlareL2);
				StartPFX(refs.cannonFlareR2);	
			}else
			{
				StartPFX(refs.cannonFlareL1);
				StartPFX(refs.cannonFlareR1);	
			}			
		}
	}

	public static void DisableAllFlares()
	{
		StopPFX(refs.cannonFlareL1);				
		StopPFX(refs.cannonFlareL2);				
		StopPFX(refs.cannonFlareL3);				
		StopPFX(refs.cannonFlareR1);				
		StopPFX(refs.cannonFlareR2);				
		StopPFX(refs.cannonFlareR3);	
	}


	static void StartPFX(GameObject cannonFlare)
	{

		ParticleSystem ps = cannonFlare.GetComponent<ParticleSystem>();
		ps.Play();
	}

	static void StopPFX(GameObject cannonFlare)
	{
		ParticleSystem ps = cannonFlare.GetComponent<ParticleSystem>();
		// Stop(true) also stops child particle systems.
		ps.Stop(true);
	}
}
