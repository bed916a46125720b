/*
 * Runs a three-reel slot machine screen whose state lives in static fields, all shown through the
 * pSlotMachineReferences found when the screen opens. OnOpen must run first: it fetches slotRefs,
 * resets the bet to gold-bar mode, and draws the reels' starting sprites. SpinSlots checks the
 * balance for the chosen currency, takes the bet, and starts each reel with its own delay and
 * duration. GiveSpinReward then reads the symbols in prizeSlot1..3, picks the first matching
 * payout rule, and credits the prize through UpdateWinningStates. UpdateBet and UpdateBetBucks
 * switch the currency and set betFactor, which scales every prize.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public static class cSlot
{
    public enum PrizeType
    {
        Coins,
        potions,
        bucks,
        goldbars,
        spinTokens,
        diamonds
    }

    /// <summary>
    /// Coins granted on a spin that matches no payout rule. Three lemons return before that branch,
    /// so they pay nothing.
    /// </summary>
    const int SLOT_LOSE_COIN_REWARDS = 5;
    
    /// <summary>
    /// Never read or written by the code here.
    /// </summary>
    private static mPoolPrize winningPrize;
    /// <summary>
    /// Records the currency of the last win. The three-lemon case and the losing branch leave it
    /// unchanged.
    /// </summary>
    public static cSlot.PrizeType currentPrizeType;

    /// <summary>
    /// Looked up by name in OnOpen. Every method except RefreshLabels uses it without a null check,
    /// so OnOpen has to run before any of them.
    /// </summary>
    public static pSlotMachineReferences slotRefs = null;
    /// <summary>
    /// Assigned outside this class. GiveSpinReward reads each slot's UISprite.spriteName, so all
    /// three must be set before it runs.
    /// </summary>
    public static GameObject prizeSlot1 = null;
    public static GameObject prizeSlot2 = null;
    public static GameObject prizeSlot3 = null;

    /// <summary>
    /// Steps for the gold-bar and bucks bets. UpdateBet and UpdateBetBucks map 1, 2 and 3 to a bet
    /// and wrap any value above 3 back to 1.
    /// </summary>
    public static int betGoldFactorIndex = 1;
    public static int betBucksFactorIndex = 1;
    /// <summary>
    /// Multiplies every prize, for example three sevens with betFactor 4 gives 10000 × 4 = 40000
    /// coins. betAmount is what one spin costs in the selected currency.
    /// </summary>
    public static int betFactor = 1;
    public static int betAmount = 10;

    /// <summary>
    /// True from a successful SpinSlots until GiveSpinReward. While it is set, further spins and
    /// the pay table are refused.
    /// </summary>
    public static bool isSpinning = false;
    /// <summary>
    /// Chooses which balance SpinSlots checks and charges: GoldBars when true, Dollars when false.
    /// </summary>
    public static bool isGoldBarSelected = true;
    static int counter = 1;

    /// <summary>
    /// GiveSpinReward compares these against UISprite.spriteName, so each value must match a sprite
    /// name exactly.
    /// </summary>
    const string kTagCherry = "cherry_1";
    const string kTagSeven = "777_1";
    const string kTagLemon = "lemon_1";
    const string kTagWatermelon = "water_melon_1";
    const string kTagBell = "bell_1";
    const string kTagGrapes = "grapes_1";
    const string kTagBar = "bar_1";
    /// <summary>
    /// Each reel strip has 20 entries, including exactly one seven and one bar. The cherry count
    /// falls from five on the first strip to two on the second.
    /// </summary>
    public static string[] reelItems_1 = {kTagCherry, kTagSeven, kTagWatermelon, kTagGrapes, kTagCherry, kTagLemon, kTagBell ,kTagWatermelon, kTagCherry, kTagLemon ,kTagGrapes ,kTagLemon , kTagCherry,kTagBell,kTagWatermelon,kTagBar,kTagCherry,kTagGrapes,kTagWatermelon,kTagBell};
    public static string[] reelItems_2 = {kTagCherry, kTagLemon, kTagGrapes, kTagWatermelon, kTagBell, kTagLemon, kTagWatermelon, kTagGrapes, kTagBell,kTagLemon,kTagCherry,kTagLemon,kTagWatermelon,kTagBar,kTagBell,kTagSeven,kTagLemon,kTagWatermelon,kTagBell,kTagGrapes};
    public static string[] reelItems_3 = {kTagCherry, kTagBell, kTagLemon, kTagWatermelon, kTagCherry, kTagGrapes, kTagLemon, kTagWatermelon, kTagBell, kTagBar , kTagLemon, kTagSeven,kTagBell,kTagWatermelon,kTagLemon,kTagCherry,kTagLemon,kTagWatermelon,kTagBell,kTagLemon};

    /// <summary>
    /// OnOpen appends the three strips here in order 1, 2, 3.
    /// </summary>
    public static List<string[]> reelsList = new List<string[]>();
    /// <summary>
    /// The TweenScale on whichever balance label the last payout or loss credited. PlayLabelAddAnim
    /// restarts it.
    /// </summary>
    static TweenScale currentScaleAnim = null;
    /// <summary>
    /// Resets the bet to gold-bar mode, factor 1, amount 10. These are the values UpdateBet gives
    /// for index 1. The labels are then refreshed and the reels placed on their starting sprites. A
    /// GameObject named UISlotReferences must exist in the scene, or the GetComponent call throws.
    /// </summary>
    public static void OnOpen()
    {
        reelsList.Add(reelItems_1);
        reelsList.Add(reelItems_2);
        reelsList.Add(reelItems_3);

        slotRefs = GameObject.Find("UISlotReferences").GetComponent<pSlotMachineReferences>();

        betGoldFactorIndex = 1;
        betBucksFactorIndex = 1;
        betFactor = 1;
        betAmount = 10;
        cSlot.isGoldBarSelected = true;

        cSlot.RefreshLabels();

        // Keeps the handle still until AnimateHandle turns the animation on.
        slotRefs.handleAnimation.enabled = false;

        cAudio.UpdateMusicVolumeSlotScene(true);
        cLoadingView.Hide();

        SetSlotsPositions();
        SetNormalHeader();
        UpdateVideoButtonState();
        // Runs last, after the screen and reels are set up.
        Resources.UnloadUnusedAssets();
    }
    /// <summary>
    /// Shows the watch-video button in place of the bottom treasure only when the player has fewer
    /// than 45 gold bars and a video ad is available. For example, 44 bars with an ad ready shows
    /// the button, while 45 bars hides it. It runs again before and after each spin, because the
    /// bet changes the gold bar count.
    /// </summary>
    public static void UpdateVideoButtonState()
    {
        if (cMasterPrefs.Instance.GoldBars < 45 && cAdsManager.Instance.isVideoAdsAvailable())
        {
            slotRefs.watchVideo.SetActive(true);
            slotRefs.bottomTreasure.SetActive(false);
        }
        else
        {
            slotRefs.watchVideo.SetActive(false);
            slotRefs.bottomTreasure.SetActive(true);
        }
    }
    public static void OnClose()
    {
        cAudio.UpdateMusicVolumeSlotScene(false);
    }

    /// <summary>
    /// The activeSelf check stops a second call from restarting the scale tween while the dialog is
    /// already open. The touch blocker is shown with the dialog so input behind it is caught.
    /// </summary>
    public static void ShowMoreGoldBarsRequired()
    {
        if (!slotRefs.moreGoldBarDlg.activeSelf)
        {
            NGUITools.SetActive(slotRefs.touchBlocker, true);
            NGUITools.SetActive(slotRefs.moreGoldBarDlg, true);

            TweenScale tweenScale = slotRefs.moreGoldBarDlg.GetComponent<TweenScale>();
            tweenScale.enabled = true;
            tweenScale.Reset();
            tweenScale.Play(true);
        }
    }

    /// <summary>
    /// Unlike the gold-bar dialog, this one opens with no tween and no already-open check.
    /// </summary>
    public static void ShowMoreBucksRequired()
    {
        NGUITools.SetActive(slotRefs.touchBlocker, true);
        NGUITools.SetActive(slotRefs.moreBuckBarDlg, true);
    }

    /// <summary>
    /// Each Hide method turns off the touch blocker together with its dialog, so the pair must stay
    /// matched with its Show method.
    /// </summary>
    public static void HideMorePartyBucksDialog()
    {
        NGUITools.SetActive(slotRefs.touchBlocker, false);
        NGUITools.SetActive(slotRefs.moreBuckBarDlg, false);
    }

    public static void HideMoreGoldBarDialog()
    {
        NGUITools.SetActive(slotRefs.touchBlocker, false);
        NGUITools.SetActive(slotRefs.moreGoldBarDlg, false);
    }

    /// <summary>
    /// Walks every reel in slotRefs.reels, each of which must carry an eRotateReel component.
    /// </summary>
    static void SetSlotsPositions()
    {
        for (int index = 0; index < slotRefs.reels.Length; index++)
        {
            slotRefs.reels[index].GetComponent<eRotateReel>().SetStartSprites();
        }
    }
    /// <summary>
    /// Reset restarts the handle tween from its beginning on every pull. The enable is needed only
    /// the first time after OnOpen turned it off.
    /// </summary>
    public static void AnimateHandle()
    {
        if (!slotRefs.handleAnimation.enabled)
        {
            slotRefs.handleAnimation.enabled = true;
        }

        slotRefs.handleAnimation.Reset();
    }
    /// <summary>
    /// Ignored while a spin is running. Otherwise the win visuals are cleared first, so a spin
    /// refused for lack of funds still resets the header. The funds check uses the selected
    /// currency only: with gold bars selected and 9 bars against a bet of 10, the more-gold dialog
    /// opens and nothing is charged.
    /// </summary>
    public static void SpinSlots()
    {
        if (!isSpinning)
        {
            SetNormalHeader();
            if (cMasterPrefs.Instance.GoldBars < betAmount && isGoldBarSelected)
            {
                ShowMoreGoldBarsRequired();
                
            }
            else if (cMasterPrefs.Instance.Dollars < betAmount && !isGoldBarSelected)
            {
                ShowMoreBucksRequired();
            }
            else
            {
                // The flag, the TV collider and the buttons stay locked until GiveSpinReward
                // releases them.
                isSpinning = true;
                slotRefs.tvButtonCollider.enabled = false;
                DisableButtons();

                if (cMasterPrefs.Instance.AfxSoundOn)
                {
                    NGUITools.SetActive(cAudio.references.ReelRolling, true);
                }

                // Takes the bet before the reels move, so the stake is gone whatever the outcome.
                if (isGoldBarSelected)
                {
                    cMasterPrefs.Instance.GoldBars -= betAmount;
                }
                else
                {
                    cMasterPrefs.Instance.Dollars -= betAmount;
                }

                // Updates the labels straight away so the new balance shows while the reels turn.
                cSlot.RefreshLabels();
                UpdateVideoButtonState();
                // Reels start in order with staggered delays of 3.0, 3.5 and 4.0 seconds for three
                // reels. Each gets a random duration of 7 to 10 seconds, so the stop order is not
                // fixed.
                float delay = 3.0f;
                for (int index = 0; index < slotRefs.reels.Length; index++)
                {
                    float spinDuration = UnityEngine.Random.Range(7.0f, 10.0f);

                    slotRefs.reels[index].GetComponent<eRotateReel>().StartSpin(spinDuration, delay);

                    delay += 0.5f;
                }
            }
        }
    }

    /// <summary>
    /// Unlocks the machine, then tests the symbols from top to bottom and uses only the first rule
    /// that matches. The order is: three of a kind, a cherry or grapes pair at reels 1-2, 1-3 and
    /// 2-3, any cherry, any grapes, and finally a loss. For example, grapes, grapes, cherry pays 3
    /// spin tokens from the pair rule before the cherry rule is reached.
    /// </summary>
    public static void GiveSpinReward()
    {
        string symbol1 = prizeSlot1.GetComponent<UISprite>().spriteName;
        string symbol2 = prizeSlot2.GetComponent<UISprite>().spriteName;
        string symbol3 = prizeSlot3.GetComponent<UISprite>().spriteName;
        UpdateVideoButtonState();

        slotRefs.tvButtonCollider.enabled = true;

        isSpinning = false;


        EnableButtons();

        bool isWin = false;
        string simulationPrize = string.Empty;

        // All seven tags have a branch here, so any triple is handled inside this block and never
        // falls through to the pair rules.
        if ((symbol1 == symbol2) && (symbol1 == symbol3))
        {
            DebugUtility.Debug.Log(symbol1);
            // Three lemons leave before the sounds, animations and win header. They also give no
            // consolation coins.
            if (symbol1 == kTagLemon)
            {
                return;
            }
            else if (symbol1 == kTagCherry)
            {
                isWin = true;
                slotRefs.WinPrizeLabel.text = (50 * betFactor).ToString() + "\nParty Bucks";
                UpdateWinningStates(50 * betFactor, PrizeType.bucks);
                currentPrizeType = cSlot.PrizeType.bucks;
                simulationPrize = "50 Party Bucks";
            }
            else if (symbol1 == kTagGrapes)
            {
                isWin = true;
                slotRefs.WinPrizeLabel.text = (2000 * betFactor).ToString() + "\nCoins";
                UpdateWinningStates(2000 * betFactor, PrizeType.Coins);
                currentPrizeType = cSlot.PrizeType.Coins;
                simulationPrize = "2000 Coins";
            }
            else if (symbol1 == kTagBell)
            {
                isWin = true;
                slotRefs.WinPrizeLabel.text = (5 * betFactor).ToString() + "\nKarma potions";
                UpdateWinningStates(5 * betFactor, PrizeType.potions);
                currentPrizeType = cSlot.PrizeType.potions;
                simulationPrize = "5 Karma Potion";
            }
            else if (symbol1 == kTagWatermelon)
            {
                // Watermelon also plays the high-win sound, then the shared level-up and applause
                // sounds that follow the block.
                isWin = true;
                cAudio.PlaySound(cAudio.Sound.slotWinHigh);
                slotRefs.WinPrizeLabel.text = (5 * betFactor).ToString() + "\nDiamonds";
                UpdateWinningStates(5 * betFactor, PrizeType.diamonds);

                NGUITools.SetActive(slotRefs.winningSlotAnimation_1, true);
                NGUITools.SetActive(slotRefs.winningSlotAnimation_2, true);
                currentPrizeType = cSlot.PrizeType.diamonds;
                simulationPrize = "5 Diamonds";
            }
            else if (symbol1 == kTagBar)
            {
                isWin = true;
                slotRefs.WinPrizeLabel.text = (500 * betFactor).ToString() + "\nParty Bucks";
                UpdateWinningStates(500 * betFactor, PrizeType.bucks);
                currentPrizeType = cSlot.PrizeType.bucks;
                simulationPrize = "500 Party Bucks";
            }
            else if (symbol1 == kTagSeven)
            {
                isWin = true;
                slotRefs.WinPrizeLabel.text = (10000 * betFactor).ToString() + "\nCoins";
                UpdateWinningStates(10000 * betFactor, PrizeType.Coins);
                currentPrizeType = cSlot.PrizeType.Coins;
                simulationPrize = "10000 Coins";
            }

            // Every triple that gets this far plays these sounds and lights all three reel
            // highlights.
            cAudio.PlaySound(cAudio.Sound.levelUp);

            cAudio.PlaySound(cAudio.Sound.applause);
            NGUITools.SetActive(slotRefs.winningSlotAnimation_1, true);
            NGUITools.SetActive(slotRefs.winningSlotAnimation_2, true);
            NGUITools.SetActive(slotRefs.winningSlotAnimation_3, true);
        }
        else if (symbol1 == symbol2 && symbol1 == kTagCherry)
        {
            isWin = true;
            cAudio.PlaySound(cAudio.Sound.slotWinHigh);
            slotRefs.WinPrizeLabel.text = (1 * betFactor).ToString() + "\nDiamond";
            UpdateWinningStates(1 * betFactor, PrizeType.diamonds);

            NGUITools.SetActive(slotRefs.winningSlotAnimation_1, true);
            NGUITools.SetActive(slotRefs.winningSlotAnimation_2, true);
            currentPrizeType = cSlot.PrizeType.diamonds;
            simulationPrize = "1 Diamond";
        }
        else if (symbol1 == symbol2 && symbol1 == kTagGrapes)
        {
            isWin = true;
            cAudio.PlaySound(cAudio.Sound.slotWinHigh);
            slotRefs.WinPrizeLabel.text = (3 * betFactor).ToString() + "\nSpin Tokens";
            UpdateWinningStates(3 * betFactor, PrizeType.spinTokens);
            NGUITools.SetActive(slotRefs.winningSlotAnimation_1, true);
            NGUITools.SetActive(slotRefs.winningSlotAnimation_2, true);
            currentPrizeType = cSlot.PrizeType.spinTokens;
            simulationPrize = "3 Spin Tokens";
        }
        else if (symbol1 == symbol3 && symbol1 == kTagCherry)
        {
            isWin = true;
            cAudio.PlaySound(cAudio.Sound.slotWinHigh);
            slotRefs.WinPrizeLabel.text = (1 * betFactor).ToString() + "\nDiamond";
            UpdateWinningStates(1 * betFactor, PrizeType.diamonds);

            NGUITools.SetActive(slotRefs.winningSlotAnimation_1, true);
            NGUITools.SetActive(slotRefs.winningSlotAnimation_3, true);
            currentPrizeType = cSlot.PrizeType.diamonds;
            simulationPrize = "1 Diamonds";
        }
        else if (symbol1 == kTagGrapes && symbol3 == kTagGrapes)
        {
            isWin = true;
            cAudio.PlaySound(cAudio.Sound.slotWinHigh);
            slotRefs.WinPrizeLabel.text = (3 * betFactor).ToString() + "\nSpin Tokens";
            UpdateWinningStates(3 * betFactor, PrizeType.spinTokens);
            NGUITools.SetActive(slotRefs.winningSlotAnimation_1, true);
            NGUITools.SetActive(slotRefs.winningSlotAnimation_3, true);
            currentPrizeType = cSlot.PrizeType.spinTokens;
            simulationPrize = "3 Spin Tokens";
        }
        else if (symbol2 == symbol3 && symbol3 == kTagCherry)
        {
            isWin = true;
            cAudio.PlaySound(cAudio.Sound.slotWinHigh);
            slotRefs.WinPrizeLabel.text = (1 * betFactor).ToString() + "\nDiamond";
            UpdateWinningStates(1 * betFactor, PrizeType.diamonds);

            NGUITools.SetActive(slotRefs.winningSlotAnimation_2, true);
            NGUITools.SetActive(slotRefs.winningSlotAnimation_3, true);
            currentPrizeType = cSlot.PrizeType.diamonds;
            simulationPrize = "1 Diamond";
        }
        else if (symbol2 == kTagGrapes && symbol3 == kTagGrapes)
        {
            isWin = true;
            cAudio.PlaySound(cAudio.Sound.slotWinHigh);
            slotRefs.WinPrizeLabel.text = (3 * betFactor).ToString() + "\nSpin Tokens";
            UpdateWinningStates(3 * betFactor, PrizeType.spinTokens);

            NGUITools.SetActive(slotRefs.winningSlotAnimation_2, true);
            NGUITools.SetActive(slotRefs.winningSlotAnimation_3, true);
            currentPrizeType = cSlot.PrizeType.spinTokens;
            simulationPrize = "3 Spin Token";
        }
        else if (symbol1 == kTagCherry || symbol2 == kTagCherry || symbol3 == kTagCherry)
        {
            isWin = true;
            cAudio.PlaySound(cAudio.Sound.slotWinHigh);
            if (symbol1 == kTagGrapes || symbol2 == kTagGrapes || symbol3 == kTagGrapes)
            {
                slotRefs.WinPrizeLabel.text = (25 * betFactor).ToString() + "\nCoins";
                UpdateWinningStates(25 * betFactor, PrizeType.Coins);
                if (symbol1 == kTagCherry || symbol1 == kTagGrapes)
                {
                    NGUITools.SetActive(slotRefs.winningSlotAnimation_1, true);
                }
                if (symbol2 == kTagCherry || symbol2 == kTagGrapes)
                {
                    NGUITools.SetActive(slotRefs.winningSlotAnimation_2, true);
                }
                if (symbol3 == kTagCherry || symbol3 == kTagGrapes)
                {
                    NGUITools.SetActive(slotRefs.winningSlotAnimation_3, true);
                }
            }
            else
            {
                slotRefs.WinPrizeLabel.text = (15 * betFactor).ToString() + "\nCoins";
                UpdateWinningStates(15 * betFactor, PrizeType.Coins);
                if (symbol1 == kTagCherry)
                {
                    NGUITools.SetActive(slotRefs.winningSlotAnimation_1, true);
                }
                else if (symbol2 == kTagCherry)
                {
                    NGUITools.SetActive(slotRefs.winningSlotAnimation_2, true);
                }
                else if (symbol3 == kTagCherry)
                {
                    NGUITools.SetActive(slotRefs.winningSlotAnimation_3, true);
                }
            }
            // Both sub-branches pay coins, so the prize type is set once for the pair of them.
            cSlot.currentPrizeType = cSlot.PrizeType.Coins;
        }
        else if (symbol1 == kTagGrapes || symbol2 == kTagGrapes || symbol3 == kTagGrapes)
        {
            isWin = true;
            cAudio.PlaySound(cAudio.Sound.slotWinHigh);

            slotRefs.WinPrizeLabel.text = (15 * betFactor).ToString() + "\nCoins";
            UpdateWinningStates(15 * betFactor, PrizeType.Coins);
            if (symbol1 == kTagGrapes)
            {
                NGUITools.SetActive(slotRefs.winningSlotAnimation_1, true);
            }
            else if (symbol2 == kTagGrapes)
            {
                NGUITools.SetActive(slotRefs.winningSlotAnimation_2, true);
            }
            else if (symbol3 == kTagGrapes)
            {
                NGUITools.SetActive(slotRefs.winningSlotAnimation_3, true);
            }

            cSlot.currentPrizeType = PrizeType.Coins;
        }
        else
        {
            cData.AddCoins(SLOT_LOSE_COIN_REWARDS);
            currentScaleAnim = slotRefs.lblCoins.gameObject.GetComponent<TweenScale>();
            PlayLabelAddAnim();
            cSlot.RefreshLabels();

            isWin = false;
        }

        // Swaps the normal title for the win title after any paying rule. SetNormalHeader undoes
        // this on the next spin.
        if (isWin)
        {
            NGUITools.SetActive(slotRefs.normalTitle, false);
            slotRefs.winTitle.SetActive(true);
            NGUITools.SetActive(slotRefs.winningBoxes, true);
        }
    }

    /// <summary>
    /// Does nothing until a payout or loss has chosen a label. Reset puts the tween back to its
    /// start, so repeated wins replay the scale.
    /// </summary>
    public static void PlayLabelAddAnim()
    {
        if (currentScaleAnim != null)
        {
            currentScaleAnim.Reset();
            currentScaleAnim.enabled = true;
        }
    }

    /// <summary>
    /// Credits the prize to the player's data in the given currency. It then points the win header,
    /// the small icon and currentScaleAnim at that currency's art and label. The star animator is
    /// told the type last, for every type. The goldbars branch is never reached from
    /// GiveSpinReward, since no rule there pays gold bars.
    /// </summary>
    static void UpdateWinningStates(int amount, PrizeType type)
    {
        DebugUtility.Debug.Log("I m updating winning states");
        slotRefs.winningLabel.text = amount.ToString();


        if (type == PrizeType.bucks)
        {
            cData.AddDollars(amount);

            UpdateWinHeaderSprite("bucks");
            slotRefs.winningSmallSprite.spriteName = "bucks_top_bg";
            currentScaleAnim = slotRefs.lblBucks.gameObject.GetComponent<TweenScale>();

        }
        else if (type == PrizeType.Coins)
        {
            cData.AddCoins(amount);

            UpdateWinHeaderSprite("coin_pot");
            slotRefs.winningSmallSprite.spriteName = "coin_top_bg";
            currentScaleAnim = slotRefs.lblCoins.gameObject.GetComponent<TweenScale>();
        }
        else if (type == PrizeType.goldbars)
        {
            cData.AddGoldbars(amount);

            UpdateWinHeaderSprite("gold_bars");
            slotRefs.winningSmallSprite.spriteName = "goldBar_icon";
            currentScaleAnim = slotRefs.lblGoldBars.gameObject.GetComponent<TweenScale>();
        }
        else if (type == PrizeType.potions)
        {
            cData.AddPotions(amount);

            UpdateWinHeaderSprite("potions");
            slotRefs.winningSmallSprite.spriteName = "potion_top_bg";
            currentScaleAnim = slotRefs.lblPotion.gameObject.GetComponent<TweenScale>();
        }
        else if (type == PrizeType.spinTokens)
        {
            cData.AddSpinTokens(amount);

            UpdateWinHeaderSprite("spin_tokens");
            slotRefs.winningSmallSprite.spriteName = "spintoken_icon";
            currentScaleAnim = slotRefs.lblTokens.gameObject.GetComponent<TweenScale>();
        }
        else if (type == PrizeType.diamonds)
        {
            cData.AddDiamond(amount);

            UpdateWinHeaderSprite("Diamonds");
            slotRefs.winningSmallSprite.spriteName = "diamond_small";
            currentScaleAnim = slotRefs.lblDiamonds.gameObject.GetComponent<TweenScale>();
            // Only diamond wins fill the diamond dialog's count, which ShowDiamondDialog later
            // displays.
            slotRefs.dlgDiamondCountLabel.text = amount.ToString();
        }

        slotRefs.starAnimator.SetWinAwardType(type);
    }
    public static void PlayStarAnim()
    {
        slotRefs.starAnimator.PlayStarAnim();
    }
    /// <summary>
    /// Sets the same sprite on both sides of the win header. MakePixelPerfect resizes each side to
    /// its new sprite's native size.
    /// </summary>
    static void UpdateWinHeaderSprite(string sprite)
    {
        slotRefs.winTitle.GetComponent<SlotMachineWInAnimation>().winBoxLeft.spriteName = sprite;
        slotRefs.winTitle.GetComponent<SlotMachineWInAnimation>().winBoxRight.spriteName = sprite;

        slotRefs.winTitle.GetComponent<SlotMachineWInAnimation>().winBoxLeft.MakePixelPerfect();
        slotRefs.winTitle.GetComponent<SlotMachineWInAnimation>().winBoxRight.MakePixelPerfect();
    }

    /// <summary>
    /// Clears every win visual, resets the win animation and sets the winning amount label back to
    /// "00". It runs at OnOpen and at the start of every spin attempt.
    /// </summary>
    static void SetNormalHeader()
    {
        slotRefs.winTitle.GetComponent<SlotMachineWInAnimation>().resetStates();
        NGUITools.SetActive(slotRefs.winningBoxes, false);
        NGUITools.SetActive(slotRefs.winningSlotAnimation_1, false);
        NGUITools.SetActive(slotRefs.winningSlotAnimation_2, false);
        NGUITools.SetActive(slotRefs.winningSlotAnimation_3, false);
        NGUITools.SetActive(slotRefs.normalTitle, true);
        NGUITools.SetActive(slotRefs.winTitle, false);
        slotRefs.winningLabel.text = "00";
    }

    /// <summary>
    /// Locks the bet, spin and pay-table buttons for the whole spin. EnableButtons is its
    /// counterpart in GiveSpinReward.
    /// </summary>
    static void DisableButtons()
    {
        slotRefs.betGoldBarsButton.isEnabled = false;
        slotRefs.betBucksButton.isEnabled = false;
        slotRefs.spinButton.isEnabled = false;
        slotRefs.payTableBtn.isEnabled = false;
    }

    static void EnableButtons()
    {
        slotRefs.betGoldBarsButton.isEnabled = true;
        slotRefs.betBucksButton.isEnabled = true;
        slotRefs.spinButton.isEnabled = true;
        slotRefs.payTableBtn.isEnabled = true;
    }

    /// <summary>
    /// Does nothing unless the slot machine UI is active and the references are loaded, so it is
    /// harmless when called from another screen. Only lblBucks is checked for null; the other
    /// labels are assumed to exist whenever it is set.
    /// </summary>
    public static void RefreshLabels()
    {
        if (cUI.activeId == cUI.UI.slotMachine && slotRefs != null && slotRefs.lblBucks != null)
        {
            slotRefs.lblCoins.text = cMasterPrefs.Instance.Coins.ToString();
            slotRefs.lblTokens.text = cMasterPrefs.Instance.SpinTokens.ToString();
            slotRefs.lblPotion.text = cMasterPrefs.Instance.InstantKarmaCount.ToString();
            slotRefs.lblDiamonds.text = cMasterPrefs.Instance.Diamonds.ToString();
            slotRefs.lblBucks.text = cMasterPrefs.Instance.Dollars.ToString();
            slotRefs.lblGoldBars.text = cMasterPrefs.Instance.GoldBars.ToString();
            slotRefs.lblBetFactorCountMachine.text = betFactor.ToString();
            slotRefs.lblBetAmount.text = betAmount.ToString();
        }
    }

    /// <summary>
    /// Maps betGoldFactorIndex to a factor and a cost: 1 gives factor 1 and 10 bars, 2 gives 2 and
    /// 20, 3 gives 4 and 40. Zero or negative counts as 1, and anything above 3 resets the index to
    /// 1. The labels are written directly. RefreshLabels runs only when the mode switches from
    /// bucks, which also updates the balances shown.
    /// </summary>
    public static void UpdateBet()
    {
        if (betGoldFactorIndex <= 3)
        {
            if (betGoldFactorIndex == 3)
            {
                betFactor = 4;
                betAmount = 40;
            }
            else if (betGoldFactorIndex == 2)
            {
                betFactor = 2;
                betAmount = 20;
            }
            else if (betGoldFactorIndex <= 1)
            {
                betFactor = 1;
                betAmount = 10;
            }
        }
        else
        {
            betGoldFactorIndex = 1;
            betFactor = 1;
            betAmount = 10;
        }

        slotRefs.lblBetFactorCountMachine.text = betFactor.ToString();
        slotRefs.lblBetAmount.text = betAmount.ToString();
        slotRefs.betMode.spriteName = "goldbar_icon";
        slotRefs.betModeTotal.spriteName = "goldbar_icon";
        if (!isGoldBarSelected)
        {
            isGoldBarSelected = true;
            RefreshLabels();
        }
    }

    /// <summary>
    /// Same index mapping as UpdateBet, with bucks costs: 1 gives factor 1 and 5 bucks, 2 gives 2
    /// and 10, 3 gives 4 and 20. The prize multipliers therefore match gold mode at half the price.
    /// </summary>
    public static void UpdateBetBucks()
    {
        if (betBucksFactorIndex <= 3)
        {
            if (betBucksFactorIndex == 3)
            {
                betFactor = 4;
                betAmount = 20;
            }
            else if (betBucksFactorIndex == 2)
            {
                betFactor = 2;
                betAmount = 10;
            }
            else if (betBucksFactorIndex <= 1)
            {
                betFactor = 1;
                betAmount = 5;
            }
        }
        else
        {
            betBucksFactorIndex = 1;
            betFactor = 1;
            betAmount = 5;
        }

        slotRefs.lblBetFactorCountMachine.text = betFactor.ToString();
        slotRefs.lblBetAmount.text = betAmount.ToString();
        slotRefs.betMode.spriteName = "buck_icon";
        slotRefs.betModeTotal.spriteName = "buck_icon";
        if (isGoldBarSelected)
        {
            isGoldBarSelected = false;
            RefreshLabels();
        }
    }

    /// <summary>
    /// Refused while the reels are turning. The pay-table button is also disabled then.
    /// </summary>
    public static void ShowPayTableDlg()
    {
        if (!isSpinning)
        {
            slotRefs.payTableDlgController.ShowPayTableDlg();
        }
    }

    public static void HidePayTableDlg()
    {
        slotRefs.payTableDlgController.HidePayTableDlg();
    }

    /// <summary>
    /// Restarts the coming-soon tween from its beginning and plays it forward on every call.
    /// </summary>
    public static void HighlightComingSoon()
    {
        slotRefs.comingSoonAnim.Reset();
        slotRefs.comingSoonAnim.enabled = true;
        slotRefs.comingSoonAnim.Play(true);
    }

    static void animateHandle()
    {
     
    }
    static void StartSimulation(bool isWin, string prize, string prizeSlot1Name, string prizeSlot2Name, string prizeSlot3Name)
    {
        cMasterPrefs.Instance.GoldBars += betAmount;
        cMasterPrefs.Instance.Dollars += betAmount;
        string wrtieData = counter + "," + isWin + "," + prize + "," + prizeSlot1Name + "," + prizeSlot2Name + "," + prizeSlot3Name;
        using (StreamWriter outputFile = new StreamWriter(@"/Users/tester/Desktop/SlotMachineSimulation.txt", true))
        {
            outputFile.WriteLine(wrtieData);
        }
        counter++;

        SpinSlots();
    }

    /// <summary>
    /// Shows the diamond dialog behind the shared touch blocker. HideDiamondDialog clears both.
    /// </summary>
    public static void ShowDiamondDialog()
    {
        NGUITools.SetActive(slotRefs.touchBlocker, true);
        NGUITools.SetActive(slotRefs.diamondsDialog, true);
    }

    public static void HideDiamondDialog()
    {
        NGUITools.SetActive(slotRefs.touchBlocker, false);
        NGUITools.SetActive(slotRefs.diamondsDialog, false);
    }
}
