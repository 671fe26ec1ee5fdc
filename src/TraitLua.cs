/*
 * Wraps a trait's Lua script, binding the Card, Game and Work modules to the CardData that owns
 * the trait and the Trait module to the trait itself. Init runs the script's Init, and RunLua
 * calls any function named by the caller.
 */
using MoonSharp.Interpreter;

public class TraitLua
{
    private LuaScript m_LuaScript;

    // Constructors
    public TraitLua(string szLuaScript, string szScriptPath, TraitData traitData)
    {
        m_LuaScript = new LuaScript(szLuaScript, szScriptPath);

        // The card is read from the trait before registration because three modules are built on
        // it.
        CardData cardData = traitData.GetCardData();

        m_LuaScript.RegisterClass(new ModuleData());
        m_LuaScript.RegisterClass(new ModuleTextSet());
        m_LuaScript.RegisterClass(new ModuleCard(cardData));
        m_LuaScript.RegisterClass(new ModuleDeck());
        m_LuaScript.RegisterClass(new ModuleGame(cardData));
        m_LuaScript.RegisterClass(new ModuleStockpile());
        m_LuaScript.RegisterClass(new ModuleTrait(traitData));
        m_LuaScript.RegisterClass(new ModuleWork(cardData));

        m_LuaScript.FinishRegistration();
    }

    // Conversions
    public static implicit operator bool(TraitLua exists) 
    {
        return exists != null;
    }

    public void Init()
    {
        m_LuaScript.Call("Init");
    }

    public void RunLua(string szEventName)
    {
        m_LuaScript.Call(szEventName);
    }
};
