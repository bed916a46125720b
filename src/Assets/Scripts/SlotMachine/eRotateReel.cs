using System;
using UnityEngine;

/// <summary>
/// 	One reel of the slot machine: rolls its strip of symbols (cSlot.reelsList) and stops on one.
/// 	The symbol on the pay line is the reel's prize slot; when the last reel stops the spin is rewarded.
/// </summary>
public class eRotateReel : MonoBehaviour
{
	public UISprite topSymbol;
	public UISprite paySymbol;		// on the pay line
	public UISprite bottomSymbol;
	public float maxSpeed = 12f;	// symbols per second
	public float slowDownTime = 1f;	// seconds of slowing down before the stop

	/// <summary>
	/// Shared by all reels: each StartSpin adds one and each Stop removes one, so the reel that
	/// brings it to zero is the last to stop.
	/// </summary>
	private static int reelsSpinning = 0;

	private float position = 0;		// index in the strip of the symbol on the pay line
	private bool spinning = false;
	private float spinStart = 0;
	private float spinEnd = 0;

	int ReelIndex()
	{
		int index = Array.IndexOf(cSlot.slotRefs.reels, gameObject);
		// A reel missing from cSlot.slotRefs.reels falls back to index 0, taking the first strip
		// and the first prize slot.
		return index < 0 ? 0 : index;
	}

	string[] Strip()
	{
		return cSlot.reelsList[ReelIndex() % cSlot.reelsList.Count];
	}

	public void SetStartSprites()
	{
		spinning = false;
		position = UnityEngine.Random.Range(0, Strip().Length);
		ShowSymbols();
		SetPrizeSlot();
	}

	public void StartSpin(float duration, float delay)
	{
		// Ignoring a second start keeps each reel counted only once in reelsSpinning.
		if (spinning)
		{
			return;
		}
		spinStart = Time.time + delay;
		spinEnd = spinStart + duration;
		spinning = true;
		reelsSpinning++;
	}

	void Update()
	{
		if (!spinning || Time.time < spinStart)
		{
			return;
		}

		float timeLeft = spinEnd - Time.time;
		if (timeLeft <= 0)
		{
			Stop();
			return;
		}

		float speed = maxSpeed;
		if (timeLeft < slowDownTime)
		{
			// Speed falls linearly but never below 1 symbol per second; with maxSpeed 12,
			// slowDownTime 1 and 0.25 s left, speed is 3.
			speed = Math.Max(1f, maxSpeed * timeLeft / slowDownTime);
		}
		position = (position + speed * Time.deltaTime) % Strip().Length;
		ShowSymbols();
	}

	void Stop()
	{
		spinning = false;
		// Rounding lands the stop on a whole symbol; the modulo wraps, so 7.6 on an 8-symbol strip
		// rounds to 8 and becomes 0.
		position = (float)Math.Round(position) % Strip().Length;
		ShowSymbols();
		SetPrizeSlot();

		reelsSpinning--;
		// Only the last reel to stop silences the rolling sound and rewards the spin.
		if (reelsSpinning <= 0)
		{
			reelsSpinning = 0;
			if (cAudio.references != null)
			{
				NGUITools.SetActive(cAudio.references.ReelRolling, false);
			}
			cSlot.GiveSpinReward();
		}
	}

	void ShowSymbols()
	{
		string[] strip = Strip();
		int index = (int)Math.Round(position) % strip.Length;
		// Adding strip.Length before subtracting keeps the index non-negative when the pay symbol
		// is the first one.
		topSymbol.spriteName = strip[(index + strip.Length - 1) % strip.Length];
		paySymbol.spriteName = strip[index];
		bottomSymbol.spriteName = strip[(index + 1) % strip.Length];
	}

	void SetPrizeSlot()
	{
		switch (ReelIndex())
		{
			case 0:
				cSlot.prizeSlot1 = paySymbol.gameObject;
				break;
			case 1:
				cSlot.prizeSlot2 = paySymbol.gameObject;
				break;
			case 2:
				cSlot.prizeSlot3 = paySymbol.gameObject;
				break;
		}
	}
}
