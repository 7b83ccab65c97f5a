/// <summary>
/// Names the game's sound effects, each pinned to an explicit number from 0 to 29, so a stored or
/// serialized value keeps pointing at the same effect even if members are reordered.
/// </summary>
[System.Serializable]
public enum AudioFX
{
    Great = 0,
    Awesome = 1,
    BugSplat1 = 2,
    BugSplat2 = 3,
    BugSplat3 = 4,
    BonusTimeFlying = 5,
    BonusTimeAwarded = 6,
    CannonFuse = 7,
    CannonFire = 8,
    ClockFlying = 9,
    ClockCaptured = 10,
    Combo = 11,
    EatTimeBug = 12,
    EatNormalFly = 13,
    EatNormalFlyTwo = 14,
    EatNormalFlyThree = 15,
    EatFastFly = 16,
    EatStrongFly = 17,
    ClockTick = 18,
    ObjectiveFly = 19,
    SpiderOut = 20,
    SpiderBack = 21,
    TimeBugChangeToBad = 22,
    StartGameClapping = 23,
    EndGameClapping = 24,
    CrowdTalking = 25,
    SpiderCombo = 26,
    SameColorCombo = 27,
    LevelDown = 28,
    EatBadTimeBug = 29
}
