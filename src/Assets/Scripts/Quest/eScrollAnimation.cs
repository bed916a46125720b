/*
 * Keeps the drag panel disabled until its TweenPosition finishes, then enables dragging and
 * destroys the tween so it cannot replay.
 */
using UnityEngine;

public class eScrollAnimation : MonoBehaviour
{
	UIDraggablePanel dragPanel;

	void Awake()
	{
		dragPanel = this.gameObject.GetComponent<UIDraggablePanel>();

		dragPanel.enabled = false;
		TweenPosition tween = this.gameObject.GetComponent<TweenPosition>();
		tween.callWhenFinished = "EnableScroll";
	}

	public void EnableScroll()
	{
		dragPanel.enabled = true;
		RemoveTweenPosition();
	}

	void RemoveTweenPosition()
	{
		Destroy(this.gameObject.GetComponent<TweenPosition>());
	}
}
