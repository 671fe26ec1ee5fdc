using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuSceneTests : SceneTest
{
    readonly string m_szDataPath;

    // Each test: the shipped data plus an "Extra" mod named by its Mod.lua, in a data folder of its own
    public MenuSceneTests()
    {
        string szRoot = Path.Combine(Path.GetTempPath(), "MenuSceneTests_" + Guid.NewGuid().ToString("N"));
        m_szDataPath = Path.Combine(szRoot, "Assets");
        string szShipped = Path.Combine(AppContext.BaseDirectory, "Assets");
        foreach (string szFile in Directory.GetFiles(szShipped, "*", SearchOption.AllDirectories))
        {
            string szTo = Path.Combine(m_szDataPath, Path.GetRelativePath(szShipped, szFile));
            Directory.CreateDirectory(Path.GetDirectoryName(szTo));
            File.Copy(szFile, szTo);
        }
        string szMods = Path.Combine(m_szDataPath, "StreamingAssets", "Mods");
        Directory.CreateDirectory(Path.Combine(szMods, "Extra"));
        File.WriteAllText(Path.Combine(szMods, "Extra", "Mod.lua"), "function Init()\n Mod.SetName(\"Extra Mod\")\n Mod.SetPriority(1)\nend\n");

        Application.dataPath = m_szDataPath;
    }

    public override void Dispose()
    {
        base.Dispose();
        Directory.Delete(Path.GetDirectoryName(m_szDataPath), true);
    }

    static void Do(params string[] args)
    {
        Player.Command(args.ToList(), Console.Out);
    }

    static void LoadMenu()
    {
        SceneManager.LoadSceneNow(0);
        Player.Frames(200);
    }

    static T Get<T>(string szName)
    {
        return Player.Resolve(szName).GetComponent<T>();
    }

    [Fact]
    public void MenuListsModsByTheirModLuaNamesAndQuickPlayStartsGame()
    {
        LoadMenu();
        Assert.False(GameObject.Find("MiddleCanvas").GetComponent<MiddleCanvas>().m_oInputBlocker.activeSelf);
        Do("click", "ModsButton");
        Player.Frames(10);
        Assert.Equal("0: Core", Get<ModEntry>("Core").m_sText.text);
        Assert.Equal("1: Extra Mod", Get<ModEntry>("Extra Mod").m_sText.text);

        Do("click", "CloseModsButton");
        Do("click", "PlayButton");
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

        ModConfig saved = JsonUtility.FromJson<ModConfig>(File.ReadAllText(Path.Combine(m_szDataPath, "..", "Config", "Mods.json")));
        Assert.Equal(new[] { "Extra:True", "Core:False" }, saved.modConfig.Select(s => s.folder + ":" + s.enabled));

        StaticData.SetModConfig(null);
        LoadMenu();
        Assert.Equal(new[] { "Extra:True", "Core:False" }, StaticData.GetModConfig().modConfig.Select(s => s.folder + ":" + s.enabled));
        Do("click", "ModsButton");
        Player.Frames(10);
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
        Assert.False(Get<Button>("StartGameButton").interactable);

        Do("click", "TemperateWorld");
        Do("click", "SupplyCache");
        Assert.True(Get<Button>("StartGameButton").interactable);

        Do("click", "StartGameButton");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal("TemperateWorld", StaticData.GetScenarioID());
        Assert.Equal(1, StaticData.GetAnomalyCount());
        Assert.Equal("SupplyCache", StaticData.GetAnomalyID(0));
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void SettingsSlidersSetTheMixer()
    {
        LoadMenu();
        Do("click", "SettingsButton");
        Player.Frames(10);
        Do("set", "MusicSlider", "-20");
        Do("set", "SoundSlider", "-35");

        VolumeSlider sMusic = Get<VolumeSlider>("MusicSlider");
        Assert.True(sMusic.m_AudioMixer.GetFloat("MusicVolume", out float fMusic));
        Assert.True(sMusic.m_AudioMixer.GetFloat("SoundVolume", out float fSound));
        Assert.Equal(-20f, fMusic);
        Assert.Equal(-35f, fSound);
        Assert.Equal("-20", sMusic.m_Text.text);
        Assert.Empty(m_Errors);
    }

    [Fact]
    public void EndGameShowsScoreAndReturnsToMenu()
    {
        ScoreManager.Reset();
        ScoreManager.IncreaseTurns();
        ScoreManager.IncreaseTurns();
        ScoreManager.IncreaseEnemiesKilled();
        ScoreManager.SetVictory(true);
        SceneManager.LoadSceneNow(2);
        Player.Frames(2);

        Assert.Equal("Victory", Get<TextMeshProUGUI>("Title").text);
        string szScore = Get<TextMeshProUGUI>("Score").text;
        Assert.Contains("Turns: 2", szScore);
        Assert.Contains("Enemies\u00A0Killed: 1", szScore);

        Do("click", "MainMenuButton");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Empty(m_Errors);
    }
}
