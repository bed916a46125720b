/*
 * Floats its object floatHeight units up over floatTime seconds after each FloatUp, then puts it
 * back and hides it.
 */
using UnityEngine;

/// <summary>
/// 	The "+1" over the coin counter when a coin regenerates: floats up, then hides.
/// </summary>
public class ePlusOneUpdate : MonoBehaviour
{
	public float floatHeight = 40f;
	public float floatTime = 1f;	// seconds

	private bool hasStartPos = false;
	private Vector3 startPos;
	private bool floating = false;
	private float startTime = 0;

	public void FloatUp()
	{
		if (!hasStartPos)
		{
			// Captured on the first call only, so a restart mid-float begins from the rest
			// position.
			startPos = transform.localPosition;
			hasStartPos = true;
		}
		transform.localPosition = startPos;
		startTime = Time.time;
		floating = true;
	}

	void Update()
	{
		if (!floating)
		{
			return;
		}

		// At 0.5 s of 1 s, t is 0.5, so the object is 20 of 40 units up.
		float t = (Time.time - startTime) / floatTime;
		if (t >= 1f)
		{
			floating = false;
			transform.localPosition = startPos;
			NGUITools.SetActive(gameObject, false);
			return;
		}
		transform.localPosition = startPos + new Vector3(0, floatHeight * t, 0);
	}
}
