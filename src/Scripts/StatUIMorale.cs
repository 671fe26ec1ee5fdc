/*
 * Shows the Morale surplus as a number, chooses a morale level for the icon, and writes a tooltip.
 * Besides the card-type production and consumption lines, the tooltip lists each morale modifier
 * the resource manager reports for food and water trends, housing, food and water stockpiles,
 * pollution and power. Update casts m_UI, so the ResourceUI on this object has to be a
 * ResourceUI_Morale.
 */
using UnityEngine;
using UnityEngine.UI;
using ParhelionTools.Assertions;

public class StatUIMorale : StatUI
{
    protected override void Start()
    {
        base.Start();
        m_eResource = EResource.Morale;
        m_szTitleText = "Morale (<sprite name=\"Morale\">)";
        m_szBaseText = "Happy colonists work harder.\nUnhappy ones are more likely to strike or revolt.";
    }

    // Update is called once per frame
    protected override void Update()
    {
        Assert.Valid(m_sResourceManager);

        int nTotal = m_sResourceManager.GetSurplus(m_eResource);

        //Display sprite
        m_UI.SetStatText(nTotal.ToString());
        // A total above 1 is High and below -1 is Low, so -1, 0 and 1 all give None. For example,
        // 2 gives High and -2 gives Low.
        EMorale eMoraleLevel = EMorale.None;
        if (nTotal > 1)
        {
            eMoraleLevel = EMorale.High;
        }
        else if (nTotal < -1)
        {
            eMoraleLevel = EMorale.Low;
        }
        ((ResourceUI_Morale)m_UI).SetMoraleLevel(eMoraleLevel);

        m_Tooltip.m_szText = CalculateTooltip(nTotal, -1, "", 0);
    }

    /// <summary>
    /// Always uses normal colours and never adds a surplus line, whatever szSurplusText and
    /// bInvertColours hold.
    /// </summary>
    protected override string CalculateTooltip(int nTotal, int nMax, string szSurplusText, int nSurplus, bool bInvertColours = false)
    {
        //get morale from each source
        int nMoraleFood = m_sResourceManager.GetMoraleFromFoodSurplus();
        int nMoraleWater = m_sResourceManager.GetMoraleFromWaterSurplus();
        int nMoraleHouses = m_sResourceManager.GetMoraleFromHousesSurplus();
        int nMoraleFoodSupply = m_sResourceManager.GetMoraleFromFoodStockpile();
        int nMoraleWaterSupply = m_sResourceManager.GetMoraleFromWaterStockpile();
        int nMoralePollution = m_sResourceManager.GetMoraleFromPollution();
        int nMoralePowerShortage = m_sResourceManager.GetMoraleFromPowerShortage();


        string szText = "<b>" + m_szTitleText;
        // A negative morale total is left out of the title, and 0 is shown in the negative colour.
        if (nTotal >= 0)
        {
            string szValue = nTotal.ToString();
            if (nMax >= 0)
            {
                szValue += "/" + nMax;
            }

            if (nTotal > 0)
            {
                szText += ": " + StaticData.FormatText(szValue, EColour.PrimaryPositive, false);
            }
            else
            {
                szText += ": " + StaticData.FormatText(szValue, EColour.PrimaryNegative, false);
            }
        }
        szText += "</b>\n";
        szText += m_szBaseText;

        string szStats = "";
        for (int nOut = 0; nOut < (int)ECardType.Count; ++nOut)
        {
            ECardType eCardType = (ECardType)nOut;
            int nProduction = m_sResourceManager.GetStat(m_eResource, EChange.Production, eCardType);
            szStats += StatToString(eCardType, nProduction, EStatSigned.Normal);
        }
        for (int nIn = 0; nIn < (int)ECardType.Count; ++nIn)
        {
            ECardType eCardType = (ECardType)nIn;
            int nConsumption = m_sResourceManager.GetStat(m_eResource, EChange.Consumption, eCardType);
            szStats += StatToString(eCardType, nConsumption, EStatSigned.Inverted);
        }
        // These use the Normal sign: a -2 from food shows "Food Decreasing: -2" in the negative
        // colour. Zero modifiers are dropped by StatToString, so only active ones appear.
        szStats += StatToString("Food Decreasing", nMoraleFood);
        szStats += StatToString("Water Decreasing", nMoraleWater);
        szStats += StatToString("Insufficient Housing", nMoraleHouses);
        szStats += StatToString("Food Shortage", nMoraleFoodSupply);
        szStats += StatToString("Water Shortage", nMoraleWaterSupply);
        szStats += StatToString("High Pollution", nMoralePollution);
        szStats += StatToString("Power Shortage", nMoralePowerShortage);

        // With no non-zero line at all, the tooltip ends at the description with no separator.
        if (szStats.Length > 0)
        {
            szText += "\n---------------------\n";
            szText += szStats;
        }

        return szText;
    }
}
