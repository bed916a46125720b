/*
 * Ignores taps for 0.3 seconds after every enable; after that, a tap closes the card and goes back
 * to the quest.
 */
using UnityEngine;

public class eLockIconTap : MonoBehaviour
{
	private bool waitForAnim = true;

	void OnEnable()
	{
		waitForAnim = true;
		Invoke("AnimFinished", .3f);
	}

	void AnimFinished()
	{
		waitForAnim = false;
	}

	void OnClick()
	{
		if (waitForAnim) return;
		cQuestCard.CloseCardGoBackToQuest(false);
	}
}
