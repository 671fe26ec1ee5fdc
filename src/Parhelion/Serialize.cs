/*
 * Copies a ConfigNode tree into a global table of the shared Lua state. LuaSerialize reuses the
 * named global if it is already a table, and otherwise replaces it with a new one. Fill then
 * writes attributes as string fields and children as strings or nested tables, and turns any name
 * that occurs more than once among siblings into a list.
 */
using System.Collections.Generic;
using MoonSharp.Interpreter;
using Parhelion.Config;

namespace Parhelion.Serialize
{
    using Table = MoonSharp.Interpreter.Table;

    public class SerializeManager
    {
        private static SerializeManager ms_sInstance;

        public static SerializeManager Instance
        {
            get
            {
                if (ms_sInstance == null)
                {
                    ms_sInstance = new SerializeManager();
                }
                return ms_sInstance;
            }
        }

        // Fills the global table szName with the node's attributes and children
        public void LuaSerialize(ConfigNode oNode, string szName)
        {
            MoonSharp.Interpreter.Script oState = Parhelion.Scripting.Script.State;
            // An existing table is filled in place, so keys the node doesn't set survive.
            if (oState.Globals.Get(szName).Type != DataType.Table)
            {
                oState.Globals[szName] = new Table(oState);
            }
            Fill(oState.Globals.Get(szName).Table, oNode);
        }

        // Attributes and text-only children become strings, other children tables; a repeated name a list
        private void Fill(Table oTable, ConfigNode oNode)
        {
            foreach (KeyValuePair<string, string> oAttribute in oNode.m_dAttributes)
            {
                // Attributes are written first, so a child element with the same name overwrites
                // an attribute's value.
                oTable[oAttribute.Key] = oAttribute.Value;
            }
            // The counting pass runs first, so a name's single or list form is known before any
            // child of that name is written.
            Dictionary<string, int> dCounts = new Dictionary<string, int>();
            HashSet<string> lListed = new HashSet<string>();
            foreach (ConfigNode oChild in oNode.m_lChildren)
            {
                dCounts.TryGetValue(oChild.m_szName, out int nCount);
                dCounts[oChild.m_szName] = nCount + 1;
            }
            foreach (ConfigNode oChild in oNode.m_lChildren)
            {
                DynValue oValue;
                // A child with no attributes and no children becomes its text, "" when it has
                // none; for example, a title element holding Hi gives title = "Hi". Any other
                // child becomes a table, and its own text is not copied.
                if (oChild.m_lChildren.Count == 0 && oChild.m_dAttributes.Count == 0)
                {
                    oValue = DynValue.NewString(oChild.m_szValue ?? "");
                }
                else
                {
                    Table oChildTable = new Table(oTable.OwnerScript);
                    Fill(oChildTable, oChild);
                    oValue = DynValue.NewTable(oChildTable);
                }

                // A single child is stored directly under its name. Two item children give item =
                // { first, second } in document order.
                if (dCounts[oChild.m_szName] == 1)
                {
                    oTable.Set(oChild.m_szName, oValue);
                }
                else
                {
                    // HashSet.Add is true only the first time, so the list is created once per
                    // name in each call and replaces any earlier value under that name.
                    if (lListed.Add(oChild.m_szName))
                    {
                        oTable[oChild.m_szName] = new Table(oTable.OwnerScript);
                    }
                    // Append adds at the next integer index, starting from 1.
                    oTable.Get(oChild.m_szName).Table.Append(oValue);
                }
            }
        }
    }
}
