using UnityEngine;

/// <summary>
/// The game's sounds and music. The sounds play only when the player has them on (cMasterPrefs.AfxSoundOn),
/// the music follows cMasterPrefs.MusicSoundOn.
/// </summary>
public static class cAudio
{
	public enum Sound
	{
		coinRegen,
		limiterBuzz,
		karmaCoin,
		karmaUp,
		karmaCollect,
		cometCoin,
		portalSpark,
		megaDozer,
		hyperDozer,
		monkeyDrum,
		jungleFence,
		cannonShot,
		CannonCoinShoot,
		fireWork,
		upcomingPrizeStart,
		upcomingPrizeEnd,
		dropBox,
		coinBuyComplete,
		tutorialProgress,
		slotTing,
		slotWinHigh,
		rewardUp,
		levelUp,
		applause,
		upgradeStarted,
		upgradeComplete
	}

	const float SLOT_SCENE_MUSIC_VOLUME = 0.3f;

	public static pAudioReferences references = null;

	public static bool musicPlaying = false;

	static bool onQuestScene = false;

	public static void Initialize()
	{
		// Found once here; every later call uses this reference, so Initialize must run before any
		// sound or music.
		references = GameObject.Find("AudioReferences").GetComponent<pAudioReferences>();
		// the sounds go on from scene to scene
		Object.DontDestroyOnLoad(references.gameObject);

		// All loops start off, and UpdateMusic turns one of the tunes on.
		NGUITools.SetActive(references.ReelRolling, false);
		NGUITools.SetActive(references.tableMusic, false);
		NGUITools.SetActive(references.questMusic, false);
		musicPlaying = false;
		onQuestScene = false;
	}

	public static void PlaySound(Sound sound)
	{
		if (!cMasterPrefs.Instance.AfxSoundOn)
			return;

		// The clip is loaded by the enum's name, so each Sound needs an AudioClip with that exact
		// name in Resources.
		references.GetComponent<AudioSource>().PlayOneShot((AudioClip)Resources.Load(sound.ToString(), typeof(AudioClip)));
	}

	public static void UpdateMusic()
	{
		musicPlaying = cMasterPrefs.Instance.MusicSoundOn;
		if (references != null)
		{
			// At most one tune plays at a time: the table's or the quest map's.
			NGUITools.SetActive(references.tableMusic, musicPlaying && !onQuestScene);
			NGUITools.SetActive(references.questMusic, musicPlaying && onQuestScene);
		}
	}

	/// <summary>
	/// The quest map has its own tune.
	/// </summary>
	public static void UpdateMusicOnQuestScene(bool isOnQuestScene)
	{
		onQuestScene = isOnQuestScene;
		UpdateMusic();
	}

	/// <summary>
	/// The music goes down while the slot machine plays its own sounds.
	/// </summary>
	public static void UpdateMusicVolumeSlotScene(bool isOnSlotScene)
	{
		// Only the table music is turned down; the quest music keeps its volume.
		references.tableMusic.GetComponent<AudioSource>().volume = isOnSlotScene ? SLOT_SCENE_MUSIC_VOLUME : 1f;
	}
}
