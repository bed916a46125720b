using UnityEngine;

/// <summary>
/// Shows an ad for the configured placement and reward type. Potion rewards on PlacementName1 or
/// GetMore must first pass a wait check against the stored video timestamp.
/// </summary>
public class eWatchVideoClick : MonoBehaviour {
	public RewardType rewardType;
	public AdPlacement placement;
	
	void OnClick () {
		if (placement == AdPlacement.PlacementName1 && rewardType == RewardType.Potions ) {//extend potions
			DisplayAdForPotion();
		}else if (placement == AdPlacement.GetMore && rewardType == RewardType.Potions  ) {//auto potions
			DisplayAdForPotion();
		}else{
			cAdsManager.Instance.ShowAds(placement, rewardType);
		}
			
	}
	
	private void DisplayAdForPotion() {
		double timeNowInUnix = cUtils.ConvertFromTimeToUnix(System.DateTime.Now);
		
		// If fewer than 172800 units from cUtils.ConvertFromTimeToUnix have passed since
		// VideoForPotionTimeStamp, no ad plays and cFreeShop reports none available.
		if (timeNowInUnix - cMasterPrefs.Instance.VideoForPotionTimeStamp < 172800d) {
			cFreeShop.NoVideoAvailable();
		} else {
			cAdsManager.Instance.ShowAds(placement, rewardType);
		}
	}
	
}
