/// <summary>
/// Reads and writes the player's coin count and high score in PlayerPrefs, and reads the name of
/// the next level to load.
/// </summary>
[System.Serializable] public class ProfileManager : UnityEngine.MonoBehaviour {
public virtual void Start() {}
public virtual int GetNumCoins() => UnityEngine.PlayerPrefs.GetInt("numCoins", 0);
public virtual void SetNumCoins(int _coins) { UnityEngine.PlayerPrefs.SetInt("numCoins", _coins); }
/// <summary>
/// The stored value is read, then rewritten with the sum.
/// </summary>
public virtual void AddNumCoins(int _coins) { UnityEngine.PlayerPrefs.SetInt("numCoins", this.GetNumCoins() + _coins); }
public virtual void SubtractNumCoins(int _coins) { UnityEngine.PlayerPrefs.SetInt("numCoins", this.GetNumCoins() - _coins); }
/// <summary>
/// Only a strictly higher score is stored; a tie leaves the record and sends no SetNewHighScore
/// message to the GameControl object.
/// </summary>
public virtual void SubmitHighScore(int _score) { if (this.GetHighScore() < _score) { this.SetHighScore(_score); UnityEngine.GameObject.Find("GameControl").SendMessage("SetNewHighScore"); } }
public virtual int GetHighScore() => UnityEngine.PlayerPrefs.GetInt("highScore", 0);
public virtual void SetHighScore(int _score) { UnityEngine.PlayerPrefs.SetInt("highScore", _score); }
public virtual string GetNextLevelToLoad() => UnityEngine.PlayerPrefs.GetString("leveltoload");
}
