/*
 * Exposes a card's Lua script to the card it runs for. Most methods read or write the CardData
 * passed to the constructor, while a few reach the live Card object through CardData.GetCard(),
 * for example to change its type, discard it, make it speak or reload its sprites. The managers
 * those calls use are fetched once from GameManager at construction. String arguments naming
 * types, overlays, conditions and skills go through StaticData converters, and each method decides
 * for itself how an unrecognised name is handled.
 */
using MoonSharp.Interpreter;
using ParhelionTools.Assertions;

public class ModuleCard : ModuleBase 
{
    private GameManager m_sGameManager;
    private CardManager m_CardManager;
    private RandTextManager m_RandTextManager;
    private TraitFactory m_TraitFactory;
    private SpeechManager m_sSpeechManager;
    private DeckManager m_DeckManager;

    /// <summary>
    /// Every method acts on this CardData; the same object is also given to the Game and Work
    /// modules that CardLua and TraitLua build alongside this one.
    /// </summary>
    private CardData m_CardData;

    // Constructors ////////////////////////////////////////////////////////
    [MoonSharpHidden]
    public ModuleCard(CardData cardData)
    {
        m_sGameManager = GameManager.GetInstance();
        m_CardManager = m_sGameManager.GetCardManager();
        m_RandTextManager = m_sGameManager.GetRandTextManager();
        m_TraitFactory = m_sGameManager.GetTraitFactory();
        m_sSpeechManager = m_sGameManager.GetSpeechManager();
        m_DeckManager = m_sGameManager.GetDeckManager();

        m_szModuleName = "Card";

        m_CardData = cardData;
    }

    public int GetInstanceID()
    {
        // Reads the ID of the Card linked to this data, so it needs the card itself to exist, not
        // just its data.
        return m_CardData.GetCard().GetInstanceID();
    }

    public void SetName(string szName)
    {
        m_CardData.SetDisplayName(szName);
    }

    public string GetName()
    {
        return m_CardData.GetDisplayName();
    }

    public void AssignRandomName()
    {
        m_CardData.AssignRandomName();
    }

    public void SetType(string szType)
    {
        // Change type
        ECardType eType = StaticData.StringToCardType(szType);
        // An unknown type name is logged and the call returns before anything changes.
        if (eType == ECardType.None)
        {
            UnityEngine.Debug.LogError("Error in Lua script: Type " + szType + " is not valid");
            return;
        }

        // The old type is captured first because ChangeCardType is given it after CardData already
        // holds the new type.
        ECardType eInitialType = m_CardData.GetCardType();   
        m_CardData.SetCardType(eType);

        // Change card data along with card type
        if (eInitialType != ECardType.None)
        {
            // Only a card that had a type before reaches here; on the first assignment from None,
            // only CardData is updated. Example: None to X sets the field only, while X to Y also
            // calls ChangeCardType(card, X).
            Card card = m_CardData.GetCard();
            m_CardManager.ChangeCardType(card, eInitialType);
        }
    }

    public void SetDescription(string szDescription)
    {
        m_CardData.SetDescription(szDescription);
    }

    public void AssignRandomBiography()
    {
        m_CardData.AssignRandomBiography();
    }

    public void SetBiography(string szOrigin, string szLike1, string szLike2, string szDislikes)
    {
        m_CardData.SetBiography(szOrigin, szLike1, szLike2, szDislikes);
    }

    public void SetImage(string szImageName)
    {
        m_CardData.SetImageName(szImageName);
    }

    public void AssignRandomAppearance(string szOverlayType)
    {
        ERandAppearance eOverlayType = StaticData.StringToOverlayType(szOverlayType);
        // Unknown names log an error but do not return, so the converted value, None included,
        // still reaches SetOverlayType.
        if (eOverlayType == ERandAppearance.None)
        {
            UnityEngine.Debug.LogError("Error in Lua script: Overlay " + szOverlayType + " is not valid");
        }

        m_CardData.SetOverlayType(eOverlayType);
    }

    public void SetAttackAnimation(string szAnimName)
    {
        m_CardData.SetAttackAnimName(szAnimName);
    }

    public void AddTrait(string szTraitName)
    {
        m_CardData.AddTrait(szTraitName);
    }

    public void AddRandomTraits()
    {
        m_CardData.AssignRandomTraits();
    }

    public void SetLabourCost(int nCost)
    {
        m_CardData.SetLabourCost(nCost);
    }

    public void SetMaterialCost(int nCost)
    {
        m_CardData.SetMaterialsCost(nCost);
    }

    public void SetPolymerCost(int nCost)
    {
        m_CardData.SetPolymersCost(nCost);
    }

    public void SetHealth(int nHealth)
    {
        // Health is stored as the card's maximum condition count.
        m_CardData.SetMaxConditions(nHealth);
    }

    public int GetHealth()
    {
        // Reads GetModifiedMaxConditions, not the raw value written by SetHealth.
        return m_CardData.GetModifiedMaxConditions();
    }

    public void ProduceMaterials(int nProduction)
    {
        // Each Produce method writes the Production entry of one resource through SetStat, and
        // each upkeep setter below writes the Consumption entry, so ProduceFood(2) and
        // SetFoodUpkeep(1) fill two separate Food entries.
        m_CardData.SetStat(EResource.Materials, EChange.Production, nProduction);
    }

    public void ProducePolymers(int nProduction)
    {
        m_CardData.SetStat(EResource.Polymers, EChange.Production, nProduction);
    }

    public void ProduceFood(int nProduction)
    {
        m_CardData.SetStat(EResource.Food, EChange.Production, nProduction);
    }

    public void ProduceFoodStorage(int nProduction)
    {
        m_CardData.SetStat(EResource.FoodStorage, EChange.Production, nProduction);
    }

    public void ProduceWater(int nProduction)
    {
        m_CardData.SetStat(EResource.Water, EChange.Production, nProduction);
    }

    public void ProduceWaterStorage(int nProduction)
    {
        m_CardData.SetStat(EResource.WaterStorage, EChange.Production, nProduction);
    }

    public void ProducePower(int nProduction)
    {
        m_CardData.SetStat(EResource.Power, EChange.Production, nProduction);
    }

    public void ProduceHouses(int nProduction)
    {
        m_CardData.SetStat(EResource.Houses, EChange.Production, nProduction);
    }

    public void ProducePollution(int nProduction)
    {
        m_CardData.SetStat(EResource.Pollution, EChange.Production, nProduction);
    }

    public void ProduceMorale(int nProduction)
    {
        m_CardData.SetStat(EResource.Morale, EChange.Production, nProduction);
    }

    public void ProduceDefence(int nProduction)
    {
        m_CardData.SetStat(EResource.Defence, EChange.Production, nProduction);
    }

    public void ProduceThreat(int nProduction)
    {
        m_CardData.SetStat(EResource.Threat, EChange.Production, nProduction);
    }

    public void SetMaterialUpkeep(int nUpkeep)
    {
        // Upkeep setters exist only for materials, polymers, food, water, power and houses;
        // storage, pollution, morale, defence and threat have production setters only.
        m_CardData.SetStat(EResource.Materials, EChange.Consumption, nUpkeep);
    }

    public void SetPolymerUpkeep(int nUpkeep)
    {
        m_CardData.SetStat(EResource.Polymers, EChange.Consumption, nUpkeep);
    }

    public void SetFoodUpkeep(int nUpkeep)
    {
        m_CardData.SetStat(EResource.Food, EChange.Consumption, nUpkeep);
    }

    public void SetWaterUpkeep(int nUpkeep)
    {
        m_CardData.SetStat(EResource.Water, EChange.Consumption, nUpkeep);
    }

    public void SetPowerUpkeep(int nUpkeep)
    {
        m_CardData.SetStat(EResource.Power, EChange.Consumption, nUpkeep);
    }

    public void SetHousesUpkeep(int nUpkeep)
    {
        m_CardData.SetStat(EResource.Houses, EChange.Consumption, nUpkeep);
    }

    public void UnlocksBuilding(string szPrototypeName)
    {
        m_CardData.AddUnlockOnComplete(szPrototypeName);
    }

    public void UnlocksUpgrade(string szPrototypeName)
    {
        m_CardData.AddUpgradeOnComplete(szPrototypeName);
    }

    public void AddCondition(string szCondition)
    {
        ECondition eCondition = StaticData.StringToCondition(szCondition);
        // None and All are rejected silently, so a bad name or the catch-all value adds nothing
        // and logs nothing.
        if (eCondition != ECondition.None && eCondition != ECondition.All)
        {
            m_CardData.AddCondition(eCondition);
        }
    }

    public void AddSkill(string szSkill)
    {
        if(szSkill == "Any")
        {
            // "Any" casts a random integer from Rand.GetInt(0, (int)ESkill.Count) to ESkill, so it
            // depends on skill values being numbered from zero up towards Count.
            ESkill eSkill = (ESkill)Rand.GetInt(0, (int)ESkill.Count);
            m_CardData.AddSkill(eSkill);
        }
        else
        {
            ESkill eSkill = StaticData.StringToSkill(szSkill);
            // A name that converts to None is skipped without a log, unlike SetType.
            if (eSkill != ESkill.None)
            {
                m_CardData.AddSkill(eSkill);
            }
        }
    }

    public int GetConditionCount(string szCondition)
    {
        return m_CardData.GetConditionTypeCount(szCondition);
    }

    public void SetLevelUpEnabled(bool bEnabled)
    {
        m_CardData.SetCanLevelUp(bEnabled);
    }

    public void LevelUp(bool bImmediate)
    {
        m_CardData.LevelUp(bImmediate);
    }

    public void AddXP(int nAmount)
    {
        m_CardData.AddXP(nAmount);
    }

    public void SetUniqueCategory(string szGroup)
    {
        m_CardData.SetUnique(szGroup);
    }

    public void SetCanDemolish(bool bEnable)
    {
        m_CardData.SetCanDemolish(bEnable);
    }

    public void SetDiscardOnComplete(bool bEnable)
    {
        m_CardData.SetDiscardOnComplete(bEnable);
    }

    public void Discard()
    {
        // The CardManager is asserted before use, and the card is destroyed through its game
        // object, so the link from CardData to a live card is required.
        Assert.Valid(m_CardManager);
        Card card = m_CardData.GetCard();
        m_CardManager.DestroyCardByAction(card.gameObject);
    }

    public void SetDiscardDelay(int nDelay)
    {
        m_CardData.SetTimeoutDelay(nDelay);
    }

    public void SetCanTogglePower(bool bEnable)
    {
        m_CardData.SetCanPowerDown(bEnable);
    }

    public bool GetIsFunctional()
    {
        return m_CardData.GetIsFunctional();
    }

    public void SetUpgradesTo(string szUpgradesTo)
    {
        m_CardData.SetUpgradesTo(szUpgradesTo);
    }

    public void SetCanUpgrade(bool bEnable)
    {
        m_CardData.SetCanUpgrade(bEnable);
    }

    public void LoadAsReplacement()
    {
        m_CardData.SetIsReplacement(true);
    }

    public void Speak(string szText)
    {
        // Speak for this card
        Card card = m_CardData.GetCard();
        m_sSpeechManager.ShowSpeech(card.gameObject, szText);
    }
    public void AddToDeck(string szDeckName)
    {
        // The deck receives this card's prototype name, not the card instance.
        m_DeckManager.AddToDeck(szDeckName, m_CardData.GetPrototypeName());
    }

    public void SetBodySprite(string szSpriteName)
    {
        m_CardData.SetBodySprite(szSpriteName);
    }

    public void SetHeadSprite(string szSpriteName)
    {
        m_CardData.SetHeadSprite(szSpriteName);
    }

    public void SetFaceSprite(string szSpriteName)
    {
        m_CardData.SetFaceSprite(szSpriteName);
    }

    public void SetHairSprite(string szSpriteName)
    {
        m_CardData.SetHairSprite(szSpriteName);
    }

    public void SetSkinColour(uint uColor)
    {
        m_CardData.SetSkinColour(uColor);
    }

    public void SetHairColour(uint uColor)
    {
        m_CardData.SetHairColour(uColor);
    }

    public void SetEyeColour(uint uColor)
    {
        // Eye colour is written with SetFaceColour.
        m_CardData.SetFaceColour(uColor);
    }

    public void ReloadSprites()
    {
        // Reload sprites for card
        Card card = m_CardData.GetCard();
        CardUI cardUI = card.GetComponent<CardUI>();
        // The sprite and colour setters above call into CardData; this separately asks the CardUI
        // component on the card to load its material again.
        cardUI.LoadCardMaterial();
    }

    public void AddEvent(string szEventName, int nDelay, bool bActiveOnly)
    {
        m_CardData.AddEvent(szEventName, nDelay, bActiveOnly);
    }

    /// <summary>
    /// Overload for scripts that omit the third argument; it passes false for bActiveOnly.
    /// </summary>
    public void AddEvent(string szEventName, int nDelay)
    {
        m_CardData.AddEvent(szEventName, nDelay, false);
    }

    public void RepeatEvent(string szEventName)
    {
        m_CardData.RepeatEvent(szEventName);
    }

    public void SetCanStrike(bool bCanStrike)
    {
        m_CardData.SetCanStrike(bCanStrike);
    }

    public void SetConditionAllowed(string szCondition, bool bAllowed)
    {
        ECondition eCondition = StaticData.StringToCondition(szCondition);
        // Only None is rejected here; All passes through to SetConditionAllowed, unlike in
        // AddCondition.
        if(eCondition == ECondition.None)
        {
            return;
        }

        m_CardData.SetConditionAllowed(eCondition, bAllowed);
    }

    public void SetRandomlySpeaks(bool bSpeaks)
    {
        m_CardData.SetCanRandomlySpeak(bSpeaks);
    }

    public void AddRecommendedSkills(string[] aszSkills)
    {
        // An empty list returns early, so no bare "Recommended:" line is appended.
        if(aszSkills.Length == 0)
        {
            return;
        }

        // The heading colour follows the card type held at the moment of the call, so calling this
        // before SetType uses the earlier type's colour.
        string szHighlightHex = StaticData.GetPrimaryTextColourHex(m_CardData.GetCardType());
        string szStart = "\n\n<font=\"UI BigShoulders-Regular SDF\"><size=130%><align=\"center\">" + szHighlightHex;
        // szEnd closes the tags opened by szStart in reverse order, including a </color> whose
        // opening tag is expected to come from szHighlightHex.
        string szEnd = "</color></align></size></font>";
        string szSkillLine = "Recommended: ";

        foreach(string szSkill in aszSkills)
        {
            ESkill eSkill = StaticData.StringToSkill(szSkill);
            // Each skill becomes an inline sprite tag named by the ESkill value's name, so two
            // skills give "Recommended: " followed by two sprite tags with no separator.
            szSkillLine += "<sprite name=\"" + eSkill + "\">";
        }

        string szDescription = m_CardData.GetDescription();
        // The block is appended to whatever description is already set, so each call adds another
        // line, and a later SetDescription would replace it.
        szDescription += szStart + szSkillLine + szEnd;
        m_CardData.SetDescription(szDescription);
    }

    public void SetAmbientSound(string szSoundName)
    {
        m_CardData.SetAmbientSound(szSoundName);
    }

    public void AddAttackSound(string szSoundName)
    {
        m_CardData.AddAttackSound(szSoundName);
    }

    public void AddDestructionSound(string szSoundName)
    {
        m_CardData.AddDestructionSound(szSoundName);
    }
};
