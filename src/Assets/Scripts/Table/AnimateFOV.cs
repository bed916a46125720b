using UnityEngine;

/// <summary>
/// 	Zooms the table camera in while the mega dozer pushes, and back out when it returns.
/// </summary>
public class AnimateFOV : MonoBehaviour
{
	public float zoomedInFOV = 50f;
	public float zoomSpeed = 20f;	// degrees per second

	private Camera cam = null;
	private float normalFOV = 0;
	private float targetFOV = 0;

	/// <summary>
	/// The camera's field of view at the first call becomes the normal one. Until some call is
	/// made, Update does nothing.
	/// </summary>
	void Init()
	{
		if (cam == null)
		{
			cam = GetComponent<Camera>();
			normalFOV = cam.fieldOfView;
			targetFOV = normalFOV;
		}
	}

	public void ZoomIn()
	{
		Init();
		targetFOV = zoomedInFOV;
	}

	public void ZoomOut()
	{
		Init();
		targetFOV = normalFOV;
	}

	public void Reset()
	{
		Init();
		targetFOV = normalFOV;
		cam.fieldOfView = normalFOV;
	}

	void Update()
	{
		if (cam == null || cam.fieldOfView == targetFOV)
		{
			return;
		}

		// MoveTowards never overshoots, so the field of view ends exactly on the target and the
		// equality check stops the update.
		cam.fieldOfView = Mathf.MoveTowards(cam.fieldOfView, targetFOV, zoomSpeed * Time.deltaTime);
	}
}
