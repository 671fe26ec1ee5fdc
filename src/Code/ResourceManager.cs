/*
 * Holds the colony's stockpiles and each resource's surplus per turn, derived from the functional
 * cards in play. Recalculate rebuilds the surpluses as production minus consumption, then folds
 * the morale and threat causes into those two surpluses and clamps them to the rules' ranges,
 * keeping each cause for display. UpdateResources runs it, and with bIsInitial also adds the
 * surpluses of food, water, materials and polymers to their stockpiles, damages colonists for food
 * and water deficits and reports a power shortage before recalculating. Stockpiles never go below
 * 0, and food and water are capped by the storage the cards provide.
 */
using UnityEngine;

public class ResourceManager
{
    /// <summary>
    /// Indexed by EResource cast to int; EResource.Count sizes both arrays.
    /// </summary>
    private int[]   m_anStockpile = new int[(int)EResource.Count];
    private int[]   m_anSurplus = new int[(int)EResource.Count];
    /// <summary>
    /// Positive shortfalls from the last applied turn. Recalculate subtracts them from morale until
    /// the next apply replaces them.
    /// </summary>
    private int     m_nFoodDeficit;
    private int     m_nWaterDeficit;
    /// <summary>
    /// When false, the morale getters report 0, but Recalculate still computes and stores morale.
    /// </summary>
    private bool    m_bMoraleEnabled = true;

    private int     m_nMoraleFromFoodSurplus;
    private int     m_nMoraleFromWaterSurplus;
    private int     m_nMoraleFromHousesSurplus;
    private int     m_nMoraleFromPollution;
    private int     m_nMoraleFromPowerShortage;

    private int     m_nThreatFromPollution;
    private int     m_nThreatFromPopulation;
    private int     m_nThreatFromBuildings;

    // -- Stats of the functional cards in play
    public int GetStat(EResource eResource, EChange eChange, ECardType eCardType)
    {
        // Sums one card type, functional cards only.
        return SumStat(eResource, eChange, eCardType, false);
    }

    public int GetSubtotal(EResource eResource, EChange eChange)
    {
        // Sums every card type; the None argument is ignored because bAllTypes is set.
        return SumStat(eResource, eChange, ECardType.None, true);
    }

    public int GetSurplus(EResource eResource)
    {
        if (eResource == EResource.Morale && !m_bMoraleEnabled)
        {
            return 0;
        }
        return m_anSurplus[(int)eResource];
    }

    // -- Stockpiles
    public int GetStockpile(EResource eResource)
    {
        return m_anStockpile[(int)eResource];
    }

    public void SetStockpile(EResource eResource, int nAmount)
    {
        // Set and Add both go through the clamp, so a negative amount stores 0.
        m_anStockpile[(int)eResource] = ClampStockpile(eResource, nAmount);
    }

    public void AddStockpile(EResource eResource, int nAmount)
    {
        SetStockpile(eResource, m_anStockpile[(int)eResource] + nAmount);
    }

    public int GetFoodDeficit()
    {
        return m_nFoodDeficit;
    }

    public int GetWaterDeficit()
    {
        return m_nWaterDeficit;
    }

    // -- Buying
    public bool GetCanAffordCard(CardData cardData)
    {
        // Only materials and polymers count towards a card's price.
        return (m_anStockpile[(int)EResource.Materials] >= cardData.GetMaterialsCost()) &&
               (m_anStockpile[(int)EResource.Polymers] >= cardData.GetPolymersCost());
    }

    public bool AttemptBuyCard(CardData cardData)
    {
        if (!GetCanAffordCard(cardData))
        {
            // Nothing is spent when either cost is short.
            return false;
        }
        AddStockpile(EResource.Materials, -cardData.GetMaterialsCost());
        AddStockpile(EResource.Polymers, -cardData.GetPolymersCost());
        return true;
    }

    // -- Morale
    public void SetMoraleEnabled(bool bEnabled)
    {
        m_bMoraleEnabled = bEnabled;
    }

    public bool GetMoraleEnabled()
    {
        return m_bMoraleEnabled;
    }

    public int GetMoraleFromFoodSurplus()
    {
        return m_bMoraleEnabled ? m_nMoraleFromFoodSurplus : 0;
    }

    public int GetMoraleFromWaterSurplus()
    {
        return m_bMoraleEnabled ? m_nMoraleFromWaterSurplus : 0;
    }

    public int GetMoraleFromHousesSurplus()
    {
        return m_bMoraleEnabled ? m_nMoraleFromHousesSurplus : 0;
    }

    public int GetMoraleFromFoodStockpile()
    {
        // The deficit is stored as a positive number, so it shows here as negative morale.
        return m_bMoraleEnabled ? -m_nFoodDeficit : 0;
    }

    public int GetMoraleFromWaterStockpile()
    {
        return m_bMoraleEnabled ? -m_nWaterDeficit : 0;
    }

    public int GetMoraleFromPollution()
    {
        return m_bMoraleEnabled ? m_nMoraleFromPollution : 0;
    }

    public int GetMoraleFromPowerShortage()
    {
        return m_bMoraleEnabled ? m_nMoraleFromPowerShortage : 0;
    }

    // -- Threat
    public int GetThreatFromPollution()
    {
        return m_nThreatFromPollution;
    }

    public int GetThreatFromPopulation()
    {
        return m_nThreatFromPopulation;
    }

    public int GetThreatFromBuildings()
    {
        return m_nThreatFromBuildings;
    }

    // -- Recalculate; once a turn (bIsInitial) also apply the turn's surplus to the stockpiles
    public void UpdateResources(bool bIsInitial = false)
    {
        // Without bIsInitial only the derived values are refreshed, and no stockpile changes.
        Recalculate();
        if (!bIsInitial)
        {
            return;
        }

        CardManager sCardManager = GameManager.GetInstance().GetCardManager();
        // Food and water go first so that their deficits are known. Each deficit comes from the
        // sum before clamping. Example: stockpile 3 and surplus -5 give -2, so the stockpile
        // becomes 0 and the deficit 2.
        m_nFoodDeficit = ApplySurplus(EResource.Food);
        m_nWaterDeficit = ApplySurplus(EResource.Water);
        ApplySurplus(EResource.Materials);
        ApplySurplus(EResource.Polymers);

        if (m_nFoodDeficit > 0)
        {
            sCardManager.DamageRandomColonist(m_nFoodDeficit, ECondition.Hunger);
        }
        if (m_nWaterDeficit > 0)
        {
            sCardManager.DamageRandomColonist(m_nWaterDeficit, ECondition.Thirst);
        }

        // Power is never added to a stockpile. A negative surplus is passed on as the positive
        // size of the shortage.
        int nPowerSurplus = m_anSurplus[(int)EResource.Power];
        if (nPowerSurplus < 0)
        {
            sCardManager.ProcessPowerShortage(-nPowerSurplus);
        }

        // Second pass, so that morale takes in the deficits just set.
        Recalculate();
    }

    // -- Private
    private int SumStat(EResource eResource, EChange eChange, ECardType eCardType, bool bAllTypes)
    {
        CardManager sCardManager = GameManager.GetInstance().GetCardManager();
        int nTotal = 0;
        for (int i = 0; i < sCardManager.GetCardsInPlayCount(); i++)
        {
            Card sCard = sCardManager.GetCardInPlay(i).GetComponent<Card>();
            // Objects in play without a Card component are skipped.
            if (sCard)
            {
                CardData sCardData = sCard.GetCardData();
                // The type test is skipped when bAllTypes is set; non-functional cards never
                // count.
                if ((bAllTypes || sCardData.GetCardType() == eCardType) && sCardData.GetIsFunctional())
                {
                    nTotal += sCardData.GetStat(eResource, eChange);
                }
            }
        }
        return nTotal;
    }

    private void Recalculate()
    {
        CardManager sCardManager = GameManager.GetInstance().GetCardManager();
        for (int i = 0; i < (int)EResource.Count; i++)
        {
            EResource eResource = (EResource)i;
            // The surplus can be negative when consumption exceeds production.
            m_anSurplus[i] = GetSubtotal(eResource, EChange.Production) - GetSubtotal(eResource, EChange.Consumption);
        }

        // Food and water never above their storage
        m_anStockpile[(int)EResource.Food] = ClampStockpile(EResource.Food, m_anStockpile[(int)EResource.Food]);
        // Clamped again because the storage from the cards may have dropped since the stockpile
        // was last set.
        m_anStockpile[(int)EResource.Water] = ClampStockpile(EResource.Water, m_anStockpile[(int)EResource.Water]);

        // Pollution is clamped before it feeds into morale and threat.
        int nPollution = Mathf.Clamp(m_anSurplus[(int)EResource.Pollution], GameRules.m_nMinPollution, GameRules.m_nMaxPollution);
        m_anSurplus[(int)EResource.Pollution] = nPollution;

        // Morale: one step per cause, the size of the shortfall where there is one
        int nHousesShortfall = sCardManager.GetRequiredHousesCount() - m_anSurplus[(int)EResource.Houses];
        m_nMoraleFromFoodSurplus = (m_anSurplus[(int)EResource.Food] < 0) ? -1 : 0;
        m_nMoraleFromWaterSurplus = (m_anSurplus[(int)EResource.Water] < 0) ? -1 : 0;
        // Example: 7 houses required and a houses surplus of 4 give a shortfall of 3, so morale
        // falls by 3.
        m_nMoraleFromHousesSurplus = (nHousesShortfall > 0) ? -nHousesShortfall : 0;
        m_nMoraleFromPollution = (nPollution > 0) ? -1 : 0;
        // A power shortage counts at its full size: a surplus of -2 gives -2, and any surplus of 0
        // or more gives 0.
        m_nMoraleFromPowerShortage = Mathf.Min(m_anSurplus[(int)EResource.Power], 0);
        // The cards' own morale plus every cause, with the deficits subtracted because they are
        // stored positive. Example: cards +2, a negative food surplus -1 and a food deficit of 1
        // give 0 before the clamp.
        int nMorale = m_anSurplus[(int)EResource.Morale] + m_nMoraleFromFoodSurplus + m_nMoraleFromWaterSurplus +
            m_nMoraleFromHousesSurplus - m_nFoodDeficit - m_nWaterDeficit + m_nMoraleFromPollution + m_nMoraleFromPowerShortage;
        m_anSurplus[(int)EResource.Morale] = Mathf.Clamp(nMorale, GameRules.m_nMinMorale, GameRules.m_nMaxMorale);

        // Threat
        m_nThreatFromPollution = (GameRules.m_nThreatFromPollution > 0) ? nPollution / GameRules.m_nThreatFromPollution : 0;
        // Each rules value is the count needed per point of threat, and 0 or less turns that cause
        // off rather than dividing by zero. Example: 7 colonists with a value of 3 give 2 threat.
        m_nThreatFromPopulation = (GameRules.m_nThreatFromPopulation > 0) ? sCardManager.GetColonistCardCount() / GameRules.m_nThreatFromPopulation : 0;
        m_nThreatFromBuildings = (GameRules.m_nThreatFromBuildings > 0) ? sCardManager.GetBuildingCardCount() / GameRules.m_nThreatFromBuildings : 0;
        int nThreat = m_anSurplus[(int)EResource.Threat] + m_nThreatFromPollution + m_nThreatFromPopulation + m_nThreatFromBuildings;
        m_anSurplus[(int)EResource.Threat] = Mathf.Clamp(nThreat, GameRules.m_nMinThreat, GameRules.m_nMaxThreat);
    }

    // Adds the surplus to the stockpile, returns the shortfall below 0
    private int ApplySurplus(EResource eResource)
    {
        // Summed before clamping, so the shortfall below 0 can be measured.
        int nAmount = m_anStockpile[(int)eResource] + m_anSurplus[(int)eResource];
        SetStockpile(eResource, nAmount);
        // Returned for every resource, but only the food and water results are kept.
        return (nAmount < 0) ? -nAmount : 0;
    }

    private int ClampStockpile(EResource eResource, int nAmount)
    {
        if (eResource == EResource.Food)
        {
            // The cap is the food storage produced by all functional cards; with none, food is
            // held at 0.
            nAmount = Mathf.Min(nAmount, GetSubtotal(EResource.FoodStorage, EChange.Production));
        }
        else if (eResource == EResource.Water)
        {
            nAmount = Mathf.Min(nAmount, GetSubtotal(EResource.WaterStorage, EChange.Production));
        }
        // Every resource gets a floor of 0.
        return Mathf.Max(nAmount, 0);
    }
}
