/*
 * Holds the scene objects of the sliding lab notification: one tween with the started and
 * completed backgrounds, title, level and icons, and another tween for the offer slide.
 */
using UnityEngine;

// the lab notification that slides in: upgrade started/completed, or an offer's reward
public class pLabNotifications : MonoBehaviour
{
	public TweenPosition tween;
	public TweenPosition tweenOfferNotification;

	public GameObject bgStarted;
	public GameObject bgCompleted;
	public UILabel title;
	public UILabel level;
	public GameObject[] iconCoins;
	public GameObject[] iconKarma;
	public GameObject[] iconSpeical;

	/// <summary>
	/// The offer slide has one panel and count label per reward currency.
	/// </summary>
	public GameObject offer_slide;
	public GameObject coinsOffer;
	public UILabel coinsCount;
	public GameObject bucksOffer;
	public UILabel bucksCount;
	public GameObject tokensOffer;
	public UILabel tokenCount;
	public GameObject goldBarsOffer;
	public UILabel goldBarsCount;
	public GameObject potionsOffer;
	public UILabel potionsCount;
}
