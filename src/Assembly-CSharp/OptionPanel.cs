/*
 * Holds the content of the choice dialog: title, description, card-type icon with tooltip, and a
 * row of option buttons. Init caches the type tooltip and the OptionButton on each button object,
 * and must run before the setters; ChoicePanel calls it from Start. Clicks come back through
 * OptionSelected, which passes only the index on to UIManager.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ParhelionTools.Assertions;

[RequireComponent(typeof(OptionLayoutGroup))]

public class OptionPanel : MonoBehaviour
{
    private UIManager m_UIManager;

    public TextMeshProUGUI m_TitleText;
    public TextMeshProUGUI m_DescriptionText;
    public Image m_TypeSprite;
    public GameObject[] m_aButtons;

    private OptionButton[] m_aOptions;
    private TooltipTrigger2D m_TypeTooltip;


    public void Init()
    {
        m_TypeTooltip = m_TypeSprite.GetComponent<TooltipTrigger2D>();
        m_UIManager = UIManager.GetInstance();

        int nNumButtons = m_aButtons.Length;
        m_aOptions = new OptionButton[nNumButtons];
        for (int i = 0; i < nNumButtons; i++)
        {
            m_aOptions[i] = m_aButtons[i].GetComponent<OptionButton>();
        }
    }


    public void SetTitle(string szText)
    {
        m_TitleText.text = szText;
    }


    public void SetDescription(string szText)
    {
        m_DescriptionText.text = szText;
    }


    public void SetCardType(ECardType eCardType)
    {
        // Set icon and colour based on type
        AssetManager sAssetManager = GameManager.GetInstance().GetAssetManager();
        string szIcon = StaticData.GetCardTypeIconName(eCardType);
        m_TypeSprite.sprite = sAssetManager.GetSprite(szIcon);
        // Title colour follows the card type, matching the colour InfoBox uses for its own title.
        m_TitleText.color = StaticData.GetPrimaryTextColour(eCardType);
        m_TypeTooltip.m_szText = StaticData.GetCardTypeTooltip(eCardType);
    }


    /// <summary>
    /// Disables every button but leaves its old text, so ChoicePanel follows this with SetOption
    /// for each option it wants shown.
    /// </summary>
    public void ResetOptions()
    {
        for(int i = 0; i < m_aOptions.Length; i++)
        {
            m_aOptions[i].SetEnabled(false);
        }
    }


    public void SetOption(int nOptionIndex, string szOptionText)
    {
        if (Assert.True(nOptionIndex < m_aOptions.Length, "Option index out of range."))
        {
            // Text must not be null here, since Length is read before any other check; ChoicePanel
            // skips null choices before calling.
            if (szOptionText.Length > 0)
            {
                m_aOptions[nOptionIndex].SetText(szOptionText);
                m_aOptions[nOptionIndex].SetEnabled(true);
            }
            else
            {
                // Empty option text disables the button
                m_aOptions[nOptionIndex].SetText("");
                m_aOptions[nOptionIndex].SetEnabled(false);
            }
        }
    }


    public void OptionSelected(int nOptionIndex)
    {
        m_UIManager.ChoicePanel_OptionSelected(nOptionIndex);
    }
}
