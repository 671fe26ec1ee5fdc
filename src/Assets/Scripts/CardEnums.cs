/// <summary>
/// Enumerations for change direction, card types, text colour roles, conditions and combat stages;
/// each Count member equals the number of real values before it, which StaticData.CardTypeToPlural
/// uses as its bound.
/// </summary>
public enum EChange
{
    Production,
    Consumption,
    Count
}

public enum ECardType
{
    Building,
    Colonist,
    Tech,
    Expedition,
    Discovery,
    Event,
    Attack,
    Count,
    None
}

public enum EColour
{   
    PrimaryPositive,
    PrimaryNegative,
    SecondaryPositive,
    SecondaryNegative
}

public enum ECondition
{
    Damage,
    Hunger,
    Thirst,
    Disease,
    Count,
    None,
    All
}

public enum ECombatState
{   
    ShowTray,
    Attack,
    Death,
    HideTray,
    Result
}
