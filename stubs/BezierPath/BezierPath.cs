// Stand-in for the community BezierPath script (cubic Bezier path through points): Interpolate builds the control points, CalculateBezierPoint evaluates a curve.
using System.Collections.Generic;
using UnityEngine;

public class BezierPath
{
	List<Vector3> controlPoints = new List<Vector3>();

	/// <summary>Builds a smooth path through the points: each inner point gets two handles along the
	/// neighbours' direction, `scale` times the distance to each neighbour.</summary>
	public void Interpolate(List<Vector3> segmentPoints, float scale)
	{
		controlPoints.Clear();
		int count = segmentPoints.Count;
		if (count < 2)
			return;
		for (int i = 0; i < count; i++)
		{
			Vector3 point = segmentPoints[i];
			if (i == 0)
			{
				controlPoints.Add(point);
				controlPoints.Add(point + scale * (segmentPoints[1] - point));
			}
			else if (i == count - 1)
			{
				controlPoints.Add(point - scale * (point - segmentPoints[i - 1]));
				controlPoints.Add(point);
			}
			else
			{
				Vector3 previous = segmentPoints[i - 1], next = segmentPoints[i + 1];
				Vector3 tangent = (next - previous).normalized;
				controlPoints.Add(point - scale * tangent * (point - previous).magnitude);
				controlPoints.Add(point);
				controlPoints.Add(point + scale * tangent * (next - point).magnitude);
			}
		}
	}

	public Vector3 CalculateBezierPoint(int curveIndex, float t)
	{
		int node = curveIndex * 3;
		Vector3 p0 = controlPoints[node], p1 = controlPoints[node + 1], p2 = controlPoints[node + 2], p3 = controlPoints[node + 3];
		float u = 1f - t;
		return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
	}
}
