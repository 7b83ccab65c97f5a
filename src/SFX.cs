/// <summary>
/// Seven effect kinds numbered 0 to 6, and MAX_SFX equals their count.
/// </summary>
[System.Serializable]
public enum SFX
{
	Pink = 0,
	Green = 1,
	Red = 2,
	Fast = 3,
	Strong = 4,
	Freeze = 5,
	Bad = 6,
	MAX_SFX = 7
}
