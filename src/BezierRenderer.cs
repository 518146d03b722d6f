using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the level map's path points (in local space); the map icons are its children. The path
/// is drawn as gizmos in the editor.
/// </summary>
public class BezierRenderer : MonoBehaviour
{
	public List<Vector3> bezierPoints = new List<Vector3>();
	public float bezierInterpolateScale = 0.3f;

	void OnDrawGizmos()
	{
		BezierPath path = new BezierPath();
		path.Interpolate(bezierPoints, bezierInterpolateScale);
		for (int segment = 0; segment < bezierPoints.Count - 1; ++segment)
		{
			Vector3 last = path.CalculateBezierPoint(segment, 0);
			for (int step = 1; step <= 10; ++step)
			{
				Vector3 next = path.CalculateBezierPoint(segment, step / 10f);
				Gizmos.DrawLine(transform.TransformPoint(last), transform.TransformPoint(next));
				last = next;
			}
		}
	}
}
