/*
 * Loads mods, runs each loaded mod's Lua menu entry script, and then starts a campaign once a
 * scenario path is chosen. Start stores the singleton instance and hands the LoadMenu coroutine to
 * MainThread. LoadMenu waits for ModImporter to finish before it walks the enabled mods. For each
 * mod marked to load, it builds a table of that mod's loaded dependencies, with name and
 * major/minor version, and passes it to the entry script. LaunchCampaign, which Lua reaches
 * through MenuFunctions, can prepare scenario script data from an XML or Lua file before it moves
 * the menu state on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

using Parhelion;
using Parhelion.Logger;
using Parhelion.Scripting;
using Parhelion.Scripting.Menu;
using Parhelion.Serialize.XML;
using Parhelion.Serialize;
using Parhelion.Config;
using Parhelion.Unity.Coroutines;

[XmlRoot("MenuManager")]
public class MenuManager : AManager
{
    #region Variables
    /// <summary>
    /// Set in Start, so Instance returns null until a MenuManager has started.
    /// </summary>
    private static MenuManager mInstance;
    /// <summary>
    /// When false, LaunchCampaign skips all scenario setup and only advances the menu state.
    /// </summary>
    [SerializeField]
    private bool mGoToScenario = false;
    #endregion Variables

    #region Properties
    #endregion Properties

    // Use this for initialization
    void Start ()
    {
        mInstance = this;
        MainThread.Instance.StartOrRunCoroutine("LoadMenu", LoadMenu(), true);
    }//End of Start

    // Update is called once per frame
    void ManagedUpdate()
    {

    }//End of ManagedUpdate

    IEnumerator LoadMenu()
    {
        Log.Instance.AllTime(Log.ELogLevel.Debug, "==========LUA Uppdate========");
        Script.DoString("");

        Log.Instance.AllTime(Log.ELogLevel.Debug, "==========BEGIN========");

        // Waiting here means EnabledModInfo is filled in before the loop below reads it.
        yield return StartCoroutine(ModImporter.Instance.LoadMods());

        int count = 0;

        foreach (ModInfo mod in ModImporter.Instance.EnabledModInfo)
        {
            if(mod.mModInfo.load)
            {
                NLua.LuaTable dependTable = LuaAssist.GetTable<Parhelion.Scripting.LuaTableFactory>();

                // Reset for each mod, so every dependency table's keys start again at Depend0.
                count = 0;
                foreach(ModInfo dependMod in mod.mDependencies)
                {
                    if (dependMod.mModInfo.load)
                    {
                        NLua.LuaTable modTable = LuaAssist.GetTable<Parhelion.Scripting.LuaTableFactory>();
                        modTable["Name"] = dependMod.mName;

                        NLua.LuaTable modVerTable = LuaAssist.GetTable<Parhelion.Scripting.LuaTableFactory>();
                        modVerTable["Major"] = dependMod.mVersion.mMajor;
                        modVerTable["Minor"] = dependMod.mVersion.mMinor;

                        modTable["Version"] = modVerTable;

                        // Example: dependencies A (loaded), B (not loaded) and C (loaded) give the
                        // keys Depend0 for A and Depend1 for C, since skipped mods use no number.
                        dependTable["Depend" + (count++)] = modTable;
                    }//End of if dependMod is loaded
                }//End of foreach loop

                // The entry script path is mod path, then Lua folder, then menu entry file; the
                // mod name and dependency table go with it.
                Script.DoScriptOrFile(Path.Combine(Path.Combine(mod.mPath, mod.mLuaFolder), mod.mLuaMenuEntryFile), mod.mName, dependTable);
            }//End of if mod is loading
        }//End of foreach loop

        Log.Instance.AllTime(Log.ELogLevel.Debug, "Mods Loaded");

        yield break;
    }//End of LoadMenu

    public void LaunchCampaign(string oScenarioPath)
    {
        if (mGoToScenario)
        {
            //Set up ScriptObject Scenario
            ScriptObject.SetObject("Scenario_ScriptInformation", new NLua.LuaTable());
            ScriptObject.SetValue("Scenario_ScriptInformation", "PartialScenarioPath", oScenarioPath);

            // The extension picks the handling; a path ending in neither only gets
            // PartialScenarioPath set before the state change.
            if (oScenarioPath.EndsWith(".xml"))
            {
                //Load XML to table
                ConfigFile scenario = ConfigManager.Instance.LoadConfigFile(oScenarioPath);

                ConfigNode rootNode = scenario.Root;

                if (rootNode == null)
                {
                    Log.Instance.AllTime(Log.ELogLevel.Error, "Failed to load LoadGame.");

                    return;
                }//End of if rootNode is null

                Log.Instance.AllTime(Log.ELogLevel.Error, "Direcotry: {0}", oScenarioPath);

                // The XML root is serialized into a Lua table registered under the scenario path
                // itself.
                ScriptObject.SetObject(oScenarioPath, new NLua.LuaTable());
                SerializeManager.Instance.LuaSerialize(rootNode, oScenarioPath);
            }//End of if xml scenario
            else if (oScenarioPath.EndsWith(".lua"))
            {
                // The script becomes a global named by its path, each of its functions gets an
                // alias, and then Main is called with no arguments.
                Script.CreateGlobal(oScenarioPath, typeof(LuaFunctions));

                List<String> funcs = Script.GetFunctionList(oScenarioPath);
                foreach (String func in funcs)
                {
                    Script.CreateAlias(oScenarioPath, func);
                }//End of foreach loop

                string[] args = { };
                object[] ret = Script.CallFunction("Main", args, typeof(object[])) as object[];
            }//End of if lua scenario
        }//End of if scenario selecting
        
        // Reached on every path except the early return for a missing XML root.
        StateManager.Instance.MenuState = EMenuState.Count;
    }//End of LaunchCampaign

    #region Accessors
    public static MenuManager Instance { get { return mInstance; } }
    #endregion Accessors
}//End of MenuManager

/// <summary>
/// Forwards to the MenuManager singleton, so calls only work after a MenuManager has run Start.
/// </summary>
public class MenuFunctions
{
    public MenuFunctions()
    {
        Log.Instance.Write(Log.ELogLevel.Debug, "Loaded Menu Manager Functions");
    }//End of constructor

    public void LaunchCampaign(string oScenarioPath)
    {
        MenuManager.Instance.LaunchCampaign(oScenarioPath);
    }//End of LaunchCampaign
}//End of MenuFunctions
