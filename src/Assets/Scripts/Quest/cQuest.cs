/*
 * Runs the quest map screen. OnOpen looks up the scene's reference holders by object name, then
 * sets up scrolling, the back button, guide arrows, music, and each card's lock and tick from
 * cQuestData's revealed state. Every other method reads the refs and dlgRefs fields that OnOpen
 * fills, so OnOpen must run first. Revealed cards also decide whether the jungle castle is
 * unlocked, and RefreshForUnlockedCastles re-applies that after a change. The dialog methods pair
 * each popup with a shared blocker, and OnClose turns the quest music off and re-enables
 * multi-touch input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

static public class cQuest
{

	public static pQuestReferences refs = null;
	/// <summary>
	/// Set once the main camera has been deactivated, so DeactivateMainCamera looks it up at most
	/// once.
	/// </summary>
	static bool mainCamDisabled = false;
	static pAudioReferences audioReferences = null;
	public static pQuestDialogReferences dlgRefs = null;
	/// <summary>
	/// Static, so the achievement check runs on the first OnOpen only, not on every later visit in
	/// the same run.
	/// </summary>
	static bool achievementsCheckedPerSession = false;

	public static void OnOpen()
	{
		audioReferences = GameObject.Find( "AudioReferences" ).GetComponent<pAudioReferences>();

		refs = GameObject.Find( "quest_references" ).GetComponent<pQuestReferences>();
		dlgRefs = GameObject.Find( "quest_dialogs_references" ).GetComponent<pQuestDialogReferences>();

		// These three helpers read refs, so they must run after the lookups above.
		UpdateTweenPosition();
		UpdateBackBtnTexture();
		UpdateClickArrows();
		
		cAudio.UpdateMusicOnQuestScene( true );
		
		// Only when another scene asked for a card. OpenCard clears the flag, so the next OnOpen
		// does not open the card again.
		if( gSimulation.isRedirectedToQuest )
		{
			OpenCard();
		}
		
		NGUITools.SetActiveSelf( refs.miniFireWorks, false );

		// Each revealed card shows its own tick and removes the lock of the next card. For
		// example, revealing Cannon hides shieldLock.
		if( !cQuestData.IsCardRevealed( cQuestData.cCard_Cannon ) )
		{
			NGUITools.SetActiveSelf( refs.shieldLock, true );
			NGUITools.SetActiveSelf( refs.cannonTick.gameObject, false );
		}
		else
		{
			NGUITools.SetActiveSelf( refs.shieldLock, false );
			NGUITools.SetActiveSelf( refs.cannonTick.gameObject, true );
		}
		
		if( !cQuestData.IsCardRevealed( cQuestData.cCard_Shield ) )
		{
			NGUITools.SetActiveSelf( refs.dozerLock, true );
			NGUITools.SetActiveSelf( refs.shieldTick.gameObject, false );
		}
		else
		{
			NGUITools.SetActiveSelf( refs.dozerLock, false );
			NGUITools.SetActiveSelf( refs.shieldTick.gameObject, true );
		}
		
		if( !cQuestData.IsCardRevealed( cQuestData.cCard_MegaDozer ) )
		{
			NGUITools.SetActiveSelf( refs.tornadoLock, true );
			NGUITools.SetActiveSelf( refs.dozerTick.gameObject, false );
		}
		else
		{
			NGUITools.SetActiveSelf( refs.tornadoLock, false );
			NGUITools.SetActiveSelf( refs.dozerTick.gameObject, true );
		}
		
		// pigmeLock is tied to the Shield card, not Tornado, so the first jungle card opens
		// together with the jungle table.
		if( !cQuestData.IsCardRevealed( cQuestData.cCard_Shield ) )
		{
			NGUITools.SetActiveSelf( refs.pigmeLock, true );
		}
		else
		{
			NGUITools.SetActiveSelf( refs.pigmeLock, false );
		}
		
		// Tornado and Spirt only toggle their ticks; no lock is keyed to them.
		if( cQuestData.IsCardRevealed( cQuestData.cCard_Tornado ) )
		{
			NGUITools.SetActiveSelf( refs.tornadoTick.gameObject, true );
		}
		else
		{
			NGUITools.SetActiveSelf( refs.tornadoTick.gameObject, false );
		}
		
		if( !cQuestData.IsCardRevealed( cQuestData.cCard_Pigme ) )
		{
			NGUITools.SetActiveSelf( refs.angryMonkeyLock, true );
			NGUITools.SetActiveSelf( refs.pigmeTick.gameObject, false );
		}
		else
		{
			NGUITools.SetActiveSelf( refs.angryMonkeyLock, false );
			NGUITools.SetActiveSelf( refs.pigmeTick.gameObject, true );
		}
		
		if( !cQuestData.IsCardRevealed( cQuestData.cCard_Monkey ) )
		{
			NGUITools.SetActiveSelf( refs.fenceLock, true );
			NGUITools.SetActiveSelf( refs.angryMonkeyTick.gameObject, false );
		}
		else
		{
			NGUITools.SetActiveSelf( refs.fenceLock, false );
			NGUITools.SetActiveSelf( refs.angryMonkeyTick.gameObject, true );
		}

		if( !cQuestData.IsCardRevealed( cQuestData.cCard_Fence ) )
		{
			NGUITools.SetActiveSelf( refs.spirtLock, true );
			NGUITools.SetActiveSelf( refs.fenceTick.gameObject, false );
		}
		else
		{
			NGUITools.SetActiveSelf( refs.spirtLock, false );
			NGUITools.SetActiveSelf( refs.fenceTick.gameObject, true );
		}
		
		if( !cQuestData.IsCardRevealed( cQuestData.cCard_Spirt ) )
		{
			NGUITools.SetActiveSelf( refs.spirtTick.gameObject, false );
		}
		else
		{
			NGUITools.SetActiveSelf( refs.spirtTick.gameObject, true );
		}

		CheckAndUlockJungleTable();
		
		Resources.UnloadUnusedAssets();

		if( !achievementsCheckedPerSession )
		{
			cLeaderboards.ValidateQuestCardsAchievement();
			achievementsCheckedPerSession = true;
		}

		cLoadingView.Hide();
	}

	
	/// <summary>
	/// Hides every arrow first, then turns on one arrow for the current table: the in-progress
	/// card's arrow, or that table's general arrow when the id matches no card. Finally it sets the
	/// arrow pointing to the other table.
	/// </summary>
	static void UpdateClickArrows()
	{
		refs.arrowOcean_Cannon.SetActive( false );
		refs.arrowOcean_Shield.SetActive( false );
		refs.arrowOcean_MegaDozer.SetActive( false );
		refs.arrowOcean_Tornado.SetActive( false );
		refs.arrowOcean.SetActive( false );
		
		refs.arrowJungle_Pigmy.SetActive( false );
		refs.arrowJungle_JungleDozer.SetActive( false );
		refs.arrowJungle_Fence.SetActive( false );
		refs.arrowJungle_Spirit.SetActive( false );
		refs.arrowJungle.SetActive( false );
		
		bool isOcean = cTable.IsOceanTable();
		
		if( isOcean )
		{
			int cardInProgress = cQuestData.GetCurrentCardInProgressId( (int)TableType.TT_First );
				
			if( cardInProgress == cQuestData.cCard_Cannon )
			{
				refs.arrowOcean_Cannon.SetActive( true );
			}
			else if( cardInProgress == cQuestData.cCard_Shield )
			{
				refs.arrowOcean_Shield.SetActive( true );
			}
			else if( cardInProgress == cQuestData.cCard_MegaDozer )
			{
				refs.arrowOcean_MegaDozer.SetActive( true );
			}
			else if( cardInProgress == cQuestData.cCard_Tornado )
			{
				refs.arrowOcean_Tornado.SetActive( true );
			}
			else
			{
				refs.arrowOcean.SetActive( true );
			}
			
			// On the ocean table, the jungle arrow appears only once the jungle is unlocked.
			refs.arrowJungle.SetActive( IsJungleTableUnlocked() );
		}
		else
		{
			int cardInProgress = cQuestData.GetCurrentCardInProgressId( (int)TableType.TT_Jungle );
			
			if( cardInProgress == cQuestData.cCard_Pigme )
			{
				refs.arrowJungle_Pigmy.SetActive( true );
			}
			else if( cardInProgress == cQuestData.cCard_Monkey )
			{
				refs.arrowJungle_JungleDozer.SetActive( true );
			}
			else if( cardInProgress == cQuestData.cCard_Fence )
			{
				refs.arrowJungle_Fence.SetActive( true );
			}
			else if( cardInProgress == cQuestData.cCard_Spirt )
			{
				refs.arrowJungle_Spirit.SetActive( true );
			}
			else
			{
				refs.arrowJungle.SetActive( true );
			}
			
			// On the jungle table, the ocean arrow is always shown.
			refs.arrowOcean.SetActive( true );
		}
	}
	
	/// <summary>
	/// On the first table, it sets the clip x to 40 and tweens the sub-panel from its previous
	/// target back to the origin. Jungle and unknown table ids leave it unchanged. Without a
	/// TweenPosition it does nothing.
	/// </summary>
	static void UpdateTweenPosition()
	{	
		TweenPosition scroll = refs.subPanel.gameObject.GetComponent<TweenPosition>();
		
		if( scroll == null )
		{
			return;
		}
		
		switch( cMasterPrefs.Instance.TableId )
		{
		case (int)TableType.TT_First :
			Vector4 clip = refs.subPanel.clipRange;
			clip.x = 40;
			refs.subPanel.clipRange = clip;
			
			// Starting from the old target lets the scroll resume from where the last tween left
			// it.
			scroll.from = scroll.to;
			scroll.to = Vector3.zero;
			
			scroll.Reset();
			scroll.enabled = true;
		    break;
		    
		case (int)TableType.TT_Jungle :
			break;
		}
	}
	
	/// <summary>
	/// The first table keeps the prefab's sprite. Jungle swaps in its own sprite. Any other id
	/// reaches the assignment with the initial name.
	/// </summary>
	static void UpdateBackBtnTexture()
	{
		string backBtnSpriteName = string.Empty;
		switch( cMasterPrefs.Instance.TableId )
		{
		case (int)TableType.TT_First :
			return;
			
		case (int)TableType.TT_Jungle :
			backBtnSpriteName = "back_button_jungle";
			break;
		}

		// Only the first UISprite among the button's children is renamed.
		refs.backBtnQuest.GetComponentsInChildren<UISprite>()[0].spriteName = backBtnSpriteName;
	}
	
	/// <summary>
	/// Hides the castle's "locked_state" child once the jungle is unlocked. Particles play only
	/// while the player is unlocked but still on another table; otherwise they are switched off.
	/// </summary>
	static void CheckAndUlockJungleTable()
	{
		bool showParticles = false;
		if( IsJungleTableUnlocked() )
		{
			refs.castleJungle.transform.Find("locked_state").gameObject.SetActive( false );
			
			if( cMasterPrefs.Instance.TableId != (int)TableType.TT_Jungle )
			{
				showParticles = true;
			}
		}
		refs.castleJungleUnlockPFX.SetActive( showParticles );
	}

	/// <summary>
	/// Both the Cannon and Shield cards must be revealed.
	/// </summary>
	public static bool IsJungleTableUnlocked()
	{
		return cQuestData.IsCardRevealed(cQuestData.cCard_Cannon) && cQuestData.IsCardRevealed(cQuestData.cCard_Shield);
	}
	
	
	/// <summary>
	/// Re-applies the castle state and arrows after a reveal, without rebuilding the card locks the
	/// way OnOpen does.
	/// </summary>
	public static void RefreshForUnlockedCastles()
	{
		CheckAndUlockJungleTable();
		UpdateClickArrows();
	}
	
	//////////////////////////////////////////////////////
	//	Dlg Methods
	//////////////////////////////////////////////////////
	
	public static void ShowJungleTableUnlockDlg()
	{
		NGUITools.SetActive( dlgRefs.blocker, true );
		NGUITools.SetActive( dlgRefs.jungleUnlockedDialog, true );
		ActivateTween( dlgRefs.jungleUnlockedDialog );
	}

	/// <summary>
	/// Coroutine: it waits 0.1 s before looking up the camera.
	/// </summary>
	public static IEnumerator DeactivateMainCamera()
	{
		yield return new WaitForSeconds( 0.1f );
		
		// GameObject.Find does not return inactive objects, so a second lookup after deactivation
		// would get null; the flag skips it.
		if( !mainCamDisabled )
		{
			GameObject.Find("MainGameCamera").SetActive( false );
			mainCamDisabled = true;
		}
	}

	public static void OnClose()
	{
		cAudio.UpdateMusicOnQuestScene( false );
		Input.multiTouchEnabled = true;
	}

	/// <summary>
	/// Maps gSimulation.currentQuestIsland to the card name passed to eQuestIslandClick.LoadCard.
	/// For example, 8 loads "AngryMonkey", and any value not listed loads "Cannon".
	/// </summary>
	private static void OpenCard()
	{
		// Cleared first so this redirect is used once.
		gSimulation.isRedirectedToQuest = false;
		
		switch( gSimulation.currentQuestIsland )
		{
		case 4 :
			eQuestIslandClick.LoadCard( "Cannon" );
			break;
		case 1 :
			eQuestIslandClick.LoadCard( "Shield" );
			break;
		case 3 :
			eQuestIslandClick.LoadCard( "Dozer" );
			break;
		case 5 :
			eQuestIslandClick.LoadCard( "tornado" );
			break;
		case 9 :
			eQuestIslandClick.LoadCard( "Pigme" );
			break;
		case 8 :
			eQuestIslandClick.LoadCard( "AngryMonkey" );
			break;
		case 6 :
			eQuestIslandClick.LoadCard( "Fence" );
			break;
		case 10 :
			eQuestIslandClick.LoadCard( "Spirt" );
			break;
		default : 
			eQuestIslandClick.LoadCard( "Cannon" );
			break;
		}
	}
	
	public static void showISlandLockedDialog()
	{
		NGUITools.SetActive( dlgRefs.blocker, true );
		NGUITools.SetActive( dlgRefs.lockedIslandDialog, true );
		ActivateTween( dlgRefs.lockedIslandDialog );
	}
	
	public static void showJungleCastleLockDialog()
	{
		NGUITools.SetActive( dlgRefs.blocker, true );
		NGUITools.SetActive( dlgRefs.jungleLockedDialog, true );
		ActivateTween( dlgRefs.jungleLockedDialog );
	}
	
	public static void showISlandLockedIcons()
	{
		NGUITools.SetActive( dlgRefs.blocker, true );
		NGUITools.SetActive( dlgRefs.lockedIslandIcon, true );
	}
	
	public static void hideISlandLockedIcons()
	{
		NGUITools.SetActive( dlgRefs.blocker, false );
		NGUITools.SetActive( dlgRefs.lockedIslandIcon, false );
	}
	
	/// <summary>
	/// Restarts a scale-in over 0.2 s. Reset rewinds the tween before Play(true) runs it forward,
	/// so the animation repeats each time the dialog opens. A dialog without TweenScale just
	/// appears.
	/// </summary>
	private static void ActivateTween( GameObject target )
	{
		TweenScale tween = target.GetComponent<TweenScale>();
		
		if( tween != null )
		{
			tween.enabled = true;
			tween.duration = .2f;
			tween.Reset();
			tween.Play( true );
		}
	}

	/// <summary>
	/// Hides the button's direct parent, which assumes the button sits directly under the dialog
	/// root, and removes the blocker the show methods turned on.
	/// </summary>
	public static void CloseQuestDialog( GameObject closingButton )
	{
		closingButton.transform.parent.gameObject.SetActive( false );
		dlgRefs.blocker.SetActive( false );
	}
}
