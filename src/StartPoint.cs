/// <summary>
/// Four start points, Left to Top, numbered 0 to 3, and MAX equals their count.
/// </summary>
[System.Serializable]
public enum StartPoint
{
	Left = 0,
	Right = 1,
	Bottom = 2,
	Top = 3,
	MAX = 4
}
