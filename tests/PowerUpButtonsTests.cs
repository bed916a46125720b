using UnityEngine;
using Xunit;

public class PowerUpButtonsTests
{
	[Fact]
	public void APrizeButtonAndAnXpButtonChangeThePlayerAndTheEditorShowsIt()
	{
		GameRun.Start();
		GameRun.Tap<ePrizePuppy>();
		for (int color = 0; color < 3; color++)
			Assert.Equal(1, cPrizeData.GetCountForPrizeWithColor(cMasterPrefs.Instance.TableId, 2, color));
		Assert.Contains("2: 1/1/1", GameRun.Label("editorPrizes"));

		int xp = cMasterPrefs.Instance.XP;
		GameRun.Tap<ePlusXP10>();
		Assert.Equal(xp + 10, cMasterPrefs.Instance.XP);
		Assert.Equal((xp + 10).ToString(), GameRun.Label("editorXP"));
		Assert.Equal(cMasterPrefs.Instance.Coins.ToString(), GameRun.Label("coinText"));
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}

	[Fact]
	public void RefreshUpdatesTheScreenThatIsUp()
	{
		GameRun.Start();
		cUI.SetUI(cUI.UI.prizeCabinet);
		GameRun.Tap<ePrizeMaxOut>(h => h.amount = 2);
		Assert.Equal("2", GameRun.Label("oceanRedCounts9"));
		Assert.Equal("2", GameRun.Label("oceanYellowCounts0"));
		Assert.Equal("0", GameRun.Label("jungleYellowCounts0"));
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}
}
