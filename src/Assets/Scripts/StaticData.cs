/*
 * Shared global lookups and settings. They turn card-data strings into enums and map enums to icon
 * names and tooltips. They give friendly or enemy text colours, with Attack and Expedition treated
 * as enemy. They also keep the current scenario ID, the list of anomaly IDs and the mod
 * configuration. ResetStaticData resets card speed and makes sure a mod configuration exists,
 * falling back to a single enabled entry for the default folder. SetModLoading chooses which
 * configuration entry GetLoadingModFolder reports while content loads.
 */
using ParhelionTools.Assertions;
using System.Collections.Generic;
using UnityEngine;

public static class StaticData
{
    /// <summary>
    /// Stays null until SetModConfig or InitModConfig runs; GetLoadingModFolder returns null while
    /// it is unset.
    /// </summary>
    static ModConfig m_ModConfig = null;
    /// <summary>
    /// Returned by GetScenarioID until SetScenarioID replaces it.
    /// </summary>
    static string m_szScenarioID = "TemperateWorld";
    static List<string> m_AnomalyList = new List<string>();
    /// <summary>
    /// -1 means no mod is loading; SetModLoading changes it.
    /// </summary>
    static int m_nLoadingModIndex = -1;

    // Colours
    static Color32 m_FriendlyPrimaryColour = new Color32(90, 128, 154, 255);
    /// <summary>
    /// The enemy primary and secondary colours hold the same value, so enemy text looks the same in
    /// both roles.
    /// </summary>
    static Color32 m_FriendlySecondaryColour = new Color32(125, 163, 177, 255);
    static Color32 m_EnemyPrimaryColour = new Color32(158, 96, 136, 255);
    static Color32 m_EnemySecondaryColour = new Color32(158, 96, 136, 255);
    static Color32 m_BlueprintTextColor = Color.white;
    /// <summary>
    /// These tags match the Color32 values channel for channel; for example, 90,128,154 is #5A809A.
    /// A colour change must be made in both places.
    /// </summary>
    static string m_szFriendlyPrimaryHex = "<color=#5A809A>";
    static string m_szEnemyPrimaryHex = "<color=#9E6088>";
    static string m_szFriendlySecondaryHex = "<color=#7DA3B1>";
    static string m_szEnemySecondaryHex = "<color=#9E6088>";

    // Reserved
    static string[] m_aReservedEventNames = { "Init", "EntersPlay", "LeavesPlay", "Complete", "StartTurn", "EndTurn", "StartGame" };
    /// <summary>
    /// Folder of the single entry that InitModConfig creates, and what GetDefaultModFolder returns.
    /// </summary>
    static string m_szDefaultModFolder = "Core";

    /// <summary>
    /// InitModConfig creates a configuration only when none is set, so one supplied through
    /// SetModConfig survives this reset.
    /// </summary>
    public static void ResetStaticData()
    {
        ActionEnterPlay.ResetCardSpeed();
        InitModConfig();
    }

    // Enums

    public static ECardType StringToCardType(string szType)
    {
        // Matching is exact and case-sensitive; any other string, including "None", maps to
        // ECardType.None.
        if (szType == "Building")
        {
            return ECardType.Building;
        }
        else if (szType == "Colonist")
        {
            return ECardType.Colonist;
        }
        else if (szType == "Tech")
        {
            return ECardType.Tech;
        }
        else if (szType == "Expedition")
        {
            return ECardType.Expedition;
        }
        else if (szType == "Discovery")
        {
            return ECardType.Discovery;
        }
        else if (szType == "Event")
        {
            return ECardType.Event;
        }
        else if (szType == "Attack")
        {
            return ECardType.Attack;
        }
        return ECardType.None;
    }

    /// <summary>
    /// Plural names are listed in enum order and indexed by the enum value; for example, Tech is 2
    /// and gives "Techs". Count and None are at or past Count, so they give "".
    /// </summary>
    public static string CardTypeToPlural(ECardType eType)
    {
        string[] aCardPluralNames = { "Buildings", "Colonists", "Techs", "Expeditions", "Discoveries", "Events", "Attacks" };
        int nMappedValue = (int)eType;

        if(nMappedValue < 0 || nMappedValue >= (int)ECardType.Count)
        {
            return "";
        }

        return aCardPluralNames[nMappedValue];
    }

    /// <summary>
    /// An unrecognised string gives Invalid, which is different from None, since "None" is itself
    /// an accepted value.
    /// </summary>
    public static ERandAppearance StringToOverlayType(string szType)
    {
        if(szType == "None")
        {
            return ERandAppearance.None;
        }
        
        if(szType == "Character")
        {
            return ERandAppearance.Character;
        }

        if(szType == "Soldier")
        {
            return ERandAppearance.Soldier;
        }

        if(szType == "Engineer")
        {
            return ERandAppearance.Engineer;
        }

        return ERandAppearance.Invalid;
    }

    /// <summary>
    /// "All" is accepted as a value, but "None" and "Count" are not matched and fall through to
    /// ECondition.None with every other string.
    /// </summary>
    public static ECondition StringToCondition(string szType)
    {
        if(szType == "Damage")
        {
            return ECondition.Damage;
        }
        if(szType == "Hunger")
        {
            return ECondition.Hunger;
        }
        if(szType == "Thirst")
        {
            return ECondition.Thirst;
        }
        if(szType == "Disease")
        {
            return ECondition.Disease;
        }
        if(szType == "All")
        {
            return ECondition.All;
        }

        return ECondition.None;
    }

    /// <summary>
    /// Any string other than the four skill names, with exact case, gives ESkill.None.
    /// </summary>
    public static ESkill StringToSkill(string szSkill)
    {
        if (szSkill == "Engineering")
        {
            return ESkill.Engineering;
        }
        if (szSkill == "Research")
        {
            return ESkill.Research;
        }
        if (szSkill == "Combat")
        {
            return ESkill.Combat;
        }
        if (szSkill == "Medicine")
        {
            return ESkill.Medicine;
        }

        return ESkill.None;
    }

    /// <summary>
    /// Count, None and All have no icon of their own and get the blank icon.
    /// </summary>
    public static string GetConditionIconName(ECondition eCondition)
    {
        switch (eCondition)
        {
            case ECondition.Damage: return "Condition_Hurt";
            case ECondition.Hunger: return "Condition_Hunger";
            case ECondition.Thirst: return "Condition_Thirst";
            case ECondition.Disease: return "Condition_Sick";
        }

        return "Condition_Blank";
    }

    /// <summary>
    /// Values other than the four skills get the blank skill icon.
    /// </summary>
    public static string GetSkillIconName(ESkill eSkill)
    {
        switch (eSkill)
        {
            case ESkill.Engineering: return "Skill_Eng";
            case ESkill.Research: return "Skill_Sci";
            case ESkill.Combat: return "Skill_Combat";
            case ESkill.Medicine: return "Skill_Med";
        }

        return "Skill_Blank";
    }

    /// <summary>
    /// Count and None fall back to the Event icon rather than a blank one.
    /// </summary>
    public static string GetCardTypeIconName(ECardType eCardType)
    {
        switch (eCardType)
        {
            case ECardType.Building: return "Icon_Type_Building";
            case ECardType.Colonist: return "Icon_Type_Colonist";
            case ECardType.Tech: return "Icon_Type_Tech";
            case ECardType.Expedition: return "Icon_Type_Expedition";
            case ECardType.Discovery: return "Icon_Type_Discovery";
            case ECardType.Event: return "Icon_Type_Event";
            case ECardType.Attack: return "Icon_Type_Attack";
        }

        return "Icon_Type_Event";
    }

    /// <summary>
    /// Count and None get an empty tooltip.
    /// </summary>
    public static string GetCardTypeTooltip(ECardType eCardType)
    {
        switch (eCardType)
        {
            case ECardType.Building: return "Buildings form the heart of your colony.";
            case ECardType.Colonist: return "Colonists work to construct buildings, research\nnew technologies, and explore the planet.";
            case ECardType.Tech: return "Research new technologies to improve\nyour colony and unlock new options.";
            case ECardType.Expedition: return "Expeditions can be sent to explore the planet.";
            case ECardType.Discovery: return "A new discovery!";
            case ECardType.Event: return "An event unfolding.";
            case ECardType.Attack: return "This creature is attacking the colony!";
        }

        return "";
    }

        /// <summary>
        /// The strings carry rich-text bold and sprite tags for the text renderer; values other
        /// than the four skills give "".
        /// </summary>
        public static string GetSkillTooltip(ESkill eSkill)
    {
        switch (eSkill)
        {
            case ESkill.Engineering: return "<b>Engineering (<sprite name=\"Engineering\">)</b>\nProvides a bonus when constructing\nand repairing buildings.";
            case ESkill.Research: return "<b>Research (<sprite name=\"Research\">)</b>\nProvides a bonus when researching new\ntechnologies and making new discoveries.";
            case ESkill.Combat: return "<b>Combat (<sprite name=\"Combat\">)</b>\nProvides a bonus when fighting.";
            case ESkill.Medicine: return "<b>Medicine (<sprite name=\"Medicine\">)</b>\nProvides a bonus when treating injuries.";
        }

        return "";
    }

    /// <summary>
    /// The tooltip depends on both card type and condition. Colonists have text for all four
    /// conditions, while Attack and Building cards only have text for Damage. Every other pairing
    /// returns "".
    /// </summary>
    public static string GetConditionTooltip(ECardType eCardType, ECondition eCondition)
    {
        if (eCardType == ECardType.Colonist)
        {
            switch (eCondition)
            {
                case ECondition.Damage: return "<b>Damage (<sprite name=\"Damage\">)</b>\nSlowly heals over time and can\nbe healed with <b>Medicine (<sprite name=\"Medicine\">)</b>.";
                case ECondition.Hunger: return "<b>Hunger (<sprite name=\"Hunger\">)</b>\nRecovery begins once <b>Food (<sprite name=\"Food\">)</b> is available.";
                case ECondition.Thirst: return "<b>Thirst (<sprite name=\"Thirst\">)</b>\nRecovery begins once <b>Water (<sprite name=\"Water\">)</b> is available.";
                case ECondition.Disease: return "<b>Disease (<sprite name=\"Disease\">)</b>\nMay worsen over time or become contagious.\nCan be healed with <b>Medicine (<sprite name=\"Medicine\">)</b>.";
            }
        }
        else if (eCardType == ECardType.Attack)
        {
            switch (eCondition)
            {
                case ECondition.Damage: return "<b>Damage (<sprite name=\"Damage\">)</b>\nSlowly heals over time.";
            }
        }
        else if (eCardType == ECardType.Building)
        {
            switch (eCondition)
            {
                case ECondition.Damage: return "<b>Damage (<sprite name=\"Damage\">)</b>\nCan be repaired using Engineering (<sprite name=\"Engineering\">).";
            }
        }

        return "";
    }

    /// <summary>
    /// Reads uHex as 0xRRGGBBAA, with red in the top byte. For example, 0x5A809AFF gives
    /// (90,128,154,255). The Color32 result converts to a Color with channels divided by 255.
    /// </summary>
    public static Color HexToColor(uint uHex)
    {
        return new Color32( (byte)((uHex >> 24) & 0xFF), 
                    (byte)((uHex >> 16) & 0xFF),
                    (byte)((uHex >> 8) & 0xFF),
                    (byte)((uHex >> 0) & 0xFF));
    }

    /// <summary>
    /// Strips the directory and the last extension, so "Mods/Core/Farm.json" gives "Farm".
    /// </summary>
    public static string FilePathToPrototypeName(string szFilePath)
    {
        return System.IO.Path.GetFileNameWithoutExtension(szFilePath);
    }

    /// <summary>
    /// Attack and Expedition cards use enemy colours; every other type, None included, uses
    /// friendly colours.
    /// </summary>
    public static Color GetPrimaryTextColour(ECardType eCardType)
    {
        if(eCardType == ECardType.Attack || eCardType == ECardType.Expedition)
        {
            return m_EnemyPrimaryColour;
        }

        return m_FriendlyPrimaryColour;
    }

    public static Color GetSecondaryTextColour(ECardType eCardType)
    {
        if (eCardType == ECardType.Attack || eCardType == ECardType.Expedition)
        {
            return m_EnemySecondaryColour;
        }

        return m_FriendlySecondaryColour;
    }

    /// <summary>
    /// Blueprint text is white whatever the card type.
    /// </summary>
    public static Color GetBlueprintTextColor()
    {
        return m_BlueprintTextColor;
    }

    /// <summary>
    /// Returns only the opening colour tag; the caller must close it with &lt;/color&gt;, as
    /// FormatText does.
    /// </summary>
    public static string GetPrimaryTextColourHex(ECardType eCardType)
    {
        if (eCardType == ECardType.Attack || eCardType == ECardType.Expedition)
        {
            return m_szEnemyPrimaryHex;
        }

        return m_szFriendlyPrimaryHex;
    }

    /// <summary>
    /// Same friendly or enemy split as the primary tag.
    /// </summary>
    public static string GetSecondaryTextColourHex(ECardType eCardType)
    {
        if (eCardType == ECardType.Attack || eCardType == ECardType.Expedition)
        {
            return m_szEnemySecondaryHex;
        }

        return m_szFriendlySecondaryHex;
    }

    /// <summary>
    /// Positive roles take the friendly (Colonist) colours and negative roles take the enemy
    /// (Attack) colours. Bold wraps outside the colour so the closing tags mirror the opening ones.
    /// For example, ("5", PrimaryPositive, true) gives
    /// "&lt;b&gt;&lt;color=#5A809A&gt;5&lt;/color&gt;&lt;/b&gt;".
    /// </summary>
    public static string FormatText(string szText, EColour eColour, bool bBold)
    {
        string szColourHex = "";

        switch(eColour)
        {
            case EColour.PrimaryPositive:
                {
                    szColourHex = StaticData.GetPrimaryTextColourHex(ECardType.Colonist);
                    break;
                }
            case EColour.PrimaryNegative:
                {
                    szColourHex = StaticData.GetPrimaryTextColourHex(ECardType.Attack);
                    break;
                }
            case EColour.SecondaryPositive:
                {
                    szColourHex = StaticData.GetSecondaryTextColourHex(ECardType.Colonist);
                    break;
                }
            case EColour.SecondaryNegative:
                {
                    szColourHex = StaticData.GetSecondaryTextColourHex(ECardType.Attack);
                    break;
                }
        }

        string szFormattedText = "";

        if(bBold)
        {
            szFormattedText += "<b>";
        }

        szFormattedText += szColourHex;
        szFormattedText += szText;
        szFormattedText += "</color>";

        if (bBold)
        {
            szFormattedText += "</b>";
        }

        return szFormattedText;
    }

    public static string GetScenarioID()
    {
        return m_szScenarioID;
    }

    /// <summary>
    /// Replaces the default scenario ID; it keeps its value until set again.
    /// </summary>
    public static void SetScenarioID(string szPrototypeName)
    {
        m_szScenarioID = szPrototypeName;
    }

    /// <summary>
    /// The anomaly list is indexed in the order of AddAnomalyID calls and keeps duplicates.
    /// </summary>
    public static void ResetAnomalyList()
    {
        m_AnomalyList.Clear();
    }

    public static void AddAnomalyID(string szPrototypeName)
    {
        m_AnomalyList.Add(szPrototypeName);
    }

    public static int GetAnomalyCount()
    {
        return m_AnomalyList.Count;
    }

    /// <summary>
    /// An index at or past the count fails the assertion and returns "".
    /// </summary>
    public static string GetAnomalyID(int nIndex)
    {
        if(Assert.True(nIndex < m_AnomalyList.Count, "Anomaly index out of range."))
        {
            return m_AnomalyList[nIndex];
        }

        return "";
    }

    /// <summary>
    /// Replaces any existing configuration, so a later InitModConfig leaves this one in place.
    /// </summary>
    public static void SetModConfig(ModConfig config)
    {
        m_ModConfig = config;
    }

    public static ModConfig GetModConfig()
    {
        return m_ModConfig;
    }

    /// <summary>
    /// Builds a one-entry configuration that enables only the default mod folder, and only when no
    /// configuration is set.
    /// </summary>
    public static void InitModConfig()
    {
        if(m_ModConfig == null)
        {
            m_ModConfig = new ModConfig();
            m_ModConfig.modConfig = new ModStatus[1] { new ModStatus() };
            m_ModConfig.modConfig[0].folder = m_szDefaultModFolder;
            m_ModConfig.modConfig[0].enabled = true;
        }
    }

    /// <summary>
    /// The index refers to entries of the current mod configuration; pass -1 to clear it.
    /// </summary>
    public static void SetModLoading(int nModIndex)
    {
        m_nLoadingModIndex = nModIndex;
    }

    /// <summary>
    /// Returns null when no mod is selected, when there is no configuration, or when the index is
    /// past the end of the entries; otherwise it returns that entry's folder.
    /// </summary>
    public static string GetLoadingModFolder()
    {
        if(m_nLoadingModIndex < 0)
        {
            return null;
        }

        if(m_ModConfig == null)
        {
            return null;
        }

        if(m_nLoadingModIndex >= m_ModConfig.modConfig.Length)
        {
            return null;
        }

        return m_ModConfig.modConfig[m_nLoadingModIndex].folder;
    }

    /// <summary>
    /// Folder used for the fallback configuration in InitModConfig.
    /// </summary>
    public static string GetDefaultModFolder()
    {
        return m_szDefaultModFolder;
    }

    /// <summary>
    /// Names in m_aReservedEventNames are rejected, matched exactly and case-sensitively; any other
    /// name, including an empty one, is accepted.
    /// </summary>
    public static bool IsEventNameValid(string szName)
    {
        foreach( var reservedName in m_aReservedEventNames)
        {
            if(reservedName == szName)
            {
                return false;
            }
        }
        return true;
    }
}
