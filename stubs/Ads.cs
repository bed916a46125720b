// Stands in for the ad service (cAdsManager, rewarded videos): no ad is ever available here.
using System;
using UnityEngine;

public class cAdsManager
{
	/// <summary>placement and rewardType are the game's AdPlacement and RewardType values.</summary>
	public delegate void VideoListener(Enum placement, Enum rewardType);
	public delegate void NoVideoListener();

	private static cAdsManager instance;

	public static cAdsManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new cAdsManager();
			}
			return instance;
		}
	}

	/// <summary>A requested video was watched to its end: the viewer earns the reward.</summary>
	public event VideoListener videoFinishedListeners;
	/// <summary>A video was requested but none could be shown.</summary>
	public event NoVideoListener videoNotAvailableListeners;

	private bool playNextAdToEnd = false;

	/// <summary>
	/// TEST ONLY: an ad becomes available, and the next requested video plays to its end.
	/// </summary>
	public void TestPlayNextAdToEnd()
	{
		playNextAdToEnd = true;
	}

	/// <summary>
	/// Asks the ad networks for videos. None answers here.
	/// </summary>
	public void PreLoadAds()
	{
		Debug.Log("Ads: load requested, no ad network answers");
	}

	public bool isVideoAdsAvailable()
	{
		return playNextAdToEnd;
	}

	public void ShowAds(Enum placement, Enum rewardType)
	{
		if (playNextAdToEnd)
		{
			playNextAdToEnd = false;
			Debug.Log("Ads: video at " + placement + " for " + rewardType + " played to its end");
			if (videoFinishedListeners != null)
			{
				videoFinishedListeners(placement, rewardType);
			}
			return;
		}

		Debug.Log("Ads: no video available at " + placement);
		if (videoNotAvailableListeners != null)
		{
			videoNotAvailableListeners();
		}
	}
}
