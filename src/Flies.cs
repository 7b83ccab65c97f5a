/*
 * Stores up to maxFlies pathFly entries (32 by default) in a fixed array, packed at the front,
 * with flyCount as the live count. AddFly appends entries, and RemoveFly shifts later entries left
 * so the indices stay contiguous.
 */
using UnityEngine;


[System.Serializable]
public class Flies : MonoBehaviour
{

	public pathFly[] flies;
	public int maxFlies;
	public int flyCount;
	public bool bInit;

	public Flies()
	{
		maxFlies = 32;
	}

	public virtual void Start()
	{
		if (!bInit)
		{
			flies = new pathFly[maxFlies];
			bInit = true;
		}
	}

	public virtual void Update()
	{
	}

	public virtual int GetLength()
	{
		return flies.Length;
	}

	public virtual int GetFlyCount()
	{
		return flyCount;
	}

	public virtual void AddFly(string _flyType, float _startDelay)
	{
		// AddFly may be called before Unity runs Start; bInit then stops Start from replacing the
		// filled array later.
		if (!bInit) Start();
		pathFly fly = new pathFly();
		fly.SetFly(_flyType, _startDelay);
		// When the array is full, the new entry is silently dropped.
		if (flyCount < GetLength())
		{
			flies[flyCount] = fly;
			flyCount++;
		}
	}

	public virtual pathFly GetFly(int _i)
	{
		if (CheckBoundsOK(_i)) return flies[_i];
		return null;
	}

	public virtual void RemoveFly(int _i)
	{
		if (CheckBoundsOK(_i))
		{
			flies[_i] = null;
			ShiftLeft(_i);
			flyCount--;
		}
	}

	public virtual void ShiftLeft(int _i)
	{
		for (; _i < flyCount; _i++)
		{
			if (_i < flyCount - 1) flies[_i] = flies[_i + 1]; else flies[_i] = null;
		}
	}

	public virtual void StartPath(int _i)
	{
		if (CheckBoundsOK(_i)) flies[_i].SetStarted(true);
	}

	public virtual void ClearAll()
	{
		for (int i = 0; i < maxFlies; i++)
		{
			flies[i] = null;
		}
		flyCount = 0;
	}

	public virtual bool CheckBoundsOK(int _i)
	{
		// The valid indices are 0 to flyCount-1; the flyCount test is the one that limits them.
		return !(_i < 0 || _i > flies.Length || _i >= flyCount);
	}

	public virtual void OnDestroy()
	{
		if (flies != null)
		{
			for (int i = 0; i < flyCount; i++)
			{
				if (flies[i].fly != null)
				{
					flies[i].fly.SetActiveRecursively(false);
				}
			}
		}
	}

}
