/*
 * Drives the main menu scene through Player commands against a temporary data folder, then checks
 * the mod list, the saved mod order, the new-game choices, settings, credits and quit. Each test
 * loads scene 0 with LoadMenu, sends clicks and slider values by object name or slash path with
 * Do, reads components back with Get, and ends by asserting that the inherited m_Errors list is
 * empty. Mod order and enabled flags pass between the menu and a Mods.json file beside the data
 * folder. StaticData holds the cached mod config and the chosen scenario and anomalies.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuSceneTests : SceneTest
{
    // Each test: the shipped data plus an "Extra" mod named by its Mod.lua, with 14 scenarios (two pages with Core's),
    // in a data folder of its own
    readonly TempDataFolder m_Data;

    public MenuSceneTests()
    {
        // Scenarios 1 to 14 are empty files, and the Init in Mod.lua sets the display name the
        // menu shows and a priority of 1.
        m_Data = new TempDataFolder(Enumerable.Range(1, 14).Select(i => ("Extra/Scenarios/Scenario" + i + ".lua", ""))
            .Append(("Extra/Mod.lua", "function Init()\n Mod.SetName(\"Extra Mod\")\n Mod.SetPriority(1)\nend\n")).ToArray());
    }

    public override void Dispose()
    {
        m_Data.Dispose();
        base.Dispose();
    }

    static void Do(params string[] args)
    {
        // Passes the words as one command: for example, Do("set", "MusicSlider", "-20") sends the
        // list [set, MusicSlider, -20], and any output goes to the console.
        Player.Command(args.ToList(), Console.Out);
    }

    static void LoadMenu()
    {
        // Scene 0 is the menu, and the 200 frames pass before any input is sent.
        SceneManager.LoadSceneNow(0);
        Player.Frames(200);
    }

    static T Get<T>(string szName)
    {
        // The name may be a bare object name or a slash path such as "Core/EnabledToggle".
        return Player.Resolve(szName).GetComponent<T>();
    }

    [Fact]
    public void MenuListsModsByTheirModLuaNamesAndQuickPlayStartsGame()
    {
        LoadMenu();
        Assert.False(GameObject.Find("MiddleCanvas").GetComponent<MiddleCanvas>().m_oInputBlocker.activeSelf);
        Do("click", "ModsButton");
        Player.Frames(10);
        // Entries read "index: name", so the extra mod is listed after Core under the name from
        // its Mod.lua, not under its folder name Extra.
        Assert.Equal("0: Core", Get<ModEntry>("Core").m_sText.text);
        Assert.Equal("1: Extra Mod", Get<ModEntry>("Extra Mod").m_sText.text);

        Do("click", "CloseModsButton");
        Do("click", "PlayButton");
        // The Game scene is expected to be active straight after the click, with no frames run in
        // between.
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void ModMenuSavesOrderAndEnabledAndReadsThemBack()
    {
        LoadMenu();
        Do("click", "ModsButton");
        Player.Frames(10);
        Do("click", "Extra Mod");
        Do("click", "ModUpButton");
        Do("click", "Core/EnabledToggle");
        Do("click", "CloseModsButton");

        // The saved file sits in a Config folder next to the data folder, not inside it.
        ModConfig saved = JsonUtility.FromJson<ModConfig>(File.ReadAllText(Path.Combine(m_Data.m_szDataPath, "..", "Config", "Mods.json")));
        // Moving the extra mod up puts it first, and clicking Core's toggle saves Core as
        // disabled.
        Assert.Equal(new[] { "Extra:True", "Core:False" }, saved.modConfig.Select(s => s.folder + ":" + s.enabled));

        // With the cached config cleared, the reloaded menu has to take the order and enabled
        // flags from the saved file.
        StaticData.SetModConfig(null);
        LoadMenu();
        Assert.Equal(new[] { "Extra:True", "Core:False" }, StaticData.GetModConfig().modConfig.Select(s => s.folder + ":" + s.enabled));
        Do("click", "ModsButton");
        Player.Frames(10);
        // The index in the entry text follows the saved order.
        Assert.Equal("0: Extra Mod", Get<ModEntry>("Extra Mod").m_sText.text);
        Assert.False(Get<Toggle>("Core/EnabledToggle").isOn);
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void NewGamePlayNeedsAScenarioAndStartsGameWithChoices()
    {
        LoadMenu();
        Do("click", "NewGameButton");
        Player.Frames(10);
        // With no scenario chosen yet, Start cannot be pressed.
        Assert.False(Get<Button>("StartGameButton").interactable);

        // The fifteenth scenario is alone on the second page, which scrolls into view
        Do("click", "ScenarioMenu/Scroll/ScrollRightButton");
        Player.Frames(10);
        Assert.Equal(-581f, Get<RectTransform>("ScenarioMenu/Scroll/ScrollPanel").anchoredPosition.x);

        Do("click", "TemperateWorld");
        Do("click", "SupplyCache");
        Assert.True(Get<Button>("StartGameButton").interactable);

        Do("click", "StartGameButton");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        // The picks are kept in StaticData as a scenario id and a list of anomaly ids, here
        // holding one.
        Assert.Equal("TemperateWorld", StaticData.GetScenarioID());
        Assert.Equal(1, StaticData.GetAnomalyCount());
        Assert.Equal("SupplyCache", StaticData.GetAnomalyID(0));
        Assert.Empty(m_Errors);
    }

    // The settings' sliders set the mixer; the credits open and close; Quit ends the player loop
    [Fact]
    public void SettingsSetTheMixerCreditsShowAndQuitEnds()
    {
        LoadMenu();
        Do("click", "SettingsButton");
        Player.Frames(10);
        // Values go in as text, and the slider's label later shows that same text.
        Do("set", "MusicSlider", "-20");
        Do("set", "SoundSlider", "-35");

        VolumeSlider sMusic = Get<VolumeSlider>("MusicSlider");
        // Both volumes are read from the music slider's mixer, so the sound slider must be setting
        // the same mixer.
        Assert.True(sMusic.m_AudioMixer.GetFloat("MusicVolume", out float fMusic));
        Assert.True(sMusic.m_AudioMixer.GetFloat("SoundVolume", out float fSound));
        Assert.Equal(-20f, fMusic);
        Assert.Equal(-35f, fSound);
        Assert.Equal("-20", sMusic.m_Text.text);
        Do("click", "CloseSettingsButton");

        Do("click", "CreditsButton");
        Player.Frames(10);
        // The show output names the credits text by its full path while the credits are open, and
        // not at all once they close.
        Assert.Contains("CreditsMenu/Panel/CreditsText", Player.Do("show"));
        Do("click", "CloseCreditsButton");
        Player.Frames(10);
        Assert.DoesNotContain("CreditsText", Player.Do("show"));

        Do("click", "QuitButton");
        // Quitting is only recorded as a request on Player.
        Assert.True(Player.QuitRequested);
        Assert.Empty(m_Errors);
    }
}
