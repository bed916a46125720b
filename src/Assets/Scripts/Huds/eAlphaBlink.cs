using UnityEngine;

/// <summary>
/// 	Blinks a hud element once by playing its alpha tween (the karma bar when karma is collected).
/// </summary>
public class eAlphaBlink : MonoBehaviour
{
	public void StartAlpha()
	{
		TweenAlpha tween = GetComponent<TweenAlpha>();
		tween.enabled = true;
		tween.Reset();
		tween.Play(true);
	}
}
