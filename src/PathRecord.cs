/*
 * Serializable record holding four integer fields.
 */
using UnityEngine;

[System.Serializable]
public class PathRecord
{
   public int BB;
   public int SEQ;
   public int SQUAD;
   public int FORM;
}
