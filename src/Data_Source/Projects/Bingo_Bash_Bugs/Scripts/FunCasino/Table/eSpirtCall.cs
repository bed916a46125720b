using UnityEngine;

/// <summary>
/// 	The Spirit Call power on the jungle table: the spirits whirl over the table for their time, then go away.
/// </summary>
public class eSpirtCall : MonoBehaviour
{
	public float spinSpeed = 360f;	// degrees per second

	private bool running = false;
	private float endTime = 0;

	public void initializeTornado(mTornado spirtInfo)
	{
		cTable.spiritCall = true;
		endTime = Time.time + spirtInfo.duration;
		running = true;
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
			cTable.spiritCall = false;
			cTable.OpenQuedDlgs();

			// the effect made for this spirit call holds it
			Destroy(transform.parent != null ? transform.parent.gameObject : gameObject);
		}
	}
}
