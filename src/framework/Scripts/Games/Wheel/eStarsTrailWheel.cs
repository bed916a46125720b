using UnityEngine;

/// <summary>
/// 	Shows what was won, and a trail of stars flying from it to the counters.
/// 	On the prize wheel the award ends with cWheel.AwardAnimComplete; on the slot machine the won counter grows
/// 	(won diamonds show the diamonds dialog).
/// </summary>
public class eStarsTrailWheel : MonoBehaviour
{
	public enum PrizeType
	{
		Coins,
		Bucks,
		Goldbars,
		Diamonds,
		Prize
	}

	// icons of the wheel's PrizeType (a prize brings its own) and of cSlot.PrizeType
	private static readonly string[] wheelIcons = new string[] { "coin_top_bg", "bucks_top_bg", "goldBar_icon", "diamond_small" };
	private static readonly string[] slotIcons = new string[] { "coin_top_bg", "potion_top_bg", "bucks_top_bg", "goldBar_icon", "spintoken_icon", "diamond_small" };

	public UILabel rewardLabel;
	public UISprite rewardIcon;
	public GameObject stars;
	public GameObject trailEnd;		// the counters the stars fly to
	public float trailTime = 1f;	// seconds

	private cSlot.PrizeType slotAwardType = cSlot.PrizeType.Coins;
	private bool playing = false;
	private bool forWheel = false;
	private float startTime = 0;
	private Vector3 from;

	public void PlayTrailAnim(string text, PrizeType type, string spriteName)
	{
		rewardLabel.text = text;
		rewardIcon.spriteName = type == PrizeType.Prize ? spriteName : wheelIcons[(int)type];
		forWheel = true;
		StartTrail();
	}

	public void SetWinAwardType(cSlot.PrizeType type)
	{
		slotAwardType = type;
	}

	public void PlayStarAnim()
	{
		rewardIcon.spriteName = slotIcons[(int)slotAwardType];
		forWheel = false;
		StartTrail();
	}

	void StartTrail()
	{
		NGUITools.SetActive(rewardIcon.gameObject, true);
		NGUITools.SetActive(stars, true);
		from = transform.position;
		stars.transform.position = from;
		startTime = Time.time;
		playing = true;
	}

	void Update()
	{
		if (!playing)
		{
			return;
		}

		float t = (Time.time - startTime) / trailTime;
		if (t < 1f)
		{
			stars.transform.position = Vector3.Lerp(from, trailEnd.transform.position, t);
			return;
		}

		playing = false;
		NGUITools.SetActive(stars, false);
		if (forWheel)
		{
			cWheel.AwardAnimComplete();
		}
		else
		{
			cSlot.PlayLabelAddAnim();
			cSlot.RefreshLabels();
			if (slotAwardType == cSlot.PrizeType.diamonds)
			{
				cSlot.ShowDiamondDialog();
			}
		}
	}
}
