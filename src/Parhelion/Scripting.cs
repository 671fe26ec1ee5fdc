/*
 * Wraps one shared MoonSharp state, created on first use, with print sent to Debug.Log and a
 * luanet table whose import_type exposes C# types by name. The static helpers run code and files
 * in that state, load a file into a global table backed by a C# type's methods, list and alias its
 * functions, call globals with string arguments, and convert NLua.LuaTable values to MoonSharp
 * tables. ScriptObject writes into the same globals. LuaTableFactory and LuaAssist hand out empty
 * NLua tables for callers to fill before conversion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using MoonSharp.Interpreter;
using UnityEngine;
using Parhelion.Logger;

namespace Parhelion.Scripting
{
    using Table = MoonSharp.Interpreter.Table;

    // The Lua state every script runs in
    public static class Script
    {
        private static MoonSharp.Interpreter.Script ms_oState;

        internal static MoonSharp.Interpreter.Script State
        {
            get
            {
                if (ms_oState == null)
                {
                    // Built with MoonSharp's default modules.
                    ms_oState = new MoonSharp.Interpreter.Script();
                    ms_oState.Options.DebugPrint = szText => Debug.Log(szText);
                    Table oLuanet = new Table(ms_oState);
                    // The cast to a delegate lets MoonSharp store the C# method as a callable Lua
                    // value.
                    oLuanet["import_type"] = (Func<string, DynValue>)ImportType;
                    ms_oState.Globals["luanet"] = oLuanet;
                }
                return ms_oState;
            }
        }

        public static object[] DoString(string szCode)
        {
            // The results are converted to plain objects through ToObjects.
            return ToObjects(State.DoString(szCode));
        }

        // Runs the file at szPath (or szPath itself as code), handing it oTable as its argument
        public static void DoScriptOrFile(string szPath, string szName, NLua.LuaTable oTable)
        {
            string szFile = FullPath(szPath);
            // szName becomes the chunk name shown in errors. The converted table reaches the chunk
            // as its vararg, so the script reads it with local t = ....
            string szCode = File.Exists(szFile) ? File.ReadAllText(szFile) : szPath;
            DynValue oChunk = State.LoadString(szCode, null, szName);
            State.Call(oChunk, ToLua(oTable));
        }

        // Loads the file into a global table named szPath, with oType's functions reachable from it
        public static void CreateGlobal(string szPath, Type oType)
        {
            UserData.RegisterType(oType);
            // oType needs a public parameterless constructor. That single instance backs every
            // function below.
            DynValue oObject = UserData.Create(Activator.CreateInstance(oType));
            Table oFunctions = new Table(State);
            foreach (MethodInfo oMethod in oType.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
            {
                // Each public method declared on oType itself, instance or static, is stored as a
                // callable bound to the instance. Inherited methods are not included.
                oFunctions[oMethod.Name] = oObject.UserData.Descriptor.Index(State, oObject.UserData.Object, DynValue.NewString(oMethod.Name), true);
            }
            oFunctions.MetaTable = new Table(State);
            // Names missing from the function table fall through to the globals, so the file's
            // code still sees ordinary globals.
            oFunctions.MetaTable["__index"] = State.Globals;

            Table oTable = new Table(State);
            oTable.MetaTable = new Table(State);
            // Lookups go from the file's own table to the C# methods and then to the globals. A
            // name the file never defined resolves first to a method of oType.
            oTable.MetaTable["__index"] = oFunctions;
            // The global is keyed by the path string itself, so other code reaches it with that
            // same string.
            State.Globals[szPath] = oTable;
            // The file runs with oTable as its environment, so its top-level definitions land in
            // oTable and not in Globals.
            State.DoString(File.ReadAllText(FullPath(szPath)), oTable, szPath);
        }

        public static List<String> GetFunctionList(string szName)
        {
            List<String> lFunctions = new List<String>();
            // szName must name a global table. Only the table's own entries are listed, so C#
            // methods reached through the metatable set up by CreateGlobal are not included.
            foreach (TablePair oPair in State.Globals.Get(szName).Table.Pairs)
            {
                if (oPair.Value.Type == DataType.Function)
                {
                    lFunctions.Add(oPair.Key.String);
                }
            }
            return lFunctions;
        }

        // Makes the function of table szName a global
        public static void CreateAlias(string szName, string szFunction)
        {
            // Copies the function value itself. If the table has no such entry, the new global is
            // nil.
            State.Globals[szFunction] = State.Globals.Get(szName).Table.Get(szFunction);
        }

        public static object CallFunction(string szName, string[] args, Type oType)
        {
            DynValue[] oArgs = new DynValue[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                oArgs[i] = DynValue.NewString(args[i]);
            }
            // Every argument reaches Lua as a string.
            DynValue oResult = State.Call(State.Globals.Get(szName), oArgs);
            // Asking for object[] returns every result value; any other type converts the single
            // result with ToObject.
            if (oType == typeof(object[]))
            {
                return ToObjects(oResult);
            }
            return oResult.ToObject(oType);
        }

        internal static DynValue ToLua(object oValue)
        {
            NLua.LuaTable oTable = oValue as NLua.LuaTable;
            if (oTable == null)
            {
                // Anything that is not an NLua table is converted directly by MoonSharp.
                return DynValue.FromObject(State, oValue);
            }
            Table oLuaTable = new Table(State);
            foreach (object oKey in oTable.Keys)
            {
                // Values are converted recursively, so nested tables come across as well; keys are
                // converted as they are.
                oLuaTable.Set(DynValue.FromObject(State, oKey), ToLua(oTable[oKey]));
            }
            return DynValue.NewTable(oLuaTable);
        }

        private static object[] ToObjects(DynValue oResult)
        {
            // Multiple return values arrive as a tuple and a single value arrives alone, so both
            // cases are flattened to one array.
            DynValue[] oValues = oResult.Type == DataType.Tuple ? oResult.Tuple : new DynValue[] { oResult };
            List<object> lObjects = new List<object>();
            foreach (DynValue oValue in oValues)
            {
                // Void entries are skipped.
                if (oValue.IsNotVoid())
                {
                    lObjects.Add(oValue.ToObject());
                }
            }
            return lObjects.ToArray();
        }

        // Paths are relative to the streaming assets
        private static string FullPath(string szPath)
        {
            return Path.Combine(Application.streamingAssetsPath, szPath);
        }

        // luanet.import_type: a C# type by its full name, its constructor __new
        private static DynValue ImportType(string szType)
        {
            // The first loaded assembly that knows the full name wins. The name must include the
            // namespace.
            foreach (Assembly oAssembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type oType = oAssembly.GetType(szType);
                if (oType != null)
                {
                    // MoonSharp wraps only registered types, so the type is registered before the
                    // static wrapper is made.
                    UserData.RegisterType(oType);
                    return UserData.CreateStatic(oType);
                }
            }
            Log.Instance.Write(Log.ELogLevel.Error, "Type not found: {0}", szType);
            // An unknown type is logged and gives nil rather than an error in Lua.
            return DynValue.Nil;
        }
    }

    public static class ScriptObject
    {
        public static void SetObject(string szName, NLua.LuaTable oTable)
        {
            // Replaces any existing global of that name.
            Script.State.Globals.Set(szName, Script.ToLua(oTable));
        }

        public static void SetValue(string szName, string szKey, object oValue)
        {
            // szName must already be a global table.
            Script.State.Globals.Get(szName).Table.Set(szKey, Script.ToLua(oValue));
        }
    }

    public class LuaTableFactory
    {
        public NLua.LuaTable Create()
        {
            return new NLua.LuaTable();
        }
    }

    public static class LuaAssist
    {
        public static NLua.LuaTable GetTable<T>() where T : LuaTableFactory, new()
        {
            // Create is not virtual, so this always runs LuaTableFactory.Create whatever T is and
            // returns a new empty table.
            return new T().Create();
        }
    }

    // The functions a scenario script reaches
    public class LuaFunctions
    {
        public void Log(string szMessage)
        {
            // Passing no arguments keeps braces in the message literal.
            Parhelion.Logger.Log.Instance.Write(Parhelion.Logger.Log.ELogLevel.Debug, szMessage);
        }
    }
}
