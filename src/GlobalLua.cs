/*
 * Wraps the global Lua script, exposing the Data, TextSet, Setup and Deck modules to it and, once
 * registration is finished, running its Init function.
 */
using MoonSharp.Interpreter;

public class GlobalLua
{
    private RandTextManager m_RandTextManager;

    private LuaScript m_LuaScript;

    // Constructors
    public GlobalLua(string szLuaScript, string szScriptPath)
    {
        GameManager sGameManager = GameManager.GetInstance();
        m_RandTextManager = sGameManager.GetRandTextManager();

        m_LuaScript = new LuaScript(szLuaScript, szScriptPath);

        m_LuaScript.RegisterClass(new ModuleData());
        m_LuaScript.RegisterClass(new ModuleTextSet());
        m_LuaScript.RegisterClass(new ModuleSetup());
        // No Card or Game module is registered here, unlike the card and trait scripts.
        m_LuaScript.RegisterClass(new ModuleDeck());

        m_LuaScript.FinishRegistration();
    }

    // Conversions
    public static implicit operator bool(GlobalLua exists) 
    {
        return exists != null;
    }

    public void Init()
    {
        m_LuaScript.Call("Init");
    }
};
