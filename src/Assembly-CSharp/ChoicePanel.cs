/*
 * Pops up a choice dialog for a card. ShowChoice fills the OptionPanel with title, description,
 * type and up to three option buttons, loads the card's picture, places the PopupPanel near the
 * card on the canvas and plays a sound. It keeps the card and a callback name, and OptionSelected
 * later hands both, plus the chosen index, back to that card. Init_ChoicePanel must run before
 * ShowChoice or Hide, since it fills the manager and panel references they use.
 */
using UnityEngine;
using ParhelionTools.Assertions;

[RequireComponent(typeof(PopupPanel))]

public class ChoicePanel : MonoBehaviour
{
    private UIManager m_sUIManager;
    private SoundManager m_sSoundManager;

    public CardImage m_CardImage;
    public OptionPanel m_OptionPanel;

    private PopupPanel m_PopupPanel;
    private string m_szChoiceCallback = "";
    private Card m_DiplayedCard;


    public void Init_ChoicePanel()
    {
        m_sUIManager = UIManager.GetInstance();
        m_PopupPanel = GetComponent<PopupPanel>();

        GameManager sGameManager = GameManager.GetInstance();
        m_sSoundManager = sGameManager.GetSoundManager();

        Assert.Valid(m_PopupPanel);
        Assert.Valid(m_CardImage);
        Assert.Valid(m_OptionPanel);
    }


    void Start()
    {
        m_OptionPanel.Init();
    }


    public void ShowChoice(Card card, string szDesc, string szChoice0, string szChoice1, string szChoice2, string szCallbackName)
    {
        // Validate dependencies
        Assert.Valid(m_sUIManager);

        // Get card data
        CardData sCardData = card.GetCardData();

        // Update options
        m_OptionPanel.SetTitle(sCardData.GetDisplayName());
        m_OptionPanel.SetDescription(szDesc);
        m_OptionPanel.SetCardType(sCardData.GetCardType());

        // Update buttons
        m_OptionPanel.ResetOptions();
        // ResetOptions has just disabled every button, so a null choice leaves its button
        // disabled; an empty string also disables it inside SetOption.
        if (szChoice0 != null) m_OptionPanel.SetOption(0, szChoice0);
        if (szChoice1 != null) m_OptionPanel.SetOption(1, szChoice1);
        if (szChoice2 != null) m_OptionPanel.SetOption(2, szChoice2);

        // Update card image and callback name
        m_DiplayedCard = card;
        m_CardImage.LoadCardImage(sCardData);
        m_szChoiceCallback = szCallbackName;

        // Show panel near to this card, but on screen
        Vector3 v3ScreenPos = m_sUIManager.WorldToCanvasPos(card.transform.position);
        m_PopupPanel.Show(v3ScreenPos);

        // Play sound effect depending on the type of choice
        if (sCardData.GetCardType() == ECardType.Building && !sCardData.GetComplete())
            m_sSoundManager.PlaySound("EventConstruction", ESoundType.Event);
        else
            m_sSoundManager.PlaySound(sCardData.GetAmbientSound(), ESoundType.Event);
    }


    /// <summary>
    /// Clearing the stored card means an OptionSelected call after hiding fails its assertion
    /// before reaching any card.
    /// </summary>
    public void Hide()
    {
        m_DiplayedCard = null;
        m_PopupPanel.Hide();
    }


    public void OptionSelected(int nOptionIndex)
    {
        Assert.Valid(m_DiplayedCard);

        // Notify our card of the option chosen
        m_DiplayedCard.OptionSelected(m_szChoiceCallback, nOptionIndex);
    }


    public bool IsShowing()
    {
        return m_PopupPanel.GetIsVisible();
    }
}
