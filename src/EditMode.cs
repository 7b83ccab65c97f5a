/// <summary>
/// Two edit modes, with Quick as 0 and Normal as 1.
/// </summary>
[System.Serializable]
public enum EditMode
{
	Quick = 0,
	Normal = 1
}
