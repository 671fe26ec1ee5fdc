/*
 * Holds one card's per-instance gameplay data on its game object and routes lifecycle events
 * (entering play, turn start and end, completion, leaving play) to the card's own Lua script and
 * to its trait scripts. Awake caches the managers and the sibling CardUI and CardJob components.
 * SetupCard must then run before any other method, because it creates the CardData and CardLua
 * that the other methods read. At end of turn, colonist conditions recover first, then workers are
 * processed and the scripts run, and finally the card is either destroyed or earns experience and
 * advances its timeout. Condition records one ailment and the labour accumulated toward removing
 * it.
 */
using System.Collections.Generic;
using UnityEngine;
using ParhelionTools.Assertions;

/// <summary>
/// Per-card ailment record; UpdateRecovery adds labour to it and removes it once the labour reaches
/// CardData.m_nRepairLabourRequired.
/// </summary>
public class Condition
{
    // Virtual false check
    public static implicit operator bool(Condition exists)
    {
        // Lets callers write if (condition) as a null check.
        return exists != null;
    }

    // Make a copy of a condition
    public Condition DeepCopy()
    {
        // Every field is a value type, so the shallow MemberwiseClone yields a fully independent
        // copy.
        return (Condition)this.MemberwiseClone();
    }
    
    public ECondition m_eConditionType  = ECondition.None;
    /// <summary>
    /// Starts true so that UpdateRecovery skips a new condition for one turn, clears the flag, and
    /// only applies effects from the following turn.
    /// </summary>
    public bool m_bAddedThisTurn        = true;
    public int m_nTotalLabour           = 0;
};

///////////////
public class Card : MonoBehaviour  
{
    // Script Managers
    CardManager m_CardManager;
    ResourceManager m_ResourceManager;

    // Card Data
    CardUI      m_sCardUI;
    CardJob     m_sCardJob;
    private CardData m_CardData;
    private CardLua m_CardLua;

    /// <summary>
    /// Stays 0 until SetupCard assigns a fresh ID.
    /// </summary>
    int m_nInstanceID = 0;

    void Awake()
    {
        GameManager gameManager = GameManager.GetInstance();
        m_CardManager = gameManager.GetCardManager();
        m_ResourceManager = gameManager.GetResourceManager();

        m_sCardUI = GetComponent<CardUI>();
        m_sCardJob = GetComponent<CardJob>();
    }

    /// <summary>
    /// The prototype is deep-copied, so changes made to this card's data never reach the shared
    /// prototype or other cards. The Lua wrapper is bound to the copy before randomisation; passing
    /// bCreatingNew as false skips randomisation and keeps the copied values.
    /// </summary>
    public void SetupCard(CardData cardPrototype, LuaDef luaDef, bool bCreatingNew)
    {
        m_nInstanceID = InstanceID.NewID();

        // Make a copy of the specified card
        m_CardData = cardPrototype.DeepCopy(this);

        // Set Behaviour specific to this card prototype
        m_CardLua = new CardLua(luaDef.m_szLuaCode, luaDef.m_szFileName, m_CardData);

        if (bCreatingNew)
        {
            m_CardData.GenerateRandomisedData();
        }

        // The UI and job components receive the same CardData instance, so a change made through
        // any of them is visible to all three.
        m_sCardUI.SetCardData(m_CardData);
        m_sCardJob.SetCardData(m_CardData);

        m_sCardUI.LoadCardMaterial();
    }

    public void EntersPlay()
    {
        m_CardData.SetIsInPlay(true);

        // Buildings show their blueprint material while in play until Complete reloads the normal
        // card material.
        if (m_CardData.GetCardType() == ECardType.Building)
        {
            m_sCardUI.LoadBlueprintMaterial();
        }

        if (m_CardLua)
        {
            m_CardLua.EntersPlay();
        }

        // On entering play the card script runs before the trait scripts; StartTurn, EndTurn and
        // LeavesPlay run the traits first.
        RunTraitLua("EntersPlay");

        // The job state and worker ejection are checked after the scripts, so they see any changes
        // the scripts made.
        m_sCardJob.UpdateState();
        m_sCardJob.CheckForWorkerEjection();        
    }

    public bool GetSufficientPowerAvailable()
    {
        // Cards that cannot be powered down are always treated as having enough power.
        if (!m_CardData.GetCanPowerDown())
        {
            return true;
        }

        int nSurplus = m_ResourceManager.GetSurplus(EResource.Power);

        // For example, a consumption of 3 against a surplus of 2 returns false.
        return m_CardData.GetStat(EResource.Power, EChange.Consumption) <= nSurplus;
    }

    public void Complete(bool bIncreaseScore)  
    {  
        Assert.Valid(m_CardManager);

        if (m_CardData.GetDiscardOnComplete())
        {
            // With discard-on-complete set, the card returned by the data is destroyed, but the
            // remaining completion steps still run on this instance.
            Card parentCard = m_CardData.GetCard();
            
            if (parentCard)
            {
                m_CardManager.DestroyCardByAction(parentCard.gameObject);
            }
        }

        if (m_CardLua)
        {
            m_CardLua.Complete();
        }    

        ECardType eCardType = m_CardData.GetCardType();
        
        if (eCardType == ECardType.Building)
        {
            m_sCardUI.LoadCardMaterial();

            // A newly completed building whose consumption exceeds the current surplus starts with
            // its power off.
            if (!GetSufficientPowerAvailable())
            {
                m_CardData.SetPowerEnabled(false);
            }

            if (bIncreaseScore)
            {
                ScoreManager.IncreaseConstructed();
            }
        }        
        else if (eCardType == ECardType.Tech)
        {
            ScoreManager.IncreaseTechnologies();
        }
        else if (eCardType == ECardType.Expedition)
        {
            ScoreManager.IncreaseExpeditions();
        }

        // Clearing the labour here means ProcessTimeout adds nothing for labour that went into
        // this completion.
        m_CardData.SetCompletedLabour(0);

        m_ResourceManager.UpdateResources(false);   // Update G&S to show proper levels
    }

    public void StartTurn()
    {
        // Hidden cards skip all start-of-turn processing.
        if (!m_CardData.GetVisible())
        {
            return;
        }

        // Level-ups are applied at turn start, while XP is earned at turn end, so XP from one turn
        // can raise the level at the next StartTurn.
        if (m_CardData.GetCanLevelUp())
        {
            CheckForLevelUp();
        }

        RunTraitLua("StartTurn");

        if (m_CardLua)
        {
            m_CardLua.StartTurn();
        }
    }

    public void EndTurn()
    {
        Assert.Valid(m_CardManager);

        if (!m_CardData.GetVisible())
        {
            return;
        }

        UpdateRecovery();

        m_sCardJob.ProcessWorkers();
        m_sCardJob.UpdateState();

        RunTraitLua("EndTurn");

        if (m_CardLua)
        {
            m_CardLua.EndTurn();
        }


        m_sCardJob.CheckForWorkerEjection();

        // A destroyed card skips experience and timeout processing.
        if (m_CardData.CheckForDestruction())
        {
            GetCardUI().ShowDeath();

            m_CardManager.DestroyCardByAction(gameObject);
        }
        else
        { 
            ProcessExperience();
            ProcessTimeout();
        }
    }

    public void LeavesPlay()
    {
        m_CardData.SetIsInPlay(false);

        RunTraitLua("LeavesPlay");

        if (m_CardLua)
        {
            m_CardLua.LeavesPlay();
        }
    }

    public void OptionSelected(string szCallback, int nOptionIndex)
    {        
        if (m_CardLua)
        {
            m_CardLua.OptionSelected(szCallback, nOptionIndex);
        }
    }

    public void CallUserEvent(string szEventName)
    {        
        if (m_CardLua)
        {
            m_CardLua.CallUserEvent(szEventName);
        }
    }

    public CardData GetCardData()
    {
        return m_CardData;
    }

    public CardLua GetCardLua()
    {
        return m_CardLua;
    }

    public CardUI GetCardUI()
    {
        return m_sCardUI;
    }

    public void ProcessUnlockList()
    {
        Assert.Valid(m_CardManager);

        List<string> unlockList = m_CardData.GetUnlockList();
        
        foreach (string szCardName in unlockList)
        {
            m_CardManager.UnlockCard(szCardName);
        }

        List<string> upgradeList = m_CardData.GetUpgradeList();
        
        foreach (string szUpgradeName in upgradeList)
        {
            m_CardManager.UnlockUpgrade(szUpgradeName);
        }  
    }

    public void ToggleDestroy()
    {
        // Only projects that are blueprints can be destroyed
        if (m_CardData.GetCardType() != ECardType.Building)
        {
            return;
        }

        bool bCurrentSetting = m_CardData.GetDemolishing();

        m_CardData.SetDemolishing(!bCurrentSetting);

        // The power setting follows the old demolish flag, so starting demolition turns power off
        // and cancelling it turns power back on; workers are removed in both cases.
        SetPowerEnabled(bCurrentSetting);
        
        m_sCardJob.RemoveAllWorkers();
    }

    public void ToggleUpgrade()
    {
        // Only projects that are blueprints can be upgraded
        if (m_CardData.GetCardType() != ECardType.Building)
        {
            return;
        }

        if (!m_CardData.GetUpgradeAvailable())
        {
            return;
        }

        bool bCurrentSetting = m_CardData.GetUpgrading();

        // Cancelling an upgrade refunds it. Starting one buys it and also clears the workers.
        if (bCurrentSetting)
        {
            m_CardManager.RefundUpgrade(m_CardData);
        }
        else
        {
            m_CardManager.BuyUpgrade(m_CardData);
            
            m_sCardJob.RemoveAllWorkers();
        }

        m_CardData.SetUpgrading(!bCurrentSetting);
    }

    public void TogglePower()
    {
        Assert.Valid(m_ResourceManager);

        bool bCurrentSetting = m_CardData.GetPowerEnabled();

        SetPowerEnabled(!bCurrentSetting);
    }

    private void SetPowerEnabled(bool bEnabled)
    {
        Assert.Valid(m_ResourceManager);

        m_CardData.SetPowerEnabled(bEnabled);

        m_ResourceManager.UpdateResources(false);
    }

    public int GetInstanceID()
    {
        return m_nInstanceID;
    }

    private void ProcessTimeout()
    {
        Assert.Valid(m_CardManager);

        if (!m_CardData.GetIsFunctional())
        {
            return;
        }
        
        // A delay of 0 or less means the card never times out.
        int nTimeoutDelay = m_CardData.GetTimeoutDelay();
        int nTimeoutCounter = m_CardData.GetTimeoutCounter();

        if (nTimeoutDelay > 0)
        {            
            // Each turn adds 1 plus the labour completed that turn. For example, with delay 5,
            // counter 2 and 1 labour, the counter becomes 4; one more turn with 1 labour reaches 6
            // and the card is destroyed.
            nTimeoutCounter++;

            // If 1 labour has been applied this turn, speed up timeout to complete the blueprint in time
            nTimeoutCounter += m_CardData.GetCompletedLabour();
            m_CardData.SetCompletedLabour(0);   // Clear for next turn

            m_CardData.SetTimeoutCounter(nTimeoutCounter);

            if (nTimeoutCounter >= nTimeoutDelay)
            {
                m_CardManager.DestroyCardByAction(gameObject);
            }
        }
    }

    private int GetMoraleModifiers()
    {
        // If morale effects aren't enabled, return straight away
        if (!m_ResourceManager.GetMoraleEnabled())
        {
            return 0;
        }

        int nMoraleAmount = 0;

        // Sums the morale modifiers of all assigned workers across every worker slot; empty slots
        // are skipped.
        for (int nWorkerIndex = 0; nWorkerIndex < GameRules.m_nMaxWorkers; nWorkerIndex++)
        {
            GameObject worker = m_sCardJob.GetWorkerByIndex(nWorkerIndex);

            if (worker)
            {
                CardData workerData = worker.GetComponent<Card>().GetCardData();
                nMoraleAmount += workerData.GetMoraleModifiers();
            }
        }

        return nMoraleAmount;
    }

    public EMorale CheckMorale()
    {
        Assert.Valid(m_ResourceManager);

        // Morale applies to each actor, so be specific
        int nActorMorale = m_ResourceManager.GetSurplus(EResource.Morale) + GetMoraleModifiers();
        
        // The % chance we show spinning icon. Use high morale as positive value for calculation
        int nChance = Mathf.Abs(nActorMorale) * GameRules.m_nMoraleChance;

        // Test the chance of Morale being seen
        if (nChance > 0 && (Rand.GetInt(1, 101) <= nChance))
        {
            // Only show high/low values after passing the check
            if (nActorMorale > 0)
            {
                m_sCardUI.ShowHighMorale();

                return EMorale.High;
            }
            else
            {
                m_sCardUI.ShowLowMorale();
                
                return EMorale.Low;
            }
        }
        
        return EMorale.None;
    }

    public void ProcessExperience()
    {
        if (!m_CardData.GetCanLevelUp())
        {
            return;
        }        
        
        m_CardData.EarnXP();
    }

    public void CheckForLevelUp()
    {
        m_CardData.CheckForLevelUp();
    }

    public void SetVisible(bool bVisible)
    {
        // Deactivating the object and clearing the data flag together also stop StartTurn and
        // EndTurn from doing anything for this card.
        gameObject.SetActive(bVisible);
        
        m_CardData.SetVisible(bVisible);
   }

    public void UpdateRecovery()
    {
        // Recovery applies only to colonists that currently have no workers assigned.
        if (m_CardData.GetCardType() != ECardType.Colonist)
        {
            return;
        }

        if (m_sCardJob.GetWorkerCount() > 0)
        {
            return;
        }

        // Looks up every condition type in turn, so each present condition is processed at most
        // once per call.
        for (int nConditionIndex = 0; nConditionIndex < (int)ECondition.Count; nConditionIndex++)
        {
            Condition sCondition = m_CardData.GetConditionByType((ECondition)nConditionIndex);
            if (sCondition == null)
            {
                continue;
            }
                        
            if (sCondition.m_bAddedThisTurn)
            {
                sCondition.m_bAddedThisTurn = false;
                continue;               // Don't run any effects on this card for this turn - give player time to assign resources
            }

            ECondition eCondition = sCondition.m_eConditionType;

            switch (eCondition)
            {
                case ECondition.Damage:
                {
                    sCondition.m_nTotalLabour++;
                    break;
                }

                case ECondition.Hunger:
                {
                    if (m_ResourceManager.GetFoodDeficit() == 0)
                    {
                        sCondition.m_nTotalLabour += CardData.m_nHungerRecoverySpeed;
                    }
                    break;
                }

                case ECondition.Thirst:
                {
                    if (m_ResourceManager.GetWaterDeficit() == 0)
                    {
                        sCondition.m_nTotalLabour += CardData.m_nThirstRecoverySpeed;
                    }
                    break;
                }

                case ECondition.Disease:
                {
                    // The first roll band makes the disease worse and the next band spreads it to
                    // another colonist. Only rolls at or above the spread threshold add recovery
                    // labour.
                    int nInfectionRoll = Rand.GetInt(0, 100);
                                        
                    // 3% chance to infect self
                    if (nInfectionRoll < CardData.m_nDiseaseWorsenChance)
                    {
                        m_CardData.AddCondition(ECondition.Disease);
                    }
                    // 12% chance to spread to others
                    else if (nInfectionRoll < CardData.m_nDiseaseSpreadChance)
                    {
                        m_CardManager.DamageOtherColonist(gameObject, ECondition.Disease);
                    }
                    else   // Recover
                    {
                        sCondition.m_nTotalLabour++;
                    }

                    break;
                }
            }

            // For example, if 3 labour is required, Damage adds 1 per turn and is removed on its
            // third processed turn, which is the fourth turn after it was added.
            if (sCondition.m_nTotalLabour >= CardData.m_nRepairLabourRequired)
            {
                m_CardData.RemoveCondition(sCondition);
            }
        }
    }

    // Traits
    public void RunTraitLua(string szFunction)
    {
        int nTraitCount = m_CardData.GetTraitCount();
        for (int nTraitIndex = 0; nTraitIndex < nTraitCount; nTraitIndex++)
        {   
            TraitData sTrait;
            TraitLua  traitLua;
            m_CardData.GetTrait(nTraitIndex, out sTrait, out traitLua);

            // Traits without a Lua script are skipped.
            if (traitLua)
            {
                traitLua.RunLua(szFunction);
            }
        }
    }

    public void CallTraitUserEvent(string szEventName, TraitData activeTrait)
    {
        int nTraitCount = m_CardData.GetTraitCount();
        for (int nTraitIndex = 0; nTraitIndex < nTraitCount; nTraitIndex++)
        {   
            TraitData traitData;
            TraitLua  traitLua;
            m_CardData.GetTrait(nTraitIndex, out traitData, out traitLua);

            // Only the first trait that compares equal to activeTrait receives the event; the loop
            // stops there.
            if (traitData == activeTrait)
            {                
                traitLua.RunLua(szEventName);
                return;
            }
        }
    }
}
