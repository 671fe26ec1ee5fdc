/*
 * Tests the Lua modding layer at four levels: a whole game started through the menus with a
 * temporary Probe mod, error handling in a single LuaScript, file reading by ScriptLoader and
 * ModManager, and event timing in LuaEventManager. ModuleProbe is registered into scripts so that
 * Lua can call Probe.Hit, which records a name, and Probe.Repeat, which asks the probe's card to
 * repeat an event. For the event tests, Blank, MakeCard and RunPhase build cards from
 * uninitialised objects by reflection, with no scene or GameObject, and run one processing phase.
 * Each phase then returns the names the probe recorded, joined by commas.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using MoonSharp.Interpreter;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LuaModsTests : SceneTest
{
    /// <summary>
    /// MoonSharpHidden keeps the marked members out of Lua, so scripts can call only Hit and
    /// Repeat.
    /// </summary>
    public class ModuleProbe : ModuleBase
    {
        [MoonSharpHidden]
        public List<string> m_Calls = new List<string>();
        [MoonSharpHidden]
        public CardData m_CardData;

        [MoonSharpHidden]
        public ModuleProbe()
        {
            // Scripts reach this module under this name, as in Probe.Hit.
            m_szModuleName = "Probe";
        }

        public void Hit(string szName)
        {
            m_Calls.Add(szName);
        }

        public void Repeat(string szName)
        {
            // With m_CardData unset this throws NullReferenceException, which the error test
            // expects to see logged.
            m_CardData.RepeatEvent(szName);
        }
    }

    // 19: each kind of mod script reaches the modules it registers. Mod.lua names the mod in the Mods menu; Global.lua
    // makes a text set and a deck; the scenario and the anomaly replace Core's, fill the set, draw the deck's card, keep
    // a number in Data for the anomaly's materials and show the attack countdown; the card names itself from the set,
    // takes a trait (which names itself) and a worker allowance, and hides the combat turrets
    [Fact]
    public void ModScriptsCallTheModulesTheirKindRegisters()
    {
        using TempDataFolder data = new TempDataFolder(
            ("Probe/Mod.lua", "function Init() Mod.SetName('Probe Mod') end"),
            ("Probe/Global.lua", "function Init() TextSet.Create('Probe') Deck.Create('Probe') Deck.AddCard('Probe', 'Probe') end"),
            ("Probe/Scenarios/TemperateWorld.lua", "function Init() Scenario.LoadAsReplacement() end\nfunction StartGame()\n"
                + " TextSet.AddText('Probe', 'Probed') Deck.DrawCard('Probe') Data.CreateInt('Probe', 25) Stockpile.SetMaterials(5)\n"
                + " Setup.SetAttackDelay(0, 9) Game.SetAttackTimerVisible(true)\nend"),
            ("Probe/Anomalies/SupplyCache.lua", "function Init() Anomaly.LoadAsReplacement() end\n"
                + "function StartGame() Stockpile.AddMaterials(Data.GetInt('Probe')) end"),
            ("Probe/Cards/Probe.lua", "function Init() Card.SetType('Colonist') Card.AddTrait('Probing') Work.SetMaxWorkers(2) end\n"
                + "function EntersPlay() Card.SetName(TextSet.GetText('Probe')) Combat.SetTurretsVisible(false) end"),
            ("Probe/Traits/Probing.lua", "function Init() Trait.SetName('Probing Trait') end"));
        // Scene 0 is loaded and given 200 frames before the Mods button is clicked.
        SceneManager.LoadSceneNow(0);
        Player.Frames(200);
        Player.Do("click ModsButton");
        Player.Frames(10);
        Assert.Contains("\"1: Probe Mod\"", Player.Do("show"));
        Player.Do("click CloseModsButton");
        Player.Do("click NewGameButton");
        Player.Frames(10);
        Player.Do("click TemperateWorld");
        Player.Do("click SupplyCache");
        Player.Do("click StartGameButton");
        GameManager g = GameManager.GetInstance();
        Assert.True(FramesUntil(() => g.GetMainPhaseActive()));

        string szShow = Player.Do("show");
        Assert.Matches("Card \\(Probe\\)/Name at [^:]*: \"Probed\"", szShow);
        // The replacement scenario stands in for Core's, so Core's starting Generator never
        // spawns.
        Assert.DoesNotContain("Card (Generator)", szShow);
        // 30 materials: the scenario sets the stockpile to 5, then the anomaly adds the 25 the
        // scenario stored in Data.
        Assert.Contains("MaterialsPanel/StatText: \"30\"", szShow);
        Assert.Contains("AttackCountdown/Text: \"9\"", szShow);
        CardData probe = Player.Resolve("Card (Probe)").GetComponent<Card>().GetCardData();
        Assert.Equal("Probing Trait", probe.GetTraitData(0)?.GetDisplayName());
        Assert.Equal(2, probe.GetWorkersAllowed());
        Assert.False(g.GetCombatTray().m_oTurret.activeSelf);
        Assert.Empty(m_Errors);
    }

    // A function the script lacks is skipped; runtime and syntax errors are logged with the script's path and line, an
    // exception of the code it calls with its path; the script loads no files
    [Fact]
    public void LuaScriptSkipsMissingFunctionsAndReportsErrors()
    {
        ModuleProbe probe = new ModuleProbe();
        LuaScript script = new LuaScript("function Init() Probe.Hit('Init') Probe.Hit(type(loadfile)) end\nfunction Broken()\n  local x = nil\n  x.y = 1\nend\n"
            + "function Throws() Probe.Repeat('Tick') end", "Mods/Test/Cards/Probe.lua");
        script.RegisterClass(probe);
        script.FinishRegistration();
        script.Call("Init");
        // There is no StartTurn in this script; the call is skipped and logs nothing.
        script.Call("StartTurn");
        script.Call("Broken");
        script.Call("Throws");
        // A syntax error on the second line, reported when registration finishes.
        new LuaScript("function Init(\n end end", "Mods/Test/Cards/Syntax.lua").FinishRegistration();

        Assert.Equal(new[] { "Init", "nil" }, probe.m_Calls);
        // Three errors: Broken's runtime error, Throws' exception, and the syntax error; the
        // skipped StartTurn adds none.
        Assert.Equal(3, m_Errors.Count);
        Assert.Contains(m_Errors, e => e.Contains("Mods/Test/Cards/Probe.lua:(4,"));
        Assert.Contains(m_Errors, e => e.Contains("Mods/Test/Cards/Probe.lua: NullReferenceException"));
        Assert.Contains(m_Errors, e => e.Contains("Mods/Test/Cards/Syntax.lua:(2,"));
    }

    // Card scripts are read in name order, other files skipped; a text set is one entry a line, a missing one null;
    // a folder without Mod.lua is no mod
    [Fact]
    public void ModFolderScriptsAndTextSetsAreReadInOrder()
    {
        using TempDataFolder data = new TempDataFolder(("Extra/Cards/Tower.lua", "-- tower"), ("Extra/Cards/Farm.lua", "-- farm"),
            ("Extra/Cards/Notes.txt", "not a script"), ("Extra/TextSets/Names.txt", "Ann\nBob\n"), ("NoMod/Notes.txt", ""));
        ScriptLoader loader = new ScriptLoader();
        List<LuaDef> luaDefs = new List<LuaDef>();
        loader.LoadCards("Extra", ref luaDefs);
        // Tower.lua was written first, yet Farm comes back first, and Notes.txt is not loaded as a
        // card.
        Assert.Equal(new[] { "Farm", "Tower" }, luaDefs.Select(d => StaticData.FilePathToPrototypeName(d.m_szFileName)));
        Assert.Equal("-- tower", luaDefs[1].m_szLuaCode);
        Assert.Equal(new[] { "Ann", "Bob" }, loader.LoadTextFile("Extra", "Names"));
        Assert.Null(loader.LoadTextFile("Extra", "Missing"));

        ModManager modManager = new ModManager();
        modManager.Init(loader);
        // NoMod is listed as a folder but, lacking Mod.lua, gives no mod info.
        Assert.Equal(new[] { "Core", "Extra", "NoMod" }, modManager.LoadModPathList().Select(Path.GetFileName));
        Assert.Null(modManager.LoadModInfo("NoMod"));
    }

    // A card in play without a scene: its data, its Lua and its probe
    static T Blank<T>(Dictionary<string, object> fields)
    {
        // No constructor or initialiser runs, so every field not listed stays null, false or zero;
        // this also lets a Card exist without a GameObject.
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
        // Only these private fields are set; the trait lists are empty rather than null.
        CardData cardData = Blank<CardData>(new Dictionary<string, object> {
            { "m_szPrototypeName", szName }, { "m_bComplete", true }, { "m_bInPlay", true }, { "m_bPowerEnabled", true }, { "m_bVisible", true },
            { "m_LuaEventManager", events }, { "m_TraitDataList", new List<TraitData>() }, { "m_TraitLuaList", new List<TraitLua>() } });
        // The probe now repeats events on this card; a later MakeCard with the same probe would
        // point it elsewhere.
        probe.m_CardData = cardData;
        CardLua cardLua = Blank<CardLua>(new Dictionary<string, object> { { "m_LuaScript", ProbeScript(szLua, probe) } });
        Card card = Blank<Card>(new Dictionary<string, object> { { "m_CardData", cardData }, { "m_CardLua", cardLua }, { "m_nInstanceID", nInstanceID } });
        // Links the data back to its card so the event manager can reach the card's Lua.
        typeof(CardData).GetField("m_sCard", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cardData, card);
        return cardData;
    }

    /// <summary>
    /// One phase: every due event is processed until ProcessNext returns false; an empty string
    /// means nothing fired.
    /// </summary>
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

        // Once has delay 1 and fires in phase 1. Tick has delay 2, fires in phase 2 and asks to
        // repeat, so it fires again two phases later in phase 4. Once never returns because it
        // never asks.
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

        // True marks Dig as active-only, and the mine is incomplete, so the first phase fires only
        // the trait's Shine.
        events.AddCardEvent(mine, "Dig", 1, true);
        events.AddTraitEvent(trait, "Shine", 1, false);
        Assert.Equal("Shine", RunPhase(events, probe));

        typeof(CardData).GetField("m_bComplete", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(mine, true);
        // Once the mine is complete, Dig fires in the next phase: it waited rather than being
        // dropped.
        Assert.Equal("Dig", RunPhase(events, probe));

        events.AddCardEvent(mine, "Dig", 1, false);
        events.AddTraitEvent(trait, "Shine", 1, false);
        // Removing instance 7 drops both the card's event and its trait's event, so nothing fires.
        events.RemoveCard(7);
        Assert.Equal("", RunPhase(events, probe));
    }
}
