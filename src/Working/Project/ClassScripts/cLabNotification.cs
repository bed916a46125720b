/*
 * Shows a slide-in banner for lab upgrades (started or completed) and for granted offer rewards,
 * one banner at a time. Initialize must run first because it resolves the banner object and its
 * references that every later call uses. ShowNotification packs a request into a NotificationQ and
 * either plays it at once or queues it when notificationBusy is set. StartNotification fills the
 * banner, slides it in, holds it, slides it out, then clears the busy flag and starts the next
 * queued request, so requests play in arrival order.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class cLabNotification
{
    public enum OfferType
    {
        coins,
        bucks,
        tokens
    }

    public static GameObject uiLabNotification;
    public static pLabNotifications refs;
    public static pUICommonReferences commonRefs;
    /// <summary>
    /// Holds refs.tween across one banner run, because offer banners temporarily point refs.tween
    /// at the offer tween.
    /// </summary>
    static TweenPosition savedTween;
    /// <summary>
    /// Supplies the banner object and hosts the first coroutine of each run.
    /// </summary>
    public static AppstateHelper permanentRefs;

    public static void Initialize()
    {
        permanentRefs = GameObject.Find("permanentUI").GetComponent<AppstateHelper>();
        uiLabNotification = permanentRefs.uiLabNotification;
        refs = uiLabNotification.GetComponent<pLabNotifications>();
    }

    /// <summary>
    /// True from the start of a banner until its slide-out ends; while true, new requests go to the
    /// queue instead of starting.
    /// </summary>
    public static bool notificationBusy = false;

    /// <summary>
    /// Carries either an offer payload (offerType and offerCount) or an upgrade payload, chosen by
    /// isOfferNotification; the unused fields keep their defaults.
    /// </summary>
    public struct NotificationQ
    {
        public int upgradeId;
        public int level;
        public bool upgradeStarted;
        public UpgradeType type;
        public bool instant;
        public int offerCount;
        public int offerType;
        public bool isOfferNotification;
    }

    ;

    /// <summary>
    /// The oldest entry sits at index 0 and is taken first when a banner finishes.
    /// </summary>
    public static List<NotificationQ> queue = new List<NotificationQ>();
    /// <summary>
    /// Offer type codes; gold bars and potions use the literal codes 4 and 5 in this class.
    /// </summary>
    public static int kOfferTypeCoins =1;
    public static int kOfferTypeBucks =2;
    public static int kOfferTypeTokens =3;

    // name [] lists names of upgraded coins/powerups/specials
    public static string[] coinNames = new string[] {"BONUS\nCHIP", "XP CHIP", "MAD\nMAGNET", "KARMA\nCHIP", "BLITZ CHIP", "COMET\nCHIP", "PORTAL\nCHIP", "PRIZE CHIP", "BUCK CHIP", "JOKER\nCHIP"};
    /// <summary>
    /// Indexed by upgradeId - 1, so Karma upgrade ids run from 1 to 10.
    /// </summary>
    public static string[] karmaNames = new string[] {"COIN\nSHIELD", "COIN\nQUAKE", "MEGA\nDOZER", "COIN\nCANNON", "COIN\nTORNADO", "JUNGLE\nFENCE", "MONKEY\nDRUM", "JUNGLE\nDOZER", "PIGMY\nAMBUSH", "SPIRIT\nCALL"};
    public static string[] specialNames = new string[] {"COIN\nREGEN", "REGEN MAX", "PRIZE LUCK", "CHIPS\nLUCK"};

    /// <summary>
    /// For offers, type, upgradeId, level, upgradeStarted and instant are ignored; for upgrades,
    /// count and offerType are ignored.
    /// </summary>
    public static void ShowNotification(UpgradeType type, int upgradeId, int level, bool upgradeStarted, 
        bool instant = false, bool isOfferNotification = false, int count = 1,int offerType = 1)
    {
        NotificationQ item = new NotificationQ();

        if(isOfferNotification)
        {
            DebugUtility.Debug.Log("show offer notification called.........." + isOfferNotification);
            item.isOfferNotification = true;
            item.offerType = offerType;
            item.offerCount = count;
        }
        else
        {
            item.upgradeId = upgradeId;
            item.level = level;
            item.upgradeStarted = upgradeStarted;
            item.type = type;
            item.instant = instant;

        }

        if (notificationBusy)
        {
            queue.Add(item);
        }
        else
            permanentRefs.StartCoroutine(StartNotification(item));
    }

    /// <summary>
    /// Queues the offer banner for the reward type, then refreshes the currency display of
    /// whichever screen is open; reward types not handled here show nothing.
    /// </summary>
    public static void showOfferNotification(int count, RewardType type)
    {
        if(type == RewardType.Coins)
        {
            DebugUtility.Debug.Log("Type coins");
            ShowNotification(UpgradeType.Chip, 0, 0, false, false, true, count, kOfferTypeCoins);
            // On the main menu only the HUD coin text is refreshed and the shop check is skipped.
            if (cUI.activeId == cUI.UI.mainMenu)
            {
                cHud.SetCoinText(cMasterPrefs.Instance.Coins.ToString());
                return;
            }
            if(cUI.activeId == cUI.UI.shop)
                cShop.RefreshLabels();
        }
        else if(type == RewardType.Bucks)
        {
            DebugUtility.Debug.Log("Type bucks");
            ShowNotification(UpgradeType.Chip, 0, 0, false, false, true, count, kOfferTypeBucks);
            if(cUI.activeId == cUI.UI.shop)
                cShop.RefreshLabels();
            else if(cUI.activeId == cUI.UI.coinLab)
                cCoinLab.RefreshBucks();
        }
        else if(type == RewardType.SpinTokens)
        {
            ShowNotification(UpgradeType.Chip, 0, 0, false, false, true, count, kOfferTypeTokens);
            DebugUtility.Debug.Log("Type tokens");
            if(cUI.activeId == cUI.UI.shop)
                cShop.RefreshLabels();
            else if(cUI.activeId == cUI.UI.grandWheel)
                cWheel.RefreshTokenDisplay();
        }
        else if(type == RewardType.GoldBars)
        {
            // Code 4 selects the gold-bar panel in StartNotification.
            ShowNotification(UpgradeType.Chip, 0, 0, false, false, true, count, 4);
            DebugUtility.Debug.Log("Type tokens");
            if(cUI.activeId == cUI.UI.shop)
                cShop.RefreshLabels();
            else if(cUI.activeId == cUI.UI.slotMachine)
                cSlot.RefreshLabels();
        }
        else if(type == RewardType.Potions)
        {
            ShowNotification(UpgradeType.Chip, 0, 0, false, false, true, count, 5);
            DebugUtility.Debug.Log("Type tokens");
            if(cUI.activeId == cUI.UI.shop)
                cShop.RefreshLabels();
            else if(cUI.activeId == cUI.UI.mainMenu)
                cHud.SetCoinText(cMasterPrefs.Instance.Coins.ToString());
        }
    }

    /// <summary>
    /// Runs one banner; the caller must have checked notificationBusy, since this sets it without
    /// checking.
    /// </summary>
    static IEnumerator StartNotification(NotificationQ item)
    {
        NGUITools.SetActive(uiLabNotification, true);
        notificationBusy = true;
        if(item.isOfferNotification)
        {
            NGUITools.SetActive(refs.tweenOfferNotification.gameObject, true);
            NGUITools.SetActive(refs.offer_slide, true);
            cAudio.PlaySound(cAudio.Sound.upgradeStarted);
            NGUITools.SetActive(refs.tween.gameObject, false);

            // Saves the upgrade tween and points refs.tween at the offer tween, so the shared
            // slide code below moves the offer panel.
            savedTween = refs.tween;
            refs.tween = refs.tweenOfferNotification;

            // Hides every offer panel first so only the one matching offerType is shown; an
            // unknown code leaves all hidden.
            NGUITools.SetActiveSelf(refs.coinsOffer,false);
            NGUITools.SetActiveSelf(refs.bucksOffer,false);
            NGUITools.SetActiveSelf(refs.tokensOffer,false);
            NGUITools.SetActiveSelf(refs.potionsOffer,false);
            NGUITools.SetActiveSelf(refs.goldBarsOffer,false);

            if(item.offerType == kOfferTypeCoins)
            {
                refs.coinsCount.text = item.offerCount.ToString();
                NGUITools.SetActiveSelf(refs.coinsOffer,true);
            }
            else if(item.offerType == kOfferTypeBucks)
            {
                refs.bucksCount.text = item.offerCount.ToString();
                NGUITools.SetActiveSelf(refs.bucksOffer,true);
            }
            else if(item.offerType == kOfferTypeTokens)
            {
                refs.tokenCount.text = item.offerCount.ToString();
                NGUITools.SetActiveSelf(refs.tokensOffer,true);
            }
            else if(item.offerType == 4)
            {
                refs.goldBarsCount.text = item.offerCount.ToString();
                NGUITools.SetActiveSelf(refs.goldBarsOffer,true);
            }
            else if(item.offerType == 5)
            {
                refs.potionsCount.text = item.offerCount.ToString();
                NGUITools.SetActiveSelf(refs.potionsOffer,true);
            }
            else
            {
                DebugUtility.Debug.Log("Invalid offer type");
            }
        }
        else
        {

            // Saved even though unchanged here, so the restore after the slide-out works for both
            // branches.
            savedTween = refs.tween;

            NGUITools.SetActive(refs.tweenOfferNotification.gameObject, false);
            NGUITools.SetActive(refs.tween.gameObject, true);

            if (item.upgradeStarted)
            {
                NGUITools.SetActive(refs.bgStarted, true);
                NGUITools.SetActive(refs.bgCompleted, false);
                cAudio.PlaySound(cAudio.Sound.upgradeStarted);
            }
            else
            {
                NGUITools.SetActive(refs.bgStarted, false);
                NGUITools.SetActive(refs.bgCompleted, true);
                cAudio.PlaySound(cAudio.Sound.upgradeComplete);
            }


            refs.level.text = item.level.ToString();
            // Clears every icon left over from a previous banner before enabling one.
            for (int i = 0; i < refs.iconCoins.Length; i++)
            {
                NGUITools.SetActive(refs.iconCoins[i], false);
            }
            for (int i = 0; i < refs.iconKarma.Length; i++)
            {
                NGUITools.SetActive(refs.iconKarma[i], false);
            }
            for (int i = 0; i < refs.iconSpeical.Length; i++)
            {
                NGUITools.SetActive(refs.iconSpeical[i], false);
            }

            // upgradeId is 1-based: a Chip upgrade with id 3 shows coinNames[2] and iconCoins[2];
            // an id of 0 or past the array length throws.
            if (item.type == UpgradeType.Chip)
            {
                refs.title.text = coinNames[(item.upgradeId - 1)];
                NGUITools.SetActive(refs.iconCoins[(item.upgradeId - 1)], true);
            }
            else if (item.type == UpgradeType.Karma)
            {

                refs.title.text = karmaNames[(item.upgradeId - 1)];
                NGUITools.SetActive(refs.iconKarma[(item.upgradeId - 1)], true);
            }
            else
            {
                refs.title.text = specialNames[(item.upgradeId - 1)];
                NGUITools.SetActive(refs.iconSpeical[(item.upgradeId - 1)], true);
            }
        }
        // start the bg pos tween in / out one time
        refs.tween.from.y = -570f;
        refs.tween.to.y = -403f;
        refs.tween.enabled = true;
        refs.tween.Reset();

        // The banner stays up for 4 seconds, then reverses the same tween and waits 1 second for
        // the slide-out.
        yield return new WaitForSeconds(4f);

        refs.tween.from.y = -403f;
        refs.tween.to.y = -570f;
        refs.tween.enabled = true;
        refs.tween.Reset();

        yield return new WaitForSeconds(1f);
		
        // Restores the upgrade tween so the next upgrade banner does not move the offer panel.
        refs.tween = savedTween;

        NGUITools.SetActive(uiLabNotification, false);

        // Cleared before checking the queue so the next run can set it again.
        notificationBusy = false;

        if (queue.Count > 0)
        {
            // The next run starts before RemoveAt; it sets notificationBusy at once, so requests
            // arriving meanwhile still queue.
            NotificationQ nextItem = queue[0];
            NGUITools.SetActive(uiLabNotification, true);
            refs.StartCoroutine(StartNotification(nextItem));
            queue.RemoveAt(0);	// remove the item

        }

        // Runs after every banner, queued or not.
        cHud.UpdateQuestBtnCounter();
    }
}
