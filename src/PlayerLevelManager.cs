/// <summary>
/// Tracks the player's level index and per-level star progress, stored in PlayerPrefs, and pushes
/// the unlocked multiplier cap to the BattleList. Stars are added one at a time to the current
/// level. When that level reports complete, the cap is updated and the index advances, and pending
/// changes are saved on pause or quit.
/// </summary>
[System.Serializable] public class PlayerLevelManager : UnityEngine.MonoBehaviour {
public PlayerLevel[] playerLevels;
public int playerLevel;
public int maxPlayerLevel;
public BattleList bl;
public bool saveRequired;
public PlayerLevelManager() => this.maxPlayerLevel = 9;
/// <summary>
/// Levels load first because GetMaxMultiplier reads the restored index.
/// </summary>
public virtual void Start() { this.LoadLevels(); this.bl.SetMaxMultiplierLevel(this.GetMaxMultiplier()); }
public virtual void LoadLevels() {
    this.playerLevel = UnityEngine.PlayerPrefs.GetInt("player_current_level", 0);
    foreach (PlayerLevel level in this.playerLevels) { level.LoadLevel(); if (level.currentStars > 0) UnityEngine.GameObject.Find("_Objectives_Container").SendMessage("InitFlowersToLevel", level.currentStars); } }
public virtual void SaveLevels() { UnityEngine.PlayerPrefs.SetInt("player_current_level", this.playerLevel); foreach (PlayerLevel level in this.playerLevels) level.SaveLevel(); this.saveRequired = false; }
public virtual void ResetLevels() { this.playerLevel = 0; foreach (PlayerLevel level in this.playerLevels) level.ResetLevel(); this.SaveLevels(); }
public virtual int GetCurrentPlayerLevel() => this.playerLevel;
public virtual string GetFormattedPlayerLevel() => string.Empty + (this.playerLevel + 1);
public virtual void RewardStarsToPlayer(int _stars) { for (int i = 0; i < _stars; ++i) this.AddStarToCurrentLevel(); }
/// <summary>
/// At the max level stars are ignored and nothing is marked for saving.
/// </summary>
public virtual void AddStarToCurrentLevel() { if (this.IsPlayerLevelMax()) return; this.CurrentLevel().AddStar(); if (this.CurrentLevel().IsComplete()) this.IncreasePlayerLevel(); this.saveRequired = true; }
/// <summary>
/// At the max index the last entry is returned instead of indexing by playerLevel.
/// </summary>
public virtual PlayerLevel CurrentLevel() => this.IsPlayerLevelMax() ? this.playerLevels[this.playerLevels.Length - 1] : this.playerLevels[this.playerLevel];
/// <summary>
/// The cap is taken before incrementing, so it comes from the level just completed;
/// GetMaxMultiplier later reads the same entry through playerLevel - 1.
/// </summary>
public virtual void IncreasePlayerLevel() { this.UpdateLevelMultiplier(); this.playerLevel++; }
public virtual bool IsPlayerLevelMax() => this.playerLevel == this.maxPlayerLevel;
public virtual void UpdateLevelMultiplier() { this.bl.SetMaxMultiplierLevel(this.CurrentLevel().maxMultiplierLevelEarned); }
/// <summary>
/// Level 0 has no completed level, so the cap defaults to 3.
/// </summary>
public virtual int GetMaxMultiplier() => this.playerLevel == 0 ? 3 : this.playerLevels[this.playerLevel - 1].maxMultiplierLevelEarned;
public virtual void OnApplicationPause() { if (this.saveRequired) this.SaveLevels(); }
public virtual void OnApplicationQuit() { if (this.saveRequired) this.SaveLevels(); }
}
