/*
 * Lists the mod folders under ScriptLoader's Mods path and reads each folder's Mod.lua into a
 * ModData object. Init must be given the loader before any other method is called, since both
 * methods build paths through it.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ModManager
{
    private ScriptLoader m_ScriptLoader;
    private string m_szModInfoFile = "Mod.lua";

    public void Init(ScriptLoader scriptLoader)
    {
        m_ScriptLoader = scriptLoader;
    }

    // Paths of the mod folders, in name order
    public List<string> LoadModPathList()
    {
        List<string> aModPathList = new List<string>();

        // An empty folder name yields the Mods folder itself.
        string szModsPath = m_ScriptLoader.GetModPath("");
        if (Directory.Exists(szModsPath))
        {
            aModPathList.AddRange(Directory.GetDirectories(szModsPath));
            // Ordinal comparison gives the same order on every machine whatever the culture. The
            // entries are the full directory paths.
            aModPathList.Sort(System.StringComparer.Ordinal);
        }

        return aModPathList;
    }

    // Run a mod folder's Mod.lua, or null if it has none
    public ModData LoadModInfo(string szFolder)
    {
        string szPath = Path.Combine(m_ScriptLoader.GetModPath(szFolder), m_szModInfoFile);
        if (!File.Exists(szPath))
        {
            return null;
        }

        // modData is handed to ModLua and returned after Init runs, so the caller sees whatever
        // values Init set on it.
        ModData modData = new ModData(szFolder);
        ModLua modLua = new ModLua(File.ReadAllText(szPath), szPath, modData);
        modLua.Init();

        return modData;
    }
}
