/*
 * Wraps a card's Lua script. The constructor binds the Card, Game and Work modules to one
 * CardData, registers them with the shared modules and finishes registration. Each public method
 * then calls the matching script function by name.
 */
using MoonSharp.Interpreter;

public class CardLua
{
    private LuaScript m_LuaScript;
    private CardData m_CardData;

    // Constructors
    public CardLua(string szLuaScript, string szScriptPath, CardData cardData)
    {
        m_LuaScript = new LuaScript(szLuaScript, szScriptPath);
        m_CardData = cardData;

        m_LuaScript.RegisterClass(new ModuleData());
        m_LuaScript.RegisterClass(new ModuleTextSet());
        m_LuaScript.RegisterClass(new ModuleCard(cardData));
        m_LuaScript.RegisterClass(new ModuleDeck());
        m_LuaScript.RegisterClass(new ModuleGame(cardData));
        m_LuaScript.RegisterClass(new ModuleStockpile());
        m_LuaScript.RegisterClass(new ModuleWork(cardData));
        m_LuaScript.RegisterClass(new ModuleCombat());

        // Registration ends here, after every module is added and before any Call.
        m_LuaScript.FinishRegistration();
    }

    // Conversions
    public static implicit operator bool(CardLua exists) 
    {
        return exists != null;
    }

    public void Init()
    {
        m_LuaScript.Call("Init");
    }

    public void EntersPlay()
    {
        m_LuaScript.Call("EntersPlay");
    }

    public void Complete()
    {
        m_LuaScript.Call("Complete");
    }

    public void StartTurn()
    {
        m_LuaScript.Call("StartTurn");
    }

    public void EndTurn()
    {
        m_LuaScript.Call("EndTurn");
    }

    public void LeavesPlay()
    {
        m_LuaScript.Call("LeavesPlay");
    }

    /// <summary>
    /// Unlike the fixed hooks, the function name comes from the caller, and the chosen option's
    /// index is passed to it as its only argument.
    /// </summary>
    public void OptionSelected(string szCallback, int nOptionIndex)
    {
        m_LuaScript.Call(szCallback, nOptionIndex);
    }

    public void CallUserEvent(string szEventName)
    {
        m_LuaScript.Call(szEventName);
    }
};
