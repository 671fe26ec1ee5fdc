using UnityEngine;
using ParhelionTools.Assertions;

/// <summary>
/// Both copies share the name string, which is safe since strings are immutable.
/// </summary>
class LuaEventDef
{
    // Make a deep copy of an event
    public LuaEventDef DeepCopy()
    {
        return (LuaEventDef)this.MemberwiseClone();
    }

    public string   m_szName		= "";
    public int		m_nDelay 		= 0;
    public bool		m_bActiveOnly	= false;
}
