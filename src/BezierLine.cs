using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The drawn line of the tongue (TongueControl.bezier) and of a path being drawn in the level editor
/// (LevelEditor.pathVisual). Its points stay index-aligned with the caller's own, and its renderer
/// shows the normal texture or, once a spider is caught, the spider texture.
/// </summary>
public class BezierLine : MonoBehaviour {
	public Texture normalTexture;
	public Texture spiderTexture;
	public List<Vector3> points = new List<Vector3>();

	public void AddPoint(Vector3 _point) {
		points.Add(_point);
	}

	// The tongue retracts from its tip, the last point added.
	public void RemovePoint() {
		if(points.Count > 0)
			points.RemoveAt(points.Count - 1);
	}

	public void RemoveAllPoints() {
		points.Clear();
	}

	public int GetNumPoints() {
		return points.Count;
	}

	public void UpdatePoint(int _index, Vector3 _point) {
		points[_index] = _point;
	}

	public void SetNormalTexture() {
		renderer.material.mainTexture = normalTexture;
	}

	public void SetSpiderTexture() {
		renderer.material.mainTexture = spiderTexture;
	}
}
