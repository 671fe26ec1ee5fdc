/*
 * Holds the state of one card: costs, resource stats, skills, conditions, traits, appearance,
 * sound names and scripted events. Setters configure the data after construction. DeepCopy then
 * produces a separate instance bound to a Card, with its own arrays, lists, trait objects and
 * event registrations. Traits and events are first stored by name or definition. They become live
 * TraitData/TraitLua objects or LuaEventManager registrations only when the data is in play or is
 * copied. Labour, skill, condition and housing rules all add up modifiers from the live trait
 * list, so their results change once traits have been instantiated.
 */
using System.Collections.Generic;
using UnityEngine;
using ParhelionTools.Assertions;

public class CardData
{
    //========================================================================================
    // Members
    //========================================================================================
    private ResourceManager	m_ResourceManager;
    /// <summary>
    /// Manager references are fetched once from GameManager in the constructor. MemberwiseClone in
    /// DeepCopy shares these same references with every copy.
    /// </summary>
    private AssetManager		m_AssetManager;
    private ActionManager		m_ActionManager;
    private RandTextManager	m_RandTextManager;
    private TraitFactory		m_TraitFactory;
    private LuaEventManager 	m_LuaEventManager;
    private CardFactory		m_CardFactory;
    /// <summary>
    /// Stays -1 until the constructor assigns the index it was given.
    /// </summary>
    private int 				m_nPrototypeIndex = -1;
    private string 			m_szPrototypeName = "";
    /// <summary>
    /// While empty, GetDisplayName falls back to the prototype name.
    /// </summary>
    private string 			m_szDisplayName = "";
    private string 			m_szDescription = "";
    private string 			m_szImageName = "";
    /// <summary>
    /// Chooses which texture pools AddRandomOverlays draws from. None makes AddRandomOverlays
    /// change nothing.
    /// </summary>
    private ERandAppearance	m_eRandomOverlays = ERandAppearance.None;
    private ECardType 		m_eCardType = ECardType.None;
    private string 			m_szUniqueGroup = "";
    private string 			m_szAttackAnimName = "AttackGun";
    private List<string> 	m_AttackSoundList = new List<string>();
    private string 			m_szAmbientSound = "EventDefault";
    private List<string> 	m_DestructionSoundList = new List<string>();
    /// <summary>
    /// Indexed [resource, change] through GetStat/SetStat. DeepCopy clones it so that copies do not
    /// share the prototype's table.
    /// </summary>
    private int[,] 			m_anStats = new int[(int)EResource.Count, (int)EChange.Count];
    /// <summary>
    /// Owning card. Only DeepCopy assigns it, so data that was never copied keeps it null, and
    /// LevelUp would pass null to ActionManager.
    /// </summary>
    private Card 				m_sCard;
    private bool m_bIsReplacement;
    private bool 				m_bUnlocked = false;
    private bool 				m_bUpgradeUnlocked = false;
    private List<string> 		m_UnlockOnCompleteList = new List<string>();
    private List<string> 		m_UpgradesOnCompleteList = new List<string>();
    private string 			m_szUpgradesTo = "";
    /// <summary>
    /// Acts as a floor in GetWorkersAllowed whatever the type-based rule says. SetCardType resets
    /// it and then sets it again for Tech, Expedition and Attack.
    /// </summary>
    private int 				m_nOverideWorkersAllowed = 0;
    private int 				m_nCost_Labour = 0;
    private int 				m_nCompletedLabour = 0;
    private int 				m_nCost_Materials = 0;
    private int 				m_nCost_Polymers = 0;
    private bool 				m_bVisible = true;
    /// <summary>
    /// Indexed by (int)ESkill. It is sized ESkill.Count - 1, so only skill values below Count - 1
    /// have a slot.
    /// </summary>
    private int[] 				m_anCurrentWorkerSkills = new int[(int)ESkill.Count - 1];
    private int[] 				m_anTotalWorkerSkills = new int[(int)ESkill.Count - 1];   //Don't need to test for GMD on colonists
    private int 				m_nTurnsWorked = 0;
    /// <summary>
    /// Holds one entry per skill level, so a repeated entry means a higher skill. GetSkillTotal
    /// counts the duplicates, and AddSkill keeps the list sorted.
    /// </summary>
    private List<ESkill> 		m_SkillList = new List<ESkill>();
    /// <summary>
    /// Chosen by LevelUp and applied and cleared by CompleteLevelUp. Between those two calls it
    /// holds the skill waiting to be granted.
    /// </summary>
    private ESkill 			m_ePendingSkillIncrease = ESkill.None;
    private bool 				m_bPowerEnabled = true;
    private bool 				m_bCanStrike = true;
    private bool 				m_bCanRandomlySpeak = true;
    private bool 				m_bCanLevelUp = false;
    private int 				m_nCurrentXP = 0;
    private List<Condition> 	m_ConditionList = new List<Condition>();
    private int 				m_nMaxConditions = 0;
    private int 				m_nTimeoutDelay = 0;
    private int 				m_nTimeoutCounter = 0;
    private bool 				m_bComplete = false;
    private bool 				m_bDemolishing = false;
    private bool 				m_bUpgrading = false;
    private bool 				m_bDiscardOnComplete = false;
    private bool 				m_bCanDemolish = false;
    /// <summary>
    /// Null means no explicit setting, and GetCanPowerDown then works the answer out from the power
    /// stats.
    /// </summary>
    private bool? 				m_bCanPowerDown = null;
    private bool 				m_bCanUpgrade = false;
    /// <summary>
    /// Every trait name ever added, whether or not it has a live object. DeepCopy and
    /// GenerateRandomisedData rebuild the live lists from this list.
    /// </summary>
    private List<string> 		m_TraitNameList = new List<string>();
    /// <summary>
    /// Live trait objects, kept index-parallel with m_TraitLuaList. GetTrait returns the entries at
    /// the same index from both lists.
    /// </summary>
    private	List<TraitData> 	m_TraitDataList = new List<TraitData>();
    private List<TraitLua>		m_TraitLuaList = new List<TraitLua>();
    /// <summary>
    /// Controls whether AddTrait and AddEvent act immediately. While it is false, AddCondition's
    /// limit is one lower.
    /// </summary>
    private bool 				m_bInPlay = false;
    private bool 				m_bIsOnStrike = false;
    private bool 				m_bDestructionPending = false;
    private string 			m_szOverlayBodyName = "";
    private string 			m_szOverlayHeadName = "";
    private string 			m_szOverlayFaceName = "";
    private string 			m_szOverlayHairName = "";
    private Color				m_FaceColour = Color.white;
    private Color 				m_HeadColour = Color.white;
    private Color 				m_HairColour = Color.white;
    /// <summary>
    /// Bit n set means the ECondition with value n may be added. SetCardType and
    /// SetConditionAllowed keep it up to date, and AddCondition consults it.
    /// </summary>
    private uint 				m_uConditionAllowedMask = 0;
    /// <summary>
    /// Stored event definitions. They are registered with LuaEventManager when added in play, or
    /// all at once in DeepCopy.
    /// </summary>
    private List<LuaEventDef> 	m_EventDefs = new List<LuaEventDef>();

    public const int			m_nSkilledLabour = 1;
    public const int			m_nUnskilledLabour = 1;
    /// <summary>
    /// Upper bound in GetMaxSkill. Trait modifiers can lower the limit below this but never raise
    /// it above.
    /// </summary>
    public const int			m_nTotalMaxSkills = 5;
    /// <summary>
    /// Upper bound for GetModifiedMaxConditions, however large the base value and trait modifiers
    /// get.
    /// </summary>
    public const int			m_nTotalMaxConditions = 5;
    public const int			m_nRepairLabourRequired = 5;
    public const int			m_nDamageRecoverySpeed = 1;
    public const int			m_nHungerRecoverySpeed = 4;
    public const int			m_nThirstRecoverySpeed = 4;
    public const int			m_nDiseaseRecoverySpeed = 1;
    public const int			m_nDiseaseSpreadChance = 15;
    public const int			m_nDiseaseWorsenChance = 3;
    /// <summary>
    /// Cap on live trait objects in AddTraitInternal. The name list itself has no cap.
    /// </summary>
    public const int			m_nTotalMaxTraits = 5;
    public const int			m_nTwoTraitChance = 5;
    public const int			m_nThreeTraitChance = 1;
    public const int			m_nXPPerTurn = 5;
    /// <summary>
    /// The amount of XP CheckForLevelUp spends for each level granted.
    /// </summary>
    public const int			m_nXPPerLevel = 200;
    public const int			m_nChanceOfNewSkill = 10;

    /// <summary>
    /// Set by the Assign* methods and acted on later by GenerateRandomisedData. This lets several
    /// flags be set before any generation runs.
    /// </summary>
    private bool m_bHasRandomName;
    private bool m_bHasRandomBiography;
    private bool m_bHasRandomTraits;
    /// <summary>
    /// Static scratch list shared by all instances. Each LevelUp call clears and refills it, so its
    /// contents matter only within that call.
    /// </summary>
    private static List<ESkill> m_SkillRandomiser = new List<ESkill>(m_nTotalMaxSkills);

    //========================================================================================
    // Public
    //========================================================================================
    public CardData(string szFilePath, int nPrototypeIndex)
    {
        // The prototype name comes from the file path through StaticData. It is what
        // GetDisplayName returns until a display name is set.
        m_szPrototypeName = StaticData.FilePathToPrototypeName(szFilePath);
        m_nPrototypeIndex = nPrototypeIndex;

        // Manager references are cached here so later methods never look them up. Because
        // MemberwiseClone copies them, copies use the same managers.
        GameManager gameManager = GameManager.GetInstance();
        m_ResourceManager = gameManager.GetResourceManager();
        m_AssetManager = gameManager.GetAssetManager();
        m_ActionManager = gameManager.GetActionManager();
        m_RandTextManager = gameManager.GetRandTextManager();
        m_TraitFactory = gameManager.GetTraitFactory();
        m_LuaEventManager = gameManager.GetLuaEventManager();
        m_CardFactory = gameManager.GetCardFactory();
    }

    //========================================================================================
    public static implicit operator bool(CardData exists)
    {
        // Allows null checks written as if(cardData) instead of comparing with null.
        return exists != null;
    }

    //========================================================================================
    public CardData DeepCopy(Card parent)
    {
        //Copy the basic data, and manually copy over any lists
        CardData newData = (CardData)MemberwiseClone();
        // The only place m_sCard is assigned, which binds the copy to its card.
        newData.m_sCard = parent;
        newData.m_anStats = (int[,])m_anStats.Clone();
        newData.m_UnlockOnCompleteList = new List<string>(m_UnlockOnCompleteList);
        newData.m_UpgradesOnCompleteList = new List<string>(m_UpgradesOnCompleteList);
        newData.m_anCurrentWorkerSkills = (int[])m_anCurrentWorkerSkills.Clone();
        newData.m_anTotalWorkerSkills = (int[])m_anTotalWorkerSkills.Clone();
        newData.m_SkillList = new List<ESkill>(m_SkillList);
        newData.m_TraitNameList = new List<string>(m_TraitNameList);
        newData.m_AttackSoundList = new List<string>(m_AttackSoundList);
        newData.m_DestructionSoundList = new List<string>(m_DestructionSoundList);

        //Deep copy the subclasses
        newData.m_ConditionList = new List<Condition>();
        foreach(Condition condition in m_ConditionList)
        {
            newData.m_ConditionList.Add(condition.DeepCopy());
        }

        // Live traits are rebuilt from names rather than copied. AddTraitInternal fetches each
        // prototype, binds a new TraitData copy to newData and creates its TraitLua. It runs
        // EntersPlay only if the cloned m_bInPlay is true. Names beyond m_nTotalMaxTraits stay in
        // the name list without live objects.
        newData.m_TraitDataList = new List<TraitData>();
        newData.m_TraitLuaList = new List<TraitLua>();
        foreach(string traitName in m_TraitNameList)
        {
            newData.AddTraitInternal(traitName);
        }

        //Deep copy the event defs, and add any internal defs now
        newData.m_EventDefs = new List<LuaEventDef>();
        foreach(LuaEventDef eventDef in m_EventDefs)
        {
            LuaEventDef copiedDef = eventDef.DeepCopy();
            newData.m_EventDefs.Add(copiedDef);
            newData.AddEventInternal(copiedDef);
        }

        return newData;
    }

    //========================================================================================
    public int GetLabourProduced(ECardType eWorkType)
    {
        Assert.Valid(m_ResourceManager);
        // The result starts at m_nSkilledLabour, adds one per matching skill entry for the work
        // type, adds every trait's labour modifier, and is then raised to at least
        // m_nUnskilledLabour. Example: two Engineering entries on a Building with a trait modifier
        // of -1 gives 1 + 2 - 1 = 2. A modifier of -5 gives -2, which is raised to 1.
        int nLabourCount = m_nSkilledLabour;
        // Card types not listed get no skill bonus, only the base amount and the trait modifiers.
        switch (eWorkType)
        {
            case ECardType.Building:
                nLabourCount += GetSkillTotal(ESkill.Engineering);
                break;
            case ECardType.Tech:
                nLabourCount += GetSkillTotal(ESkill.Research);
                break;
            case ECardType.Expedition:
                nLabourCount += GetSkillTotal(ESkill.Combat);
                break;
            case ECardType.Colonist:
                nLabourCount += GetSkillTotal(ESkill.Medicine);
                break;
        }

        //run effects calc here
        for(int i=0; i<m_TraitDataList.Count; i++)
        {
            nLabourCount += m_TraitDataList[i].GetLabourModifier();
        }

        // This floor keeps every worker contributing at least one labour, however negative the
        // trait modifiers total.
        if(nLabourCount < m_nUnskilledLabour)
        {
            nLabourCount = m_nUnskilledLabour;
        }

        return nLabourCount;
    }

    //========================================================================================
    public void SetDisplayName(string szName)
    {
        m_szDisplayName = szName;
    }
    
    //========================================================================================
    public string GetDisplayName()
    {
        // An empty display name means none was set, so the prototype name is shown instead.
        if(m_szDisplayName != "")
        {
            return m_szDisplayName;
        }
        return m_szPrototypeName;
    }

    //========================================================================================
    public string GetPrototypeName()
    {
        return m_szPrototypeName;
    }

    //========================================================================================
    public void SetDescription(string szDescription)
    {
        m_szDescription = szDescription;
    }

    //========================================================================================
    public string GetDescription()
    {
        return m_szDescription;
    }

    //========================================================================================
    public void SetImageName(string szImage)
    {
        m_szImageName = szImage;
    }

    //========================================================================================
    public string GetImageName()
    {
        return m_szImageName;
    }

    //========================================================================================
    public ECardType GetCardType()
    {
        return m_eCardType;
    }

    //========================================================================================
    public Card GetCard()
    {
        return m_sCard;
    }

    //========================================================================================
    public void SetCardType(ECardType eCardType)
    {
        // Every type-dependent flag is reset first, so the outcome depends only on eCardType. Any
        // earlier SetDiscardOnComplete, SetCanDemolish, SetCanUpgrade, SetOverrideWorkersAllowed
        // or SetConditionAllowed call is lost, so those calls must come after this one.
        m_eCardType = eCardType;
        m_nOverideWorkersAllowed = 0;
        m_bDiscardOnComplete = false;
        m_bCanDemolish = false;
        m_bCanUpgrade = false;
        // The mask is cleared here and again through SetConditionAllowed(All, false) below. Both
        // leave it at 0 before the per-type bits are added.
        m_uConditionAllowedMask = 0;
        m_bComplete = false;
        m_bDemolishing = false;
        m_bUpgrading = false;
        SetConditionAllowed(ECondition.All, false);

        // Tech and Expedition cards are discarded when complete and always accept
        // GameRules.m_nMaxWorkers through the override. They get no condition bits, and their
        // condition maximum is also 0.
        if(m_eCardType == ECardType.Tech || m_eCardType == ECardType.Expedition)
        {
            m_bDiscardOnComplete = true;
            m_nOverideWorkersAllowed = GameRules.m_nMaxWorkers;
        }
        else if(m_eCardType == ECardType.Building)
        {
            // Buildings can be demolished and upgraded, and can only take Damage. Their worker
            // count comes from completion and damage in GetWorkersAllowed.
            m_bCanDemolish = true;
            m_bCanUpgrade = true;
            SetConditionAllowed(ECondition.Damage, true);
        }
        else if(m_eCardType == ECardType.Attack)
        {
            // Attack cards always accept the maximum workers and can only take Damage.
            m_nOverideWorkersAllowed = GameRules.m_nMaxWorkers;
            SetConditionAllowed(ECondition.Damage, true);
        }
        else if(m_eCardType == ECardType.Colonist)
        {
            // Colonists may take any condition type, because the mask is set to all bits.
            SetConditionAllowed(ECondition.All, true);
        }
    }

    //========================================================================================
    public void SetOverlayType(ERandAppearance eOverlayType)
    {
        m_eRandomOverlays = eOverlayType;
    }

    //========================================================================================
    public void SetUnique(string szGroupName)
    {
        m_szUniqueGroup = szGroupName;
    }

    //========================================================================================
    public string GetUniqueGrouping()
    {
        return m_szUniqueGroup;
    }

    //========================================================================================
    public void SetAttackAnimName(string szName)
    {
        m_szAttackAnimName = szName;
    }

    //========================================================================================
    public string GetAttackAnimName()
    {
        return m_szAttackAnimName;
    }

    //========================================================================================
    public void AddUnlockOnComplete(string szPrototypeName)
    {
        m_UnlockOnCompleteList.Add(szPrototypeName);
    }

    //========================================================================================
    public void AddUpgradeOnComplete(string szPrototypeName)
    {
        m_UpgradesOnCompleteList.Add(szPrototypeName);
    }

    //========================================================================================
    public bool GetUnlocked()
    {
        return m_bUnlocked;
    }

    //========================================================================================
    public void SetUnlocked(bool bUnlocked)
    {
        m_bUnlocked = bUnlocked;
    }

    //========================================================================================
    public void SetUpgradesTo(string szUpgradesTo)
    {
        m_szUpgradesTo = szUpgradesTo;
    }

    //========================================================================================
    public void UnlockUpgrade(bool bUnlocked)
    {
        m_bUpgradeUnlocked = bUnlocked;
    }    
    
    //========================================================================================
    public bool GetUpgradeUnlocked()
    {
        return m_bUpgradeUnlocked;
    }
    
    //========================================================================================
    public void SetLabourCost(int nCost)
    {
        m_nCost_Labour = nCost;
    }

    //========================================================================================
    public int GetLabourCost()
    {
        return m_nCost_Labour;
    }

    //========================================================================================
    public void SetMaterialsCost(int nCost)
    {
        m_nCost_Materials = nCost;
    }

    //========================================================================================
    public int GetMaterialsCost()
    {
        return m_nCost_Materials;
    }

    //========================================================================================
    public void SetPolymersCost(int nCost)
    {
        m_nCost_Polymers = nCost;
    }

    //========================================================================================
    public int GetPolymersCost()
    {
        return m_nCost_Polymers;
    }

    //========================================================================================
    public int GetStat(EResource eResource, EChange eChange)
    {
        return m_anStats[(int)eResource, (int)eChange];
    }

    //========================================================================================
    public void SetStat(EResource eResource, EChange eChange, int nValue)
    {
        m_anStats[(int)eResource, (int)eChange] = nValue;
    }

    //========================================================================================
    public void AddSkill(ESkill eSkill)
    {
        // None is ignored, so a cleared pending skill or a failed lookup never enters the list.
        if(eSkill == ESkill.None)
        {
            return;
        }

        // A skill added at or past GetMaxSkill is silently dropped. The list is sorted either way,
        // so GetSkillByIndex returns equal skills next to each other in enum order.
        int nMaxSkillCount = GetMaxSkill();
        if(m_SkillList.Count < nMaxSkillCount)
        {
            m_SkillList.Add(eSkill);
        }
        m_SkillList.Sort();
    }

    //========================================================================================
    public int GetSkillTotal(ESkill eSkill)
    {
        int nCount = 0;
        // A linear count of entries equal to eSkill. It gives the skill's level, and 0 when the
        // skill is not held.
        foreach(ESkill skill in m_SkillList)
        {
            if(skill == eSkill)
            {
                nCount++;
            }
        }
        return nCount;
    }

    //========================================================================================
    public ESkill GetSkillByIndex(int nIndex)
    {
        // When the bounds check fails, None is returned instead of indexing the list.
        if(Assert.True(nIndex < m_SkillList.Count, "Skill index out of range."))
        {
            return m_SkillList[nIndex];
        }
        return ESkill.None;
    }

    //========================================================================================
    public int GetSkillCount()
    {
        return m_SkillList.Count;
    }

    //========================================================================================
    public List<string> GetUnlockList()
    {
        return m_UnlockOnCompleteList;
    }

    //========================================================================================
    public List<string> GetUpgradeList()
    {
        return m_UpgradesOnCompleteList;		
    }

    //========================================================================================
    public void SetComplete(bool bComplete)
    {
        m_bComplete = bComplete;
    }

    //========================================================================================
    public bool GetComplete()
    {
        return m_bComplete;
    }

    //========================================================================================
    public void SetDemolishing(bool bDemolishing)
    {
        m_bDemolishing = bDemolishing;
    }

    //========================================================================================
    public bool GetDemolishing()
    {
        return m_bDemolishing;
    }

    //========================================================================================
    public void SetUpgrading(bool bUpgrading)
    {
        m_bUpgrading = bUpgrading;
    }

    //========================================================================================
    public bool GetUpgrading()
    {
        return m_bUpgrading;
    }

    //========================================================================================
    public bool GetPowerEnabled()
    {
        return m_bPowerEnabled;
    }

    //========================================================================================
    public void SetPowerEnabled(bool bEnabled)
    {
        m_bPowerEnabled = bEnabled;
    }

    //========================================================================================
    public int GetCompletedLabour()
    {
        return m_nCompletedLabour;
    }

    //========================================================================================
    public void SetCompletedLabour(int nLabour)
    {
        m_nCompletedLabour = nLabour;
    }

    //========================================================================================
    public void SetCurrentWorkerSkills(ESkill eSkill, int nAmount)
    {
        // eSkill must be below ESkill.Count - 1 to fit the array, or the indexing throws.
        m_anCurrentWorkerSkills[(int)eSkill] = nAmount;
    }

    //========================================================================================
    public int GetCurrentWorkerSkills(ESkill eSkill)
    {
        return m_anCurrentWorkerSkills[(int)eSkill];
    }

    //========================================================================================
    public void ResetTotalWorkerSkills()
    {
        // Clears every slot to 0, ready for totals to be set again.
        for(int i=0; i<m_anTotalWorkerSkills.Length; i++)
        {
            m_anTotalWorkerSkills[i] = 0;
        }
    }

    //========================================================================================
    public void SetTotalWorkerSkills(ESkill eSkill, int nAmount)
    {
        m_anTotalWorkerSkills[(int)eSkill] = nAmount;
    }

    //========================================================================================
    public int GetTotalWorkerSkills(ESkill eSkill)
    {
        return m_anTotalWorkerSkills[(int)eSkill];
    }

    //========================================================================================
    public int GetTurnsWorked()
    {
        return m_nTurnsWorked;
    }

    //========================================================================================
    public void SetTurnsWorked(int nValue)
    {
        m_nTurnsWorked = nValue;
    }

    //========================================================================================
    public void AddCondition(ECondition eCondition)
    {
        // The limit is GetModifiedMaxConditions, one lower while out of play. Example: with a
        // maximum of 3, a card in play can take a third condition, which makes CheckForDestruction
        // true. Out of play only two fit, so the list stops one short of the destruction count.
        int nMaxConditions = GetModifiedMaxConditions();
        if(!m_bInPlay)
        {
            nMaxConditions--;
        }

        //Stop at the max
        if(m_ConditionList.Count >= nMaxConditions)
        {
            return;
        }

        //If conditions aren't allowed, return silently
        if(!GetConditionAllowed(eCondition))
        {
            return;
        }

        //Reset the labour on existing conditions of the same type
        for(int i=0; i<m_ConditionList.Count; i++)
        {
            if(m_ConditionList[i].m_eConditionType == eCondition)
            {
                m_ConditionList[i].m_nTotalLabour = 0;
            }
        }

        Condition condition = new Condition();
        condition.m_eConditionType = eCondition;
        condition.m_nTotalLabour = 0;

        m_ConditionList.Add(condition);
    }

    //========================================================================================
    public void SetMaxConditions(int nMax)
    {
        m_nMaxConditions = nMax;
    }

    //========================================================================================
    public int GetModifiedMaxConditions()
    {
        // Only Building, Attack and Colonist can hold conditions. Other types get 0, which also
        // keeps CheckForDestruction false.
        if(m_eCardType != ECardType.Building && m_eCardType != ECardType.Attack && m_eCardType != ECardType.Colonist)
        {
            return 0;
        }

        int nMod = 0;
        for(int i=0; i<m_TraitDataList.Count; i++)
        {
            nMod += m_TraitDataList[i].GetConditionModifier();
        }

        // Example: a base of 3 with trait modifiers totalling +4 gives 7, which is capped to 5.
        // Negative modifiers can take the result below the base, and even to 0 or below.
        int nMax = m_nMaxConditions + nMod;
        if(nMax > m_nTotalMaxConditions)
        {
            nMax = m_nTotalMaxConditions;
        }

        return nMax;
    }

    //========================================================================================
    public Condition GetConditionByType(ECondition eCondition)
    {
        // Returns the first entry of that type in insertion order, or null when none exists.
        foreach(Condition sCondition in m_ConditionList)
        {
            if(sCondition.m_eConditionType == eCondition)
            {
                return sCondition;
            }
        }
        return null;
    }

    //========================================================================================
    public Condition GetTreatableCondition()
    {
        // Colonists look for Disease first and fall back to Damage. Other types look only for
        // Damage. The result is null when neither is found.
        Condition illness = null;
        if(GetCardType() == ECardType.Colonist)
        {
            illness = GetConditionByType(ECondition.Disease);
        }
        if(!illness)
        {
            illness = GetConditionByType(ECondition.Damage);
        }
        
        return illness;
    }

    //========================================================================================
    public int GetConditionCount()
    {
        return m_ConditionList.Count;
    }

    //========================================================================================
    public Condition GetConditionByIndex(int nIndex)
    {
        if(Assert.True(nIndex < m_ConditionList.Count, "Condition index out of bounds."))
        {
            return m_ConditionList[nIndex];
        }
        return null;
    }

    //========================================================================================
    public void RemoveCondition(Condition condition)
    {
        // Removal is by reference. A condition not in the list is ignored.
        if(m_ConditionList.Contains(condition))
        {
            m_ConditionList.Remove(condition);
        }
    }

    //========================================================================================
    private void RemoveCondition(int nIndex)
    {
        // The index must be within the list, because List.RemoveAt throws on an out-of-range
        // value.
        m_ConditionList.RemoveAt(nIndex);
    }

    //========================================================================================
    public int GetConditionTypeCount(string szCondition)
    {
        int nCount = 0;
        // Names that do not convert map to None and count 0. All counts every condition whatever
        // its type.
        ECondition eCondition = StaticData.StringToCondition(szCondition);
        if(eCondition != ECondition.None)
        {
            foreach(Condition condition in m_ConditionList)
            {
                if(condition.m_eConditionType == eCondition || eCondition == ECondition.All)
                {
                    nCount++;
                }
            }
        }
        return nCount;
    }

    //========================================================================================
    public bool CheckForDestruction()
    {
        // Becomes true once the list reaches the modified maximum. A maximum of 0 or below never
        // triggers, so card types that hold no conditions never report destruction here.
        int nMax = GetModifiedMaxConditions();
        if(nMax > 0 && m_ConditionList.Count >= nMax)
        {
            return true;
        }
        return false;
    }

    //========================================================================================
    public void SetDiscardOnComplete(bool bDiscard)
    {
        m_bDiscardOnComplete = bDiscard;
    }

    //========================================================================================
    public bool GetDiscardOnComplete()
    {
        return m_bDiscardOnComplete;
    }

    //========================================================================================
    public void SetCanDemolish(bool bAllowed)
    {
        m_bCanDemolish = bAllowed;
    }

    //========================================================================================
    public bool GetCanDemolish()
    {
        return m_bCanDemolish;
    }

    //========================================================================================
    public void SetCanPowerDown(bool? bAllowed)
    {
        m_bCanPowerDown = bAllowed;
    }

    //========================================================================================
    public bool GetCanPowerDown()
    {
        // Both power stats are read up front, though they are used only when no explicit setting
        // exists.
        int nPower = GetStat(EResource.Power, EChange.Production);
        int nConsume = GetStat(EResource.Power, EChange.Consumption);

        // With no explicit setting, a card can power down if it produces or consumes any power.
        // Example: Production 0 and Consumption 2 gives true. An explicit true or false always
        // wins over this rule.
        if(!m_bCanPowerDown.HasValue)
        {
            return (nPower != 0 || nConsume != 0);
        }
        return (bool)m_bCanPowerDown;
    }

    //========================================================================================
    public void SetCanUpgrade(bool bAllowed)
    {
        m_bCanUpgrade = bAllowed;
    }

    //========================================================================================
    public bool GetCanUpgrade()
    {
        return m_bCanUpgrade;
    }

    //========================================================================================
    public int GetWorkersAllowed()
    {
        // The type-based maximum is computed first and the override then acts as a floor. Example:
        // a complete, undamaged building with override 0 returns 0. A Tech card keeps the
        // GameRules.m_nMaxWorkers override from SetCardType, so it returns that value until the
        // override changes.
        ECardType eType = GetCardType();
        int nMax = 0;
        switch(eType)
        {
            case ECardType.Building:
            {
                // Unfinished or damaged buildings accept the full GameRules.m_nMaxWorkers.
                bool bDamaged = GetConditionByType(ECondition.Damage) != null;
                if(!m_bComplete || bDamaged)
                {
                    nMax = GameRules.m_nMaxWorkers;
                }
            }break;
            case ECardType.Colonist:
            {
                // A damaged or diseased colonist accepts a single worker. A healthy one accepts
                // none unless overridden.
                bool bDamaged = GetConditionByType(ECondition.Damage) != null;
                bool bIll = GetConditionByType(ECondition.Disease) != null;
                if(bDamaged || bIll)
                {
                    nMax = 1;
                }
            }break;
        }
        return Mathf.Max(nMax, m_nOverideWorkersAllowed);
    }

    //========================================================================================
    public void SetOverrideWorkersAllowed(int nMaxWorkers)
    {
        m_nOverideWorkersAllowed = nMaxWorkers;
    }

    //========================================================================================
    public bool GetUpgradeAvailable()
    {
        // An upgrade is available only when all of these hold: the card is complete or already
        // upgrading, an upgrade target name is set, and the upgrade has been unlocked.
        if(m_bComplete || m_bUpgrading)
        {
            if(m_szUpgradesTo != "")
            {
                return m_bUpgradeUnlocked;
            }
        }
        return false;
    }

    //========================================================================================
    public string GetUpgradeCard()
    {
        return m_szUpgradesTo;
    }

    //========================================================================================
    public void AddRandomOverlays()
    {
        // A local copy of the type is used so that the hair reroll below does not change
        // m_eRandomOverlays for later calls.
        ERandAppearance eType = m_eRandomOverlays;

        if(eType != ERandAppearance.None)
        {
            //Body.
            if(eType == ERandAppearance.Soldier)
            {
                // Soldiers draw from their own body pool. Every other appearance type uses the
                // generic body pool.
                m_szOverlayBodyName = m_AssetManager.GetRandomTextureName(AssetManager.ERandTextureType.SoldierBody);
            }
            else
            {
                m_szOverlayBodyName = m_AssetManager.GetRandomTextureName(AssetManager.ERandTextureType.Body);
            }

            //Head & Face.
            m_szOverlayHeadName = m_AssetManager.GetRandomTextureName(AssetManager.ERandTextureType.Head);
            // The head gets a random colour from AssetManager, while the face is reset to white
            // below.
            m_HeadColour = m_AssetManager.GetRandomHeadColour();
            m_szOverlayFaceName = m_AssetManager.GetRandomTextureName(AssetManager.ERandTextureType.Face);
            m_FaceColour = Color.white;

            //Hair.
            if(eType == ERandAppearance.Soldier || eType == ERandAppearance.Engineer)
            {
                // Soldiers and engineers can switch to the generic hair pool, which also picks a
                // random hair colour. GameRules.m_nRandomHairOverride sets how often the switch
                // happens.
                if(Rand.GetInt(0, m_nChanceOfNewSkill) < GameRules.m_nRandomHairOverride)
                {
                    eType = ERandAppearance.Character;
                }
            }

            // Only the default branch sets m_HairColour. Soldier and engineer hair keep whatever
            // colour is already held, which is white unless SetHairColour changed it.
            switch(eType)
            {
            case ERandAppearance.Soldier:
                m_szOverlayHairName = m_AssetManager.GetRandomTextureName(AssetManager.ERandTextureType.SoldierHair);
                break;
            case ERandAppearance.Engineer:
                m_szOverlayHairName = m_AssetManager.GetRandomTextureName(AssetManager.ERandTextureType.EngineerHair);
                break;
            default:
                m_szOverlayHairName = m_AssetManager.GetRandomTextureName(AssetManager.ERandTextureType.Hair);
                m_HairColour = m_AssetManager.GetRandomHairColour();
                break;
            }
        }
    }

    //========================================================================================
    public string GetFullDescription()
    {
        // Builds rich text from the plain description. It adds an Unlocks line and/or an Upgrades
        // line, each listing display names resolved through CardFactory. When both lists are empty
        // the description is returned unchanged.
        string szColour = StaticData.GetPrimaryTextColourHex(GetCardType());
        string szDescription = GetDescription();
        List<string> UnlockList = GetUnlockList();
        List<string> UpgradeList = GetUpgradeList();

        if(UnlockList.Count > 0 || UpgradeList.Count > 0)
        {
            // A blank-line separator is added only when there is description text before the
            // centred block.
            if(szDescription.Length > 0)
            {
                szDescription += "\n\n";
            }
            // Everything after this point is centred and shown in the type's primary text colour
            // until the closing tags.
            szDescription += "<align=\"center\">" + szColour;
            if(UnlockList.Count>0)
            {
                szDescription += "Unlocks: ";
                for(int i=0; i<UnlockList.Count; i++)
                {
                    string szUnlock = UnlockList[i];
                    CardData unlockData = m_CardFactory.GetCardData(szUnlock);
                    if(Assert.Valid(unlockData, "Card unlock not found:", szUnlock))
                    {
                        szDescription += unlockData.GetDisplayName();
                        // A comma follows every entry except the last index. Example: three
                        // unlocks give "A, B, C".
                        if(i<UnlockList.Count-1)
                        {
                            szDescription += ", ";
                        }
                    }
                }
            }

            if(UpgradeList.Count > 0)
            {
                // A line break between Unlocks and Upgrades is added only when both lines are
                // present.
                if(UnlockList.Count>0)
                {
                    szDescription += "\n";
                }
                szDescription += "Upgrades: ";
                for(int i=0; i<UpgradeList.Count; i++)
                {
                    string szUpgrade = UpgradeList[i];
                    CardData upgradeData = m_CardFactory.GetCardData(szUpgrade);
                    if(Assert.Valid(upgradeData, "Card unlock not found:", szUpgrade))
                    {
                        szDescription += upgradeData.GetDisplayName();
                        if(i<UpgradeList.Count-1)
                        {
                            szDescription += ", ";
                        }
                    }
                }
            }

            // Closes the colour and align tags around both lines, whichever of the two were
            // written.
            szDescription += "</color></align>";
        }

        return szDescription;
    }

    //========================================================================================
    public string GetProductionDescription()
    {
        // Writes one sprite-plus-number entry per resource with a nonzero net change, in EResource
        // order. Resources that net zero are left out, so a card with balanced stats returns an
        // empty string.
        string szDescription = "";
        for(int i=0; i<(int)EResource.Count; i++)
        {
            EResource eResource = (EResource)i;
            
            int nProduces = GetStat(eResource, EChange.Production);
            int nConsumes = GetStat(eResource, EChange.Consumption);
            int nDelta = nProduces - nConsumes;

            if(nDelta != 0)
            {
                // The sprite name is the enum value's name, so a sprite asset must exist with that
                // exact name.
                szDescription += "<sprite name=\"" + eResource + "\">";
                // The format "+0;-#" always shows a sign. Example: producing 4 and consuming 1
                // gives "+3"; producing 3 and consuming 5 gives "-2".
                szDescription += nDelta.ToString("+0;-#") + "   ";
            }
        }
        return szDescription;
    }

    //========================================================================================
    public void SetTimeoutDelay(int nDelay)
    {
        //When this function is called, completed labour will need resetting.
        m_nCompletedLabour = 0;
        // The counter also restarts, so the new delay counts from zero.
        m_nTimeoutCounter = 0;
        m_nTimeoutDelay = nDelay;
    }

    //========================================================================================
    public int GetTimeoutDelay()
    {
        return m_nTimeoutDelay;
    }

    //========================================================================================
    public void SetTimeoutCounter(int nCounter)
    {
        m_nTimeoutCounter = nCounter;
    }

    //========================================================================================
    public int GetTimeoutCounter()
    {
        return m_nTimeoutCounter;
    }

    //========================================================================================
    public void SetCanLevelUp(bool bCanLevelUp)
    {
        m_bCanLevelUp = bCanLevelUp;
    }

    //========================================================================================
    public bool GetCanLevelUp()
    {
        return m_bCanLevelUp;
    }

    //========================================================================================
    public void AddXP(int nAmount)
    {
        // Adds the given amount with no check. A level is granted only when CheckForLevelUp runs.
        m_nCurrentXP += nAmount;
    }

    //========================================================================================
    public void EarnXP()
    {
        // Adds the fixed per-turn amount, m_nXPPerTurn.
        m_nCurrentXP += m_nXPPerTurn;
    }

    //========================================================================================
    public void CheckForLevelUp()
    {
        // Grants at most one level per call, and any leftover XP carries over. Example: 450 XP
        // becomes 250 after one call, and a second call is needed to reach 50.
        if(m_nCurrentXP >= m_nXPPerLevel)
        {
            m_nCurrentXP -= m_nXPPerLevel;
            LevelUp();
        }
    }
    
    //========================================================================================
    public void LevelUp(bool bImmediate = false)
    {
        // Cards not flagged by SetCanLevelUp never gain skills here.
        if(GetCanLevelUp() == false)
        {
            return;
        }

        int nCurrentSkillCount = GetSkillCount();
        int nMaxSkillCount = GetMaxSkill();
        // At the skill cap nothing is chosen and no action is queued. Below it, a card with no
        // skills always takes the new-skill branch, because the weighted list in the other branch
        // would be empty.
        if(nCurrentSkillCount < nMaxSkillCount)
        {
            //Gather LevelUp candidates
            if(Rand.GetInt(0, 100) < m_nChanceOfNewSkill || nCurrentSkillCount == 0)
            {
                //Look for any missing skills amongst current skill lists
                m_SkillRandomiser.Clear();
                // The candidates are skills the card does not hold at all. The loop stops before
                // ESkill.Count - 1, the same range as the worker skill arrays.
                for(int i=0; i<((int)ESkill.Count - 1); i++)        //dont allow GMD
                {
                    if(GetSkillTotal((ESkill)i) == 0)
                    {
                        m_SkillRandomiser.Add((ESkill)i);
                    }
                }

                // The random index selects one candidate, and each missing skill has the same
                // weight.
                int nRnd = Rand.GetInt(0, m_SkillRandomiser.Count);
                m_ePendingSkillIncrease = m_SkillRandomiser[nRnd];
            }
            else
            {
                //We add each skill to a new list as many times as it appears in the skill list
                m_SkillRandomiser.Clear();
                // Each held skill appears once per entry, so the pick is weighted by current
                // level. Example: [Engineering, Engineering, Research] builds a list of three in
                // which Engineering is twice as likely as Research.
                for(int i=0; i<((int)ESkill.Count - 1); i++)    //dont allow GMD
                {
                    int nCount = GetSkillTotal((ESkill)i);
                    for(int j=0; j<nCount; j++)
                    {
                        m_SkillRandomiser.Add((ESkill)i);
                    }
                }

                int nRnd = Rand.GetInt(0, m_SkillRandomiser.Count);
                m_ePendingSkillIncrease = m_SkillRandomiser[nRnd];
            }

            // Immediate mode applies the skill now. Otherwise ActionManager receives a level-up
            // action for the card, and the choice stays in m_ePendingSkillIncrease for
            // CompleteLevelUp.
            if(bImmediate)
            {
                CompleteLevelUp();
            }
            else
            {
                m_ActionManager.AddAction_LevelUp(GetCard(), m_ePendingSkillIncrease);
            }
        }
    }

    //========================================================================================
    public void CompleteLevelUp()
    {
        // The pending skill is applied only when it is below ESkill.Count - 1, and is then
        // cleared. AddSkill still drops it if the card is at its skill cap.
        if(m_ePendingSkillIncrease < (ESkill.Count - 1))
        {
            AddSkill(m_ePendingSkillIncrease);
            m_ePendingSkillIncrease = ESkill.None;
        }
    }

    //========================================================================================
    public void AddTrait(string szTraitPrototypeName)
    {
        // The name is always recorded. Live objects are created now only in play; otherwise
        // DeepCopy or GenerateRandomisedData creates them later from the name list.
        m_TraitNameList.Add(szTraitPrototypeName);
        if(m_bInPlay)
        {
            AddTraitInternal(szTraitPrototypeName);
        }
    }

    //========================================================================================
    private void AddTraitInternal(string szTraitPrototypeName)
    {
        // The cap applies to live traits only, so names past m_nTotalMaxTraits produce nothing.
        if(m_TraitDataList.Count < m_nTotalMaxTraits)
        {
            TraitData traitData; LuaDef traitLuaDef;
            // The lookup fills both outputs. When traitData tests false, nothing is added for this
            // name.
            m_TraitFactory.GetTraitPrototype(szTraitPrototypeName, out traitData, out traitLuaDef);

            if(traitData)
            {
                // The copy is bound to this data so that per-card trait state is kept apart from
                // the factory's prototype.
                TraitData traitDataCopy = traitData.DeepCopy(this);
                m_TraitDataList.Add(traitDataCopy);  //We need a copy to carry data across
                // The TraitLua is built from the definition's code and file name and tied to the
                // copied data. It is appended in step with m_TraitDataList so the indices stay
                // aligned for GetTrait.
                TraitLua traitLua = new TraitLua(traitLuaDef.m_szLuaCode, traitLuaDef.m_szFileName, traitDataCopy);
                m_TraitLuaList.Add(traitLua);
                if(m_bInPlay)
                {
                    // EntersPlay runs only for cards already in play. Traits instantiated out of
                    // play skip it here.
                    traitLua.RunLua("EntersPlay");
                }

            }
        }
    }

    //========================================================================================
    public int GetTraitCount()
    {
        return m_TraitDataList.Count;
    }

    //========================================================================================
    public void GetTrait(int nTraitIndex, out TraitData traitData, out TraitLua traitLua)
    {
        // On a bad index, both outputs are set to null together.
        if(Assert.True(nTraitIndex < m_TraitDataList.Count, "Requested trait index out of bounds."))
        {
            traitData = m_TraitDataList[nTraitIndex];
            traitLua = m_TraitLuaList[nTraitIndex];
        }
        else
        {
            traitData = null;
            traitLua = null;
        }
    }

    //========================================================================================
    public TraitData GetTraitData(int nTraitIndex)
    {
        if(Assert.True(nTraitIndex < m_TraitDataList.Count, "Requested trait index out of bounds."))
        {
            return m_TraitDataList[nTraitIndex];
        }
        return null;
    }

    //========================================================================================
    public int GetRequiredHouses()
    {
        // Colonists need one house plus their traits' house modifiers. Every other type needs 0.
        // Example: modifiers of +1 and +1 give 3.
        if(GetCardType() == ECardType.Colonist)
        {
            int nRequiredHouses = 1;
            for(int i=0; i<m_TraitDataList.Count; i++)
            {
                nRequiredHouses += m_TraitDataList[i].GetHousesModifier();
            }
            return nRequiredHouses;
        }
        return 0;
    }

    //========================================================================================
    public int GetMoraleModifiers()
    {
        // The sum of every live trait's morale modifier, and 0 with no live traits.
        int nMod = 0;
        for(int i=0; i<m_TraitDataList.Count; i++)
        {
            nMod += m_TraitDataList[i].GetMoraleModifier();
        }
        return nMod;
    }

    //========================================================================================
    public int GetMaxSkill()
    {
        // Trait modifiers are added to m_nTotalMaxSkills and then capped at it, so only reductions
        // take effect. Example: -2 gives 3, and +1 is clamped back to 5.
        int nMod = 0;
        for(int i=0; i<m_TraitDataList.Count; i++)
        {
            nMod += m_TraitDataList[i].GetMaxSkillModifier();
        }

        int nMax = m_nTotalMaxSkills + nMod;
        if(nMax > m_nTotalMaxSkills)
        {
            nMax = m_nTotalMaxSkills;
        }

        return nMax;
    }

    //========================================================================================
    public int GetPrototypeIndex()
    {
        return m_nPrototypeIndex;
    }

    //========================================================================================
    public void SetIsInPlay(bool bInPlay)
    {
        m_bInPlay = bInPlay;
    }

    //========================================================================================
    public bool GetIsInPlay()
    {
        return m_bInPlay;
    }

    //========================================================================================
    public string GetBodyOverlay()
    {
        return m_szOverlayBodyName;
    }

    //========================================================================================
    public string GetHeadOverlay()
    {
        return m_szOverlayHeadName;
    }

    //========================================================================================
    public string GetFaceOverlay()
    {
        return m_szOverlayFaceName;
    }

    //========================================================================================
    public string GetHairOverlay()
    {
        return m_szOverlayHairName;
    }

    //========================================================================================
    public Color GetHeadColour()
    {
        return m_HeadColour;
    }

    //========================================================================================
    public Color GetHairColour()
    {
        return m_HairColour;
    }
    
    //========================================================================================
    public Color GetFaceColour()
    {
        return m_FaceColour;
    }

    //========================================================================================
    public void AssignRandomName() 
    { 
        //assignment is separated from generation in order to allow for multiple waves
        m_bHasRandomName = true;
    }
    
    //========================================================================================
    public void AssignRandomBiography() 
    { 
        //assignment is separated from generation in order to allow for multiple waves
        m_bHasRandomBiography = true;
    }
    
    //========================================================================================
    public void AssignRandomTraits() 
    { 
        //assignment is separated from generation in order to allow for multiple waves
        m_bHasRandomTraits = true;
    }
    
    //========================================================================================
    public void GenerateRandomisedData() 
    { 
        // Order matters here. The name is set before the biography because SetBiography embeds
        // GetDisplayName.
        if(m_bHasRandomName)
        {
            string szName = m_RandTextManager.GetRandomName();
            SetDisplayName(szName);
        }
        
        if(m_bHasRandomBiography)
        {
            // Likes and the dislike are three independent draws, so repeated interests are
            // possible.
            string szBorn = m_RandTextManager.GetRandomOrigin();
            string szLike1 = m_RandTextManager.GetRandomInterest();
            string szLike2 = m_RandTextManager.GetRandomInterest();
            string szDislike = m_RandTextManager.GetRandomInterest();
            SetBiography(szBorn, szLike1, szLike2, szDislike);
        }

        if(m_bHasRandomTraits)
        {
            // After the factory call, every name in m_TraitNameList is passed to AddTraitInternal,
            // subject to its trait cap.
            m_TraitFactory.AddRandomTraits(this);
            foreach(string szTrait in m_TraitNameList)
            {
                AddTraitInternal(szTrait);
            }            
        }
        
        if(GetCanLevelUp())
        {
            // Starting XP is a random multiple of m_nXPPerTurn, so cards flagged to level up begin
            // at different points toward their first level.
            m_nCurrentXP = Rand.GetInt(0, m_nChanceOfNewSkill) * m_nXPPerTurn;
        }
        
        // Runs last and changes nothing when the overlay type is None.
        AddRandomOverlays();
    }

    //========================================================================================
    public void SetBiography(string szOrigin, string szLike1, string szLike2, string szDislikes)
    {
        // Replaces the whole description. Example: origin O, likes A and B, and dislike C give
        // "Name is from O. They like A and B, but dislike C."
        string szNameTag = GetDisplayName();
        m_szDescription = szNameTag + " is from " + szOrigin + ".";
        m_szDescription += " They like " + szLike1 + " and " + szLike2 + ", but dislike " + szDislikes + ".";
    }

    //========================================================================================
    public void SetOnStrike(bool bOnStrike)
    {
        m_bIsOnStrike = bOnStrike;
    }

    //========================================================================================
    public bool GetOnStrike()
    {
        return m_bIsOnStrike;
    }

    //========================================================================================
    public void SetCanStrike(bool bCanStrike)
    {
        m_bCanStrike = bCanStrike;
    }

    //========================================================================================
    public bool GetCanStrike()
    {
        return m_bCanStrike;
    }

    //========================================================================================
    public void SetConditionAllowed(ECondition eCondition, bool bAllowed)
    {
        // All sets or clears every bit at once. Any other value below Count changes only its own
        // bit, and values at or above Count are ignored.
        if(eCondition == ECondition.All)
        {
            if(bAllowed)
            {
                m_uConditionAllowedMask = 0xFFFFFFFF;
            }
            else
            {
                m_uConditionAllowedMask = 0;
            }
        }
        else if(eCondition < ECondition.Count)
        {
            // Example: a condition with value 2 maps to bit 0b100. Clearing it leaves every other
            // bit as it was.
            uint uBit = (uint)(1 << (int)eCondition);
            if(bAllowed)
            {
                m_uConditionAllowedMask |= uBit;
            }
            else
            {
                m_uConditionAllowedMask &= ~uBit;
            }
        }
    }

    //========================================================================================
    public bool GetConditionAllowed(ECondition eCondition)
    {
        // Values at or above ECondition.Count always report false. Other values report whether
        // their bit is set.
        if(eCondition < ECondition.Count)
        {
            uint uBit = (uint)(1 << (int)eCondition);
            return ((m_uConditionAllowedMask & uBit) != 0);
        }
        return false;
    }

    //========================================================================================
    public void SetCanRandomlySpeak(bool bCanSpeak)
    {
        m_bCanRandomlySpeak = bCanSpeak;
    }

    //========================================================================================
    public bool GetCanRandomlySpeak()
    {
        return m_bCanRandomlySpeak;
    }

    //========================================================================================
    public bool GetIsReplacement()
    {
        return m_bIsReplacement;
    }

    //========================================================================================
    public void SetIsReplacement(bool bIsReplacement)
    {
        m_bIsReplacement = bIsReplacement;
    }

    //========================================================================================
    public void SetVisible(bool bVisible)
    {
        m_bVisible = bVisible;
    }

    //========================================================================================
    public bool GetVisible()
    {
        return m_bVisible;
    }

    //========================================================================================
    public bool GetIsFunctional()
    {
        // A card counts as functional only when it is complete, powered and visible, all three at
        // once.
        return (m_bComplete && m_bPowerEnabled && m_bVisible);
    }

    //========================================================================================
    public void SetBodySprite(string szSpriteName)
    {
        m_szOverlayBodyName = szSpriteName;
    }

    //========================================================================================
    public void SetHeadSprite(string szSpriteName)
    {
        m_szOverlayHeadName = szSpriteName;
    }

    //========================================================================================
    public void SetFaceSprite(string szSpriteName)
    {
        m_szOverlayFaceName = szSpriteName;
    }

    //========================================================================================
    public void SetHairSprite(string szSpriteName)
    {
        m_szOverlayHairName = szSpriteName;
    }

    //========================================================================================
    public void SetSkinColour(uint uColor)
    {
        // The skin colour is stored as the head colour, the same field AddRandomOverlays
        // randomises.
        m_HeadColour = StaticData.HexToColor(uColor);
    }

    //========================================================================================
    public void SetHairColour(uint uColor)
    {
        m_HairColour = StaticData.HexToColor(uColor);
    }

    //========================================================================================
    public void SetFaceColour(uint uColor)
    {
        m_FaceColour = StaticData.HexToColor(uColor);
    }

    //========================================================================================
    public void AddEvent(string szEventName, int nDelay, bool bActiveOnly)
    {
        // The definition is always stored so that DeepCopy can register it for copies. It is
        // registered with LuaEventManager now only when the card is in play.
        LuaEventDef eventDef = new LuaEventDef();
        eventDef.m_szName = szEventName;
        eventDef.m_nDelay = nDelay;
        eventDef.m_bActiveOnly = bActiveOnly;
        m_EventDefs.Add(eventDef);

        if(m_bInPlay)
        {
            AddEventInternal(eventDef);
        }
    }

    //========================================================================================
    private void AddEventInternal(LuaEventDef eventDef)
    {
        // Registers the event for this card instance with its stored delay and active-only flag.
        m_LuaEventManager.AddCardEvent(this, eventDef.m_szName, eventDef.m_nDelay, eventDef.m_bActiveOnly);
    }

    //========================================================================================
    public void RepeatEvent(string szEventName)
    {
        // Keyed by prototype name and event name rather than by this instance.
        m_LuaEventManager.RepeatEvent(m_szPrototypeName, szEventName);
    }

    //========================================================================================
    public void SetDestructionPending(bool bPending)
    {
        m_bDestructionPending = bPending;
    }

    //========================================================================================
    public bool GetDestructionPending()
    {
        return m_bDestructionPending;
    }

    //========================================================================================
    public string GetAmbientSound()
    {
        return m_szAmbientSound;
    }

    //========================================================================================
    public void SetAmbientSound(string szSoundName)
    {
        m_szAmbientSound = szSoundName;
    }

    //========================================================================================
    public void AddAttackSound(string szSoundName)
    {
        m_AttackSoundList.Add(szSoundName);
    }

    //========================================================================================
    public string GetAttackSound()
    {
        // Returns an empty string when no sounds are stored. Otherwise it picks one at random.
        int nSoundCount = m_AttackSoundList.Count;
        if(nSoundCount == 0)
        {
            return "";
        }
        
        // The int overload of UnityEngine.Random.Range excludes its maximum, so the index is
        // always valid.
        int nRnd = UnityEngine.Random.Range(0, nSoundCount);
        return m_AttackSoundList[nRnd];
    }

    //========================================================================================
    public void AddDestructionSound(string szSound)
    {
        m_DestructionSoundList.Add(szSound);
    }

    //========================================================================================
    public string GetDestructionSound()
    {
        // Same pattern as GetAttackSound: empty string for an empty list, otherwise a random
        // entry.
        int nSoundCount = m_DestructionSoundList.Count;
        if(nSoundCount == 0)
        {
            return "";
        }
        
        int nRnd = UnityEngine.Random.Range(0, nSoundCount);
        return m_DestructionSoundList[nRnd];
    }
}
