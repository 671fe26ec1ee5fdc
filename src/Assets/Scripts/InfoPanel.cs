using UnityEngine;
using TMPro;
using ParhelionTools.Assertions;
using System;

public class InfoPanel : MonoBehaviour
{
    //Unity variables
    public CardImage m_CardImage;
    public InfoBox m_InfoBox;

    //Private variables
    private CardManager m_sCardManager;
    private UIManager m_sUIManager;
    private SoundManager m_sSoundManager;
    private PopupPanel m_PopupPanel;
    private Card m_DiplayedCard;

    /// <summary>
    /// Must run before any Show call, since the managers, popup panel and info box are prepared
    /// here.
    /// </summary>
    public void Init_InfoPanel()
    {
        GameManager gameManager = GameManager.GetInstance();

        //Cache pointers
        m_sCardManager = gameManager.GetCardManager();
        m_sSoundManager = gameManager.GetSoundManager();
        m_sUIManager = UIManager.GetInstance();
        m_PopupPanel = gameObject.GetComponent<PopupPanel>();

        //Validation
        Assert.Valid(m_PopupPanel);
        Assert.Valid(m_CardImage);

        m_InfoBox.Init_InfoBox();
    }

    //Set up message to popup for generic card messages
    public void ShowCardMessage(Card card, string szTitle, string szMsg)
    {
        //Validation
        Assert.Valid(m_sUIManager);

        //Getting Pointers
        CardData cardData = card.GetCardData();

        // Unlike ShowCardInfo, this does not wait for a hide animation to end and restarts the
        // show animation.
        Vector3 v3PopupPosition = m_sUIManager.WorldToCanvasPos(card.transform.position);

        //Set text
        m_InfoBox.ShowMessage(cardData, szTitle, szMsg);

        //Show popup
        Show(card, cardData, v3PopupPosition);        
    }

    public void ShowLevelUp(Card card, string szTitle, string szMsg, ESkill eNewSkill)
    {
        ShowCardMessage(card, szTitle, szMsg);

        // Set after ShowCardMessage so the skill icon applies to the message just filled in.
        m_InfoBox.ShowSkillIcon(eNewSkill);
    }

    //Set up text and populate infobox, before showing it to the user
    public void ShowCardInfo(Card card)
    {
        //Validation
        Assert.Valid(m_sUIManager);

        //Lock showing info until we are done with any ongoing showing/hiding transistions
        if (m_PopupPanel.GetIsVisible())
        {
            // GetIsVisible is also true while hiding, so a request during the hide animation is
            // ignored rather than restarting it.
            return;
        }

        //Getting Pointers
        CardData cardData = card.GetCardData();

        //Variables
        string szTitle = cardData.GetDisplayName();
        string szMsg = cardData.GetFullDescription();

        //Convert to canvas space
        Vector3 v3PopupPosition = m_sUIManager.WorldToCanvasPos(card.transform.position);

        //Show popup
        ShowMessageInternal(card, cardData, v3PopupPosition, szTitle, szMsg);
    }

    /// <summary>
    /// Shows data without a card object, so the displayed card is null and the button handlers
    /// below do nothing.
    /// </summary>
    public void ShowDummyCardInfo(CardData cardData, Vector3 v3MousePos)
    {
        //Validation
        Assert.Valid(m_sUIManager);

        //Lock showing info until we are done with any ongoing showing/hiding transistions
        if (m_PopupPanel.GetIsVisible())
        {
            return;
        }

        //Variables
        string szTitle = cardData.GetDisplayName();
        string szMsg = cardData.GetFullDescription();

        //Convert to canvas space
        Vector3 v3PopupPosition = m_sUIManager.WorldToCanvasPos(v3MousePos);

        //Show popup
        ShowMessageInternal(null, cardData, v3PopupPosition, szTitle, szMsg);
    }

    private void ShowMessageInternal(Card card, CardData cardData, Vector3 v3PopupPosition, string szTitle, string szMsg)
    {
        //Setup infobox
        m_InfoBox.ShowCard(card, cardData, szTitle, szMsg);

        //Show popup
        Show(card, cardData, v3PopupPosition);
    }

    private void Show(Card sCard, CardData cardData, Vector3 v3Pos)
    {
        //LoadSprite
        m_CardImage.LoadCardImage(cardData);

        //Assign card
        m_DiplayedCard = sCard;

        //Play popup
        m_PopupPanel.Show(v3Pos);
        
        // Unfinished buildings play the construction sound instead of their ambient sound.
        if (cardData.GetCardType() == ECardType.Building && !cardData.GetComplete())
        {
            m_sSoundManager.PlaySound("EventConstruction", ESoundType.Event);
        }
        else
        {
            //Play sound
            m_sSoundManager.PlaySound(cardData.GetAmbientSound(), ESoundType.Event);
        }
    }

    //Return true if info box is being shown
    public bool IsShowing()
    {
        return m_PopupPanel.GetIsVisible();
    }

    public bool GetIsReady()
    {
        return m_PopupPanel.GetIsShownAndReady();
    }

    //Hide infobox
    public void Hide()
    {
        // Cleared first so button presses during the hide animation do nothing.
        m_DiplayedCard = null;
        m_PopupPanel.Hide();
    }

    //=========
    //Functions related to buttons on the panel
    //=========
    public void DestroyCard()
    {
        if (!m_DiplayedCard)
        {
            return;
        }

        m_DiplayedCard.ToggleDestroy();

        // Refreshed after the toggle so sprites and interactable flags reflect the new state.
        m_InfoBox.RefreshButtons(m_DiplayedCard);
    }
    public void TogglePower()
    {
        if (!m_DiplayedCard)
        {
            return;
        }
        m_DiplayedCard.TogglePower();

        m_InfoBox.RefreshButtons(m_DiplayedCard);
    }
    public void Upgrade()
    {
        if (!m_DiplayedCard)
        {
            return;
        }

        m_DiplayedCard.ToggleUpgrade();

        m_InfoBox.RefreshButtons(m_DiplayedCard);
    }
}
