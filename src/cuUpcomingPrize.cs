/*
 * Runs the upcoming-prize panel, which shows the next fill-bar prize and lets the player change
 * it. Spending 3 bucks rerolls the prize at random. Spending gold bars, priced from the current
 * quest card, swaps in the needed quest prize when the pool has one. Show sets up the bottom
 * purchase widgets and the top labels. UpdateTopUIWidgets either sets the prize sprite at once or
 * plays an animation that calls PrizeChangeAnimCB back, and the colliders stay disabled while that
 * animation runs. A failed purchase stores the shop tab that BuyMoreClicked later opens.
 */
using System.Collections.Generic;
using UnityEngine;

public class cuUpcomingPrize : MonoBehaviour
{
	public UILabel usersGoldBars;
	public UILabel usersBucks;
	public GameObject topQuestPrizeWidParent;
	public GameObject topNonQuestPrizeWidParent;
	public GameObject topNonQuestPrizeBuyBtn;
	public UISprite topQuestPrizeSprite;
	public UISprite topNonQuestPrizeSprite;
	public UISprite needMoreDlgItemSprite;
	public UILabel needMoreDlgTitleLabel;

	public GameObject nextQuestPrizeBottom;
	public UILabel reqGoldBar;
	public GameObject buyBtnGoldBarE;
	public GameObject buyBtnGoldBarD;
	public GameObject prizeBox;
	public GameObject prize;
	public GameObject QuestIcon;
	public GameObject Arrow;
	public GameObject boxPrefab;
	public GameObject notEnoughDlg;
	public cHudNotEnoughCurrencyDialog notEnoughCurrencyDlg;
	public UILabel requiredLabel;

	public GameObject noMoreLeftLabelBottom;
	public GameObject giftBox;

	private GameObject questBox;
	/// <summary>
	/// Remembers which shop tab fits the last purchase that failed for lack of funds. It stays none
	/// until a purchase fails.
	/// </summary>
	private ShopCameraSnapTabs shopTabToOpen = ShopCameraSnapTabs.none;

	public void Show()
	{
		UpdateUI();

		NGUITools.SetActive(nextQuestPrizeBottom, false);

		prize.transform.localPosition = new Vector3(-149, 65, 0);

		if (cPool.IsNeededPrizeAvailable())
		{
			int price = GetPrice();

			// A price of exactly 10 takes the same disabled layout as having no needed prize
			// available.
			if (price == 10)
			{
				ShowPurchasedDisabledWidgets();
			}
			else
			{
				ShowPurchasedEnabledWidgets(price);
			}
		}
		else
		{
			ShowPurchasedDisabledWidgets();
		}
		UpdateTopUIWidgets(false);
		cAnalyticsInterface.PlayAreaNextPrizeOpen();		
	}

	void ChangeBottomBuyBtnsToDisabled()
	{
		NGUITools.SetActive(buyBtnGoldBarE, false);
		NGUITools.SetActive(buyBtnGoldBarD, true);
	}

	/// <summary>
	/// With animation, the buy buttons' colliders are turned off until PrizeChangeAnimCB runs by
	/// name on this gameObject. This blocks a second purchase during the change. Without animation,
	/// the callback runs at once.
	/// </summary>
	public void UpdateTopUIWidgets(bool withAnimation)
	{
		usersGoldBars.text = cMasterPrefs.Instance.GoldBars.ToString();
		usersBucks.text = cMasterPrefs.Instance.Dollars.ToString();

		if(withAnimation)
		{
			topNonQuestPrizeSprite.gameObject.GetComponent<cUpcomingPrizeAnim>().PlayAnim(GetNextPrizeSprite(), gameObject, "PrizeChangeAnimCB");
			topNonQuestPrizeBuyBtn.collider.enabled = false;
			buyBtnGoldBarE.collider.enabled = false;
		}
		else
		{
			topNonQuestPrizeSprite.spriteName = GetNextPrizeSprite();
			topNonQuestPrizeBuyBtn.collider.enabled = true;
			PrizeChangeAnimCB();
		}
	}

	/// <summary>
	/// Runs once a prize change finishes. If the next prize counts as important for the table, the
	/// quest layout is shown and the bottom gold-bar button is switched to disabled. Otherwise the
	/// plain layout is shown.
	/// </summary>
	void PrizeChangeAnimCB()
	{
        mNextPrize nextPrize = cNextBarPrize.GetNextPrize();
        bool isQuestPrize = cPrizeData.IsImportantPrize(cMasterPrefs.Instance.TableId, nextPrize.prizeId, nextPrize.prizeColor);
		if (isQuestPrize)
		{
			topQuestPrizeWidParent.SetActive(true);
			topNonQuestPrizeWidParent.SetActive(false);

			topQuestPrizeSprite.spriteName = GetNextPrizeSprite();
			topQuestPrizeSprite.gameObject.transform.localScale = new Vector3(193, 195, 0);
			ChangeBottomBuyBtnsToDisabled();
		}
		else
		{
			topQuestPrizeWidParent.SetActive(false);
			topNonQuestPrizeWidParent.SetActive(true);
		}
		// Re-enables the colliders that the animated path of UpdateTopUIWidgets turned off.
		topNonQuestPrizeBuyBtn.collider.enabled = true;
		buyBtnGoldBarE.collider.enabled = true;

		cHud.ShowNextPrizeOnFillBar2D();
	}

	void ShowPurchasedEnabledWidgets(int price)
	{
		reqGoldBar.text = price.ToString();
		NGUITools.SetActive(reqGoldBar.gameObject, true);
		NGUITools.SetActive(buyBtnGoldBarE, true);
		NGUITools.SetActive(buyBtnGoldBarD, false);
		noMoreLeftLabelBottom.SetActive(false);
		QuestIcon.SetActive(true);
		Arrow.SetActive(true);
		prize.SetActive(true);
		giftBox.SetActive(true);
		NGUITools.SetActive(prizeBox, true);
		// Creates a new box under prizeBox each time this runs. questBox keeps the reference so
		// that CloseClicked can destroy it.
		questBox = Instantiate(boxPrefab) as GameObject;
		questBox.AddComponent<ePrizeAnimate>();
		questBox.transform.parent = prizeBox.transform;
		questBox.transform.localScale = new Vector3(1500, 1500, 1500);
		questBox.transform.localPosition = new Vector3(0, -57, -8);
	}

	void ShowPurchasedDisabledWidgets()
	{
		NGUITools.SetActive(buyBtnGoldBarE, false);
		NGUITools.SetActive(buyBtnGoldBarD, false);
		noMoreLeftLabelBottom.SetActive(true);
		QuestIcon.SetActive(false);
		QuestIcon.transform.localPosition = new Vector3(0, QuestIcon.transform.localPosition.y, 0);
		Arrow.SetActive(false);
		giftBox.SetActive(false);
		prize.SetActive(false);		
		NGUITools.SetActive(reqGoldBar.gameObject, false);
		prize.transform.localPosition = new Vector3(0, prize.transform.localPosition.y, 0);                  
	}

	void UpdateUI()
	{
		
        mNextPrize nextPrize = cNextBarPrize.GetNextPrize();
        string spriteName = cQuestCard.GetPrizeSpriteName(cMasterPrefs.Instance.TableId, nextPrize.prizeId, nextPrize.prizeColor);
        nextQuestPrizeBottom.GetComponent<UISprite>().spriteName = spriteName;
        nextQuestPrizeBottom.gameObject.transform.localScale = new Vector3(231.7f, 233.7f, 1f);
	}

	void BuyMoreClicked()
	{
		// Opens the tab stored by the last failed purchase. The sender is set to outOfCoins, which
		// BankOpen then reports.
		cShop.SetCameraSnap(shopTabToOpen);
		cUI.redirectOnCloseUI = cUI.UI.mainMenu;
		cUI.sender = cUI.UI.outOfCoins;
		gSimulation.isMenuOpened = false;
		gSimulation.isMenuRedirected = false;
		cUI.SetUI(cUI.UI.shop);
		cAudio.PlaySound(cAudio.Sound.dropBox);
	}

	string GetNextPrizeSprite()
	{
        mNextPrize nextPrize =   cNextBarPrize.GetNextPrize();
        return cQuestCard.GetPrizeSpriteName(cMasterPrefs.Instance.TableId, nextPrize.prizeId, nextPrize.prizeColor);
	}

	bool CanUserBuy(int price)
	{
		return cMasterPrefs.Instance.GoldBars >= price;
	}

	void ChangeBucksClicked()
	{
		// The reroll price is fixed at 3 bucks. When the player cannot afford it, the bucks tab is
		// remembered and the not-enough dialog is shown.
		int cost = 3;
		if (cMasterPrefs.Instance.Dollars >= cost)
		{
			cMasterPrefs.Instance.Dollars -= cost;
			cNextBarPrize.ChangeNextToRandomOnBuy();				
			UpdateTopUIWidgets(true);
		}
		else
		{
			shopTabToOpen = ShopCameraSnapTabs.snapBucks;
			notEnoughCurrencyDlg.Show(cHudNotEnoughCurrencyDialog.DialogType.bucks);
		}
	}
	
	void ChangeGoldBarsClicked()
	{
		int price = GetPrice();
		if (CanUserBuy(price))
		{
			// Affordability is checked before availability. If the player can pay but no needed
			// prize is in the pool, only the bottom sprite is refreshed and nothing is charged.
			if(cPool.IsNeededPrizeAvailable())
			{
				cNextBarPrize.ChangeNextToNeeded();
				cHud.ShowNextPrizeOnFillBar2D();
				// Gold bars are deducted only after the next prize has been switched to the needed
				// one.
				cMasterPrefs.Instance.GoldBars -= price;

				NGUITools.SetActive(QuestIcon, false);
				NGUITools.SetActive(Arrow, false);
				NGUITools.SetActive(nextQuestPrizeBottom, false);

				NGUITools.SetActive(buyBtnGoldBarE, false);
				NGUITools.SetActive(buyBtnGoldBarD, true);

				// Resetting the tween replays the prize slide from its start over 0.3 seconds.
				TweenPosition tween = prize.GetComponent<TweenPosition>();
				tween.enabled = true;
				tween.duration = 0.3f;
				tween.Reset();

				cAnalyticsInterface.PlayAreaNextPrizeBuy(price);
				cHud.ShowGlowOnPrizeChange();
				topNonQuestPrizeBuyBtn.collider.enabled = false;
			}
			else
			{
				UpdateUI();
			}
		}
		else
		{
			shopTabToOpen = ShopCameraSnapTabs.snapGoldBar;
			notEnoughCurrencyDlg.Show(cHudNotEnoughCurrencyDialog.DialogType.goldBars);
		}
		
	}

	int GetPrice()
	{
		// The price rises by 5 gold bars per card id: card 0 costs 20 and card 2 costs 30.
		return 20 + (5 * cQuestData.GetCurrentCardInProgressId(cMasterPrefs.Instance.TableId));
	}
	
	public void AnimateBox()
	{
		Debug.Log("animateBox");
		prizeBox.transform.GetChild(0).animation.Play();	
		StartCoroutine("HideBox");
	}

	/// <summary>
	/// Waits 0.8 seconds so the box animation started in AnimateBox can play. It then hides the
	/// box, destroys its first child and restores the bottom prize and the top widgets without
	/// animation.
	/// </summary>
	System.Collections.IEnumerator HideBox()
	{
		yield return new WaitForSeconds(0.8f);
		NGUITools.SetActive(prizeBox, false);
		Destroy(prizeBox.transform.GetChild(0).gameObject);
		NGUITools.SetActive(nextQuestPrizeBottom, true);
		UpdateUI();
		UpdateTopUIWidgets(false);
	}

	void NeedMoreCloseClicked()
	{
		notEnoughDlg.SetActive(false);        
	}

void CloseClicked()
	{
		// Destroys the box made by ShowPurchasedEnabledWidgets and stops any running prize
		// animation before the dialog is hidden.
		if(questBox)
		{
			Destroy(questBox);
		}
		
		cUpcomingPrizeAnim anim = topNonQuestPrizeSprite.gameObject.GetComponent<cUpcomingPrizeAnim>();
		if(anim != null)
		{
			anim.StopAnim();
		}        
        cHud.ShowNextPrizeOnFillBar2D();
		cHudDialogs.HideChangeUpcomingDialog();
	}
}
