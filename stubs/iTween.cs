// Stand-in for the iTween animation library: MoveTo along a path on the engine's frame loop, and Stop.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutCubic }
	public enum LoopType { none }

	static List<iTween> running = new List<iTween>();

	Vector3[] path;
	float time;
	bool easeOutCubic;
	float elapsed;

	// Keys: "path" (world positions, passed through in order), "time" (seconds, default 1),
	// "easetype", "looptype" (none: plays once).
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.path = (Vector3[])((Vector3[])args["path"]).Clone();
		tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.easeOutCubic = args.Contains("easetype") && (EaseType)args["easetype"] == EaseType.easeOutCubic;
		running.Add(tween);
	}

	// Stops every running tween where it is.
	public static void Stop()
	{
		foreach (iTween tween in running)
			Destroy(tween);
		running.Clear();
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = time > 0f ? Math.Min(1f, elapsed / time) : 1f;
		if (easeOutCubic)
			t = (t - 1f) * (t - 1f) * (t - 1f) + 1f;
		transform.position = PointOnPath(t);

		if (elapsed >= time)
		{
			running.Remove(this);
			Destroy(this);
		}
	}

	// The point at fraction f of the path's length.
	Vector3 PointOnPath(float f)
	{
		if (path.Length == 1)
			return path[0];
		float total = 0f;
		for (int i = 1; i < path.Length; i++)
			total += Vector3.Distance(path[i - 1], path[i]);
		float along = f * total;
		for (int i = 1; i < path.Length; i++)
		{
			float seg = Vector3.Distance(path[i - 1], path[i]);
			if (along <= seg || i == path.Length - 1)
			{
				float s = seg > 0f ? along / seg : 1f;
				return Vector3.Lerp(path[i - 1], path[i], s);
			}
			along -= seg;
		}
		return path[path.Length - 1];
	}
}
