using System.Collections.Generic;

// The game's economy, loaded from Resources/economy.json by cSettingsLoader.
public static class gEconomy
{
	public static mGeneralSettings generalSettings = new mGeneralSettings();
	public static Dictionary<int, mLevel> levels = new Dictionary<int, mLevel>();
	public static Dictionary<string, mUpgradeValues> upgradesKarma = new Dictionary<string, mUpgradeValues>();		// "karmaId_level"
	public static Dictionary<string, mUpgradeValues> upgradesSpecial = new Dictionary<string, mUpgradeValues>();	// "specialId_level"
	public static Dictionary<UpgradeType, Dictionary<int, mRecipe>> recipes = new Dictionary<UpgradeType, Dictionary<int, mRecipe>>();	// by lab, then level
	public static Dictionary<int, mResearchSpeedup> researchSpeedups = new Dictionary<int, mResearchSpeedup>();	// by level researched
	public static Dictionary<int, mWheelSlot> standardWheelSlots = new Dictionary<int, mWheelSlot>();
	public static Dictionary<int, mQuestCard> questCardsList = new Dictionary<int, mQuestCard>();	// cards 1 to 8
}
