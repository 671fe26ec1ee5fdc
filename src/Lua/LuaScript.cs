/*
 * Wraps one MoonSharp script that runs with the soft sandbox preset of core modules. Modules are
 * exposed as globals first, FinishRegistration then runs the top-level code, and Call invokes
 * global functions that code defined. Lua errors are caught and logged with the script's path
 * instead of being thrown to the caller.
 */
using MoonSharp.Interpreter;
using UnityEngine;

public class LuaScript
{
    private Script m_Script;
    private string m_szLuaCode = "";
    private string m_szScriptPath = "";

    // Constructors
    public LuaScript(string szLuaCode, string szScriptPath)
    {
        m_Script = new Script(CoreModules.Preset_SoftSandbox);
        m_szLuaCode = szLuaCode;
        m_szScriptPath = szScriptPath;
    }

    // Expose a module to the script under its module name
    public void RegisterClass(ModuleBase module)
    {
        // MoonSharp only wraps instances of registered types, so the type is registered before the
        // module object is wrapped.
        UserData.RegisterType(module.GetType());
        m_Script.Globals[module.GetModuleName()] = UserData.Create(module);
    }

    // Run the script's top level once every module is registered
    public void FinishRegistration()
    {
        try
        {
            // The path is passed as the chunk name so that error messages point at the file. The
            // top level sees only the modules registered before this call.
            m_Script.DoString(m_szLuaCode, null, m_szScriptPath);
        }
        catch (ScriptRuntimeException e)
        {
            LogError(e.DecoratedMessage);
        }
        catch (SyntaxErrorException e)
        {
            LogError(e.DecoratedMessage);
        }
    }

    // Call a global function, if the script defines it
    public void Call(string szName, params object[] args)
    {
        DynValue function = m_Script.Globals.Get(szName);
        // A name the script never defined reads as nil, so a missing handler is skipped silently.
        if (function.Type != DataType.Function)
        {
            return;
        }

        try
        {
            m_Script.Call(function, args);
        }
        catch (ScriptRuntimeException e)
        {
            LogError(e.DecoratedMessage);
        }
        catch (System.Exception e)
        {
            LogError(e.GetType().Name + ": " + e.Message);
        }
    }

    private void LogError(string szMessage)
    {
        Debug.LogError("Lua error in " + m_szScriptPath + ": " + szMessage);
    }
}
