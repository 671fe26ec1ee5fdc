// Stand-in for NLua's LuaTable: a plain key-value table that Parhelion's Script hands to MoonSharp.
using System.Collections;
using System.Collections.Generic;

namespace NLua
{
    public class LuaTable
    {
        private Dictionary<object, object> m_dValues = new Dictionary<object, object>();

        public object this[object oKey]
        {
            get
            {
                object oValue;
                m_dValues.TryGetValue(oKey, out oValue);
                return oValue;
            }
            set
            {
                m_dValues[oKey] = value;
            }
        }

        public ICollection Keys
        {
            get
            {
                return m_dValues.Keys;
            }
        }
    }
}
