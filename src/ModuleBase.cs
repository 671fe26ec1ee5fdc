/*
 * Common base that holds the name each script module sets in its constructor, kept out of Lua by
 * MoonSharpHidden.
 */
using MoonSharp.Interpreter;

public class ModuleBase
{
    [MoonSharpHidden]
    public string GetModuleName()
    {
        return m_szModuleName;
    }

    [MoonSharpHidden]
    protected string m_szModuleName = "";
}
