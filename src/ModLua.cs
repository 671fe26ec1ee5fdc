/*
 * Wraps a mod's Lua script, which gets only the Mod module bound to the given ModData, and runs
 * its Init function after registration is finished.
 */
using MoonSharp.Interpreter;
using UnityEngine;

public class ModLua
{
    private LuaScript m_LuaScript;
    
    // Constructors
    public ModLua(string szLuaScript, string szScriptPath, ModData modData)
    {
        m_LuaScript = new LuaScript(szLuaScript, szScriptPath);

        m_LuaScript.RegisterClass(new ModuleMod(modData));

        m_LuaScript.FinishRegistration();
    }

    // Conversions
    public static implicit operator bool(ModLua exists) 
    {
        return exists != null;
    }

    public void Init()
    {
        m_LuaScript.Call("Init");
    }
};
