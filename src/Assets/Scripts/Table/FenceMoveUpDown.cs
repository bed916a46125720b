using UnityEngine;

/// <summary>
/// 	The jungle fence: rises out of the table when launched, sinks back when reset.
/// </summary>
public class FenceMoveUpDown : MonoBehaviour
{
	public float moveHeight = 0.5f;	// how far the fence rises
	public float moveSpeed = 1f;	// units per second

	private bool hasDownPos = false;
	private Vector3 downPos;
	private float targetY;

	/// <summary>
	/// The first call records the resting position, and every later rise starts from it. Update
	/// stays idle until then.
	/// </summary>
	void RememberDownPos()
	{
		if (!hasDownPos)
		{
			downPos = transform.localPosition;
			targetY = downPos.y;
			hasDownPos = true;
		}
	}

	public void StartMoveUp()
	{
		RememberDownPos();
		// Snapping back down means every launch rises the full moveHeight.
		transform.localPosition = downPos;
		targetY = downPos.y + moveHeight;
	}

	public void Reset()
	{
		RememberDownPos();
		targetY = downPos.y;
	}

	void Update()
	{
		if (!hasDownPos)
		{
			return;
		}

		Vector3 pos = transform.localPosition;
		if (pos.y == targetY)
		{
			return;
		}

		// MoveTowards lands exactly on targetY, so the equality check above ends the movement.
		pos.y = Mathf.MoveTowards(pos.y, targetY, moveSpeed * Time.deltaTime);
		transform.localPosition = pos;
	}
}
