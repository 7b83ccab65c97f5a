/*
 * Keeps a scene's set of Level objects, which one is active, and a few run-state flags. InitLevels
 * either builds thirty default levels through makeLevel and records in PlayerPrefs that it did so,
 * or on later runs rebuilds levels through loadLevels and loadLevel. makeLevel only fills empty
 * slots whose level number lies in 1 to numLevels, so levels must be allocated first, as
 * resetLevelsToDefaults does. StartLevel and SetActiveLevel select a level by zero-based index and
 * initialise it, and CheckPercentages trims the active level's eight spawn chances when their
 * total exceeds 100.
 */
using UnityEngine;

[System.Serializable]
public class leveldata : MonoBehaviour
{
    /// <summary>
    /// Slot for level number n is index n - 1. makeLevel treats a non-null slot as already made, so
    /// the array needs at least numLevels entries before any level is created.
    /// </summary>
    public Level[] levels;
    /// <summary>
    /// Caps both the level numbers and how many levels makeLevel will create. With the
    /// constructor's default of 1, InitLevels creates only level 1, because every later call stops
    /// at the count check.
    /// </summary>
    public int numLevels;
    /// <summary>
    /// Number of slots makeLevel has filled since the array was last reset.
    /// </summary>
    public int totalLevels;
    /// <summary>
    /// Zero-based, so level number 1 is index 0, and StartLevel shows the index plus one.
    /// </summary>
    public int activeLevel;
    public bool bRunGame;
    public bool bHungerMaxed;

    public PlayerMessageControl msg;
    public float betweenLevelTimer;
    public float betweenLevelDuration;
    public bool bDoBetweenLevel;
    public bool bEnableEditor;
    public bool bEditMode;
    public bool bShowEditorButton;
    private int leftX;
    private int topY;
    private int rightX;
    private int bottomY;
    private int guiWidth;
    private int guiHeight;
    private int guiXSpacing;
    private int guiYSpacing;
    public GUIStyle editorStyle;
    public GUIStyle sliderStyle;
    /// <summary>
    /// PlayerPrefs key that holds "true" once the defaults are built and saved. InitLevels reads it
    /// with "false" as the default, so a missing key counts as not built.
    /// </summary>
    public string strDefaultLevelsCreated;
    /// <summary>
    /// PlayerPrefs key under which saveLevels stores numLevels and from which loadLevels reads the
    /// count back.
    /// </summary>
    public string strNumLevels;
    public string strLevelNum;
    public string strFishSpawnChance;
    public string strUnderwaterSpawnChance;
    public string strShieldSpawnChance;
    public string strSplitSpawnChance;
    public string strNormalSpawnChance;
    public string strFastSpawnChance;
    public string strPowerupSpawnChance;
    public string strBadSpawnChance;
    public string strMinPurchaseTime;
    public string strMaxPurchaseTime;
    public string strHungerRate;
    public string strRockCount;
    public string strLogCount;
    public GameSaveLoad gameSaveLoad;
    /// <summary>
    /// Sets the defaults: one level, a betweenLevelDuration of 5, the editor button shown, and the
    /// PlayerPrefs key strings.
    /// </summary>
    public leveldata()
    {
        this.numLevels = 1;
        this.betweenLevelDuration = 5f;
        this.bShowEditorButton = true;
        this.strDefaultLevelsCreated = "idt.default_levels_init";
        this.strNumLevels = "idt.num_levels";
        this.strLevelNum = "idt.level_num";
        this.strFishSpawnChance = "idt.fish_spawn_chance";
        this.strUnderwaterSpawnChance = "idt.underwater_spawn_chance";
        this.strShieldSpawnChance = "idt.shield_spawn_chance";
        this.strSplitSpawnChance = "idt.split_spawn_chance";
        this.strNormalSpawnChance = "idt.normal_spawn_chance";
        this.strFastSpawnChance = "idt.fast_spawn_chance";
        this.strPowerupSpawnChance = "idt.powerup_spawn_chance";
        this.strBadSpawnChance = "idt.bad_spawn_chance";
        this.strMinPurchaseTime = "idt.min_purchase_time";
        this.strMaxPurchaseTime = "idt.max_purchase_time";
        this.strHungerRate = "idt.hunger_rate";
        this.strRockCount = "idt.rock_count";
        this.strLogCount = "idt.log_count";
    }

    public virtual void Start()
    {
        // Screens wider than 480 pixels get taller controls and wider spacing: height 80, row step
        // 90, column step 220, topY 70. Narrower screens get height 20, row step 20, column step
        // 200, topY 30.
        if (Screen.width > 480)
        {
            this.leftX = 10;
            this.topY = 70;
            this.rightX = 300;
            this.bottomY = 300;
            this.guiWidth = 200;
            this.guiHeight = 80;
            this.guiXSpacing = 220;
            this.guiYSpacing = 90;
        }
        else
        {
            this.leftX = 10;
            this.topY = 30;
            this.rightX = 300;
            this.bottomY = 300;
            this.guiWidth = 200;
            this.guiHeight = 20;
            this.guiXSpacing = 200;
            this.guiYSpacing = 20;
        }
    }
    /// <summary>
    /// Makes one pass over the active level's chances in a fixed order: fish, underwater, shield,
    /// split, normal, fast, bad, powerup. It aims to take an equal eighth of the excess from each.
    /// Example: a total of 108 gives an excess of 8 and a share of 1. If fish is 0, its step is
    /// skipped, underwater must then cover 2, and after that the cut goes back to 1.
    /// </summary>
    public virtual void CheckPercentages()
    {

        float totalChance = this.getTotalChance();
        // Written as a negated comparison, so a NaN total also enters the trim, while a total of
        // exactly 100 is left alone.
        if (!(totalChance <= 100f))
        {
            float excess = totalChance - 100f;
            // reduction is the cut for the current chance and grows when a chance is skipped.
            // reductionStep stays the fixed one-eighth share.
            float reduction = excess / 8f;
            float reductionStep = excess / 8f;

            // A chance too small to cover its share keeps its value, and the share it skipped is
            // added to the next one's cut (then back to one share) so that the total reduction stays
            // the same.
            if (this.levels[this.activeLevel].fishSpawnChance >= reduction)
            {
                this.levels[this.activeLevel].fishSpawnChance = this.levels[this.activeLevel].fishSpawnChance - reduction;
                reduction = reductionStep;
            }
            else
            {
                reduction += reductionStep;
            }

            if (this.levels[this.activeLevel].underwaterSpawnChance >= reduction)
            {
                this.levels[this.activeLevel].underwaterSpawnChance = this.levels[this.activeLevel].underwaterSpawnChance - reduction;
                reduction = reductionStep;
            }
            else
            {
                reduction += reductionStep;
            }

            if (this.levels[this.activeLevel].shieldSpawnChance >= reduction)
            {
                this.levels[this.activeLevel].shieldSpawnChance = this.levels[this.activeLevel].shieldSpawnChance - reduction;
                reduction = reductionStep;
            }
            else
            {
                reduction += reductionStep;
            }

            if (this.levels[this.activeLevel].splitSpawnChance >= reduction)
            {
                this.levels[this.activeLevel].splitSpawnChance = this.levels[this.activeLevel].splitSpawnChance - reduction;
                reduction = reductionStep;
            }
            else
            {
                reduction += reductionStep;
            }

            if (this.levels[this.activeLevel].normalSpawnChance >= reduction)
            {
                this.levels[this.activeLevel].normalSpawnChance = this.levels[this.activeLevel].normalSpawnChance - reduction;
                reduction = reductionStep;
            }
            else
            {
                reduction += reductionStep;
            }

            if (this.levels[this.activeLevel].fastSpawnChance >= reduction)
            {
                this.levels[this.activeLevel].fastSpawnChance = this.levels[this.activeLevel].fastSpawnChance - reduction;
                reduction = reductionStep;
            }
            else
            {
                reduction += reductionStep;
            }

            if (this.levels[this.activeLevel].badSpawnChance >= reduction)
            {
                this.levels[this.activeLevel].badSpawnChance = this.levels[this.activeLevel].badSpawnChance - reduction;
                reduction = reductionStep;
            }
            else
            {
                reduction += reductionStep;
            }

            // Last in the order, so a cut this chance cannot cover is not passed on to any other
            // chance.
            if (this.levels[this.activeLevel].powerupSpawnChance >= reduction)
            {
                this.levels[this.activeLevel].powerupSpawnChance = this.levels[this.activeLevel].powerupSpawnChance - reduction;
            }
            else
            {
                reduction += reductionStep;
            }
        }
    }
    /// <summary>
    /// Sums the active level's eight spawn chances for CheckPercentages to compare with 100. For
    /// example, default level 1 gives 97 normal plus 3 powerup, which is 100.
    /// </summary>
    public virtual float getTotalChance()
    {
        return (((((((this.levels[this.activeLevel].fishSpawnChance + this.levels[this.activeLevel].underwaterSpawnChance) + this.levels[this.activeLevel].shieldSpawnChance) + this.levels[this.activeLevel].splitSpawnChance) + this.levels[this.activeLevel].normalSpawnChance) + this.levels[this.activeLevel].fastSpawnChance) + this.levels[this.activeLevel].powerupSpawnChance) + this.levels[this.activeLevel].badSpawnChance);
    }
    public virtual void Update()
    {
    }

    /// <summary>
    /// Unboxes the index to int, initialises that Level, and shows "Level N" with N one above the
    /// index. It then starts the between-level phase with the flag set and the timer at zero.
    /// </summary>
    public virtual void StartLevel(object _activeLevel)
    {
        this.activeLevel = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(_activeLevel);
        this.levels[this.activeLevel].InitLevel();
        this.msg.displayMessage("Level " + (this.activeLevel + 1), 3, false, Screen.width / 2, (Screen.height / 2) + 30);
        this.bDoBetweenLevel = true;
        this.betweenLevelTimer = 0f;
    }

    public virtual void notifyHungerReachedMax()
    {
        this.bHungerMaxed = true;
    }
    public virtual void SetActiveLevel(object _level)
    {
        this.activeLevel = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(_level);
        this.levels[this.activeLevel].InitLevel();
    }
    public virtual int getNumLevels()
    {
        return this.numLevels;
    }
    public virtual void runGame(bool _bRunGame)
    {
        this.bRunGame = _bRunGame;
    }
    public virtual void InitLevels()
    {
        // On the default branch, levels are built and saved before the flag is set to "true", so
        // later calls go to loadLevels.
        if (PlayerPrefs.GetString(this.strDefaultLevelsCreated, "false") == "false")
        {
            // The same two empty arrays are passed to every default level as its rock and log
            // positions, with both counts at 0.
            UnityScript.Lang.Array array = new UnityScript.Lang.Array();
            UnityScript.Lang.Array array2 = new UnityScript.Lang.Array();
            // Arguments in makeLevel order: number; fish, underwater, shield, split, normal, fast,
            // powerup and bad chances; min and max purchase time; hunger rate; rock count; log
            // count; then the two position arrays.
            this.makeLevel(1, 0f, 0f, 0f, 0f, 97f, 0f, 3f, 0f, 0.3f, 0.8f, 0f, 0, 0, array, array2);
            this.makeLevel(2, 0f, 0f, 0f, 0f, 0f, 97f, 3f, 0f, 0.3f, 0.8f, 0f, 0, 0, array, array2);
            this.makeLevel(3, 0f, 0f, 0f, 0f, 47f, 50f, 3f, 0f, 0.3f, 0.75f, 0.5f, 0, 0, array, array2);
            this.makeLevel(4, 0f, 0f, 0f, 0f, 22f, 75f, 3f, 0f, 0.3f, 0.75f, 0.5f, 0, 0, array, array2);
            this.makeLevel(5, 0f, 0f, 0f, 0f, 0f, 0f, 100f, 0f, 0.3f, 0.7f, 0.5f, 0, 0, array, array2);
            this.makeLevel(6, 0f, 0f, 0f, 10f, 44f, 42f, 3f, 1f, 0.3f, 0.7f, 0.5f, 0, 0, array, array2);
            this.makeLevel(7, 0f, 0f, 0f, 20f, 20f, 56f, 3f, 1f, 0.25f, 0.65f, 1f, 0, 0, array, array2);
            this.makeLevel(8, 0f, 0f, 0f, 30f, 0f, 68f, 3f, 2f, 0.25f, 0.65f, 1f, 0, 0, array, array2);
            this.makeLevel(9, 0f, 0f, 0f, 25f, 22f, 23f, 3f, 2f, 0.25f, 0.6f, 1f, 0, 0, array, array2);
            this.makeLevel(10, 0f, 0f, 0f, 0f, 0f, 0f, 100f, 0f, 0.25f, 0.6f, 1f, 0, 0, array, array2);
            this.makeLevel(11, 0f, 0f, 25f, 5f, 47f, 22f, 3f, 3f, 0.25f, 0.55f, 1.5f, 0, 0, array, array2);
            this.makeLevel(12, 0f, 0f, 50f, 0f, 50f, 44f, 3f, 3f, 0.25f, 0.55f, 1.5f, 0, 0, array, array2);
            this.makeLevel(13, 0f, 0f, 94f, 0f, 0f, 0f, 3f, 3f, 0.2f, 0.5f, 1.5f, 0, 0, array, array2);
            this.makeLevel(14, 0f, 0f, 47f, 10f, 10f, 27f, 3f, 3f, 0.2f, 0.5f, 1.5f, 0, 0, array, array2);
            this.makeLevel(15, 0f, 0f, 0f, 0f, 0f, 0f, 100f, 0f, 0.2f, 0.45f, 2f, 0, 0, array, array2);
            this.makeLevel(16, 0f, 15f, 0f, 0f, 78f, 0f, 3f, 4f, 0.2f, 0.45f, 2f, 0, 0, array, array2);
            this.makeLevel(17, 0f, 30f, 0f, 0f, 0f, 63f, 3f, 4f, 0.2f, 0.4f, 2f, 0, 0, array, array2);
            this.makeLevel(18, 0f, 50f, 0f, 0f, 43f, 0f, 3f, 4f, 0.2f, 0.4f, 2f, 0, 0, array, array2);
            this.makeLevel(19, 0f, 85f, 0f, 0f, 0f, 7f, 3f, 5f, 0.15f, 0.35f, 2.5f, 0, 0, array, array2);
            this.makeLevel(20, 0f, 0f, 0f, 0f, 0f, 0f, 100f, 0f, 0.15f, 0.35f, 2.5f, 0, 0, array, array2);
            this.makeLevel(21, 5f, 0f, 0f, 0f, 45f, 42f, 3f, 5f, 0.15f, 0.35f, 2.5f, 0, 0, array, array2);
            this.makeLevel(22, 20f, 0f, 0f, 7f, 0f, 65f, 3f, 5f, 0.15f, 0.35f, 2.5f, 0, 0, array, array2);
            this.makeLevel(23, 5f, 10f, 15f, 5f, 20f, 36f, 3f, 6f, 0.15f, 0.3f, 3f, 0, 0, array, array2);
            this.makeLevel(24, 47f, 0f, 0f, 44f, 0f, 0f, 3f, 6f, 0.15f, 0.3f, 3f, 0, 0, array, array2);
            this.makeLevel(25, 0f, 0f, 0f, 0f, 0f, 0f, 94f, 6f, 0.1f, 0.3f, 3f, 0, 0, array, array2);
            this.makeLevel(26, 0f, 57f, 0f, 0f, 0f, 44f, 3f, 6f, 0.1f, 0.3f, 3f, 0, 0, array, array2);
            this.makeLevel(27, 0f, 40f, 50f, 0f, 0f, 0f, 3f, 7f, 0.1f, 0.25f, 3.25f, 0, 0, array, array2);
            this.makeLevel(28, 0f, 0f, 40f, 0f, 50f, 0f, 3f, 7f, 0.1f, 0.25f, 3.25f, 0, 0, array, array2);
            this.makeLevel(29, 10f, 20f, 23f, 5f, 5f, 27f, 3f, 7f, 0.1f, 0.1f, 3.5f, 0, 0, array, array2);
            this.makeLevel(30, 13f, 20f, 20f, 10f, 10f, 17f, 3f, 7f, 0.1f, 0.1f, 3.5f, 0, 0, array, array2);
            this.saveLevels();
            PlayerPrefs.SetString(this.strDefaultLevelsCreated, "true");
        }
        else
        {
            this.loadLevels();
        }
    }
    /// <summary>
    /// Returns without creating anything when totalLevels has reached numLevels, when the number is
    /// outside 1 to numLevels, or when the slot is filled, so a repeated number keeps the first
    /// level made. Example: with numLevels 10, makeLevel(12, ...) stops at the range check.
    /// </summary>
    public virtual void makeLevel(int _levelNum, object _fish, object _under, object _shield, object _split, object _normal, object _fast, object _powerup, object _bad, object _minBuy, object _maxBuy, object _hungerRate, object _numRocks, object _numLogs, object _rockPos, object _logPos)
    {
        if (this.totalLevels >= this.numLevels)
        {
            return;
        }

        if (_levelNum > this.numLevels || _levelNum < 1)
        {
            return;
        }

        if (this.levels[_levelNum - 1] != null)
        {
            return;
        }
        Level level = new Level();
        object rockPos = _rockPos;
        // Position arguments that are not already a UnityScript Array are coerced to one, so they
        // can be cast for Level.init.
        if (!(rockPos is UnityScript.Lang.Array))
        {
            rockPos = Boo.Lang.Runtime.RuntimeServices.Coerce(rockPos, typeof(UnityScript.Lang.Array));
        }
        object logPos = _logPos;
        if (!(logPos is UnityScript.Lang.Array))
        {
            logPos = Boo.Lang.Runtime.RuntimeServices.Coerce(logPos, typeof(UnityScript.Lang.Array));
        }
        level.init(_levelNum, _fish, _under, _shield, _split, _normal, _fast, _powerup, _bad, _minBuy, _maxBuy, _hungerRate, _numRocks, _numLogs, (UnityScript.Lang.Array)rockPos, (UnityScript.Lang.Array)logPos);
        this.levels[_levelNum - 1] = level;
        this.totalLevels++;
    }
    public virtual void loadLevels()
    {
        // Uses the saved count, or 0 when the key is missing, in which case the loop makes
        // nothing.
        int totalNumLevels = PlayerPrefs.GetInt(this.strNumLevels, 0);

        if (this.numLevels == 0)
        {
            return;
        }

        // If the saved count is larger than numLevels, makeLevel's guards drop the extra level
        // numbers.
        for (int i = 0; i < totalNumLevels; i++)
        {
            this.loadLevel(i);
        }

    }
    /// <summary>
    /// Builds level i + 1 with every chance, time, rate and count at zero and with null position
    /// arguments, through the same makeLevel guards.
    /// </summary>
    public virtual void loadLevel(int i)
    {
        int _levelNum = 0;
        float _fish = 0f;
        float _under = 0f;
        float _shield = 0f;
        float _split = 0f;
        float _normal = 0f;
        float _fast = 0f;
        float _powerup = 0f;
        float _bad = 0f;
        float _minBuy = 0f;
        float _maxBuy = 0f;
        float _hungerRate = 0f;
        int _numRocks = 0;
        int _numLogs = 0;
        string str = string.Empty + i;

        this.makeLevel(i + 1, _fish, _under, _shield, _split, _normal, _fast, _powerup, _bad, _minBuy, _maxBuy, _hungerRate, _numRocks, _numLogs, null, null);
    }
    public virtual void saveLevels()
    {
        // Stores numLevels, which loadLevels later reads back as its loop bound.
        PlayerPrefs.SetInt(this.strNumLevels, this.numLevels);

        for (int i = 0; i < this.numLevels; i++)
        {
            this.saveLevel(i);
        }
    }
    public virtual void saveLevel(int i)
    {
        string str = string.Empty + i;
    }
    /// <summary>
    /// Order matters: the flag is cleared so InitLevels takes the default branch, and the fresh
    /// array and zeroed count let makeLevel's empty-slot and count guards pass again.
    /// </summary>
    public virtual void resetLevelsToDefaults()
    {
        PlayerPrefs.SetString(this.strDefaultLevelsCreated, "false");
        this.levels = new Level[this.numLevels];
        this.totalLevels = 0;
        this.InitLevels();
    }
}
