using System.Collections;
using UnityEngine;

/// <summary>
/// 	The gift box of the prize bar: when the bar is full it bounces, then the prize drops on the table.
/// </summary>
public class ePrizeAnimate : MonoBehaviour
{
	public float animTime = 0.6f;	// seconds
	public float bounce = 0.3f;		// how much bigger the box grows

	IEnumerator AnimatePrizeBar()
	{
		cAudio.PlaySound(cAudio.Sound.dropBox);

		Vector3 scale = transform.localScale;
		float startTime = Time.time;
		while (Time.time - startTime < animTime)
		{
			float t = (Time.time - startTime) / animTime;
			float grow = t < 0.5f ? t * 2f : (1f - t) * 2f;
			transform.localScale = scale * (1f + bounce * grow);
			yield return null;
		}
		transform.localScale = scale;

		cHud.ResetPrizeBar();
	}
}
