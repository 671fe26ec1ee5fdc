using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using MoonSharp.Interpreter;
using UnityEngine;
using Xunit;

public class LuaModsTests
{
    public class ModuleProbe : ModuleBase
    {
        [MoonSharpHidden]
        public List<string> m_Calls = new List<string>();
        [MoonSharpHidden]
        public CardData m_CardData;

        [MoonSharpHidden]
        public ModuleProbe()
        {
            m_szModuleName = "Probe";
        }

        public void Hit(string szName)
        {
            m_Calls.Add(szName);
        }

        public void Repeat(string szName)
        {
            m_CardData.RepeatEvent(szName);
        }

        [MoonSharpHidden]
        public void Secret()
        {
            m_Calls.Add("Secret");
        }
    }

    static List<string> CaptureErrors(Action action)
    {
        List<string> errors = new List<string>();
        Action<string, string, LogType> handler = (szMessage, szStack, type) => { if (type == LogType.Error) lock (errors) errors.Add(szMessage); };
        Application.logMessageReceived += handler;
        try { action(); }
        finally { Application.logMessageReceived -= handler; }
        return errors;
    }

    static string NewDataPath()
    {
        string szRoot = Path.Combine(Path.GetTempPath(), "LuaModsTests_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(szRoot, "Assets"));
        return Path.Combine(szRoot, "Assets");
    }

    static void WriteFile(string szPath, string szText)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(szPath));
        File.WriteAllText(szPath, szText);
    }

    [Fact]
    public void LuaScriptSkipsMissingFunctionsHidesMembersAndReportsErrors()
    {
        ModuleProbe probe = new ModuleProbe();
        LuaScript script = new LuaScript("function Init() Probe.Hit('Init') end\nfunction Hidden() Probe.Secret() end\nfunction Name() Probe.GetModuleName() end\nfunction Broken()\n  local x = nil\n  x.y = 1\nend", "Mods/Test/Cards/Probe.lua");
        script.RegisterClass(probe);

        List<string> errors = CaptureErrors(() =>
        {
            script.FinishRegistration();
            script.Call("Init");
            script.Call("StartTurn");
            script.Call("Hidden");
            script.Call("Name");
            script.Call("Broken");
            new LuaScript("function Init(\n end end", "Mods/Test/Cards/Syntax.lua").FinishRegistration();
        });

        Assert.Equal(new[] { "Init" }, probe.m_Calls);
        Assert.Equal(3, errors.Count(e => e.Contains("Mods/Test/Cards/Probe.lua")));
        Assert.Contains(errors, e => e.Contains("Probe.lua:(6,"));
        Assert.Contains(errors, e => e.Contains("Mods/Test/Cards/Syntax.lua:(2,"));
    }

    [Fact]
    public void ModFolderScriptsAndTextSetsAreReadInOrder()
    {
        Application.dataPath = NewDataPath();
        string szMods = Path.Combine(Application.dataPath, "StreamingAssets", "Mods");
        WriteFile(Path.Combine(szMods, "Extra", "Mod.lua"), "function Init() Mod.SetName('Extra Mod') Mod.SetPriority(1) end");
        WriteFile(Path.Combine(szMods, "Extra", "Cards", "Tower.lua"), "-- tower");
        WriteFile(Path.Combine(szMods, "Extra", "Cards", "Farm.lua"), "-- farm");
        WriteFile(Path.Combine(szMods, "Extra", "Cards", "Notes.txt"), "not a script");
        WriteFile(Path.Combine(szMods, "Extra", "TextSets", "Names.txt"), "Ann\nBob\n");
        Directory.CreateDirectory(Path.Combine(szMods, "Empty"));

        ScriptLoader loader = new ScriptLoader();
        List<LuaDef> luaDefs = new List<LuaDef>();
        loader.LoadCards("Extra", ref luaDefs);
        Assert.Equal(new[] { "Farm", "Tower" }, luaDefs.Select(d => StaticData.FilePathToPrototypeName(d.m_szFileName)));
        Assert.Equal("-- tower", luaDefs[1].m_szLuaCode);
        Assert.Equal(new[] { "Ann", "Bob" }, loader.LoadTextFile("Extra", "Names"));
        Assert.Null(loader.LoadTextFile("Extra", "Missing"));

        ModManager modManager = new ModManager();
        modManager.Init(loader);
        Assert.Equal(new[] { "Empty", "Extra" }, modManager.LoadModPathList().Select(Path.GetFileName));
        ModData modData = modManager.LoadModInfo("Extra");
        Assert.Equal("Extra Mod", modData.GetDisplayName());
        Assert.Equal(1, modData.GetPriority());
        Assert.True(modData.GetEnabled());
        Assert.Null(modManager.LoadModInfo("Empty"));
    }

    [Fact]
    public void DataStoreReportsUnknownNames()
    {
        DataManager data = new DataManager();
        List<string> errors = CaptureErrors(() =>
        {
            data.CreateInt("DataCount", 2);
            data.SetInt("DataCount", 3);
            data.SetInt("DataUnknownInt", 4);
            Assert.Equal(3, data.GetInt("DataCount"));
            Assert.Equal(0, data.GetInt("DataUnknownInt"));
            Assert.Null(data.GetString("DataUnknownString"));
            Assert.Equal(0f, data.GetFloat("DataUnknownFloat"));
        });

        Assert.False(data.GetIntExists("DataUnknownInt"));
        Assert.Equal(2, errors.Count(e => e.Contains("DataUnknownInt")));
        Assert.Contains(errors, e => e.Contains("DataUnknownString"));
        Assert.Contains(errors, e => e.Contains("DataUnknownFloat"));
    }

    // A card in play without a scene: its data, its Lua and its probe
    static T Blank<T>(Dictionary<string, object> fields)
    {
        T obj = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
        foreach (KeyValuePair<string, object> field in fields)
        {
            typeof(T).GetField(field.Key, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(obj, field.Value);
        }
        return obj;
    }

    static LuaScript ProbeScript(string szLua, ModuleProbe probe)
    {
        LuaScript script = new LuaScript(szLua, "Probe.lua");
        script.RegisterClass(probe);
        script.FinishRegistration();
        return script;
    }

    static CardData MakeCard(LuaEventManager events, string szName, int nInstanceID, ModuleProbe probe, string szLua)
    {
        CardData cardData = Blank<CardData>(new Dictionary<string, object> {
            { "m_szPrototypeName", szName }, { "m_bComplete", true }, { "m_bInPlay", true }, { "m_bPowerEnabled", true }, { "m_bVisible", true },
            { "m_LuaEventManager", events }, { "m_TraitDataList", new List<TraitData>() }, { "m_TraitLuaList", new List<TraitLua>() } });
        probe.m_CardData = cardData;
        CardLua cardLua = Blank<CardLua>(new Dictionary<string, object> { { "m_LuaScript", ProbeScript(szLua, probe) } });
        Card card = Blank<Card>(new Dictionary<string, object> { { "m_CardData", cardData }, { "m_CardLua", cardLua }, { "m_nInstanceID", nInstanceID } });
        typeof(CardData).GetField("m_sCard", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cardData, card);
        return cardData;
    }

    static string RunPhase(LuaEventManager events, ModuleProbe probe)
    {
        probe.m_Calls.Clear();
        events.BeginProcessing();
        while (events.ProcessNext())
        {
        }
        events.EndProcessing();
        return string.Join(",", probe.m_Calls);
    }

    [Fact]
    public void EventsFireAfterTheirDelayAndRepeatOnlyWhenAsked()
    {
        LuaEventManager events = new LuaEventManager();
        ModuleProbe probe = new ModuleProbe();
        CardData farm = MakeCard(events, "Farm", 1, probe, "function Tick() Probe.Hit('Tick') Probe.Repeat('Tick') end\nfunction Once() Probe.Hit('Once') end");

        events.AddCardEvent(farm, "Tick", 2, false);
        events.AddCardEvent(farm, "Once", 1, false);

        Assert.Equal(new[] { "Once", "Tick", "", "Tick", "" }, Enumerable.Range(0, 5).Select(i => RunPhase(events, probe)));
    }

    [Fact]
    public void ActiveOnlyEventsWaitAndRemovedCardsLoseTheirEvents()
    {
        LuaEventManager events = new LuaEventManager();
        ModuleProbe probe = new ModuleProbe();
        CardData mine = MakeCard(events, "Mine", 7, probe, "function Dig() Probe.Hit('Dig') end");
        typeof(CardData).GetField("m_bComplete", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(mine, false);

        TraitData trait = Blank<TraitData>(new Dictionary<string, object> { { "m_CardData", mine } });
        TraitLua traitLua = Blank<TraitLua>(new Dictionary<string, object> { { "m_LuaScript", ProbeScript("function Shine() Probe.Hit('Shine') end", probe) } });
        ((List<TraitData>)typeof(CardData).GetField("m_TraitDataList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mine)).Add(trait);
        ((List<TraitLua>)typeof(CardData).GetField("m_TraitLuaList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mine)).Add(traitLua);

        events.AddCardEvent(mine, "Dig", 1, true);
        events.AddTraitEvent(trait, "Shine", 1, false);
        Assert.Equal("Shine", RunPhase(events, probe));

        typeof(CardData).GetField("m_bComplete", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(mine, true);
        Assert.Equal("Dig", RunPhase(events, probe));

        events.AddCardEvent(mine, "Dig", 1, false);
        events.AddTraitEvent(trait, "Shine", 1, false);
        events.RemoveCard(7);
        Assert.Equal("", RunPhase(events, probe));
    }

    [Fact]
    public void ModConfigIsSavedAndReadBack()
    {
        Application.dataPath = NewDataPath();
        FileManager fileManager = new FileManager();

        ModStatus core = new ModStatus();
        core.folder = "Core";
        core.enabled = true;
        ModStatus extra = new ModStatus();
        extra.folder = "Extra";
        extra.enabled = false;
        ModConfig config = new ModConfig();
        config.modConfig = new[] { extra, core };

        StaticData.SetModConfig(config);
        fileManager.SaveModConfig();
        StaticData.SetModConfig(null);
        new FileManager().LoadModConfig();

        ModConfig loaded = StaticData.GetModConfig();
        Assert.True(File.Exists(Path.Combine(Application.dataPath, "..", "Config", "Mods.json")));
        Assert.Equal(new[] { "Extra", "Core" }, loaded.modConfig.Select(s => s.folder));
        Assert.Equal(new[] { false, true }, loaded.modConfig.Select(s => s.enabled));
    }
}
