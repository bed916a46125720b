/*
 * Reads the economy JSON text into the static tables of gEconomy and gTornadoSettings, one
 * top-level key per table.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;

public static class cSettingsLoader
{
	public static void LoadEconomy(TextAsset economyData)
	{
		// JObject.Parse throws on malformed JSON; a missing key makes economy[key] null, and
		// calling ToObject on it throws, so every key below is required.
		JObject economy = JObject.Parse(economyData.text);

		gEconomy.generalSettings = economy["generalSettings"].ToObject<mGeneralSettings>();
		// Json.NET turns the JSON property names into the int keys.
		gEconomy.levels = economy["levels"].ToObject<Dictionary<int, mLevel>>();
		gEconomy.upgradesKarma = economy["upgradesKarma"].ToObject<Dictionary<string, mUpgradeValues>>();
		gEconomy.upgradesSpecial = economy["upgradesSpecial"].ToObject<Dictionary<string, mUpgradeValues>>();
		// The outer keys are read as UpgradeType enum values from their property names.
		gEconomy.recipes = economy["recipes"].ToObject<Dictionary<UpgradeType, Dictionary<int, mRecipe>>>();
		gEconomy.researchSpeedups = economy["researchSpeedups"].ToObject<Dictionary<int, mResearchSpeedup>>();
		gEconomy.standardWheelSlots = economy["standardWheelSlots"].ToObject<Dictionary<int, mWheelSlot>>();
		gEconomy.questCardsList = economy["questCardsList"].ToObject<Dictionary<int, mQuestCard>>();
		gTornadoSettings.tornadoList = economy["tornadoList"].ToObject<Dictionary<int, mTornado>>();
	}
}
