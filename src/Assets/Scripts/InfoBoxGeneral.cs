/*
 * Fills a general info box for a card. Init must run first: it caches the asset manager and the
 * two text RectTransforms that SetInfo passes to the base class's CalculateTextBox for sizing.
 * SetInfo writes the body text and then passes ESkill.None to SetSkillIcon. SetIcons writes the
 * production text built from the card data.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ParhelionTools.Assertions;

public class InfoBoxGeneral : InfoBoxBase
{
    //Unity Variables
    public TextMeshProUGUI m_InfoText;
    public TextMeshProUGUI m_IconText;
    public Image m_SkillIcon;

    //Private Variables
    private AssetManager m_AssetManager;
    private RectTransform m_InfoTextTransform;
    private RectTransform m_IconTextTransform;

    /// <summary>
    /// Must run before SetInfo or SetSkillIcon, because both use the cached transforms and the
    /// asset manager.
    /// </summary>
    public override void Init()
    {
        GameManager gameManager = GameManager.GetInstance();

        m_AssetManager = gameManager.GetAssetManager();

        //Cache components
        m_InfoTextTransform = m_InfoText.GetComponent<RectTransform>();
        m_IconTextTransform = m_IconText.GetComponent<RectTransform>();
    }

    public override void SetInfo(string szInfo)
    {
        //Update text
        m_InfoText.text = szInfo;

        //Adjust Size
        CalculateTextBox(m_InfoText, m_InfoTextTransform, m_IconTextTransform);

        //No skill icon
        SetSkillIcon(ESkill.None);
    }

    public override void SetIcons(CardData cardData)
    {
        // Missing card data clears the icon text, so the previous card's production text is not
        // left showing.
        if (cardData)
        {
            m_IconText.text = GetFormatedProductionText(cardData);
        }
        else
        {
            m_IconText.text = "";
        }
    }

    public void SetSkillIcon(ESkill eSkill)
    {
        // Any value below ESkill.Count gets its sprite looked up by name and is shown. Count
        // itself or anything above it hides the icon object.
        if (eSkill < ESkill.Count)
        {
            string szSkillSpriteName = StaticData.GetSkillIconName(eSkill);

            //Set sprite icon
            m_SkillIcon.sprite = m_AssetManager.GetSprite(szSkillSpriteName);
            m_SkillIcon.gameObject.SetActive(true);
        }
        else
        {
            m_SkillIcon.gameObject.SetActive(false);
        }
    }
}
