/// <summary>
/// Count follows the last real phase, so it equals the number of real phases. None sits after Count
/// so it is not counted.
/// </summary>
public enum EGamePhase
{
    StartPhase = 0,
    CleanupStartPhase = 1,
    MainPhase = 2,
    AttackPhase = 3,
    LuaEventPhase = 4,
    EndPhase = 5,
    CleanupEndPhase = 6,
    SpawnAttackPhase = 7,
    Count = 8,
    None = 9,
}//End of EGamePhase

public enum EGameState
{
    LoadAssets = 0,
    LoadScripts = 1,
    LoadScenario = 2,
    LoadAnomaly = 3,
    Game = 4,
    Count = 5,
    None = 6,
}//End of EGameState

public enum EInputEventType
{
    /// <summary>
    /// None is 0, so a default EInputEventType is None.
    /// </summary>
    None = 0,
    RandomSeed = 1,
    MouseMove = 2,
    LeftDown = 3,
    LeftUp = 4,
    RightDown = 5,
    RightUp = 6,
    EscapePressed = 7,
    AltF4 = 8,
}//End of EInputEventType

public enum EMenuState
{
    LoadMods = 0,
    LoadScripts = 1,
    Ready = 2,
    Count = 3,
    None = 4,
}//End of EMenuState

public enum EMorale
{
    None = 0,
    High = 1,
    Low = 2,
}//End of EMorale

public enum ERandAppearance
{
    /// <summary>
    /// Invalid is 0, so a default ERandAppearance is Invalid, not None.
    /// </summary>
    Invalid = 0,
    None = 1,
    Character = 2,
    Soldier = 3,
    Engineer = 4,
}//End of ERandAppearance

public enum EResource
{
    Food = 0,
    Water = 1,
    Materials = 2,
    Polymers = 3,
    Power = 4,
    FoodStorage = 5,
    WaterStorage = 6,
    Houses = 7,
    Morale = 8,
    Pollution = 9,
    Defence = 10,
    Threat = 11,
    /// <summary>
    /// Count equals the number of resources before it. New resources must go above it.
    /// </summary>
    Count = 12,
}//End of EResource

public enum ESkill
{
    Engineering = 0,
    Research = 1,
    Combat = 2,
    Medicine = 3,
    Count = 4,
    None = 5,
}//End of ESkill

public enum ESoundType
{
    UI = 0,
    Event = 1,
    Card = 2,
    Environment = 3,
    Sting = 4,
    Combat = 5,
    Count = 6,
}//End of ESoundType

public enum EStatSigned
{
    None = 0,
    Normal = 1,
    Inverted = 2,
}//End of EStatSigned
