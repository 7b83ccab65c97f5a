/*
 * Keeps an ordered, fixed-capacity array of Sequence components and runs them one after another.
 * Process moves to the next index once the active sequence reports finished, then drives whichever
 * sequence is active. The array is created lazily in Start, and AddSequence calls Start too, so
 * sequences can be added before Unity starts the component. AddFormation instantiates tSequence
 * whenever the last sequence is full, and removal compacts the array so used slots stay contiguous
 * from index zero. Speed and path visibility are passed on to every stored sequence.
 */
using UnityEngine;

[System.Serializable]
public class BattleBlock : MonoBehaviour
{
  
    public Sequence[] sequences;
    public int maxSequences;
    public int sequenceCount;
    public int activeSequence;
    public bool bInit;
    public bool showAllPaths;
    public Sequence tSequence;
    
    
    public BattleBlock()
    {
        // Start reads this value to size the array, so changing it after Start does not resize
        // storage.
        maxSequences = 64;
    }
    
    public virtual void Start ()
{
        // bInit stops a second call, such as Unity's Start after AddSequence already ran it, from
        // replacing the array and losing added sequences.
        if (!(bInit))
        {
            sequences = new Sequence[maxSequences];
            bInit = true;
        }
    }
    
    public virtual void Update ()
{
    }
    
    public virtual bool isFinished ()
{
        bool result = true;
        
        // Returns true when nothing is stored; a single unfinished sequence makes the result
        // false.
        for (int s = 0; (s < sequenceCount); s++)
        {
            if (!(sequences[s].isFinished()))
            {
                result = false;
            }
        }
        
        return result;
    }
    
    public virtual int GetActiveSequence ()
{
        return activeSequence;
    }
    
    public virtual void Reset ()
{
        activeSequence = 0;
        for (int s = 0; (s < sequenceCount); s++)
        {
            sequences[s].Reset();
        }
    }
    
    public virtual void SetGameSpeed (float _speed)
{
        for (int i = 0; (i < sequenceCount); i++)
        {
            sequences[i].SetGameSpeed(_speed);
        }
    }
    
    public virtual bool GetShowPaths ()
{
        return showAllPaths;
    }
    
    public virtual void ShowPaths (bool _show)
{
        showAllPaths = _show;
        for (int i = 0; (i < sequenceCount); i++)
        {
            sequences[i].ShowPaths(_show);
        }
    }
    
    public virtual void Process ()
{
        // Moves at most one index per call, so a sequence that just finished hands over and the
        // next one is processed on the same call.
        if (activeSequence < sequenceCount && sequences[activeSequence].isFinished() == true)
        {
            ++activeSequence;
        }
        // Guards the slot past the last stored sequence.
        if (activeSequence < sequenceCount)
        {
            sequences[activeSequence].Process();
        }
    }
    public virtual void SetActiveSequence ( int _seq )
{
        activeSequence = _seq;
    }
    
    public virtual int GetMaxSequences ()
{
        return maxSequences;
    }
    
    public virtual void AddSequence ( Sequence _sequence )
{
        if (!bInit)
        {
            Start();
        }
        // Once all maxSequences slots are used, the sequence is dropped without any error.
        if (sequenceCount < maxSequences)
        {
            sequences[sequenceCount] = _sequence;
            ++sequenceCount;
        }
    }
    
    public virtual Sequence GetSequence ( int _i )
{
        return !(CheckBoundsOK(_i)) ? null : sequences[_i];
    }
    
    public virtual void RemoveSequence ( int _i )
{
        if (CheckBoundsOK(_i) && sequenceCount > 0)
        {
            Destroy(sequences[_i].gameObject);
            sequences[_i] = null;
            // Shifting keeps the used slots contiguous; for example, with three stored, removing
            // index 0 moves slots 1 and 2 down and nulls slot 2.
            ShiftLeft(_i);
            --sequenceCount;
        }
    }
    
    public virtual void ShiftLeft ( int _i )
{
        while (_i < sequenceCount)
        {
            if (_i < sequenceCount - 1)
            {
                sequences[_i] = sequences[(_i + 1)];
            }
            else
            {
                sequences[_i] = null;
            }
            ++_i;
        }
    }
    
    public virtual int GetNumSequences ()
{
        return sequenceCount;
    }
    
    public virtual bool CheckBoundsOK ( int _i )
{
        int inBounds;
        // Valid indices run from 0 to sequenceCount - 1, so no index is in bounds while the block
        // is empty.
        if (_i < 0 || _i > sequenceCount - 1)
        {
            inBounds = 0;
        }
        else
        {
            inBounds = 1;
        }
        
        return inBounds != 0;
    }
    
    public virtual void OnDestroy ()
{
        if (!object.ReferenceEquals(sequences, null))
        {
            for (int i = 0; i < sequenceCount; ++i)
            {
                if (sequences[i] != null)
                {
                    Destroy(sequences[i].gameObject);
                }
            }
        }
    }
    
    public virtual bool IsFull ()
{
        // Full means every slot is used and the last sequence also reports itself full.
        return sequenceCount == maxSequences && sequences[sequenceCount - 1].IsFull();
    }
    
    public virtual bool AddFormation ()
{
        if (sequenceCount == 0)
        {
            var firstSequence = (Sequence)Instantiate(tSequence, Vector3.zero, Quaternion.identity);
            AddSequence(firstSequence);
        }
        // New formations always go to the last sequence, which is followed by a fresh copy of
        // tSequence once it is full.
        if (sequences[sequenceCount - 1].IsFull() == true)
        {
            var nextSequence = (Sequence)Instantiate(tSequence, Vector3.zero, Quaternion.identity);
            AddSequence(nextSequence);
        }
        sequences[sequenceCount - 1].AddFormation();
        return false;
    }
}
