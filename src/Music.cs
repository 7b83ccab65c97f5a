/// <summary>
/// Music tracks, with Invalid as 0 and MAX equal to the member count before it.
/// </summary>
[System.Serializable]
public enum Music
{
	Invalid = 0,
	Title = 1,
	InGame = 2,
	MAX = 3
}
