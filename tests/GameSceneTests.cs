using UnityEngine;
using Xunit;

public class GameSceneTests : SceneTest
{
    // 5: the Game scene loads the placeholder art and the Core mod's scripts and text sets, runs the scenario's
    // StartGame and then the Supply Cache's, which adds 30 materials to the scenario's 40; the loading screen goes
    // and, the scenario's tutorial closed, the first turn reaches its main phase
    [Fact]
    public void GameLoadRunsScenarioThenAnomalyAndStartsFirstTurn()
    {
        // Registered before StartGame so the anomaly's StartGame runs during the load.
        StaticData.AddAnomalyID("SupplyCache");
        Assert.True(StartGame().GetMainPhaseActive());
        Assert.False(UIManager.GetInstance().m_oLoadingScreen.activeSelf);
        string szShow = Player.Do("show");
        Assert.Contains("MaterialsPanel/StatText: \"70\"", szShow);
        Assert.Contains("Card (Generator)/Art at (0.00, 0.00, 0.00): sprite Card_Generator", szShow);
        // The colonist's name must be exactly two words.
        Assert.Matches("Card \\(Colonist\\)/Name at [^:]*: \"\\w+ \\w+\"", szShow);
        Assert.Empty(m_Errors);
    }

    // A mod card whose script sets no type is refused; the cards of the scenario still spawn
    [Fact]
    public void CardWithoutTypeIsRefusedAndGameStillSpawnsCards()
    {
        using TempDataFolder data = new TempDataFolder(("Extra/Mod.lua", "function Init() Mod.SetName('Extra') end"),
            ("Extra/Cards/Typeless.lua", "function Init() Card.SetName('Typeless') end"));
        ModConfig config = new ModConfig();
        // Both mods are enabled; the typeless card comes from Extra.
        config.modConfig = new[] { new ModStatus { folder = "Core", enabled = true }, new ModStatus { folder = "Extra", enabled = true } };
        StaticData.SetModConfig(config);
        Assert.True(StartGame().GetMainPhaseActive());
        Assert.Contains("Card (Generator)", Player.Do("show"));
        // The refusal must be the only error logged.
        Assert.Equal(new[] { "Card type out of range." }, m_Errors);
    }
}
