/*
 * Taps a prize button and an XP button in a new game, then checks that the saved prize counts, the
 * XP, the HUD's XP bar fill and its coin label all agree.
 */
using UnityEngine;
using Xunit;

public class PowerUpButtonsTests
{
	[Fact]
	public void APrizeButtonAndAnXpButtonChangeThePlayerAndTheHudShowsIt()
	{
		GameRun.Start();
		GameRun.Tap<ePrizePuppy>();
		for (int color = 0; color < 3; color++)
			Assert.Equal(1, cPrizeData.GetCountForPrizeWithColor(cMasterPrefs.Instance.TableId, 2, color));

		int xp = cMasterPrefs.Instance.XP;
		GameRun.Tap<ePlusXP10>();
		Assert.Equal(xp + 10, cMasterPrefs.Instance.XP);
		Assert.Equal(cData.GetXPProgress(), cHud.xpFill.fillAmount);
		Assert.Equal(cMasterPrefs.Instance.Coins.ToString(), GameRun.Label("coinText"));
		Assert.DoesNotContain("Exception", GameRun.log.ToString());
	}
}
