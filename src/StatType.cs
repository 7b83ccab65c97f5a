/// <summary>
/// Three stat scopes: current game, best game and lifetime, numbered 0 to 2.
/// </summary>
[System.Serializable]
public enum StatType
{
	Game = 0,
	BestGame = 1,
	LifeTime = 2
}
