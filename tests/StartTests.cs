using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartLoadsEconomyCreatesEncryptedPrefsAndShowsTheTable()
	{
		GameRun.Start();
		Assert.NotEmpty(gEconomy.levels);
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
		Assert.DoesNotContain("\"" + "Coins", File.ReadAllText(PlayerPrefs.FilePath));
		GameRun.Start(GameRun.prefsDir);
		Assert.Equal(coins, cMasterPrefs.Instance.Coins);
		Assert.Equal(bars, cMasterPrefs.Instance.GoldBars);
		Assert.Equal(coins.ToString(), GameRun.Label("coinText"));
	}
}
