/// <summary>
/// Named float counter keeping this game's total, the best game total and a lifetime total, each
/// persisted in PlayerPrefs under a key built from a prefix plus the name.
/// </summary>
[System.Serializable] public class Statistic {
public string name;
public string description;
public float currentGameValue;
public float bestGameValue;
public float lifeTimeValue;
/// <summary>
/// Best follows the running game total upward: with best 5 and game 3, Add(4) makes game 7 and best
/// 7. Negative adds lower game and lifetime but never best.
/// </summary>
public virtual void Add(float _value) { this.currentGameValue += _value; if (this.currentGameValue > this.bestGameValue) this.bestGameValue = this.currentGameValue; this.lifeTimeValue += _value; }
public virtual float GetGame() => this.currentGameValue;
public virtual float GetLifeTime() => this.lifeTimeValue;
public virtual float GetBest() => this.bestGameValue;
public virtual void ResetGame() { this.currentGameValue = 0; }
public virtual void ResetAll() { this.ResetGame(); this.bestGameValue = 0; this.lifeTimeValue = 0; }
/// <summary>
/// Keys append the name with no separator, so names must differ to keep keys apart;
/// PlayerPrefs.Save is not called here.
/// </summary>
public virtual void Save() { UnityEngine.PlayerPrefs.SetFloat("stat_game" + this.name, this.currentGameValue); UnityEngine.PlayerPrefs.SetFloat("stat_bestgame" + this.name, this.bestGameValue); UnityEngine.PlayerPrefs.SetFloat("stat_lifetime" + this.name, this.lifeTimeValue); }
public virtual void Load() { this.currentGameValue = UnityEngine.PlayerPrefs.GetFloat("stat_game" + this.name, 0f); this.bestGameValue = UnityEngine.PlayerPrefs.GetFloat("stat_bestgame" + this.name, 0f); this.lifeTimeValue = UnityEngine.PlayerPrefs.GetFloat("stat_lifetime" + this.name, 0f); }
}
