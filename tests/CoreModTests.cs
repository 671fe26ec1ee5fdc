using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CoreModTests : SceneTest
{
    /// <summary>
    /// Looks the name up on GameManager only, static or instance; pass null as target for a static
    /// field. A wrong name gives a null FieldInfo and a NullReferenceException.
    /// </summary>
    static void SetField(object target, string szName, object value)
    {
        typeof(GameManager).GetField(szName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).SetValue(target, value);
    }

    // The scenarios' and anomalies' Init name them for the menus
    [Fact]
    public void CoreModMenuScriptsNameTheScenarioAndAnomaly()
    {
        ScenarioFactory scenarioFactory = new ScenarioFactory();
        scenarioFactory.Init(new ScriptLoader());
        scenarioFactory.LoadScenarios("Core", false);
        scenarioFactory.LoadAnomalies("Core", false);

        Assert.Empty(m_Errors);
        Assert.Equal(StaticData.GetScenarioID(), scenarioFactory.GetScenarioByIndex(0).GetPrototypeName());
        Assert.Equal("Temperate World", scenarioFactory.GetScenarioByIndex(0).GetDisplayName());
        AnomalyData anomaly = scenarioFactory.GetAnomalyByIndex(0);
        Assert.NotEqual(anomaly.GetPrototypeName(), anomaly.GetDisplayName());
    }

    // Global.lua and every trait's and card's Init run on a bare GameManager (no scene): each card gets a type,
    // every card type is covered, the art and sounds the scripts name are placeholders, the decks and text sets fill
    [Fact]
    public void CoreModGlobalTraitsAndCardsInitWithoutError()
    {
        GameObject oGame = new GameObject("GameManager");
        // Deactivated before the component is added so it does not wake as an active one would in
        // Unity; the managers it needs are set by hand below.
        oGame.SetActive(false);
        GameManager sGame = oGame.AddComponent<GameManager>();
        // The static instance is what the scripts reach; the finally block clears it so later
        // tests never see this object.
        SetField(null, "m_Instance", sGame);
        List<string> missing = new List<string>();
        try
        {
            string szCards = Path.Combine(Application.streamingAssetsPath, "Mods", "Core", "Cards");
            string szTraits = Path.Combine(Application.streamingAssetsPath, "Mods", "Core", "Traits");
            // A fixed seed makes the deck draws and random names repeat from run to run.
            Rand.Init(1);
            SetField(sGame, "m_ScriptLoader", new ScriptLoader());
            SetField(sGame, "m_DataManager", new DataManager());
            SetField(sGame, "m_LuaEventManager", new LuaEventManager());
            SetField(sGame, "m_AssetManager", new AssetManager());
            SetField(sGame, "m_RandTextManager", new RandTextManager());
            SetField(sGame, "m_TraitFactory", new TraitFactory());
            SetField(sGame, "m_CardFactory", new CardFactory(null, null));
            SetField(sGame, "m_DeckManager", new DeckManager());
            SetField(sGame, "m_ResourceManager", new ResourceManager());
            SetField(sGame, "m_AttackManager", new AttackManager());
            sGame.GetRandTextManager().Init();
            sGame.GetAttackManager().Init(null);
            AssetManager assetManager = sGame.GetAssetManager();
            // The placeholder art must be loaded before the loops below ask for sprites and
            // sounds.
            assetManager.StartLoad();
            assetManager.Update();
            assetManager.Update();

            string szGlobal = Path.Combine(Application.streamingAssetsPath, "Mods", "Core", "Global.lua");
            // Order matters: Global.lua first, then traits, then cards, and the text sets are
            // finalised only after every script has added to them.
            new GlobalLua(File.ReadAllText(szGlobal), szGlobal).Init();
            sGame.GetTraitFactory().LoadTraits("Core");
            sGame.GetCardFactory().LoadCards("Core");
            sGame.GetRandTextManager().FinalizeInitialisation();

            foreach (string szFile in Directory.GetFiles(szTraits, "*.lua"))
            {
                TraitData traitData; LuaDef luaDef;
                sGame.GetTraitFactory().GetTraitPrototype(StaticData.FilePathToPrototypeName(szFile), out traitData, out luaDef);
                assetManager.GetSprite(traitData.GetImageName());
            }
            foreach (string szFile in Directory.GetFiles(szCards, "*.lua"))
            {
                CardData cardData = sGame.GetCardFactory().GetCardData(StaticData.FilePathToPrototypeName(szFile));
                // A card with no data or no type is collected rather than asserted, so one run
                // lists every bad file.
                if (cardData == null || cardData.GetCardType() == ECardType.None)
                {
                    missing.Add(szFile);
                    continue;
                }
                assetManager.GetSprite(cardData.GetImageName());
                assetManager.GetSound(cardData.GetAttackSound());
                assetManager.GetSound(cardData.GetDestructionSound());
            }

            Assert.Empty(m_Errors);
            Assert.Empty(missing);
            // Count itself is excluded; every type below it needs at least one prototype.
            for (int i = 0; i < (int)ECardType.Count; i++)
                Assert.True(sGame.GetCardFactory().GetPrototypeCountByType((ECardType)i) > 0, ((ECardType)i).ToString());
            foreach (string szDeck in new[] { "Pollution", "Rebellion", "EasyAttack", "MediumAttack", "HardAttack" })
                Assert.True(sGame.GetCardFactory().GetCardExists(sGame.GetDeckManager().DrawCard(szDeck)), szDeck);
            Assert.Equal(ECardType.Attack, sGame.GetCardFactory().GetCardData(sGame.GetDeckManager().DrawCard("HardAttack")).GetCardType());
            // Padding both ends makes a leading, trailing or doubled space show as two spaces: a
            // name "Ann " becomes " Ann  ".
            Assert.DoesNotContain("  ", " " + sGame.GetRandTextManager().GetRandomName() + " ");
        }
        finally
        {
            // Runs even if an assert fails, so the static instance and the object never leak into
            // the next test.
            SetField(null, "m_Instance", null);
            UnityEngine.Object.Destroy(oGame);
        }
    }
}
