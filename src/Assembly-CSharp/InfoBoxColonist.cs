/*
 * Colonist and Attack version of the info panel: besides the description and production text, it
 * drives three icon bars, one each for traits, skills and conditions. SetIcons recolours the skill
 * and condition headings from the card type, then refreshes traits, skills and conditions in turn.
 * Each refresh rewrites every slot up to the shared bar length. Init must run first; it caches the
 * asset manager and text transforms, initialises all three bars, hides the trait heading and
 * labels the other two.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ParhelionTools.Assertions;


public class InfoBoxColonist : InfoBoxBase
{
    public TextMeshProUGUI m_InfoText;
    public TextMeshProUGUI m_IconText;
    public IconBar m_TraitBar;
    public IconBar m_DamageBar;
    public IconBar m_SkillBar;

    private AssetManager m_AssetManager;

    private RectTransform m_InfoTextTransform;
    private RectTransform m_IconTextTransform;

    /// <summary>
    /// Sprite name for empty trait slots; skills and conditions instead look up their blank icon
    /// from a None value.
    /// </summary>
    private string m_szBlankTrait = "Trait_Blank";


    public override void Init()
    {
        GameManager sGameManager = GameManager.GetInstance();
        m_AssetManager = sGameManager.GetAssetManager();

        m_InfoTextTransform = m_InfoText.GetComponent<RectTransform>();
        m_IconTextTransform = m_IconText.GetComponent<RectTransform>();

        m_TraitBar.Init();
        m_DamageBar.Init();
        m_SkillBar.Init();

        m_TraitBar.SetTextVisible(false);
        m_DamageBar.SetText("Condition");
        m_SkillBar.SetText("Skills");
    }


    public override void SetInfo(string szInfo)
    {
        m_InfoText.text = szInfo;

        CalculateTextBox(m_InfoText, m_InfoTextTransform, m_IconTextTransform);
    }


    public override void SetIcons(CardData cardData)
    {
        m_IconText.text = GetFormatedProductionText(cardData);

        UpdateTextColours(cardData.GetCardType());
        UpdateTraitIcons(cardData);
        UpdateSkillIcons(cardData);
        UpdateDamageIcons(cardData);
    }


    /// <summary>
    /// Trait slots below the trait count get the trait's sprite and a tooltip of its bold name, a
    /// line break and its description; other slots get the blank trait sprite and no tooltip. This
    /// method never changes which trait icons are visible, so it does not relay out the trait bar.
    /// </summary>
    void UpdateTraitIcons(CardData cardData)
    {
        int nTraitCount = cardData.GetTraitCount();
        for(int i = 0; i < s_nAttributeBarLength; i++)
        {
            if (i < nTraitCount)
            {
                TraitData trait = cardData.GetTraitData(i);
                if (trait)
                {
                    string szImageName = trait.GetImageName();
                    m_TraitBar.SetSprite(i, m_AssetManager.GetSprite(szImageName));
                    m_TraitBar.SetTooltip(i, "<b>" + trait.GetDisplayName() + "</b>\n" + trait.GetDescription());
                }
            }
            else
            {
                // No trait in this slot, set as blank
                m_TraitBar.SetSprite(i, m_AssetManager.GetSprite(m_szBlankTrait));
                m_TraitBar.SetTooltip(i, "");
            }
        }
    }


    /// <summary>
    /// Visibility follows the card's maximum skill count rather than the number held. With 1 skill
    /// and a maximum of 3, slot 0 shows the skill, slots 1 and 2 show the blank None icon, and
    /// later slots are hidden.
    /// </summary>
    void UpdateSkillIcons(CardData cardData)
    {
        // Update skill icons
        int nSkillCount = cardData.GetSkillCount();
        int nMaxSkills = cardData.GetMaxSkill();

        for (int i = 0; i < s_nAttributeBarLength; i++)
        {
            if (i < nSkillCount)
            {
                ESkill eSkill = cardData.GetSkillByIndex(i);
                string szImageName = StaticData.GetSkillIconName(eSkill);
                m_SkillBar.SetSprite(i, m_AssetManager.GetSprite(szImageName));
                m_SkillBar.SetTooltip(i, StaticData.GetSkillTooltip(eSkill));
            }
            else
            {
                // No skill in this slot, set as blank
                string szImageName = StaticData.GetSkillIconName(ESkill.None);
                m_SkillBar.SetSprite(i, m_AssetManager.GetSprite(szImageName));
                m_SkillBar.SetTooltip(i, "");
            }

            m_SkillBar.SetIconVisible(i, i < nMaxSkills);
        }
    }


    /// <summary>
    /// Follows the same slot rules as the skill bar, but is driven by the condition count and the
    /// modified maximum conditions, with tooltips that also depend on the card type.
    /// </summary>
    void UpdateDamageIcons(CardData cardData)
    {
        ECardType eCardType = cardData.GetCardType();

        // Update damage icon
        int nConditionCount = cardData.GetConditionCount();
        int nMaxConditions = cardData.GetModifiedMaxConditions();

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


    /// <summary>
    /// The trait bar is skipped because its heading is hidden in Init.
    /// </summary>
    void UpdateTextColours(ECardType eCardType)
    {
        Color colour = StaticData.GetSecondaryTextColour(eCardType);
        m_DamageBar.SetTextColour(colour);
        m_SkillBar.SetTextColour(colour);
    }
}
