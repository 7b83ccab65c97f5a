/*
 * Stores an editable path of up to 1024 flypoint entries packed at the front of an array, each
 * holding a position and a pause time. Edits go through FindClosestPoint, which picks the point to
 * change, and DragPoints, which pulls the neighbours along so no link stays longer than
 * maxDistBetweenPoints. SmoothPath rebuilds the whole list from a Bezier fit of the current
 * points. canDraw is a stored flag that callers set, toggle and read.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class FlightPath : MonoBehaviour
{

	public flypoint[] points;
	public int maxPoints;
	public int pointCount;
	public float maxDistBetweenPoints;
	public bool canDraw;
	public bool bInit;
	public Texture aTexture;
	public Texture bTexture;
	public LevelEditor levelEdit;
	public float interpScale;
	/// <summary>
	/// minSqr, maxSqr and interpScale are passed unchanged to BezierPath.SamplePoints in
	/// SmoothPath.
	/// </summary>
	public float minSqr;
	public float maxSqr;

	public FlightPath()
	{
		maxPoints = 1024;
		maxDistBetweenPoints = 0.2f;
		interpScale = 0.33f;
		minSqr = 1f;
		maxSqr = 1000f;
	}

	public virtual void Start()
	{
		if (!bInit)
		{
			points = new flypoint[maxPoints];
			bInit = true;
		}
	}

	public virtual void SetShowDrawPath(bool _showdrawpath)
	{
		canDraw = _showdrawpath;
	}

	public virtual bool GetShowDrawPath()
	{
		return canDraw;
	}

	public virtual void ToggleDrawPath()
	{
		canDraw = !canDraw;
	}

	public virtual void Update()
	{
	}

	public virtual void AddPoint(Vector3 _point, float _timeAtLocation)
	{
		// Lazy initialisation works as in Flies; points beyond the array's capacity are dropped.
		if (!bInit) Start();
		flypoint point = new flypoint();
		point.setPoint(_point, _timeAtLocation);
		if (pointCount < points.Length)
		{
			points[pointCount] = point;
			pointCount++;
		}
	}

	public virtual void FindAndUpdatePoint(Vector3 _location, float _time, bool _updateLocation)
	{
		int i = FindClosestPoint(_location);
		// Without relocation, the point's own position is passed back in, so only its time
		// changes. With no points, FindClosestPoint returns 0 and UpdatePoint does nothing.
		if (!_updateLocation) UpdatePoint(i, GetPoint(i), _time); else UpdatePoint(i, _location, _time);
		if (_updateLocation == true) DragPoints(i);
	}

	public virtual void UpdatePointPosition(int _index, Vector3 _pos)
	{
		// Writes with no bounds check and without dragging neighbours, so _index must be a live
		// point.
		points[_index].location = _pos;
	}

	/// <summary>
	/// Walks outward from the moved point in both directions. Whenever a link is longer than
	/// maxDistBetweenPoints, the outer point moves in by the excess. For example, a 0.5 link with a
	/// 0.2 limit moves it in by 0.3.
	/// </summary>
	public virtual void DragPoints(int _centralPoint)
	{
		int i;
		float dist;
		float mod;
		Vector3 move;
		if (_centralPoint > 0)
		{
			// Runs from the centre outward, so each point is corrected against a neighbour that
			// was already corrected, and one drag ripples down the whole chain.
			for (i = _centralPoint - 1; i >= 0; i--)
			{
				dist = Vector3.Distance(points[i].location, points[i + 1].location);
				if (!(dist <= maxDistBetweenPoints))
				{
					mod = dist - maxDistBetweenPoints;
					move = points[i].location - points[i + 1].location;
					// The offset is shortened to the excess, so subtracting it leaves the point
					// exactly maxDistBetweenPoints away on the same line.
					move = Vector3.ClampMagnitude(move, mod);
					points[i].location = points[i].location - move;
				}
			}
		}
		if (_centralPoint < pointCount - 1)
		{
			for (i = _centralPoint + 1; i < pointCount; i++)
			{
				dist = Vector3.Distance(points[i].location, points[i - 1].location);
				if (!(dist <= maxDistBetweenPoints))
				{
					mod = dist - maxDistBetweenPoints;
					move = points[i].location - points[i - 1].location;
					move = Vector3.ClampMagnitude(move, mod);
					points[i].location = points[i].location - move;
				}
			}
		}
	}

	public virtual void UpdatePoint(int _i, Vector3 _point, float _timeAtLocation)
	{
		if (CheckBoundsOK(_i)) points[_i].setPoint(_point, _timeAtLocation);
	}

	public virtual flypoint GetPointEx(int _i)
	{
		if (CheckBoundsOK(_i)) return points[_i];
		return null;
	}

	public virtual Vector3 GetPoint(int _i)
	{
		if (CheckBoundsOK(_i)) return points[_i].location;
		return Vector3.zero;
	}

	public virtual int GetNumPoints()
	{
		return pointCount;
	}

	public virtual float GetPointTime(int _i)
	{
		if (CheckBoundsOK(_i)) return points[_i].timeAtLocation;
		return 0;
	}

	public virtual void DeletePoint(int _i)
	{
		if (CheckBoundsOK(_i))
		{
			points[_i] = null;
			ShiftLeft(_i);
			pointCount--;
		}
	}

	public virtual void ShiftLeft(int _i)
	{
		for (; _i < pointCount; _i++)
		{
			if (_i < pointCount - 1) points[_i] = points[_i + 1]; else points[_i] = null;
		}
	}

	public virtual bool CheckBoundsOK(int _i)
	{
		// The valid indices are 0 to pointCount-1.
		return !(_i < 0 || _i > points.Length || _i >= pointCount);
	}

	public virtual void ClearAll()
	{
		// Needs the array allocated by Start. It nulls every slot up to maxPoints, not only the
		// live ones.
		for (int i = 0; i < maxPoints; i++)
		{
			points[i] = null;
		}
		pointCount = 0;
	}

	public virtual void SetAllDelayTimes(float _time)
	{
		for (int i = 0; i < pointCount; i++)
		{
			// Only points that already have a positive pause get the new time; points with zero or
			// negative pauses keep them.
			if (!(points[i].timeAtLocation <= 0)) points[i].timeAtLocation = _time;
		}
	}

	public virtual int GetLength()
	{
		return pointCount;
	}

	public virtual int FindClosestPoint(Vector3 _location)
	{
		// With no points the loop never runs and index 0 is returned. A tie keeps the earlier
		// index, since only a strictly smaller distance wins.
		float min = 1000000f;
		int closestPoint = 0;
		for (int i = 0; i < pointCount; i++)
		{
			float dist = Vector3.Distance(points[i].location, _location);
			if (!(dist >= min))
			{
				min = dist;
				closestPoint = i;
			}
		}
		return closestPoint;
	}

	public virtual void SmoothPath()
	{
		// With a step of 1 every point is copied, so pCount equals pointCount.
		int step = 1;
		int pCount = pointCount / step;
		int slots = 0;
		Vector3[] pathPoints = new Vector3[pCount];
		for (int i = 0; i < pathPoints.Length; i++)
		{
			pathPoints[i] = new Vector3(0f, 0f, 0f);
		}
		for (int p = 0; p < pointCount; p += step)
		{
			if (slots < pathPoints.Length)
			{
				pathPoints[slots] = points[p].location;
				slots++;
			}
		}
		BezierPath fitter = new BezierPath();
		fitter.SamplePoints(pathPoints, minSqr, maxSqr, interpScale);
		List<Vector3> newpoints = fitter.GetDrawingPoints2();
		// The new points are stored in the reverse of the order GetDrawingPoints2 returns them.
		newpoints.Reverse();
		// Clearing happens only after sampling, because pathPoints was copied out of the array
		// that ClearAll empties. Every new point gets a pause of 0, so earlier pause times are
		// lost.
		ClearAll();
		for (int i = 0; i < newpoints.Count; i++)
		{
			AddPoint(newpoints[i], 0f);
		}
	}

}
