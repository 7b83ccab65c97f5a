/*
 * Holds up to maxFormations Formation components in a packed array and drives them all together.
 * Each Process call runs every stored formation, and speed, game speed, reset and path display
 * settings are passed to each one. A speed set while the squadron is empty is kept and reapplied
 * through Process. The array is allocated by Start or the first AddFormation. RemoveFormation and
 * OnDestroy destroy formation GameObjects, while PopFormation and ClearAll only drop references.
 */
using System;
using UnityEngine;

	[Serializable]
	public class Squadron : MonoBehaviour
	{
		public Formation[] 	formations;
		public int			maxFormations;
		public int			formationCount;
		public float		squadronSpeed;
		public int			activeFormation;
		public bool			bInit;
		public bool			bDelayedSquadronSpeedInit;
		public bool			showAllPaths;
		
		public Formation	tFormation;
	
		// Use this for initialization
		public	Squadron()
		{
			maxFormations = 8;
			squadronSpeed = 1.0f;
		}
	
		// Use this for initialization
		public virtual void Start ()
		{ 
			// The array is allocated once, so AddFormation can call Start early without a later
			// Start discarding its entries.
			if (bInit == false)
			{
				formations = new Formation[maxFormations];
				
				bInit = true;
			}
		}
		
		// Update is called once per frame
		public virtual void Update() {}
	
		public virtual void		SetActiveFormation(int _form){ activeFormation = _form; }
	
		public virtual bool isFinished()
		{
			bool bRet = true;
			
			for (int i=0; i<formationCount; i++)	{ if (!formations[i].isFinished())	bRet = false; }
			
			return bRet;
		}
	
		public virtual void SetSquadronSpeed(float _speed)
		{
			squadronSpeed = _speed;
	
			for (int i=0; i<formationCount; i++)
			{
				formations[i].SetSquadronSpeed(squadronSpeed);
			}
			// With no formations the speed has nowhere to go yet, so this flag asks Process to
			// apply it again later.
			if (formationCount == 0) bDelayedSquadronSpeedInit = true;
		}
	
		public virtual float GetSquadronSpeed()	{ return squadronSpeed; } 
	
		public virtual int GetActiveFormation()	{ return activeFormation; }
	
		public virtual void Reset()
		{
			// Only the index returns to 0; Process runs every formation whatever activeFormation
			// holds.
			activeFormation = 0;
			
			for (int i=0; i<formationCount; i++)	{ formations[i].ResetFormation(); }
		}
	
		public virtual void SetGameSpeed(float _speed)
		{
			for (int i=0; i<formationCount; i++)	{ formations[i].SetGameSpeed(_speed); }
		}
	
		public virtual void Process()
		{		
			// This reapplies the stored speed on each Process call after a speed was set while
			// empty, until a formation is there to take it.
			if (bDelayedSquadronSpeedInit == true)
			{
				bDelayedSquadronSpeedInit = false;
				SetSquadronSpeed(squadronSpeed);
			}
			
			for (int i=0; i<formationCount; i++)
			{
				// Null slots below formationCount are skipped.
				if (formations[i] != null)	formations[i].Process();
			}
		}
	
		public virtual void	ShowFormations(bool _show)
		{
			for (int i=0; i<formationCount; i++)	formations[i].ShowDrawPath(_show);
		}
	
		public virtual bool GetShowPaths(){ return showAllPaths; }
	
		public virtual void	ShowPaths(bool _show)
		{
			showAllPaths = _show;
			for (int i=0; i<formationCount; i++)	formations[i].ShowDrawPath(_show);		
		}
		
		// Add a formation to the squadron pool
		public virtual void AddFormation(Formation _formation)
		{
			if (!bInit)		Start();
			
			if (formationCount < maxFormations)
			{
				formations[formationCount] = _formation;
				formationCount++;
			}
		}
	
		public virtual Formation GetFormation(int _i)
		{
			if (!CheckBoundsOK(_i))	return null;
			return formations[_i];
		}
	
		public virtual Formation PopFormation()
		{
			// Removes and returns the last formation without destroying it, so the caller takes
			// over its lifetime; an empty squadron returns null.
			Formation temp = null;
			
			if (formationCount > 0)
			{
				temp = formations[formationCount-1];
				formations[formationCount-1] = null;
				formationCount--;
			}
			return temp;
		}
	
		public virtual void ClearAll()
		{
			// Every slot up to capacity is cleared, but no formation GameObject is destroyed here.
			for (int i=0; i<maxFormations; i++)	formations[i] = null;
	
			formationCount = 0;
		}
	
		public virtual int GetNumFormations(){ return formationCount; }
	
		public virtual int GetMaxFormations(){ return maxFormations; }
	
		public virtual void RemoveFormation(int _i)
		{
			if (CheckBoundsOK(_i) == true )
			{
				if (formationCount > 0)
				{
					Destroy(formations[_i].gameObject);
					
					formations[_i] = null;
					// Later formations move down one slot and the last occupied slot is nulled, so
					// indices stay contiguous before the count drops.
					ShiftLeft(_i);
					formationCount--;
				}
			}
		}
	
		public virtual void		ShiftLeft(int _i)
		{
			for ( ; _i<formationCount; _i++)
			{
				if (_i < formationCount-1)	formations[_i] = formations[_i+1];
				else						formations[_i] = null;
			}
		}
	
		public virtual bool CheckBoundsOK(int _i)
		{
			return (_i >= 0 && _i <= formationCount-1) ? true : false;
		}
	
		public virtual void OnDestroy()
		{
			if (formations != null)
			{ 
				for (int i=0; i<formationCount; i++)
				{
					if (formations[i] != null)	Destroy(formations[i].gameObject);
				}
			}
		}
		/* extensions */
		public virtual bool IsFull()
		{
			// A squadron is full as soon as it holds one formation, so Sequence.AddFormation
			// starts a new squadron whenever the last one already has a formation.
			return (formationCount < 1) ? false : true;
		}
	
		public virtual bool AddFormationEx()
		{
			// Instantiates tFormation at the origin and appends it; at capacity the new instance
			// is not stored, and false is returned either way.
			Formation tempFormation = (Formation)Instantiate(tFormation, Vector3.zero, Quaternion.identity);
			AddFormation(tempFormation);
			return false;
		}
	
	
	}
