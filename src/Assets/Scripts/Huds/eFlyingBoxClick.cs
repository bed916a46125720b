using UnityEngine;

// the flying box over the table (cHud shows it now and then): a tap hides it and draws its reward (cFlyingBox)
public class eFlyingBoxClick : MonoBehaviour
{
	const int COINS_REWARD = 10;
	const int OTHER_REWARD = 1;

	void OnClick()
	{
		cHud.HideFlyingBox();
		cFlyingBox.OnFlyingBoxRewardReceived = GiveReward;
		new cFlyingBox().CalculateReward();
	}

	static void GiveReward(RewardType reward)
	{
		if(reward == RewardType.Coins) {
			cData.AddCoins(COINS_REWARD);
		} else if(reward == RewardType.GoldBars) {
			cData.AddGoldbars(OTHER_REWARD);
		} else if(reward == RewardType.Bucks) {
			cData.AddDollars(OTHER_REWARD);
		} else if(reward == RewardType.SpinTokens) {
			cData.AddSpinTokens(OTHER_REWARD);
		}
		cHud.SetCoinText(cMasterPrefs.Instance.Coins.ToString());
	}
}
