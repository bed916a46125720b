/*
 * Switches the prize cabinet between two horizontal pages by tweening a scroll object and its
 * backgrounds. Start places both on the page for the current table: the left page for ocean tables
 * and the right page for jungle tables. The left and right buttons start a tween only when no
 * scroll is running and the target page differs from currentPosition. When the main tween ends it
 * calls TweenFinished, which re-enables scrolling, swaps the arrow sprites, resets the drag camera
 * and asks cPrizeCabinet for the page's textures. enableScroll and currentPosition are static, so
 * every instance shares them.
 */
using UnityEngine;

public class ePrizeCabinateScroll : MonoBehaviour
{

	public GameObject horizontalScroll;
	public GameObject horizontalScrollBgs;
	public GameObject dragCamera;
	/// <summary>
	/// This is the target x of horizontalScroll on the right page; the left page uses finalLeftPos,
	/// and the backgrounds use their own targets.
	/// </summary>
	private static float finalRightPos = -730f;
	private static float finalLeftPos = 0.0f;
	/// <summary>
	/// Cleared when a scroll starts and set again in TweenFinished, so clicks during a tween are
	/// ignored; Start resets it because the static value survives between instances.
	/// </summary>
	public static bool enableScroll = true;
	public GameObject leftButton;
	public GameObject rightButton;
	/// <summary>
	/// Written as soon as a scroll starts, so during a tween it already names the page being
	/// scrolled to.
	/// </summary>
	public static ScrollDirectiion currentPosition;
	/// <summary>
	/// Captured in Start and restored after every scroll by ResetCameraPos.
	/// </summary>
	private Vector3 dragCamDefaultPos;

	// Use this for initialization
	void Start()
	{
		dragCamDefaultPos = dragCamera.transform.localPosition;
		enableScroll = true;
		// For a table that is neither ocean nor jungle, neither branch runs, so positions stay as
		// placed and currentPosition keeps its earlier static value.
		if (cTable.IsOceanTable())
		{
			RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);

			horizontalScroll.transform.localPosition = new Vector3(finalLeftPos, 0, 0);
			horizontalScrollBgs.transform.localPosition = new Vector3(0, 0, 0);
			UpdateButton(leftButton, false);
			UpdateButton(rightButton, true);
			currentPosition = ScrollDirectiion.Left;
		}
		else if (cTable.IsJungleTable())
		{
			RenderSettings.ambientLight = new Color(0.6f, 0.6f, 0.6f, 1f);

			horizontalScroll.transform.localPosition = new Vector3(finalRightPos, 0, 0);
			horizontalScrollBgs.transform.localPosition = new Vector3(-720, 0, 0);
			UpdateButton(rightButton, false);
			UpdateButton(leftButton, true);
			currentPosition = ScrollDirectiion.Right;
		}
	}

	public void OnClickLeftBtn()
	{
		// Ignores the click while a tween runs or when the cabinet is already on the left page.
		if (enableScroll && currentPosition != ScrollDirectiion.Left)
		{
			TweenPosition tweenscroll = horizontalScroll.GetComponent<TweenPosition>();
			TweenPosition tweenscrollbg = horizontalScrollBgs.GetComponent<TweenPosition>();
			ScrollLeft(tweenscroll, tweenscrollbg);
			// Stays false until TweenFinished, which blocks a second scroll starting mid-tween.
			enableScroll = false;
			currentPosition = ScrollDirectiion.Left;
		}
	}

	public void OnClickRightBtn()
	{
		// Example: from the left page, a right click passes here, tweens the scroll to x -730 and
		// the backgrounds to x -720, and sets Right. Another click before TweenFinished fails on
		// enableScroll.
		if (enableScroll && currentPosition != ScrollDirectiion.Right)
		{
			TweenPosition tweenscroll = horizontalScroll.GetComponent<TweenPosition>();
			TweenPosition tweenscrollbg = horizontalScrollBgs.GetComponent<TweenPosition>();
			ScrollRight(tweenscroll, tweenscrollbg);
			enableScroll = false;
			currentPosition = ScrollDirectiion.Right;
		}
	}

	private void ScrollLeft(TweenPosition horizontalScrollTween, TweenPosition horizontalScrollBgTween)
	{
		// Moves the cabinet's drag camera to a fixed height and sets the left page's dim ambient
		// light before the tween starts.
		cPrizeCabinet.pcRefs.dragCamera.transform.localPosition = new Vector3(cPrizeCabinet.pcRefs.dragCamera.transform.localPosition.x, 1956.31f, cPrizeCabinet.pcRefs.dragCamera.transform.localPosition.z);
		RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);
		horizontalScrollTween.from = horizontalScroll.transform.localPosition;
		// Only the main tween reports back, so TweenFinished runs once per scroll; the background
		// tween's receiver and callback are cleared.
		horizontalScrollTween.eventReceiver = this.gameObject;
		horizontalScrollTween.callWhenFinished = "TweenFinished";

		horizontalScrollBgTween.from = horizontalScrollBgs.transform.localPosition;
		horizontalScrollBgTween.eventReceiver = null;
		horizontalScrollBgTween.callWhenFinished = string.Empty;

		// Only x changes; y and z keep their current values.
		horizontalScrollTween.to = new Vector3(finalLeftPos, horizontalScroll.transform.localPosition.y, horizontalScroll.transform.localPosition.z);
		horizontalScrollBgTween.to = new Vector3(77.63671f, horizontalScrollBgs.transform.localPosition.y, horizontalScrollBgs.transform.localPosition.z);

		// Each tween is reset before Play so it starts again from its new from value, even after
		// earlier plays.
		horizontalScrollBgTween.Reset();
		horizontalScrollBgTween.Play(true);
		horizontalScrollTween.Reset();
		horizontalScrollTween.Play(true);
	}

	private void ScrollRight(TweenPosition horizontalScrollTween, TweenPosition horizontalScrollBgTween)
	{
		cPrizeCabinet.pcRefs.dragCamera.transform.localPosition = new Vector3(cPrizeCabinet.pcRefs.dragCamera.transform.localPosition.x, 1956.31f, cPrizeCabinet.pcRefs.dragCamera.transform.localPosition.z);
		// Same steps as ScrollLeft, with the brighter ambient light and the right page's targets.
		RenderSettings.ambientLight = new Color(0.6f, 0.6f, 0.6f, 1f);
		horizontalScrollTween.from = horizontalScroll.transform.localPosition;
		horizontalScrollTween.eventReceiver = this.gameObject;
		horizontalScrollTween.callWhenFinished = "TweenFinished";

		horizontalScrollBgTween.from = horizontalScrollBgs.transform.localPosition;
		horizontalScrollBgTween.eventReceiver = null;
		horizontalScrollBgTween.callWhenFinished = string.Empty;

		horizontalScrollTween.to = new Vector3(finalRightPos, horizontalScroll.transform.localPosition.y, horizontalScroll.transform.localPosition.z);
		horizontalScrollBgTween.to = new Vector3(-720, horizontalScrollBgs.transform.localPosition.y, horizontalScrollBgs.transform.localPosition.z);

		horizontalScrollBgTween.Reset();
		horizontalScrollBgTween.Play(true);
		horizontalScrollTween.Reset();
		horizontalScrollTween.Play(true);
	}

	private void ResetCameraPos()
	{
		// Removes any SpringPosition on the drag camera so that it cannot pull the camera away
		// from the restored default position.
		Destroy(dragCamera.GetComponent<SpringPosition>());
		dragCamera.transform.localPosition = dragCamDefaultPos;
	}

	private void TweenFinished()
	{
		// Turns this object's collider back on and sets its own arrow sprite to inactive.
		this.gameObject.GetComponent<BoxCollider>().enabled = true;
		UpdateButton(this.gameObject, false);
		// Activates the arrow that leads to the other page: the right arrow on the left page and
		// the left arrow on the right page.
		if (currentPosition == ScrollDirectiion.Left)
		{
			UpdateButton(rightButton, true);
		}
		else if (currentPosition == ScrollDirectiion.Right)
		{
			UpdateButton(leftButton, true);
		}
		enableScroll = true;
		ResetCameraPos();
		UpdateTableSpecificTxtrs();
	}

	void UpdateTableSpecificTxtrs()
	{
		// The left page gives index 0 and the right page gives 1.
		int index = currentPosition == ScrollDirectiion.Left ? 0 : 1;
		cPrizeCabinet.UpdateTableSpecificTxtrs(index);
	}

	// SPRITE SWAPPING HERE
	private void UpdateButton(GameObject button, bool enable)
	{
		// Normal, hover and pressed all use one sprite name, so the button looks the same in every
		// state; the object needs a UIImageButton and a child UISprite.
		string normalSprite = enable ? "aero_active" : "aero_inactive";
		button.GetComponent<UIImageButton>().normalSprite = normalSprite;
		button.GetComponent<UIImageButton>().hoverSprite = normalSprite;
		button.GetComponent<UIImageButton>().pressedSprite = normalSprite;
		button.GetComponentInChildren<UISprite>().spriteName = normalSprite;
	}
}
