/// <summary>
/// Ad placements, passed to cAdsManager.ShowAds as the video's placement.
/// </summary>
public enum AdPlacement
{
	PlacementName1,
	GetMore,
	GetMoreHUD,
	Fairy
}
