/*
 * Fills the info panel for either a plain message or a card. It sets the title and its colour by
 * card type, picks a red close button for Attack and Expedition cards and blue otherwise, and
 * shows exactly one of three InfoBoxBase panels. It then refreshes the button row and updates the
 * card-type icon and tooltip. ShowMessage always uses the general panel with no icons and no card
 * for the buttons, while ShowCard chooses the panel from the card type. Init_InfoBox must run
 * first so the type tooltip is cached and the three panels are initialised.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ParhelionTools.Assertions;

public class InfoBox : MonoBehaviour
{
    public TextMeshProUGUI m_TitleText;
    public Image m_CloseButton;
    public Sprite m_CloseBlue;
    public Sprite m_CloseRed;

    public InfoBoxBase m_InfoGeneral;
    public InfoBoxBase m_InfoBuilding;
    public InfoBoxBase m_InfoColonist;
    public InfoPanelButtons m_InfoPanelButtons;
    public Image m_CardTypeIcon;

    private TooltipTrigger2D m_TypeTooltip;


    public void Init_InfoBox()
    {
        m_TypeTooltip = m_CardTypeIcon.GetComponent<TooltipTrigger2D>();

        m_InfoGeneral.Init();
        m_InfoBuilding.Init();
        m_InfoColonist.Init();
    }


    public void ShowMessage(CardData cardData, string szTitle, string szDescription)
    {
        ECardType eCardType = cardData.GetCardType();

        // Title
        m_TitleText.text = szTitle;
        m_TitleText.color = StaticData.GetPrimaryTextColour(eCardType);

        // Use red close button if a damaging card
        if (eCardType == ECardType.Attack || eCardType == ECardType.Expedition)
            m_CloseButton.sprite = m_CloseRed;
        else
            m_CloseButton.sprite = m_CloseBlue;

        // We always use the general info box
        m_InfoGeneral.SetInfo(szDescription);
        // Passing null as the card data is left to the general panel to handle; the other two
        // panels are only ever given real card data here.
        m_InfoGeneral.SetIcons(null);
        m_InfoGeneral.SetVisible(true);
        m_InfoBuilding.SetVisible(false);
        m_InfoColonist.SetVisible(false);

        RefreshButtons(null);

        UpdateCardTypeIcon(cardData);
    }


    public void ShowSkillIcon(ESkill eNewSkill)
    {
        // The cast assumes the general panel is an InfoBoxGeneral; any other InfoBoxBase in that
        // slot makes it throw InvalidCastException.
        InfoBoxGeneral sGeneralBox = (InfoBoxGeneral)m_InfoGeneral;
        sGeneralBox.SetSkillIcon(eNewSkill);
    }


    public void ShowCard(Card sCard, CardData cardData, string szTitle, string szDescription)
    {
        // Which panel do we show?
        ECardType eCardType = cardData.GetCardType();

        // Title
        m_TitleText.text = szTitle;
        m_TitleText.color = StaticData.GetPrimaryTextColour(eCardType);

        // Use red close button if a damaging card
        if (eCardType == ECardType.Attack || eCardType == ECardType.Expedition)
            m_CloseButton.sprite = m_CloseRed;
        else
            m_CloseButton.sprite = m_CloseBlue;

        // Which box is active?
        if (eCardType == ECardType.Colonist || eCardType == ECardType.Attack)
        {
            m_InfoColonist.SetInfo(szDescription);
            m_InfoColonist.SetIcons(cardData);
            m_InfoGeneral.SetVisible(false);
            m_InfoBuilding.SetVisible(false);
            m_InfoColonist.SetVisible(true);
        }
        else if (eCardType == ECardType.Building)
        {
            m_InfoBuilding.SetInfo(szDescription);
            m_InfoBuilding.SetIcons(cardData);
            m_InfoGeneral.SetVisible(false);
            m_InfoBuilding.SetVisible(true);
            m_InfoColonist.SetVisible(false);
        }
        else
        {
            m_InfoGeneral.SetInfo(szDescription);
            m_InfoGeneral.SetIcons(cardData);
            m_InfoGeneral.SetVisible(true);
            m_InfoBuilding.SetVisible(false);
            m_InfoColonist.SetVisible(false);
        }
        
        RefreshButtons(sCard);

        UpdateCardTypeIcon(cardData);
    }


    /// <summary>
    /// Looks up the icon name and tooltip from the card type on each call, fetching the asset
    /// manager from GameManager rather than caching it.
    /// </summary>
    void UpdateCardTypeIcon(CardData cardData)
    {
        AssetManager sAssetManager = GameManager.GetInstance().GetAssetManager();
        ECardType eCardType = cardData.GetCardType();
        string szIcon = StaticData.GetCardTypeIconName(eCardType);
        m_CardTypeIcon.sprite = sAssetManager.GetSprite(szIcon);
        m_TypeTooltip.m_szText = StaticData.GetCardTypeTooltip(eCardType);
    }


    public void RefreshButtons(Card sCard)
    {
        m_InfoPanelButtons.RefreshButtons(sCard);
    }
}
