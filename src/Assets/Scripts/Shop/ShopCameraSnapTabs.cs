// The shop tab the camera snaps to: the value is the tab's index in pUIShopReferences.tabTitles
// (the shop's four tabs in the order of its cells: coins, bucks, spin tokens, gold bars); none is no snap.
public enum ShopCameraSnapTabs
{
	none = -1,
	snapBucks = 1,
	snapGoldBar = 3
}
