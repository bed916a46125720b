using UnityEngine;

/// <summary>
/// 	The Tornado power on the ocean table: spins over the table for its time, then goes away.
/// </summary>
public class eTornado : MonoBehaviour
{
	public float spinSpeed = 360f;	// degrees per second

	private bool running = false;
	private float endTime = 0;

	public void initializeTornado(mTornado tornadoInfo)
	{
		SetOn(true);
		// e.g. duration 8 at time 100 ends at 108.
		endTime = Time.time + tornadoInfo.duration;
		running = true;
	}

	protected virtual void SetOn(bool on)
	{
		cTable.tornadoOn = on;
	}

	void Update()
	{
		if (!running)
		{
			return;
		}

		transform.Rotate(new Vector3(0, spinSpeed * Time.deltaTime, 0));

		if (Time.time >= endTime)
		{
			running = false;
			SetOn(false);
			// Called after the flag goes off, so this power no longer holds the dialogs.
			cTable.OpenQuedDlgs();

			// the effect made for this tornado holds it
			Destroy(transform.parent != null ? transform.parent.gameObject : gameObject);
		}
	}
}
