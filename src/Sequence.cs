/*
 * Keeps an ordered, fixed-capacity pool of Squadron components and plays them one after another.
 * Process runs only the active squadron and moves to the next once it finishes, while Reset,
 * SetGameSpeed and ShowPaths pass down to every stored squadron. The array is allocated by Start
 * or the first AddSquadron, entries stay packed below squadronCount, and squadron GameObjects are
 * destroyed on removal or when the sequence is destroyed.
 */
using System;
using UnityEngine;

	[Serializable]
	public class Sequence : MonoBehaviour
	{	
		public Squadron[] 			squadrons;
		public int					maxSquadrons;
		public int					squadronCount;
		public int					activeSquadron;
		public bool					bInit;
		public bool					showAllPaths;
		
		public Squadron				tSquadron;
	
		// Use this for initialization
		public	Sequence()
		{
			// Default capacity; a value serialized in the Inspector replaces it before Start sizes
			// the array.
			maxSquadrons = 64;
		}
	
		// Use this for initialization
		public virtual void Start()
		{ 
			// The flag stops a later call, such as Unity's own Start after AddSquadron already ran
			// it, from replacing the array and losing added squadrons.
			if (bInit == false)
			{
				squadrons = new Squadron[maxSquadrons];
				
				bInit = true;
			}
		}
		
		// Update is called once per frame
		public virtual void Update() {}
	
		public virtual void		SetActiveSquadron(int _squad){ activeSquadron = _squad; }
	
		public virtual bool 	isFinished()
		{
			bool bRet = true;
			
			for (int i=0; i<squadronCount; i++)
			{
				if (!squadrons[i].isFinished())	bRet = false;
			}
			
			return bRet;
		}
	
		public virtual int GetActiveSquadron()
		{
			return activeSquadron;
		}
	
		public virtual void Reset()
		{
			activeSquadron = 0;
			
			for (int i=0; i<squadronCount; i++)
			{
				squadrons[i].Reset();
			}
		}
	
		public virtual void SetGameSpeed(float _speed)
		{
			for (int i=0; i<squadronCount; i++)
			{
				squadrons[i].SetGameSpeed(_speed);
			}
		}
		
		public virtual void	ShowPaths(bool _show)
		{
			showAllPaths = _show;
			
			for (int i=0; i<squadronCount; i++)
			{
				squadrons[i].ShowPaths(_show);
			}
		}
	
		public virtual bool GetShowPaths()
		{ 
			return showAllPaths; 
		}
	
	
		public virtual void Process()
		{
			// With two squadrons and squadron 0 finished, activeSquadron becomes 1 and squadron 1
			// is processed in the same call. Once the index equals squadronCount, nothing runs.
			if (activeSquadron < squadronCount && squadrons[activeSquadron].isFinished() == true)
			{
				if (activeSquadron < squadronCount)		activeSquadron++;
			}
			if (activeSquadron < squadronCount)	squadrons[activeSquadron].Process();
		}

		// Add a squadron to the sequence pool
		public virtual void AddSquadron(Squadron _squadron)
		{
			if (!bInit)		Start();
			
			if (squadronCount < maxSquadrons)
			{	
				squadrons[squadronCount] = _squadron;
				squadronCount++;	
			}
		}
	
		public virtual int GetNumSquadrons()
		{
			return squadronCount;	
		}
	
		public virtual int GetMaxSquadrons()
		{
			return maxSquadrons;	
		}
	
		public virtual Squadron GetSquadron(int _i)
		{
			if (!CheckBoundsOK(_i))	return null;
			return squadrons[_i];
		}
	
		public virtual void RemoveSquadron(int _i)
		{
			if (CheckBoundsOK(_i) == true )
			{
				if (squadronCount > 0)
				{
					Destroy(squadrons[_i].gameObject);
										
					squadrons[_i] = null;
					// Removing index 1 of 4 moves slots 2 and 3 down to 1 and 2 and nulls slot 3
					// before the count drops to 3.
					ShiftLeft(_i);
					squadronCount --;
				}
			}
		}
	
		public virtual void		ShiftLeft(int _i)
		{
			for ( ; _i<squadronCount; _i++)
			{
				if (_i < squadronCount-1)	squadrons[_i] = squadrons[_i+1];
				else						squadrons[_i] = null;
			}
		}
	
		public virtual bool CheckBoundsOK(int _i)
		{
			// Valid indices are 0 to squadronCount-1, so every index fails when there are no
			// squadrons.
			return (_i >= 0 && _i <= squadronCount-1) ? true : false;
		}
	
		public virtual void OnDestroy()
		{
		
			if (squadrons != null)
			{
				for (int i=0; i<squadronCount; i++)
				{
					if (squadrons[i] != null)	Destroy(squadrons[i].gameObject);	
				}
			}
		}
		/* extensions */
		public virtual bool		IsFull()
		{
			// Below capacity this is never full; at capacity it is full only once the last
			// squadron also reports full.
			return ( (squadronCount < maxSquadrons) || (squadronCount == maxSquadrons && !squadrons[squadronCount-1].IsFull()) ) ? false : true;
		}
	
		public virtual bool 	AddFormation()
		{		

			// New formations always go into the last squadron. A fresh squadron from tSquadron is
			// appended first when there is none or the last reports full.
			if (squadronCount == 0)
			{
				Squadron tempSquadron = (Squadron)Instantiate(tSquadron, Vector3.zero, Quaternion.identity);
				AddSquadron(tempSquadron);
			}
			if (squadrons[squadronCount-1].IsFull() == true)
			{
				Squadron tempSquadron = (Squadron)Instantiate(tSquadron, Vector3.zero, Quaternion.identity);
				AddSquadron(tempSquadron);			
			}
			
			squadrons[squadronCount-1].AddFormationEx();
			
			return false;
		}
	
	}
