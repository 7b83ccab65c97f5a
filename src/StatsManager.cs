/// <summary>
/// Owns the Statistic list: Add finds a statistic by name and marks the set dirty, and pending
/// changes are written to PlayerPrefs on pause or quit. For debugging it can draw the stats as
/// sprite-font objects cloned from one prefab, a heading plus one line per statistic. These are
/// built lazily on first display, stacked from statStartPos by statSpacing, and switched between
/// this-game, best-game and lifetime values.
/// </summary>
[System.Serializable] public class StatsManager : UnityEngine.MonoBehaviour {
public Statistic[] statistics;
public bool saveRequired;
public bool showStats;
public UnityScript.Lang.Array statsDisplay;
public UnityEngine.GameObject guiStatDisplay;
public UnityEngine.GameObject statsHeading;
public UnityEngine.Vector3 statStartPos;
public UnityEngine.Vector3 statSpacing;
public bool debugMode;
public StatType currentDisplayMode;
/// <summary>
/// The display array is created first so DisplayStats can test its length; stats load after
/// validation.
/// </summary>
public virtual void Start() { this.statsDisplay = new UnityScript.Lang.Array(); this.ValidateStats(); this.LoadStats(); }
/// <summary>
/// In debug mode the visible panel is redrawn every frame so values stay current.
/// </summary>
public virtual void Update() { if (this.debugMode && this.showStats) this.DisplayStats(this.currentDisplayMode); }
/// <summary>
/// The name must match a statistic; an unknown name makes GetStatByName return null and this call
/// throws.
/// </summary>
public virtual void Add(string _name, object _value) { this.GetStatByName(_name).Add(System.Convert.ToSingle(_value)); this.saveRequired = true; }
public virtual void ResetGameStats() { foreach (Statistic stat in this.statistics) stat.ResetGame(); this.saveRequired = true; }
public virtual void ResetAllStats() { foreach (Statistic stat in this.statistics) stat.ResetAll(); this.saveRequired = true; }
public virtual float GetGameStat(string _name) => this.GetStatByName(_name).GetGame();
public virtual float GetBestGameStat(string _name) => this.GetStatByName(_name).GetBest();
public virtual float GetLifeTimeStat(string _name) => this.GetStatByName(_name).GetLifeTime();
public virtual void ValidateStats() {
    if (this.statistics.Length == 0) return ;
    System.Collections.ArrayList names = new System.Collections.ArrayList();
    foreach (Statistic stat in this.statistics) names.Add(stat.name);
}
public virtual void LoadStats() { foreach (Statistic stat in this.statistics) stat.Load(); }
/// <summary>
/// Unlike Statistic.Save, this flushes PlayerPrefs to disk and clears the dirty flag.
/// </summary>
public virtual void SaveStats() { foreach (Statistic stat in this.statistics) stat.Save(); UnityEngine.PlayerPrefs.Save(); this.saveRequired = false; }
public virtual Statistic GetStatByName(string _name) {
    // Linear search; with duplicate names the first entry wins.
    foreach (Statistic stat in this.statistics) if (stat.name == _name) return stat;
    return null;
}
public virtual void DisplayStats(StatType _stat) {
    // Display objects are built on first use.
    if (this.statsDisplay.length == 0) this.InitStatsDisplays();
    this.currentDisplayMode = _stat;
    // Renderers are switched on only on the hidden-to-shown change; later calls just refresh the
    // text.
    if (!this.showStats) {
        this.showStats = true;
        this.statsHeading.renderer.enabled = true;
        foreach (UnityEngine.GameObject display in this.statsDisplay) display.renderer.enabled = true;
    }
    this.UpdateStatDisplays(_stat);
}
public virtual void HideStats() {
    this.showStats = false;
    foreach (UnityEngine.GameObject display in this.statsDisplay) display.renderer.enabled = false;
    // The heading is null until the first display, so hiding before then must not touch it.
    if (this.statsHeading != null) this.statsHeading.renderer.enabled = false;
}
public virtual void InitStatsDisplays() {
    // The heading comes from the same prefab as the stat lines, and raising the red channel of
    // both gradient colors sets it apart.
    this.statsHeading = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.guiStatDisplay, this.transform.position, UnityEngine.Quaternion.identity);
    UnityEngine.Color topColor = this.statsHeading.GetComponent<exSpriteFont>().topColor;
    topColor.r = 1f;
    this.statsHeading.GetComponent<exSpriteFont>().topColor = topColor;
    UnityEngine.Color botColor = this.statsHeading.GetComponent<exSpriteFont>().botColor;
    botColor.r = 1f;
    this.statsHeading.GetComponent<exSpriteFont>().botColor = botColor;
    foreach (Statistic stat in this.statistics) {
        UnityEngine.GameObject display = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.guiStatDisplay, this.transform.position, UnityEngine.Quaternion.identity);
        display.GetComponent<exSpriteFont>().text = stat.name;
        this.statsDisplay.Add(display);
        // Lines start hidden and are shown by DisplayStats.
        display.renderer.enabled = false;
    }
}
public virtual void UpdateStatDisplays(StatType _stat) {
    switch (_stat) {
    case StatType.Game:
        this.statsHeading.GetComponent<exSpriteFont>().text = "This Game Stats";
        break ;
    case StatType.BestGame:
        this.statsHeading.GetComponent<exSpriteFont>().text = "Best Game Stats";
        break ;
    case StatType.LifeTime:
        this.statsHeading.GetComponent<exSpriteFont>().text = "LifeTime Totals";
        break ;
    }
    this.statsHeading.transform.position = this.statStartPos;
    for (int i = 0; i < this.statistics.Length; ++i) {
        // Display i pairs with statistics[i] because InitStatsDisplays added them in array order.
        UnityEngine.GameObject display = this.statsDisplay[i] as UnityEngine.GameObject;
        switch (_stat) {
        case StatType.Game:
            display.GetComponent<exSpriteFont>().text = this.statistics[i].description + "..." + this.statistics[i].currentGameValue;
            break ;
        case StatType.BestGame:
            display.GetComponent<exSpriteFont>().text = this.statistics[i].description + "  " + this.statistics[i].bestGameValue;
            break ;
        case StatType.LifeTime:
            display.GetComponent<exSpriteFont>().text = this.statistics[i].description + "  " + this.statistics[i].lifeTimeValue;
            break ;
        }
        // The heading sits at statStartPos and line i is offset by i+1 spacings, so the first line
        // lands at statStartPos + statSpacing.
        display.transform.position = this.statStartPos + (i + 1) * this.statSpacing;
    }
}
public virtual void OnApplicationPause() { if (this.saveRequired) this.SaveStats(); }
public virtual void OnApplicationQuit() { if (this.saveRequired) this.SaveStats(); }
}
