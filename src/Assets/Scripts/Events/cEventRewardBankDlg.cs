/*
 * Runs a two-step reward dialog. The player picks coins or gold bars, then an even random draw
 * picks the small or large amount, which is credited and shown until OK closes the dialog.
 * InitializeDlg has to run first: it clears the previous choice, shows the choice panel and hides
 * every result object. CoinsClicked and GoldBarsClicked record the choice in rewardType and pass
 * control to GiveReward.
 */
using UnityEngine;

public class cEventRewardBankDlg : MonoBehaviour {
    
    //rewards
    public GameObject okBtn;
    public GameObject rewardSelectUI;
    
    //coins reward
    public GameObject rewardTitle;
    public GameObject coinReward25;
    public GameObject coinReward50;
    
    //gold bars reward
    public GameObject goldBarReward10;
    public GameObject goldBarReward20;
    
    private enum SelectedRewardType { None, Coins, GoldBars }
    
    private SelectedRewardType rewardType;
    
    
    public void InitializeDlg()
    {
        //set everything inactive
        rewardType = SelectedRewardType.None;
        
        gameObject.SetActive(true);
        
        //rewards
        rewardSelectUI.SetActive(true);
        
        //coins reward
        rewardTitle.SetActive(false);
        coinReward25.SetActive(false);
        coinReward50.SetActive(false);
        
        //gold
        goldBarReward10.SetActive(false);
        goldBarReward20.SetActive(false);
        okBtn.SetActive(false);
    }

    void CoinsClicked()
    {
        rewardType = SelectedRewardType.Coins;
        GiveReward();
    }

    void GoldBarsClicked()
    {
        rewardType = SelectedRewardType.GoldBars;
        GiveReward();
    }

    void GiveReward()
    {
        rewardSelectUI.SetActive(false);
        rewardTitle.SetActive(true);
        okBtn.SetActive(true);

        // Integer Random.Range leaves out its upper bound, so randomNumber is 1 or 2 with equal
        // odds and the >= 2 test means exactly 2. That gives 25 or 50 coins, or 10 or 20 gold
        // bars.
        int randomNumber = UnityEngine.Random.Range(1,3);
        
        if(rewardType == SelectedRewardType.Coins)
        {
            if(randomNumber == 1)
            {
                coinReward25.SetActive(true);
                
                cData.AddCoins(25);
                // The coin branches refresh the HUD counter from cMasterPrefs after AddCoins. The
                // gold bar branches update no HUD text.
                cHud.SetCoinText(cMasterPrefs.Instance.Coins.ToString());
            }
            else if(randomNumber >= 2)
            {
                coinReward50.SetActive(true);
                
                cData.AddCoins(50);
                cHud.SetCoinText(cMasterPrefs.Instance.Coins.ToString());
            }
        }
        else
        {            
           // Reached for GoldBars, the only other value the click handlers set before calling
           // GiveReward.
           if(randomNumber == 1)
            {
                goldBarReward10.SetActive(true);
                
                cData.AddGoldbars(10); 
            }
            else if(randomNumber >= 2)
            {
                goldBarReward20.SetActive(true);
                
                cData.AddGoldbars(20); 
            }   
        }
    }

    void OkClicked()
    {
        // Hides this dialog object first, then lets cHudDialogs close its own dialog state.
        gameObject.SetActive(false);
        cHudDialogs.CloseDialog();
    }
}
