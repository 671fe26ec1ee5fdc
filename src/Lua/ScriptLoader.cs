/*
 * Locates mod content under the Mods folder of streaming assets and reads it from disk. Each of
 * the four Load methods appends to the caller's list one LuaDef per .lua file of a fixed sub
 * folder. LoadTextFile reads a named file from TextSets. A missing folder or file is not an error:
 * nothing is added, or null is returned.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ScriptLoader
{
    private string m_szModsFolder = "Mods";

    public string GetModPath(string szModFolder)
    {
        // A folder named Core gives streamingAssets/Mods/Core. An empty name gives the Mods folder
        // itself.
        return Path.Combine(Application.streamingAssetsPath, m_szModsFolder, szModFolder);
    }

    public void LoadCards(string szModFolder, ref List<LuaDef> luaDefs)
    {
        LoadScripts(szModFolder, "Cards", ref luaDefs);
    }

    public void LoadTraits(string szModFolder, ref List<LuaDef> luaDefs)
    {
        LoadScripts(szModFolder, "Traits", ref luaDefs);
    }

    public void LoadScenarios(string szModFolder, ref List<LuaDef> luaDefs)
    {
        LoadScripts(szModFolder, "Scenarios", ref luaDefs);
    }

    public void LoadAnomalies(string szModFolder, ref List<LuaDef> luaDefs)
    {
        LoadScripts(szModFolder, "Anomalies", ref luaDefs);
    }

    // The lines of a mod's text set, or null if it has none
    public string[] LoadTextFile(string szModFolder, string szFileName)
    {
        string szPath = Path.Combine(GetModPath(szModFolder), "TextSets", szFileName + ".txt");
        if (!File.Exists(szPath))
        {
            return null;
        }

        return File.ReadAllLines(szPath);
    }

    // Every .lua file of a mod's sub folder, in name order
    private void LoadScripts(string szModFolder, string szSubFolder, ref List<LuaDef> luaDefs)
    {
        string szPath = Path.Combine(GetModPath(szModFolder), szSubFolder);
        if (!Directory.Exists(szPath))
        {
            return;
        }

        // Only files directly in the sub folder are read; nested folders are not searched.
        string[] aszFiles = Directory.GetFiles(szPath, "*.lua");
        // Ordinal order keeps the appended sequence the same on every machine.
        System.Array.Sort(aszFiles, System.StringComparer.Ordinal);

        foreach (string szFile in aszFiles)
        {
            LuaDef luaDef = new LuaDef();
            luaDef.m_szLuaCode = File.ReadAllText(szFile);
            // The full path is stored, not just the file name.
            luaDef.m_szFileName = szFile;
            luaDefs.Add(luaDef);
        }
    }
}
