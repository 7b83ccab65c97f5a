/// <summary>
/// Ten tutorial states numbered 0 to 9, from catching one fly to showing objectives, with MAX equal
/// to their count.
/// </summary>
[System.Serializable]
public enum TutorialState
{
	CatchOneFly = 0,
	CatchNormalCombo = 1,
	CatchColourCombo = 2,
	CatchSpiderCombo = 3,
	CatchTimeBug = 4,
	CatchFreezeClock = 5,
	EndTransition = 6,
	TutorialFinished = 7,
	ShowInstructions = 8,
	ShowObjectives = 9,
	MAX = 10
}
