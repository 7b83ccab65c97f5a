/*
 * Serializable holder for an array of GameObject references, edited as one field.
 */
using System;
using UnityEngine;

[Serializable]
public class FXPool
{
    public GameObject[] fxArray;
}
