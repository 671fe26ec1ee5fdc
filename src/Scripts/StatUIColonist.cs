/*
 * Shows population against housing. Update writes the required-houses count from the card manager
 * over the Houses production subtotal as "required/max", and rebuilds the tooltip each frame. The
 * overridden tooltip lists the population, the Houses surplus, the per-card-type house lines and a
 * final spare-or-homeless line.
 */
using UnityEngine;
using UnityEngine.UI;
using ParhelionTools.Assertions;

public class StatUIColonist : StatUI
{
    /// <summary>
    /// Fetched in Start after base.Start. Update asserts that this and the resource manager are set
    /// before using them.
    /// </summary>
    private CardManager m_sCardManager; //Cached for performance


    protected override void Start()
	{
        base.Start();

		GameManager sGameManager = GameManager.GetInstance();
		m_sCardManager = sGameManager.GetCardManager();

        m_eResource = EResource.Houses;
        m_szTitleText = "Population";
        m_szBaseText = "The number of people living in the colony.";
    }

    protected override void Update()
    {
        Assert.Valid(m_sCardManager);
        Assert.Valid(m_sResourceManager);

        int nRequired = m_sCardManager.GetRequiredHousesCount();
        int nMax = m_sResourceManager.GetSubtotal(m_eResource, EChange.Production);
        int nSurplus = m_sResourceManager.GetSurplus(m_eResource);

        m_UI.SetStatText(nRequired + "/" + nMax);
        // The override reads only nSurplus from these arguments, which here is the Houses surplus.
        m_Tooltip.m_szText = CalculateTooltip(-1, -1, "", nSurplus);
    }

    /// <summary>
    /// Ignores nTotal, nMax, szSurplusText and bInvertColours, and reads the required-houses count
    /// again itself.
    /// </summary>
    protected override string CalculateTooltip(int nTotal, int nMax, string szSurplusText, int nSurplus, bool bInvertColours = false)
    {
        int nRequired = m_sCardManager.GetRequiredHousesCount();
        string szText = "<b>" + m_szTitleText;
        szText += ": " + StaticData.FormatText("" + nRequired, EColour.PrimaryPositive, false);
        szText += "</b>\n";
        szText += m_szBaseText;

        szText += "\n\n<b>Houses (<sprite name=\"Houses\">): ";
        szText += StaticData.FormatText("" + nSurplus, EColour.PrimaryPositive, false);
        szText += "</b>\n";
        szText += "People need homes or they become unhappy.";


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

        // Unlike the base builder, the separator is always added, even when no stat lines follow.
        szText += "\n---------------------\n";
        szText += szStats;

        // A surplus of 10 with 12 required gives -2, shown as "Homeless: 2" in red-side colouring.
        // 12 against 10 shows "Spare Houses: 2", and equal values show "Spare Houses: 0".
        int nHomeless = nSurplus - nRequired;
        if (nHomeless >= 0)
        {
            szText += "<b>Spare Houses: " + StaticData.FormatText("" + nHomeless, EColour.PrimaryPositive, false);
        }
        else
        {
            szText += "<b>Homeless: " + StaticData.FormatText("" + Mathf.Abs(nHomeless), EColour.PrimaryNegative, false);
        }
        szText += "</b>";
        return szText;
    }
}
