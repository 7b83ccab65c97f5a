/// <summary>
/// Four bet types, keyed by score, time, combo count and bug count.
/// </summary>
[System.Serializable]
public enum EBetType
{
    BT_Score = 0,
    BT_Time = 1,
    BT_NumCombos = 2,
    BT_NumBugs = 3
}
