/// <summary>
/// Pairs a Lua script's source text with the path it was read from.
/// </summary>
public class LuaDef
{
    public string m_szLuaCode = "";
    public string m_szFileName = "";
}
