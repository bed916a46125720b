/*
 * Drives the coin-pusher table's timed power-ups from a static per-frame Tick: coin and
 * monkey-drum quakes, comet showers, the portal that widens the collect zone, and the dozer's push
 * cycle including the mega push. Do*, Activate* and event methods only set flags, timestamps and
 * durations. Tick then advances each effect against Time.time, ends it, and calls OpenQuedDlgs so
 * queued dialogs open once nothing is running. Initialize must run first, because it caches the
 * dozer, the collect-zone sizes, the quake plate and the camera rest position. Quake pulses and
 * comet impacts share cometStamp and cometImpact, so both drive the same plate-and-camera wobble
 * inside TickComets.
 */
using System;
using UnityEngine;
public static class cTable
{
		public static pInactiveReferences refs;
		public static GameObject dozer = null;
		/// <summary>
		/// True while the dozer moves toward the push limit, false while it retracts toward
		/// gSimulation.dozerMinPos.
		/// </summary>
		static bool dozerForward = true;	
		public static bool megaDozerOn = false;
		/// <summary>
		/// Z position that ends the current mega push; while megaDozerOn is set it replaces
		/// gSimulation.dozerMaxPos as the push limit.
		/// </summary>
		public static float megaDozerMax = 0;		
		/// <summary>
		/// Stays set after megaDozerOn clears, until the dozer is fully retracted, so the glow and
		/// the camera zoom-out last through the return stroke.
		/// </summary>
		public static bool megaDozerGlowOn = false;
		public static bool portalEnabled = false;
		public static float portalStamp = 0;
		/// <summary>
		/// Absolute Time.time at which TickPortal closes the portal, not a length.
		/// </summary>
		public static float portalExpiry = 0;	
		public static GameObject portalPfx = null;
		/// <summary>
		/// Collect-zone x/z scale read in Initialize; TickPortal restores it when the portal
		/// closes.
		/// </summary>
		static float smallCollectX = 0;
		static float smallCollectZ = 0;
		/// <summary>
		/// Dead-zone x/z scale, applied to the collect zone while the portal is open.
		/// </summary>
		static float bigCollectX = 0;
		static float bigCollectZ = 0;	
		static Rigidbody quakePlate = null;
		static BoxCollider quakeCollider = null;
		/// <summary>
		/// Start time of the current plate wobble; set by comet impacts and by each quake or drum
		/// pulse.
		/// </summary>
		static float cometStamp = 0;
		static bool cometImpact = false;
		static Vector3 plateOriginalPos = Vector3.zero;		
		static int cometSpawnCount = 0;
		static float cometLastSpawn = 0;
		/// <summary>
		/// Delay before the next comet: 0.3 to 0.8 s between comets of a batch, and 0 once the
		/// batch is spent so a new batch starts on the next Tick.
		/// </summary>
		static float randomSpawnWindow = 0;		
		/// <summary>
		/// Wobble parameters for TickComets: a 5 Hz cosine of amplitude 0.04, damped by exp(-decay
		/// * t).
		/// </summary>
		static float freq = 5;
		static float amplitude = 0.04f;
		static float startThreshold = 0.3f; //300ms
		static float decay = 1;
		/// <summary>
		/// Shared by the coin quake and the monkey-drum quake: both measure their end against
		/// quakeStamp + quakeDuration and their pulse spacing against quakePulseStamp.
		/// </summary>
		static float quakeStamp = 0;
		static float quakeDuration = 0;
		/// <summary>
		/// Starts true while quakeStamp and quakeDuration are 0, so the first TickQuake after
		/// Time.time passes 0 switches it off and hides quakePresence.
		/// </summary>
		public static bool quakeOn = true;
	
		/// <summary>
		/// Has the same start-up as quakeOn and is cleared on the first TickMonkeyDrumQuake;
		/// monkeyDrumQuake below is the separate flag that isMonkeyDrumQuakeOn reports.
		/// </summary>
		public static bool monkeyDrumQuakeOn = true;
		public static bool monkeyDrumQuake = false;
	
		public static bool monkeyMegaDozer = false;
	
		public static bool jungleFence = false;
	
		public static bool spiritCall = false;
	
		public static bool pigmyAmbush = false;
	
		static float quakePulseStamp = 0;
		static Vector3 camOriginalPos = Vector3.zero;
		/// <summary>
		/// Counts dozer strokes 1 to 3; on the third stroke of each cycle the dozer speeds up past
		/// dozerMidPointZ.
		/// </summary>
		static int dozerPushCycle = 1;
		/// <summary>
		/// Halfway between dozerMinPos and dozerMaxPos; for example, 0 and 2 give 1.
		/// </summary>
		static float dozerMidPointZ = 0;
		static float tempKarma = 0;
		/// <summary>
		/// When set, each full retraction plays the hyperDozer sound, and DoEventCoinQuakeEgypt
		/// consumes the flag to pick the level-2 quake duration.
		/// </summary>
		public static bool isShieldRumble = false;
	    public static bool tornadoOn = false;
		public static bool isOceanTableCupid = false;
		public static bool isOceanTableEventReward = false;
		public static bool isJungleTableCupid = false;
		public static bool isJungleTableEventReward = false;
		
		/// <summary>
		/// The zone sizes, plate position and camera position are read from the scene as they are
		/// at the time of the call.
		/// </summary>
		public static void Initialize(GameObject pDozer)
		{
			dozer = pDozer;	
			if(refs == null)
				refs = GameObject.Find("InactiveReferences").GetComponent<pInactiveReferences>();
			
			smallCollectX = refs.collectZone.transform.localScale.x;
			smallCollectZ = refs.collectZone.transform.localScale.z;
			bigCollectX = refs.deadZone.transform.localScale.x;
			bigCollectZ = refs.deadZone.transform.localScale.z;			

			quakePlate = refs.quakePlate.GetComponent<Rigidbody>();
			quakeCollider = refs.quakePlate.GetComponent<BoxCollider>();
			plateOriginalPos = quakePlate.position;
			camOriginalPos = refs.cam.transform.position;			
			
			dozerMidPointZ = gSimulation.dozerMinPos + (gSimulation.dozerMaxPos - gSimulation.dozerMinPos) / 2;
		}

		/// <summary>
		/// The dozer moves only while cUI.activeId is the main menu, so it freezes on other screens
		/// while the portal, comets and quakes keep running.
		/// </summary>
		public static void Tick()
		{
			if(refs == null)
				refs = GameObject.Find("InactiveReferences").GetComponent<pInactiveReferences>();
			
			TickPortal();
			TickComets();		
			TickQuake ();
			TickMonkeyDrumQuake();
			if(cUI.activeId == cUI.UI.mainMenu)
			{
				TickDozer();				
			}							
		}

		/// <summary>
		/// Ends the coin quake once quakeDuration seconds have passed since quakeStamp. Until then,
		/// every gSimulation.quakePulseInterval it restarts the wobble, spawns a ground-impact
		/// effect at a random point (x from -4.4 to -1.3, z from -0.1 to 4.3) and vibrates.
		/// </summary>
		static void TickQuake()
		{
			if(quakeOn)
			{
				if(Time.time - quakeStamp > quakeDuration)
				{					
					quakeOn = false;
					NGUITools.SetActiveSelf(refs.quakePresence, false);
					OpenQuedDlgs();
				}
				else
				{
					// quakePulseStamp is reset to 0 when a quake starts, so the first pulse fires
					// on the first Tick.
					if(Time.time - quakePulseStamp > gSimulation.quakePulseInterval)
					{
						cometStamp = Time.time;
						cometImpact = true;
                        quakePulseStamp = Time.time;
						Vector3 loc = Vector3.zero;
						loc.y = 0;
						float f = UnityEngine.Random.value;
						loc.x = -4.4f + (f * 3.1f);						
						float f1 = UnityEngine.Random.value;
						loc.z = -0.1f + f1 * 4.4f;
						UnityEngine.Object.Instantiate(refs.pfx_groundImpact, loc, Quaternion.Euler(0,0,0));
                        cOptions.Vibrate();						
					}
				}
			}			
		}

		/// <summary>
		/// Uses the same timing and shared stamps as TickQuake, but each pulse plays the drum sound
		/// instead of spawning an effect, and the end deactivates the monkey drum.
		/// </summary>
		static void TickMonkeyDrumQuake()
		{
			if(monkeyDrumQuakeOn)
			{
				if(Time.time - quakeStamp > quakeDuration)
				{					
					monkeyDrumQuakeOn = false;
					MonkeyDrum.DeactivateMonkeyDrum();
					OpenQuedDlgs();
				}
				else
				{
					if(Time.time - quakePulseStamp > gSimulation.quakePulseInterval)
					{
						cometStamp = Time.time;
						cometImpact = true;
						quakePulseStamp = Time.time;
						cAudio.PlaySound(cAudio.Sound.monkeyDrum);
						cOptions.Vibrate();					
					}
				}
			}			
		}
		/// <summary>
		/// Starts a coin quake lasting cData.GetQuakeDuration() seconds; the presence object is
		/// shown only when effect sound is on. quakeCollider stays enabled until a wobble in
		/// TickComets runs past one second.
		/// </summary>
		public static void DoCoinQuake()
		{
			quakeStamp = Time.time;
			quakeDuration = cData.GetQuakeDuration();
			quakeOn = true;
			quakePulseStamp = 0;
			if(cMasterPrefs.Instance.AfxSoundOn)
				NGUITools.SetActiveSelf(refs.quakePresence, true);

			quakeCollider.enabled = true;			
		}


		/// <summary>
		/// Forces a forward push out to cData.GetPushForMegaDozer(). With the mega-dozer card
		/// revealed it also opens a 500-second portal, which TickDozer cuts to 2 seconds after the
		/// push peaks.
		/// </summary>
		public static void DoMegaDozer()
		{	
			megaDozerOn = true;
			megaDozerGlowOn = true;
			if(cQuestData.IsCardRevealed(cQuestData.cCard_MegaDozer))
			{
				ActivatePortal(500);
			}
            cAudio.PlaySound(cAudio.Sound.megaDozer);			
			megaDozerMax = cData.GetPushForMegaDozer();
			NGUITools.SetActiveSelf(refs.dozerGlow, true);
			NGUITools.SetActiveSelf(refs.dozerGlow1, true);	
			NGUITools.SetActiveSelf(refs.dozerGlow2, true);	
		}
		public static void DoTornado()
		{
		    DebugUtility.Debug.Log("DoToronodo");
			// Spawns the tornado prefab and hands the cData tornado settings to its pfx_tornado
			// child.
			GameObject tornadoFx = UnityEngine.Object.Instantiate(refs.tornado) as GameObject;
			GameObject tornadoChild	= tornadoFx.transform.FindChild("pfx_tornado").gameObject;		
			eTornado tornado = tornadoChild.GetComponent<eTornado>();
		    mTornado tornadoInfo = cData.GetTornadoInfo();
			tornado.initializeTornado(tornadoInfo);
		}
		/// <summary>
		/// Chooses the spirit prefab by spirtCount: 1 and 2 select levels 1 and 2, and any other
		/// value selects level 3. It then initializes the pfx_tornado child with the same settings.
		/// </summary>
		public static void DoSpirt()
		{
			spiritCall = true;
		    mTornado spirtInfo = cData.GetSpirtInfo();
		    GameObject spiritChild;
		    if (spirtInfo.spirtCount == 1)
		    {
		        GameObject spiritFx = UnityEngine.Object.Instantiate(refs.spirtLevel1) as GameObject;
		        spiritChild	= spiritFx.transform.FindChild("pfx_tornado").gameObject;
		    }else if (spirtInfo.spirtCount == 2)
		    {
		        GameObject spiritFx = UnityEngine.Object.Instantiate(refs.spirtLevel2) as GameObject;
		        spiritChild	= spiritFx.transform.FindChild("pfx_tornado").gameObject;
		    }else
		    {
		        GameObject spiritFx = UnityEngine.Object.Instantiate(refs.spirtLevel3) as GameObject;
		        spiritChild	= spiritFx.transform.FindChild("pfx_tornado").gameObject;
		    }
		    eSpirtCall spirit = spiritChild.GetComponent<eSpirtCall>();
		    spirit.initializeTornado(spirtInfo);
		}

		/// <summary>
		/// Sets the flag reported by isJungleFenceActive; cTableFence clears it when it hides the
		/// fence.
		/// </summary>
		public static void DoFence()
		{
		    cAudio.PlaySound(cAudio.Sound.jungleFence);
			jungleFence = true;
			cTableFence.LaunchFenceShield();
		}
		public static void DoPigme()
		{
			pigmyAmbush = true;
			PigmeUmbrella.launchPigmeUmbrella();
		}	
		/// <summary>
		/// Only stores the drum duration. The pulses start when ActivateMonkeyDrumQuake stamps
		/// quakeStamp, so the quake does not run until that call.
		/// </summary>
		public static void DoMonkeyDrum()
		{
			monkeyDrumQuake = true;
			MonkeyDrum.LaunchMonkeyDrum();
			quakeDuration = cData.GetMonkeyDrumDuration();
		}


		/// <summary>
		/// Resetting quakePulseStamp to 0 makes the first drum pulse fire on the next Tick.
		/// </summary>
		public static void ActivateMonkeyDrumQuake()
		{
			monkeyDrumQuakeOn = true;		
			quakeStamp = Time.time;
			quakePulseStamp = 0;
			quakeCollider.enabled = true;					
		}

	
	
		/// <summary>
		/// A mega push whose limit comes from the current table's karma fill. It opens no portal
		/// and turns on no glow objects, but megaDozerGlowOn still makes the end of the retraction
		/// reset the camera FOV.
		/// </summary>
		public static void ActivateAngryMonkeyMegaDozer()
		{
			monkeyMegaDozer = true;
			megaDozerOn = true;
			megaDozerGlowOn = true;		
			cAudio.PlaySound(cAudio.Sound.megaDozer);			
			megaDozerMax = cData.GetPushForAngryMonkeyMegaDozer(cTableCurrentKarmas.GetKarmaFillForCurrentTable());
		}
		/// <summary>
		/// Releases at most one pending comet per Tick once its random delay has passed, then
		/// advances the damped wobble of the quake plate and camera if one is running.
		/// </summary>
		public static void TickComets()
		{
			if(cometSpawnCount > 0)
			{
				if(Time.time - cometLastSpawn > randomSpawnWindow)
				{
					cometSpawnCount--;
					Vector3 loc = Vector3.zero;
					// Comets drop from y = 11 over the same x/z rectangle that the quake impact
					// effects use.
					loc.y = 11;
					float f = UnityEngine.Random.value;
					loc.x = -4.4f + (f * 3.1f);
					
					float f1 = UnityEngine.Random.value;
					loc.z = -0.1f + f1 * 4.4f;

					GameObject comet = (GameObject)UnityEngine.Object.Instantiate(refs.cometFall, loc, Quaternion.Euler(0,0,0));
					cAudio.PlaySound(cAudio.Sound.cometCoin);
					cometLastSpawn = Time.time;
					cSpawner.RegisterSpawn(refs.coinTypeBurnt, comet);
					
					if(cometSpawnCount > 0 )
					{						
						randomSpawnWindow = startThreshold + UnityEngine.Random.value * 0.5f;
					}
					else
					{
						randomSpawnWindow = 0;
					}
				}				
			}									
			
			if(cometImpact == true)
			{
				float elapsedTime = Time.time - cometStamp;
				// Worked values: t = 0 gives 0.04; t = 0.1 gives about -0.036 (cos is -1, divided
				// by e^0.1); t = 1 gives about 0.015.
				float newPos = amplitude * Mathf.Cos(freq * elapsedTime * 2 * Mathf.PI) /
					Mathf.Exp(decay * elapsedTime);
				
				// The plate moves by the same offset in y and z, the camera only in y.
				quakePlate.MovePosition(plateOriginalPos + new Vector3(0,newPos, newPos));
				refs.cam.transform.position = camOriginalPos + new Vector3(0,newPos,0);
				
				// After one second the plate and camera snap back to their rest positions and
				// quakeCollider is disabled, for comets and quakes alike.
				if(elapsedTime > 1)
				{
					cometImpact = false;
					refs.cam.transform.position = camOriginalPos;
					quakePlate.MovePosition(plateOriginalPos);				
					quakeCollider.enabled = false;
				}
			}				
		}

		/// <summary>
		/// Each call resets the expiry to now + expiry, so a later call can lengthen or shorten an
		/// open portal. The effect, the portal collect zone and the enlarged collect zone are
		/// created only while the portal is closed.
		/// </summary>
		public static void ActivatePortal(float expiry)
		{
			portalStamp = Time.time;
			portalExpiry = portalStamp + expiry;
			if(portalEnabled == false)
			{			
				portalPfx = UnityEngine.Object.Instantiate(refs.pfx_portal, Vector3.zero, Quaternion.Euler(0,0,0)) as GameObject;
				portalEnabled = true;
				gSimulation.collectPortalCoins = true;
				refs.portalCollectZone.SetActive(true);

				refs.collectZone.transform.localScale = new Vector3(bigCollectX, refs.collectZone.transform.localScale.y, bigCollectZ); 
			}	
		}

		public static void TickPortal()
		{
			// Closing reverses ActivatePortal and restores the collect zone's x/z from Initialize,
			// keeping its current y.
			if(portalEnabled == true && Time.time > portalExpiry)
			{
				refs.portalCollectZone.SetActive(false);
				portalEnabled = false;
				gSimulation.collectPortalCoins = false;
				UnityEngine.Object.Destroy(portalPfx);
				refs.collectZone.transform.localScale = new Vector3(smallCollectX, refs.collectZone.transform.localScale.y, smallCollectZ); 
				OpenQuedDlgs();	
			}	
		}
		
		public static void OpenQuedDlgs()
		{
			// Ending effects funnel here; queued dialogs open only when cHud reports no power-up
			// active.
			if(cHud.isPowerUpActive() == false)
				cHudDialogs.OpenQuedDlgIfAny();
		}

		/// <summary>
		/// Moves the dozer by a fixed offset each Tick, so the gSimulation speeds are distances per
		/// Tick, not per second. A mega push forces the forward direction and raises the limit to
		/// megaDozerMax.
		/// </summary>
		public static void TickDozer()
		{
			Vector3 pos = dozer.rigidbody.position;
			float pushLimit = gSimulation.dozerMaxPos;
			if(megaDozerOn)
			{
				pushLimit = megaDozerMax;
				dozerForward = true;
			}
			
			// Reaching the limit reverses the dozer. After a mega push this also ends the push and
			// sets any open portal to close 2 seconds later.
			if(dozerForward == true && pos.z >= pushLimit)
			{
				dozerForward = false;
				if(megaDozerOn)
				{
					megaDozerOn = false;		
					portalExpiry = Time.time + 2;
					OpenQuedDlgs();
				}			
			}
			else 
				if(dozerForward == false && pos.z <= gSimulation.dozerMinPos)
			{
				// At full retraction after a mega push, the glow, FOV zoom and monkey flag are
				// cleared; clearing them here rather than at the push limit keeps the glow on
				// through the return.
				if(megaDozerGlowOn)
				{
					NGUITools.SetActiveSelf(refs.dozerGlow, false);
					NGUITools.SetActiveSelf(refs.dozerGlow1, false);	
					NGUITools.SetActiveSelf(refs.dozerGlow2, false);
					megaDozerGlowOn = false;
					refs.cam.GetComponent<AnimateFOV>().Reset();
					monkeyMegaDozer = false;
					OpenQuedDlgs();
				}
				
				if(isShieldRumble)
				{
					cAudio.PlaySound(cAudio.Sound.hyperDozer);					
				}
				
				dozerForward = true;								
				// Each full stroke advances the cycle 1, 2, 3 and then back to 1.
				dozerPushCycle++;

				if(dozerPushCycle == 4)
				{
					dozerPushCycle = 1;
				}			
			}

			Vector3 vel = Vector3.zero;
			if(dozerForward)
			{
				if(megaDozerOn)
				{
					vel.z = gSimulation.megaDozerSpeed;	
					// ZoomIn is called on every Tick of the mega push.
					refs.cam.GetComponent<AnimateFOV>().ZoomIn();
				}
				else if(dozerPushCycle == 3)
				{
					// On the third stroke the dozer switches to dozerSpeedFast only beyond the
					// midpoint.
					if(pos.z > dozerMidPointZ)	
						vel.z = gSimulation.dozerSpeedFast;	
					else
						vel.z = gSimulation.dozerSpeed;	
				}
				else
				{
					vel.z = gSimulation.dozerSpeed;
				}

			}
			else
			{
				vel.z = - gSimulation.dozerBackSpeed;
				if(megaDozerGlowOn)
				{
					refs.cam.GetComponent<AnimateFOV>().ZoomOut();
				}
			}
			
			dozer.rigidbody.MovePosition(pos + vel);			
		}

		public static void SpawnComet(int count)
		{
			cometSpawnCount += count;		
		}

		public static void CometImpact()
		{
			cometStamp = Time.time;
			cometImpact = true;	
			quakeCollider.enabled = true;
            cOptions.Vibrate();
		}

		public static void PlayPortalFireWork(Vector3 pos)
		{
			cAudio.PlaySound(cAudio.Sound.portalSpark);
			UnityEngine.Object.Instantiate(refs.portalCoinFirWork, pos, Quaternion.identity);
		}

		public static bool isCannonActive()
		{
			if(cTableCannon.ballsLeft > 0 || cTableCannon.coinsLeft > 0)
				return true;

			return false;
		}

		public static bool isMegaDozerActive()
		{
			return megaDozerOn;
		}
	
		public static bool isQuakeOn()
		{
			return quakeOn;
		}
		public static bool isShieldActive()
	    {
	        return cTableShields.isShieldActive();
	    }
	    public static bool isTornadoActive()
	    {
	        return tornadoOn;
			
	    }
	
		public static bool isPortalActive()
		{
			return portalEnabled;
		}

		public static bool isMonkeyDrumQuakeOn()
		{
			return monkeyDrumQuake;
		}

		public static bool isPigmyAmbushActive()
		{
			return pigmyAmbush;
		}

		public static bool isMonkeyMegaDozerActive()
		{
			return monkeyMegaDozer;
		}

		public static bool isSpiritCallActive()
		{
			return spiritCall;
		}

		public static bool isJungleFenceActive()
		{
			return jungleFence;
		}


	//-------------------Event Additions


	public static bool IsOceanTable()
	{
		// The event methods below branch on these two checks: TT_First is treated as the ocean
		// table and TT_Jungle as the jungle table, and any other table id makes them do nothing.
		return cMasterPrefs.Instance.TableId == (int)TableType.TT_First;		
	}

	public static bool IsJungleTable()
	{
		return cMasterPrefs.Instance.TableId == (int)TableType.TT_Jungle;		
	}

	public static void DoEventPigme(int level)
	{
		// On the ocean table the level is ignored and the cannon fires at event level 3. On the
		// jungle table the umbrella count is value1 of the upgradesKarma entry keyed "9_" plus the
		// level; for example, level 2 reads "9_2".
		if(IsOceanTable())
		{
			cTableCannon.DoEventLaunch(3);
		}
		else if(IsJungleTable())
		{
			pigmyAmbush = true;
			string karmaKey = 9 + "_" + level;
			PigmeUmbrella.umbrellaRemaining = (int)gEconomy.upgradesKarma[karmaKey].value1;
			pigmyAmbush = true;
			PigmeUmbrella.launchPigmeUmbrella();
		}
	}

	public static void LaunchEventFenceShield(int level)
	{
		// Both tables launch their shields at level 3, whatever level is passed.
		if(IsOceanTable())
		{
		     cTableShields.LaunchEventShields(3);
		}else if(IsJungleTable())
		{
	       	cTableFence.LaunchEventFenceShield(3);
		}
	}

	/// <summary>
	/// The push limit grows with the level on the ocean table and is fixed at level 3 on the jungle
	/// table. For example, with dozerMaxPos 2, megaKarmaLevelUnit 0.5 and megaUpgradeUnit 0.25,
	/// level 2 gives 2 + 1.5 + 0.5 = 4.
	/// </summary>
	public static void ActivateEventAngryMonkeyMegaDozer(int level)
	{
		if(IsOceanTable())
		{
			megaDozerOn = true;
			megaDozerGlowOn = true;		
			if(cQuestData.IsCardRevealed(cQuestData.cCard_MegaDozer))
			{
				ActivatePortal(500);
			}
			cAudio.PlaySound(cAudio.Sound.megaDozer);			
			megaDozerMax	= gSimulation.dozerMaxPos + 3*gSimulation.megaKarmaLevelUnit + level * gSimulation.megaUpgradeUnit;
			NGUITools.SetActiveSelf(refs.dozerGlow, true);
			NGUITools.SetActiveSelf(refs.dozerGlow1, true);	
			NGUITools.SetActiveSelf(refs.dozerGlow2, true);					
		}else if(IsJungleTable())
		{
			monkeyMegaDozer = true;
			megaDozerOn = true;
			megaDozerGlowOn = true;		
			cAudio.PlaySound(cAudio.Sound.megaDozer);			
			megaDozerMax = gSimulation.dozerMaxPos + 3*gSimulation.megaKarmaLevelUnit + 3 * gSimulation.megaUpgradeUnit;
		}
	}


	/// <summary>
	/// Reads the quake duration from value3 of upgradesKarma, keyed "2_" (ocean) or "7_" (jungle)
	/// plus the level. A pending isShieldRumble replaces the key with level 2 and is consumed; 2.0f
	/// formats as "2", so the key becomes "2_2" or "7_2". The jungle branch only stores the
	/// duration, as DoMonkeyDrum does.
	/// </summary>
	public static void DoEventCoinQuakeEgypt(int level)
	{
		if(IsOceanTable())
		{
			quakeStamp = Time.time;
		    string karmaKey = 2 + "_" + level;
		    
		    if (isShieldRumble)
		    {
		        karmaKey = 2 + "_" + 2.0f;
		        isShieldRumble = false;
		    }
			quakeDuration = gEconomy.upgradesKarma[karmaKey].value3;
			quakeOn = true;
			quakePulseStamp = 0;
			if(cMasterPrefs.Instance.AfxSoundOn)
				NGUITools.SetActiveSelf(refs.quakePresence, true);
			
			quakeCollider.enabled = true;				
				
			
		}else if(IsJungleTable())
		{
			JungleTreeDoor.OpenDoor();
			monkeyDrumQuake = true;
			MonkeyDrum.LaunchMonkeyDrum();
		    string karmaKey = 7 + "_" + level;

		    if (isShieldRumble)
		    {
		        karmaKey = 7 + "_" + 2.0f;
		        isShieldRumble = false;
		    }
   
			quakeDuration = gEconomy.upgradesKarma[karmaKey].value3;
		    
		}
			
	}
	public static void DoEventSpirt(int level)
	{
		// The ocean table gets the regular tornado. The jungle table runs the same prefab choice
		// as DoSpirt, but with entry 5 of gTornadoSettings.tornadoList instead of
		// cData.GetSpirtInfo().
		if(IsOceanTable())
		{
				DoTornado();
		}else if(IsJungleTable())
		{			
			//Spirt Call Launch
			spiritCall = true;
		    mTornado spirtInfo = gTornadoSettings.tornadoList[5];
		    GameObject spiritChild;
		    if (spirtInfo.spirtCount == 1)
		    {
		        GameObject spiritFx = UnityEngine.Object.Instantiate(refs.spirtLevel1) as GameObject;
		        spiritChild	= spiritFx.transform.FindChild("pfx_tornado").gameObject;
		    }else if (spirtInfo.spirtCount == 2)
		    {
		        GameObject spiritFx = UnityEngine.Object.Instantiate(refs.spirtLevel2) as GameObject;
		        spiritChild	= spiritFx.transform.FindChild("pfx_tornado").gameObject;
		    }else
		    {
		        GameObject spiritFx = UnityEngine.Object.Instantiate(refs.spirtLevel3) as GameObject;
		        spiritChild	= spiritFx.transform.FindChild("pfx_tornado").gameObject;
		    }
		    eSpirtCall spirit = spiritChild.GetComponent<eSpirtCall>();
		    spirit.initializeTornado(spirtInfo);
		}

	}
}
