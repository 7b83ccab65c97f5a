using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fits a smooth curve of cubic Bezier segments through points sampled from a drawn path
/// (FlightPath.SmoothPath). Each sampled point is a segment end; its control points lie along the
/// line through its neighbours, scaled by scale.
/// </summary>
public class BezierPath {
	const int StepsPerSegment = 10;
	List<Vector3> samples = new List<Vector3>();
	List<Vector3> controls = new List<Vector3>();

	/// <summary>
	/// Keeps a point only when it is at least minSqrDistance (squared) from the last one kept, and
	/// splits any gap wider than maxSqrDistance (squared) with midpoints. The last point is always kept.
	/// </summary>
	public void SamplePoints(Vector3[] points, float minSqrDistance, float maxSqrDistance, float scale) {
		samples.Clear();
		controls.Clear();
		if(points.Length == 0)
			return;
		samples.Add(points[0]);
		for(int i = 1; i < points.Length; i++) {
			Vector3 last = samples[samples.Count - 1];
			if((points[i] - last).sqrMagnitude < minSqrDistance && i < points.Length - 1)
				continue;
			if((points[i] - last).sqrMagnitude < 1e-8f)
				continue;
			int parts = 1;
			while((points[i] - last).sqrMagnitude / (parts * parts) > maxSqrDistance)
				parts++;
			for(int p = 1; p < parts; p++)
				samples.Add(Vector3.Lerp(last, points[i], (float)p / parts));
			samples.Add(points[i]);
		}
		for(int i = 0; i < samples.Count - 1; i++) {
			Vector3 tangentStart = samples[i + 1] - samples[Mathf.Max(i - 1, 0)];
			Vector3 tangentEnd = samples[Mathf.Min(i + 2, samples.Count - 1)] - samples[i];
			controls.Add(samples[i] + tangentStart * (scale / 2));
			controls.Add(samples[i + 1] - tangentEnd * (scale / 2));
		}
	}

	/// <summary>
	/// The curve from the first sampled point to the last, StepsPerSegment points for each segment.
	/// </summary>
	public List<Vector3> GetDrawingPoints2() {
		List<Vector3> drawing = new List<Vector3>();
		if(samples.Count == 0)
			return drawing;
		drawing.Add(samples[0]);
		for(int i = 0; i < samples.Count - 1; i++) {
			for(int s = 1; s <= StepsPerSegment; s++) {
				float t = (float)s / StepsPerSegment, u = 1 - t;
				drawing.Add(samples[i] * (u * u * u) + controls[2 * i] * (3 * u * u * t) + controls[2 * i + 1] * (3 * u * t * t) + samples[i + 1] * (t * t * t));
			}
		}
		return drawing;
	}
}
