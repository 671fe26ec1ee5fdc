/*
 * Building version of the info panel: it shows the description and production text, plus a single
 * Condition icon bar. The bar's slots show the card's current conditions, and its visible length
 * is the card's modified maximum conditions. Init must run before SetInfo or SetIcons, as it
 * caches the asset manager and text transforms and initialises the bar.
 */
using UnityEngine;
using UnityEngine.UI;
using ParhelionTools.Assertions;
using TMPro;

public class InfoBoxBuilding : InfoBoxBase
{
    public TextMeshProUGUI m_InfoText;
    public TextMeshProUGUI m_IconText;

    public IconBar m_DamageBar;

    private AssetManager m_AssetManager;

    private RectTransform m_InfoTextTransform;
    private RectTransform m_IconTextTransform;


    public override void Init()
    {
        GameManager sGameManager = GameManager.GetInstance();
        m_AssetManager = sGameManager.GetAssetManager();

        // Get rect transforms
        m_InfoTextTransform = m_InfoText.GetComponent<RectTransform>();
        m_IconTextTransform = m_IconText.GetComponent<RectTransform>();

        m_DamageBar.Init();
        m_DamageBar.SetText("Condition");
    }


    public override void SetInfo(string szInfo)
    {
        m_InfoText.text = szInfo;

        CalculateTextBox(m_InfoText, m_InfoTextTransform, m_IconTextTransform);
    }


    public override void SetIcons(CardData cardData)
    {
        m_IconText.text = GetFormatedProductionText(cardData);

        m_DamageBar.SetTextColour(StaticData.GetSecondaryTextColour(ECardType.Building));

        ECardType eCardType = cardData.GetCardType();

        // Update damage icon
        int nConditionCount = cardData.GetConditionCount();
        int nMaxConditions = cardData.GetModifiedMaxConditions();

        // Every slot up to the bar length is rewritten. With 2 conditions and a maximum of 3,
        // slots 0 and 1 show condition icons, slot 2 shows the blank None icon, and later slots
        // are hidden. SetIconVisible relays out the bar on each pass, so the final layout comes
        // from the last slot.
        for (int i = 0; i < s_nAttributeBarLength; i++)
        {
            if (i < nConditionCount)
            {
                Condition sCondition = cardData.GetConditionByIndex(i);
                if (sCondition)
                {
                    ECondition eCondition = sCondition.m_eConditionType;
                    string szImageName = StaticData.GetConditionIconName(eCondition);
                    m_DamageBar.SetSprite(i, m_AssetManager.GetSprite(szImageName));
                    m_DamageBar.SetTooltip(i, StaticData.GetConditionTooltip(eCardType, eCondition));
                }
            }
            else
            {
                // No condition in this slot, set as blank
                string szImageName = StaticData.GetConditionIconName(ECondition.None);
                m_DamageBar.SetSprite(i, m_AssetManager.GetSprite(szImageName));
                m_DamageBar.SetTooltip(i, "");
            }

            m_DamageBar.SetIconVisible(i, i < nMaxConditions);
        }
    }
}
