/*
 * Wraps a scenario's Lua script. The Scenario module bound to the given ScenarioData is always
 * registered, while the Setup module and the shared game modules are added only when bFullLoad is
 * set. After registration, Init and StartGame call the script functions of those names.
 */
using MoonSharp.Interpreter;
using UnityEngine;

public class ScenarioLua
{
    private LuaScript m_LuaScript;
    
    // Constructors
    public ScenarioLua(string szLuaScript, string szScriptPath, ScenarioData scenarioData, bool bFullLoad)
    {
        m_LuaScript = new LuaScript(szLuaScript, szScriptPath);

        m_LuaScript.RegisterClass(new ModuleScenario(scenarioData));

        if (bFullLoad)
        {
            m_LuaScript.RegisterClass(new ModuleData());
            m_LuaScript.RegisterClass(new ModuleTextSet());
            m_LuaScript.RegisterClass(new ModuleSetup());
            m_LuaScript.RegisterClass(new ModuleDeck());
            // As with anomalies, no card owns the script, so ModuleGame gets null.
            m_LuaScript.RegisterClass(new ModuleGame(null));
            m_LuaScript.RegisterClass(new ModuleStockpile());
        }

        m_LuaScript.FinishRegistration();
    }

    // Conversions
    public static implicit operator bool(ScenarioLua exists) 
    {
        return exists != null;
    }

    public void Init()
    {
        m_LuaScript.Call("Init");
    }

    public void StartGame()
    {
        m_LuaScript.Call("StartGame");
    }
};
