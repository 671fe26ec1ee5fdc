/*
 * Shows the Threat surplus and writes a tooltip with inverted colours, so higher threat reads as
 * bad. The overridden builder repeats the base layout and adds three lines for threat that the
 * resource manager attributes to pollution, population and buildings.
 */
using UnityEngine;
using UnityEngine.UI;
using ParhelionTools.Assertions;

public class StatUIThreat : StatUI
{
	protected override void Start()
	{
        base.Start();
		m_eResource = EResource.Threat;
        m_szTitleText = "Threat (<sprite name=\"Threat\">)";
        m_szBaseText = "Reckless expansion can anger the local wildlife.\nA high threat makes them more dangerous during an attack.";
    }

    // Update is called once per frame
    protected override void Update()
	{
		Assert.Valid(m_sResourceManager);

		int nTotal = m_sResourceManager.GetSurplus(m_eResource);
        m_UI.SetStatText(nTotal.ToString());
        // true inverts the colours. The empty label means the surplus block in the override is
        // never reached from this Update.
        m_Tooltip.m_szText = CalculateTooltip(nTotal, -1, "", 0, true);
    }

    /// <summary>
    /// Same steps as the base builder, with the three extra threat-source lines appended after the
    /// card-type lines.
    /// </summary>
    protected override string CalculateTooltip(int nTotal, int nMax, string szSurplusText, int nSurplus, bool bInvertColours = false)
    {
        //get threat from each source
        int nThreatPollution = m_sResourceManager.GetThreatFromPollution();
        int nThreatPopulation = m_sResourceManager.GetThreatFromPopulation();
        int nThreatLargeColony = m_sResourceManager.GetThreatFromBuildings();

        EColour ePositive = EColour.PrimaryPositive;
        EColour eNegative = EColour.PrimaryNegative;

        // Swapping the pair makes a positive title value and positive card-type lines use the
        // negative colour.
        if (bInvertColours)
        {
            ePositive = EColour.PrimaryNegative;
            eNegative = EColour.PrimaryPositive;
        }

        string szText = "<b>" + m_szTitleText;
        // The title value appears only for totals of zero or more. With inverted colours a total
        // of 3 is coloured negative and 0 is coloured positive.
        if (nTotal >= 0)
        {
            string szValue = nTotal.ToString();
            if (nMax >= 0)
            {
                szValue += "/" + nMax;
            }

            if (nTotal > 0)
            {
                szText += ": " + StaticData.FormatText(szValue, ePositive, false);
            }
            else
            {
                szText += ": " + StaticData.FormatText(szValue, eNegative, false);
            }
        }
        szText += "</b>\n";
        szText += m_szBaseText;

        string szStats = "";
        for (int nOut = 0; nOut < (int)ECardType.Count; ++nOut)
        {
            ECardType eCardType = (ECardType)nOut;
            int nProduction = m_sResourceManager.GetStat(m_eResource, EChange.Production, eCardType);
            szStats += StatToString(eCardType, nProduction, EStatSigned.Normal, true, bInvertColours);
        }
        for (int nIn = 0; nIn < (int)ECardType.Count; ++nIn)
        {
            ECardType eCardType = (ECardType)nIn;
            int nConsumption = m_sResourceManager.GetStat(m_eResource, EChange.Consumption, eCardType);
            szStats += StatToString(eCardType, nConsumption, EStatSigned.Inverted, true, bInvertColours);
        }
        // These calls pass no colour flag, so they take StatToString's defaults with normal
        // colours. A +2 from pollution shows in the positive colour even though the lines above
        // are inverted.
        szStats += StatToString("High Pollution", nThreatPollution);
        szStats += StatToString("High Population", nThreatPopulation);
        szStats += StatToString("Large Colony", nThreatLargeColony);

        // The separator appears when any stat line exists or a surplus label was given.
        if (szStats.Length > 0 || szSurplusText.Length > 0)
        {
            szText += "\n---------------------\n";
            szText += szStats;
        }

        if (szSurplusText.Length > 0)
        {
            szText += "<b>" + szSurplusText;
            if (nSurplus >= 0)
            {
                szText += StaticData.FormatText("+" + nSurplus, ePositive, false);
            }
            else
            {
                szText += StaticData.FormatText("" + nSurplus, eNegative, false);
            }
            szText += "</b>";
        }
        return szText;
    }
}
