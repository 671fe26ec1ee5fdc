/*
 * Checks the resource economy in two ways: through the tray and tooltip text after a real end of
 * turn, and through ResourceManager figures for cards each test places by hand. ResourceTests
 * loads scene 1, waits out the loading screen, calls ResetPlay and DestroyPendingCards, resets
 * GameRules and zeroes four stockpiles, so the figures come from the cards that Put creates.
 * UpdateResources(false) recomputes stats, surpluses and the morale and threat terms without
 * touching stockpiles. UpdateResources(true) also plays the turn: stockpiles change, deficits are
 * recorded, conditions are added and a power shortage switches buildings off.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// 7: at the end of a turn the water stockpile grows by its surplus; the tray shows it and, hovered, its sources
public class ResourceTrayTests : SceneTest
{
    [Fact]
    public void EndTurnUpdatesTrayFigureAndTooltip()
    {
        // The result of StartPlaying goes straight to EndTurn, so one turn passes before the tray
        // is read.
        EndTurn(StartPlaying());
        Assert.Contains("WaterPanel/StatText: \"11/20\"", Player.Do("show"));
        Player.Do("hover WaterPanel");
        // The tooltip needs frames after the hover before show lists it.
        Player.Frames(60);
        string szShow = Player.Do("show");
        Assert.Contains("TooltipPanel/Text: \"<b>Water (<sprite name=\"Water\">): <color=#5A809A>11/20</color>", szShow);
        // The doubled backslash matches the escaped newline in show's output, and the per-turn +1
        // is the buildings' +5 less the colonists' 4.
        Assert.Contains("Buildings: <b><color=#5A809A>+5</color></b>\\n    Colonists: <b><color=#9E6088>-4</color></b>", szShow);
        Assert.Contains("Per Turn: <color=#5A809A>+1</color>", szShow);
        Assert.Empty(m_Errors);
    }
}

// The economy's rules, on cards put into play in a loaded Game scene (Core mod) with their stats set by hand
public class ResourceTests : SceneTest
{
    ResourceManager m_RM;
    CardManager m_CM;

    public ResourceTests()
    {
        SceneManager.LoadSceneNow(1);
        // The managers are read straight after this, so the wait has to end first.
        FramesUntil(() => !UIManager.GetInstance().m_oLoadingScreen.activeSelf);
        GameManager gm = GameManager.GetInstance();
        m_RM = gm.GetResourceManager();
        m_CM = gm.GetCardManager();
        // The exact totals asserted below count only the cards each test puts, so play is reset
        // and pending cards are destroyed first.
        m_CM.ResetPlay();
        m_CM.DestroyPendingCards();
        // GameRules fields are static, and ThreatFromPollutionPopulationAndBuildings writes them,
        // so without this reset its values would carry into later tests.
        GameRules.Reset();
        // MoraleTermsClampAndDisable switches morale off, so each test turns it back on.
        m_RM.SetMoraleEnabled(true);
        // Only these four stockpiles are zeroed; the others keep whatever the scene left.
        foreach (EResource e in new[] { EResource.Food, EResource.Water, EResource.Materials, EResource.Polymers })
            m_RM.SetStockpile(e, 0);
    }

    // A complete, powered card of that type ("Farm" a building, "Colonist" a colonist), all stats 0 but those given
    CardData Put(string szPrototype, params (EResource, EChange, int)[] stats)
    {
        GameObject oCard = GameManager.GetInstance().GetCardFactory().CreateCard(szPrototype);
        m_CM.PutCardIntoPlay(oCard);
        CardData data = oCard.GetComponent<Card>().GetCardData();
        // Every resource and change pair is zeroed first, so the prototype's own stats never
        // count; the given stats then overwrite, with a later duplicate pair winning.
        for (int r = 0; r < (int)EResource.Count; r++)
            for (int c = 0; c < (int)EChange.Count; c++)
                data.SetStat((EResource)r, (EChange)c, 0);
        foreach ((EResource r, EChange c, int n) in stats)
            data.SetStat(r, c, n);
        // Only complete, powered cards count, as OnlyFunctionalCardsCount shows, and a test can
        // undo either flag on the returned data.
        data.SetComplete(true);
        data.SetPowerEnabled(true);
        data.SetMaxConditions(5);
        return data;
    }

    [Fact]
    public void OnlyFunctionalCardsCount()
    {
        // Of the three farms only this one stays complete and powered, so building food production
        // is 3, not 15.
        Put("Farm", (EResource.Food, EChange.Production, 3));
        Put("Farm", (EResource.Food, EChange.Production, 5)).SetComplete(false);
        Put("Farm", (EResource.Food, EChange.Production, 7)).SetPowerEnabled(false);
        Put("Colonist", (EResource.Food, EChange.Consumption, 1));
        m_RM.UpdateResources(false);

        Assert.Equal(3, m_RM.GetStat(EResource.Food, EChange.Production, ECardType.Building));
        Assert.Equal(0, m_RM.GetStat(EResource.Food, EChange.Production, ECardType.Colonist));
        Assert.Equal(1, m_RM.GetSubtotal(EResource.Food, EChange.Consumption));
        // The surplus is production less consumption: 3 - 1 = 2.
        Assert.Equal(2, m_RM.GetSurplus(EResource.Food));
    }

    [Fact]
    public void TurnFillsStockpilesWithinStorageAndRecordsDeficits()
    {
        Put("Farm", (EResource.Food, EChange.Production, 4), (EResource.FoodStorage, EChange.Production, 10),
            (EResource.WaterStorage, EChange.Production, 10), (EResource.Materials, EChange.Production, 2));
        CardData colonist = Put("Colonist", (EResource.Water, EChange.Consumption, 3));
        // This first update computes the food storage of 10, which the next line's set of 50 is
        // capped to.
        m_RM.UpdateResources(false);
        m_RM.SetStockpile(EResource.Food, 50);
        Assert.Equal(10, m_RM.GetStockpile(EResource.Food));
        m_RM.SetStockpile(EResource.Food, 8);
        m_RM.SetStockpile(EResource.Water, 2);

        // Without the turn flag, the stockpiles stay as they were set.
        m_RM.UpdateResources(false);
        Assert.Equal(8, m_RM.GetStockpile(EResource.Food));
        // The turn adds food 8 + 4 = 12, capped at 10, and materials 0 + 2. Water at 2 - 3 falls
        // short by 1, which leaves 0, records a deficit of 1 and gives the colonist Thirst but not
        // Hunger.
        m_RM.UpdateResources(true);
        Assert.Equal(10, m_RM.GetStockpile(EResource.Food));
        Assert.Equal(2, m_RM.GetStockpile(EResource.Materials));
        Assert.Equal(0, m_RM.GetStockpile(EResource.Water));
        Assert.Equal(1, m_RM.GetWaterDeficit());
        Assert.Equal(0, m_RM.GetFoodDeficit());
        Assert.NotNull(colonist.GetConditionByType(ECondition.Thirst));
        Assert.Null(colonist.GetConditionByType(ECondition.Hunger));

        // With 5 water, the 3 consumed leave 2 and the deficit drops back to 0.
        m_RM.SetStockpile(EResource.Water, 5);
        m_RM.UpdateResources(true);
        Assert.Equal(0, m_RM.GetWaterDeficit());
        Assert.Equal(2, m_RM.GetStockpile(EResource.Water));
    }

    [Fact]
    public void PowerShortagePowersBuildingsDown()
    {
        Put("Farm", (EResource.Power, EChange.Production, 1));
        CardData a = Put("Farm", (EResource.Power, EChange.Consumption, 1));
        CardData b = Put("Farm", (EResource.Power, EChange.Consumption, 1));
        m_RM.UpdateResources(false);
        // One unit produced against two consumed gives -1, and the shortage costs 1 morale.
        Assert.Equal(-1, m_RM.GetSurplus(EResource.Power));
        Assert.Equal(-1, m_RM.GetMoraleFromPowerShortage());

        // The turn switches off one of the two consumers, with no fixed choice of which, and power
        // comes back into balance.
        m_RM.UpdateResources(true);
        Assert.True(a.GetPowerEnabled() != b.GetPowerEnabled());
        Assert.Equal(0, m_RM.GetSurplus(EResource.Power));
        Assert.Equal(0, m_RM.GetMoraleFromPowerShortage());
    }

    [Fact]
    public void MoraleTermsClampAndDisable()
    {
        Put("Farm", (EResource.Food, EChange.Consumption, 1), (EResource.Water, EChange.Consumption, 1),
            (EResource.Pollution, EChange.Production, 3), (EResource.Morale, EChange.Production, 8));
        Put("Colonist");
        // This is read before the turn because the houses term is compared with it.
        int nHousesNeeded = m_CM.GetRequiredHousesCount();
        m_RM.UpdateResources(true);     // stockpiles empty: food and water deficits of 1

        Assert.Equal(-1, m_RM.GetMoraleFromFoodSurplus());
        Assert.Equal(-1, m_RM.GetMoraleFromWaterSurplus());
        Assert.Equal(-nHousesNeeded, m_RM.GetMoraleFromHousesSurplus());
        Assert.Equal(-1, m_RM.GetMoraleFromFoodStockpile());
        Assert.Equal(-1, m_RM.GetMoraleFromWaterStockpile());
        Assert.Equal(-1, m_RM.GetMoraleFromPollution());
        // The total is 8 from the farm, less the five -1 terms for food, water and pollution, less
        // the houses term.
        Assert.Equal(8 - 5 - nHousesNeeded, m_RM.GetSurplus(EResource.Morale));

        // Consuming 30 morale and producing 30 pollution pushes both past their limits, where they
        // are clamped.
        Put("Farm", (EResource.Morale, EChange.Consumption, 30), (EResource.Pollution, EChange.Production, 30));
        m_RM.UpdateResources(false);
        Assert.Equal(GameRules.m_nMinMorale, m_RM.GetSurplus(EResource.Morale));
        Assert.Equal(GameRules.m_nMaxPollution, m_RM.GetSurplus(EResource.Pollution));

        m_RM.SetMoraleEnabled(false);
        // Morale reads 0 as soon as it is disabled, without another update.
        Assert.Equal(0, m_RM.GetSurplus(EResource.Morale));
        Assert.Equal(0, m_RM.GetMoraleFromFoodSurplus());
    }

    [Fact]
    public void ThreatFromPollutionPopulationAndBuildings()
    {
        // These writes outlast the test and are undone by the next constructor's Reset.
        GameRules.m_nThreatFromPollution = 2;
        GameRules.m_nThreatFromPopulation = 2;
        GameRules.m_nThreatFromBuildings = 3;
        Put("Farm", (EResource.Pollution, EChange.Production, 5), (EResource.Threat, EChange.Production, 1));
        Put("Farm");
        Put("Farm");
        Put("Colonist");
        Put("Colonist");
        m_RM.UpdateResources(false);

        // 5 pollution, 2 colonists and 3 farms, divided by the set 2, 2 and 3 and rounded down,
        // give 2, 1 and 1; adding the card's own threat of 1 makes the total 5.
        Assert.Equal(2, m_RM.GetThreatFromPollution());
        Assert.Equal(1, m_RM.GetThreatFromPopulation());
        Assert.Equal(1, m_RM.GetThreatFromBuildings());
        Assert.Equal(5, m_RM.GetSurplus(EResource.Threat));

        // A further 20 threat goes past the maximum, which clamps the total.
        Put("Farm", (EResource.Threat, EChange.Production, 20));
        m_RM.UpdateResources(false);
        Assert.Equal(GameRules.m_nMaxThreat, m_RM.GetSurplus(EResource.Threat));
    }
}
