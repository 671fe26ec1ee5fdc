/*
 * Base behaviour for one stat readout. Start caches the resource manager, plus the
 * TooltipTrigger2D and ResourceUI on the same object. Each subclass calls base.Start and then sets
 * m_eResource and the title and description strings. Its Update then writes text into m_UI and a
 * tooltip string into m_Tooltip.m_szText. ValueToString colours a signed number, and StatToString
 * wraps that in an indented labelled line that is empty for zero. CalculateTooltip stacks a bold
 * title, the description, per-card-type production and consumption lines, and an optional surplus
 * line.
 */
using UnityEngine;

public class StatUI : MonoBehaviour
{
    /// <summary>
    /// Filled once in Start. Subclass Update and tooltip code read it every frame, so it stays null
    /// until Start has run.
    /// </summary>
    protected ResourceManager m_sResourceManager; //Cached for performance
    protected TooltipTrigger2D m_Tooltip;
    protected ResourceUI m_UI;

    /// <summary>
    /// Defaults only: every subclass overwrites these in its own Start after calling base.Start.
    /// </summary>
    protected EResource m_eResource = EResource.Morale;
    protected string m_szTitleText = "Title";
    protected string m_szBaseText = "Default Text";

    protected virtual void Start()
    {
        GameManager sGameManager = GameManager.GetInstance();
        m_sResourceManager = sGameManager.GetResourceManager();
        m_Tooltip = GetComponent<TooltipTrigger2D>();
        m_UI = GetComponent<ResourceUI>();
    }

    protected virtual void Update()
    {
    }

    /// <summary>
    /// Normal keeps the value's own sign and treats zero as positive: 5 gives "+5" in the positive
    /// colour and -3 gives "-3" in the negative one. Inverted shows the value as a deduction: 4
    /// gives "-4" negative, -2 gives "+2" positive, and 0 gives "+0" positive. bInvertColours swaps
    /// the two colours for stats where a rise is bad.
    /// </summary>
    protected string ValueToString(int nValue, EStatSigned eSign = EStatSigned.Normal, bool bBold = true, bool bInvertColours = false)
    {
        EColour ePositive = EColour.PrimaryPositive;
        EColour eNegative = EColour.PrimaryNegative;

        if (bInvertColours)
        {
            ePositive = EColour.PrimaryNegative;
            eNegative = EColour.PrimaryPositive;
        }

        // An EStatSigned value matching neither case returns this empty string.
        string szText = "";
        switch (eSign)
        {
            case EStatSigned.Normal:
            {
                if (nValue >= 0)
                {
                    szText = StaticData.FormatText("+" + nValue, ePositive, bBold);
                }
                else
                {
                    szText = StaticData.FormatText(nValue.ToString(), eNegative, bBold);
                }
                break;
            }
            case EStatSigned.Inverted:
            {
                if (nValue > 0)
                {
                    szText = StaticData.FormatText("-" + Mathf.Abs(nValue), eNegative, bBold);
                }
                else
                {
                    szText = StaticData.FormatText("+" + Mathf.Abs(nValue), ePositive, bBold);
                }
                break;
            }
        }
        return szText;
    }

    /// <summary>
    /// Looks up the card type's plural name and delegates to the string overload, so the label
    /// comes from StaticData.
    /// </summary>
    protected string StatToString(ECardType eCardType, int nValue, EStatSigned eSign = EStatSigned.Normal, bool bBold = true, bool bInvertColours = false)
    {
        string szStatName = StaticData.CardTypeToPlural(eCardType);
        return StatToString(szStatName, nValue, eSign, bBold, bInvertColours);
    }

    protected string StatToString(string szStatName, int nValue, EStatSigned eSign = EStatSigned.Normal, bool bBold = true, bool bInvertColours = false)
    {
        string szText = "";
        // A zero value or an empty name gives "", so sources that add nothing drop out of the
        // list. Otherwise a name with 3 gives "    Name: +3" and a newline.
        if (nValue != 0 && szStatName.Length > 0)
        {
            szText = "    " + szStatName + ": ";
            szText += ValueToString(nValue, eSign, bBold, bInvertColours);
            szText += "\n";
        }
        return szText;
    }

    /// <summary>
    /// A negative nTotal leaves the value out of the title, so callers pass -1 to hide it. A
    /// negative nMax leaves out the "/max" part. A total of 0 is coloured negative, for example
    /// 0/10, while 7/10 is coloured positive.
    /// </summary>
    protected virtual string CalculateTooltip(int nTotal, int nMax, string szSurplusText, int nSurplus, bool bInvertColours = false)
    {
        EColour ePositive = EColour.PrimaryPositive;
        EColour eNegative = EColour.PrimaryNegative;

        if (bInvertColours)
        {
            ePositive = EColour.PrimaryNegative;
            eNegative = EColour.PrimaryPositive;
        }

        string szText = "<b>" + m_szTitleText;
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
        // Walks every card type index below ECardType.Count for production. The second loop
        // repeats this for consumption with Inverted, so consumption reads as a deduction.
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

        // The separator appears only when there is at least one stat line or a surplus label. An
        // empty szSurplusText also skips the surplus line below.
        if (szStats.Length > 0 || szSurplusText.Length > 0)
        {
            szText += "\n---------------------\n";
            szText += szStats;
        }

        if (szSurplusText.Length > 0)
        {
            szText += "<b>" + szSurplusText;
            // A surplus of 0 shows as "+0" in the positive colour.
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
