/*
 * Wraps an anomaly's Lua script. The constructor always registers the Anomaly module bound to the
 * given AnomalyData, adds the shared game modules only when bFullLoad is set, then finishes
 * registration. After that, Init and StartGame call the script functions of those names.
 */
using MoonSharp.Interpreter;
using UnityEngine;

public class AnomalyLua
{
    private LuaScript m_LuaScript;

    // Constructors
    public AnomalyLua(string szLuaScript, string szScriptPath, AnomalyData anomalyData, bool bFullLoad)
    {
        m_LuaScript = new LuaScript(szLuaScript, szScriptPath);

        m_LuaScript.RegisterClass(new ModuleAnomaly(anomalyData));

        if (bFullLoad)
        {
            m_LuaScript.RegisterClass(new ModuleData());
            m_LuaScript.RegisterClass(new ModuleTextSet());
            m_LuaScript.RegisterClass(new ModuleDeck());
            // No card owns this script, so ModuleGame gets null.
            m_LuaScript.RegisterClass(new ModuleGame(null));
            m_LuaScript.RegisterClass(new ModuleStockpile());
        }

        m_LuaScript.FinishRegistration();
    }

    // Conversions
    public static implicit operator bool(AnomalyLua exists) 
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
