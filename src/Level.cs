/// <summary>
/// Holds one level's spawn odds, purchase-interval bounds, hunger rate and rock and log positions,
/// filled in by init from loosely typed values. InitLevel picks the first random delay. Each
/// Process call then advances a timer by the frame's delta time; once the delay passes, it calls
/// doSpawn and draws a new delay. doSpawn turns the eight chances into cumulative percentage bands
/// and asks the AIDirector found in init to spawn the matching type, so init must run before
/// Process or doSpawn.
/// </summary>
[System.Serializable] public class Level {
public float levelNum;
public float fishSpawnChance;
public float underwaterSpawnChance;
public float shieldSpawnChance;
public float splitSpawnChance;
public float normalSpawnChance;
public float fastSpawnChance;
public float powerupSpawnChance;
public float badSpawnChance;
public float minPurchaseTime;
public float maxPurchaseTime;
public float hungerRate;
public int rockCount;
public UnityEngine.Vector3[] rockPositions;
public int logCount;
public UnityEngine.Vector3[] logPositions;
public float nextPurchaseTime;
public float purchaseTimer;
public AIDirector ai;
public FrogControl frog;
/// <summary>
/// Each argument goes through System.Convert, so any boxed number or numeric string is accepted,
/// and a value that cannot convert throws.
/// </summary>
public virtual void init(object _levelNum, object _fish, object _under, object _shield, object _split, object _normal, object _fast, object _powerup, object _bad, object _minBuy, object _maxBuy, object _hungerRate, object _numRocks, object _numLogs, UnityScript.Lang.Array _rockPos, UnityScript.Lang.Array _logPos) {
    this.levelNum = System.Convert.ToSingle(_levelNum);
    this.fishSpawnChance = System.Convert.ToSingle(_fish);
    this.underwaterSpawnChance = System.Convert.ToSingle(_under);
    this.shieldSpawnChance = System.Convert.ToSingle(_shield);
    this.splitSpawnChance = System.Convert.ToSingle(_split);
    this.normalSpawnChance = System.Convert.ToSingle(_normal);
    this.fastSpawnChance = System.Convert.ToSingle(_fast);
    this.powerupSpawnChance = System.Convert.ToSingle(_powerup);
    this.badSpawnChance = System.Convert.ToSingle(_bad);
    this.minPurchaseTime = System.Convert.ToSingle(_minBuy);
    this.maxPurchaseTime = System.Convert.ToSingle(_maxBuy);
    this.hungerRate = System.Convert.ToSingle(_hungerRate);
    this.rockCount = System.Convert.ToInt32(_numRocks);
    this.logCount = System.Convert.ToInt32(_numLogs);
    // With a count of zero or less the position array is not replaced and keeps whatever it held
    // before.
    if (this.rockCount > 0) {
        this.rockPositions = new UnityEngine.Vector3[this.rockCount];
        // Each element must be a boxed Vector3 or the cast throws.
        for (int i = 0; i < _rockPos.length; ++i) this.rockPositions[i] = (UnityEngine.Vector3)_rockPos[i];
    }
    if (this.logCount > 0) {
        this.logPositions = new UnityEngine.Vector3[this.logCount];
        for (int i = 0; i < _logPos.length; ++i) this.logPositions[i] = (UnityEngine.Vector3)_logPos[i];
    }
    // Both objects are looked up by scene name, and the as casts give null when the component is
    // missing or of another type.
    this.ai = UnityEngine.GameObject.Find("AIDirector").GetComponent("AIDirector") as AIDirector;
    this.frog = UnityEngine.GameObject.Find("FrogOne").GetComponent("FrogControl") as FrogControl;
}
public virtual void InitLevel() {
    this.purchaseTimer = 0f;
    this.nextPurchaseTime = UnityEngine.Random.Range(this.minPurchaseTime, this.maxPurchaseTime);
}
public virtual void Process() {
    // While the tutorial plays the timer is frozen, so no spawns happen and the countdown resumes
    // where it stopped.
    if (!this.ai.isTutorialPlaying()) {
        this.purchaseTimer += UnityEngine.Time.deltaTime;
        if (this.purchaseTimer > this.nextPurchaseTime) {
            this.doSpawn();
            // The timer is reset to zero rather than reduced by the delay, so any overshoot past
            // the delay is dropped.
            this.purchaseTimer = 0f;
            this.nextPurchaseTime = UnityEngine.Random.Range(this.minPurchaseTime, this.maxPurchaseTime);
        }
    }
}
public virtual void doSpawn() {
    // value falls in 0 to 100, and each chance widens a running threshold, so the chances act as
    // percentages. Example: with fish 10, underwater 5 and value 12, the first band fails (12 ≥
    // 10) and the second hits (12 < 15), spawning UnderwaterFly. If the chances sum below 100,
    // rolls past the sum spawn nothing.
    float value = UnityEngine.Random.value * 100;
    float threshold = this.fishSpawnChance;
    if (value < threshold) this.ai.Spawn("NormalFish");
    else {
        threshold += this.underwaterSpawnChance;
        if (value < threshold) this.ai.Spawn("UnderwaterFly");
        else {
            threshold += this.shieldSpawnChance;
            if (value < threshold) this.ai.Spawn("ShieldFly");
            else {
                threshold += this.splitSpawnChance;
                if (value < threshold) this.ai.Spawn("SplitFly");
                else {
                    threshold += this.normalSpawnChance;
                    if (value < threshold) this.ai.Spawn("NormalFly");
                    else {
                        threshold += this.fastSpawnChance;
                        if (value < threshold) this.ai.Spawn("FastFly");
                        else {
                            threshold += this.powerupSpawnChance;
                            if (value < threshold) this.ai.Spawn("PowerupFly");
                            else {
                                threshold += this.badSpawnChance;
                                if (value < threshold) this.ai.Spawn("BadFly");
                            }
                        }
                    }
                }
            }
        }
    }
}
}
