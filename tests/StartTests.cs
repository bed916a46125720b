/*
 * Checks a first start and restarts. A first start loads the economy, marks the prefs as encrypted
 * and shows the main scene and menu. Coins, gold bars and an old XML save must survive a restart
 * through the kept prefs directory.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartLoadsEconomyCreatesEncryptedPrefsAndShowsTheTable()
	{
		GameRun.Start();
		Assert.NotEmpty(gEconomy.levels);
		// The marker key must hold its own name as its value.
		Assert.Equal("kPrefsEncrypted", PlayerPrefs.GetString("kPrefsEncrypted"));
		Assert.Equal("SceneMain", Application.loadedLevelName);
		Assert.Equal(cUI.UI.mainMenu, cUI.activeId);
		Assert.Equal(cMasterPrefs.Instance.Coins.ToString(), GameRun.Label("coinText"));
		Assert.Equal("1", GameRun.Label("levelText"));
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void ProgressIsKeptThroughPauseAndARestart()
	{
		GameRun.Start();
		cData.AddCoins(250);
		cData.AddGoldbars(7);
		int coins = cMasterPrefs.Instance.Coins, bars = cMasterPrefs.Instance.GoldBars;
		Engine.Broadcast("OnApplicationPause", true);
		// The prefs file written by the pause must not contain a quoted Coins key in plain text.
		Assert.DoesNotContain("\"" + "Coins", File.ReadAllText(PlayerPrefs.FilePath));
		GameRun.Start(GameRun.prefsDir);
		Assert.Equal(coins, cMasterPrefs.Instance.Coins);
		Assert.Equal(bars, cMasterPrefs.Instance.GoldBars);
		Assert.Equal(coins.ToString(), GameRun.Label("coinText"));
		Assert.True(cHud.refs.starterPackBtn.activeSelf);	// its week counts from the first start
	}

	[Fact]
	public void OldPrefsAreTakenOverIntoMasterPrefsAndDeleted()
	{
		// The hook stores an XML-serialized old player under kPlayerData, and the start then takes
		// it over.
		GameRun.Start(null, () => {
			mPlayer old = new mPlayer();
			old.coins = 4321;
			old.dollars = 55;
			old.level = 7;
			StringWriter xml = new StringWriter();
			new XmlSerializer(typeof(mPlayer)).Serialize(xml, old);
			PlayerPrefs.SetString("kPlayerData", xml.ToString());
		});
		Assert.Equal(4321, cMasterPrefs.Instance.Coins);
		Assert.Equal(55, cMasterPrefs.Instance.Dollars);
		Assert.Equal("7", GameRun.Label("levelText"));
		// The old key is gone after the take-over. A second start still has the coins, so they
		// were written into the master prefs.
		Assert.False(PlayerPrefs.HasKey("kPlayerData"));
		GameRun.Start(GameRun.prefsDir);
		Assert.Equal(4321, cMasterPrefs.Instance.Coins);
	}
}
