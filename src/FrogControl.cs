using UnityEngine;

[System.Serializable]
public class FrogControl: MonoBehaviour
{
	public int score=0;
	public GUIStyle gui;
	public bool GameStarted = false;
	
	// Update the gui
	public GUIScoreControl guiScore;
	
	// Referenced gameObjects that we are going to use for certain events
	public GameControl gameControl;
	public leveldata level;
	
	// Used to specify if we should play the second idle animation
	public bool playIdleTwo = false;
	
	// Objectives manager for updating/setting objectives
	public ObjectivesManager om;
	public StatsManager sm;
	public AchievementManager am;
	public TongueControl tc;
	public GameControl gc;
	
	// Is the frog freezing the clock or does he charge us double?
	public float scoreMultiplier = 1.0f;
	
	public virtual void Start()
	{
		sm = GameObject.Find("_StatsManager").GetComponent(typeof(StatsManager)) as StatsManager;
		am = GameObject.Find("_AchievementManager").GetComponent(typeof(AchievementManager)) as AchievementManager;
		om = GameObject.Find("_ObjectivesManager").GetComponent(typeof(ObjectivesManager)) as ObjectivesManager;
		tc = GameObject.Find("Tongue").GetComponent(typeof(TongueControl)) as TongueControl;
		gc = GameObject.Find("GameControl").GetComponent(typeof(GameControl)) as GameControl;
	}

	/// <summary>
	/// Set before points are awarded; every award afterwards is scaled by this value.
	/// </summary>
	public virtual void SetScoreMultiplier(float _multi)
	{
		// We know what the multiplier is before we update the score, that way we can stop
		// them from cheating by turning on the power up only when needed, and have a way to
		// save the total prior to powerup being on
		scoreMultiplier = _multi;
	}
	public virtual float GetScoreMultiplier(){ return scoreMultiplier; }
	
	// Called to give the frog more points
	public virtual void AwardComboPoints(int _points)
	{
		// Depending on the multiplier, increase score, etc
		score = (int)(score + _points * scoreMultiplier);
				
		// Pass to global statics manager
		sm.Add("Points", _points * scoreMultiplier);
		// Must follow sm.Add, since the objective checks read the updated "Points" stat.
		UpdateAchievements(_points * scoreMultiplier);
		
		// Update gui
		guiScore.setScore(score);
	}
	
	// Called to give the frog more points
	public virtual void IncrementScore()
	{
		score = (int)(score + 1 * scoreMultiplier);
		
		// Pass to global statics manager
		sm.Add("Points", 1 * scoreMultiplier);
		UpdateAchievements(1 * scoreMultiplier);
		
		// Update gui
		guiScore.setScore(score);
	}
	
	// Called when updating score, we use this to check objectives/record achievements
	public virtual void UpdateAchievements(float _points)
	{		
		// Remove lowest combo type for objective
		if(sm.GetGameStat("Combos") == 0 && sm.GetGameStat("SameFlyCombos") == 0 && sm.GetGameStat("Points") >= 120)
			om.Add("120PointsNoCombos", 1);

		// Drag objectives
		if(tc.totalDragCount <= 100 && sm.GetGameStat("Points") >= 2000)
			om.Add("2000Points100Drags", 1);
		
		if(tc.totalDragCount <= 75 && sm.GetGameStat("Points") >= 3000)
			om.Add("3000Points75Drags", 1);
		
		if(tc.totalDragCount <= 50 && sm.GetGameStat("Points") >= 4000)
			om.Add("4000Points50Drags", 1);
		
		// Same drag limit as the 4000 objective, only a higher point goal.
		if(tc.totalDragCount <= 50 && sm.GetGameStat("Points") >= 5000)
			om.Add("5000Points50Drags", 1);
		
		// No clock points objectives
		if(sm.GetGameStat("Points") >= 6000 && sm.GetGameStat("FreezeClock") == 0)
			om.Add("6000PointsNoClock", 1);
		
		if(sm.GetGameStat("Points") >= 7000 && sm.GetGameStat("FreezeClock") == 0)
			om.Add("7000PointsNoClock", 1);
		
		// Upside down play points objectives
		if(gc.DidPlayUpsideDown() == true && sm.GetGameStat("Points") >= 4000)
			om.Add("4000PointsUpsideDown", 1);
		
		if(gc.DidPlayUpsideDown() == true && sm.GetGameStat("Points") >= 8000)
			om.Add("8000PointsUpsideDown", 1);
		
		if(gc.DidPlayUpsideDown() == true && sm.GetGameStat("Points") >= 9000)
			om.Add("9000PointsUpsideDown", 1);
		
		// Check for a new high score
		if(sm.GetGameStat("Points") > 0 && sm.GetGameStat("Points") == sm.GetBestGameStat("Points"))
			om.Add("NewBestScore", 1);
		
		// Score achievements follow the round's points
		foreach(string achievement in new string[] { "Score250", "Score500", "Score1000", "Score2000", "Score3000" })
			am.SetProgressToAchievement(achievement, sm.GetGameStat("Points"));
	}
	
	public virtual void checkScore()
	{
		// Could happen if our new system loses us points due to dragging enemies a lot
		if (score < 0)
			score = 0;
	}
	
	// Called to start the game
	public virtual void startGame()
	{
		// Start our game
		GameStarted = true;
		
		// Restart score
		score = 0;
		// Multiplier returns to 1 so a power-up doesn't carry into a new game.
		scoreMultiplier = 1.0f;
		guiScore.setActive(true);

		// Set the score
		guiScore.setScore(score);
	}
	
	// Called to reset the score
	public virtual void ResetScore()
	{
		// Restart score
		score =0;
		scoreMultiplier = 1.0f;
		guiScore.setActive(true);

		// Set the score
		guiScore.setScore(score);
	}
	
	// Show the score(was hidden on know features)
	public virtual void ShowScore()
	{
		guiScore.setActive(true);
	}
	
	// Hide the score
	public virtual void HideScore()
	{
		guiScore.setActive(false);
	}
	
	// Called when new score page is loaded to see the current score
	public virtual int GetScore()
	{
		return score;
	}
	
	// Called to set the current score
	public virtual void SetScore(int _score)
	{
		// Sets the value only; the display and stats are not updated.
		score = _score;
	}
}
