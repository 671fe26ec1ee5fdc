/*
 * Loads scenario and anomaly scripts from a mod folder through the ScriptLoader and keeps three
 * structures for each kind: every loaded data/Lua pair in load order, a map from prototype name to
 * the index of the active entry, and a list of active indexes that counting and index lookups go
 * through. Init must supply the ScriptLoader before any Load call. Repeated loads append. A later
 * file with an existing prototype name takes over that name only if it is flagged as a
 * replacement; otherwise it stays in the lists but cannot be reached by name or index, and a log
 * line is written.
 */
using System.Collections.Generic;
using ParhelionTools.Assertions;
using UnityEngine;

public class ScenarioFactory 
{
    private ScriptLoader m_ScriptLoader;
    /// <summary>
    /// Every loaded scenario in load order, duplicates included; m_ScenarioList holds the matching
    /// Lua object at the same position.
    /// </summary>
    private List<ScenarioData> m_ScenarioDataList           = new List<ScenarioData>();
    private List<ScenarioLua> m_ScenarioList                = new List<ScenarioLua>();
    /// <summary>
    /// Maps a prototype name to a position in the two lists above, and points at the most recent
    /// replacement for that name.
    /// </summary>
    private Dictionary<string, int> m_ScenarioDictionary    = new Dictionary<string, int>();

    private List<AnomalyData> m_AnomalyDataList = new List<AnomalyData>();
    private List<AnomalyLua> m_AnomalyList = new List<AnomalyLua>();
    private Dictionary<string, int> m_AnomalyDictionary = new Dictionary<string, int>();

    /// <summary>
    /// Positions of active entries only, so GetScenarioCount leaves out shadowed duplicates; a
    /// replacement is moved to the end of this list.
    /// </summary>
    private List<int> m_ScenarioIndexes = new List<int>();
    private List<int> m_AnomalyIndexes = new List<int>();

    public void Init(ScriptLoader scriptLoader)
    {
        m_ScriptLoader = scriptLoader;
    }

    public void ClearLoadedData()
    {
        m_ScenarioDataList.Clear();
        m_ScenarioList.Clear();
        m_ScenarioDictionary.Clear();
        m_ScenarioIndexes.Clear();

        m_AnomalyDataList.Clear();
        m_AnomalyList.Clear();
        m_AnomalyDictionary.Clear();
        m_AnomalyIndexes.Clear();
    }

    public void LoadScenarios(string szModFolder, bool bFullLoad = true)
    {
        var luaFilesToLoad = new List<LuaDef>();
        m_ScriptLoader.LoadScenarios(szModFolder, ref luaFilesToLoad);

        for (int i = 0; i < luaFilesToLoad.Count; i++)
        {
            // The index is the list count before appending, so it equals the position the new pair
            // is added at below.
            int nIndex = m_ScenarioDataList.Count;

            ScenarioData savedScenario = new ScenarioData(luaFilesToLoad[i].m_szFileName);
            ScenarioLua newScenario = new ScenarioLua(luaFilesToLoad[i].m_szLuaCode, luaFilesToLoad[i].m_szFileName, savedScenario, bFullLoad);
            // savedScenario is handed to the Lua object, and Init runs before GetIsReplacement is
            // read further down.
            newScenario.Init();

            m_ScenarioDataList.Add(savedScenario);
            m_ScenarioList.Add(newScenario);

            string szPrototypeName = savedScenario.GetPrototypeName();
            if (!m_ScenarioDictionary.ContainsKey(szPrototypeName))
            {
                m_ScenarioIndexes.Add(nIndex);
                m_ScenarioDictionary.Add(szPrototypeName, nIndex);
            }
            else
            {
                // Example: scenario A is loaded at position 0, then a mod loads A flagged as a
                // replacement at position 3; the active list swaps 0 for 3 at its end and the map
                // sends A to 3. Without the flag, A stays at 0 and entry 3 is only logged.
                if (savedScenario.GetIsReplacement())
                {
                    int nOldIndex = m_ScenarioDictionary[szPrototypeName];
                    // List.Remove drops the first matching value, so the old entry leaves the
                    // active list but remains in the data lists.
                    m_ScenarioIndexes.Remove(nOldIndex);
                    m_ScenarioIndexes.Add(nIndex);
                    m_ScenarioDictionary[szPrototypeName] = nIndex;
                }
                else
                {
                    Debug.Log("Scenario " + szPrototypeName + " already exists.");
                }
            }
        }
    }

    /// <summary>
    /// Same flow as LoadScenarios, with the same rules for duplicates and replacements, applied to
    /// the anomaly lists.
    /// </summary>
    public void LoadAnomalies(string szModFolder, bool bFullLoad = true)
    {
        var luaFilesToLoad = new List<LuaDef>();
        m_ScriptLoader.LoadAnomalies(szModFolder, ref luaFilesToLoad);

        for (int i = 0; i < luaFilesToLoad.Count; i++)
        {
            int nIndex = m_AnomalyDataList.Count;

            AnomalyData savedAnomaly = new AnomalyData(luaFilesToLoad[i].m_szFileName);
            AnomalyLua newAnomaly = new AnomalyLua(luaFilesToLoad[i].m_szLuaCode, luaFilesToLoad[i].m_szFileName, savedAnomaly, bFullLoad);
            newAnomaly.Init();

            m_AnomalyDataList.Add(savedAnomaly);
            m_AnomalyList.Add(newAnomaly);

            string szPrototypeName = savedAnomaly.GetPrototypeName();
            if (!m_AnomalyDictionary.ContainsKey(szPrototypeName))
            {
                m_AnomalyIndexes.Add(nIndex);
                m_AnomalyDictionary.Add(szPrototypeName, nIndex);
            }
            else
            {
                if (savedAnomaly.GetIsReplacement())
                {
                    int nOldIndex = m_AnomalyDictionary[szPrototypeName];
                    m_AnomalyIndexes.Remove(nOldIndex);
                    m_AnomalyIndexes.Add(nIndex);
                    m_AnomalyDictionary[szPrototypeName] = nIndex;
                }
                else
                {
                    Debug.Log("Anomaly " + szPrototypeName + " already exists.");
                }
            }
        }
    }

    private int GetScenarioIndex(string szPrototypeName)
    {
        if (m_ScenarioDictionary.ContainsKey(szPrototypeName))
            return m_ScenarioDictionary[szPrototypeName];
        // -1 marks an unknown name; StartScenario asserts on it.
        return -1;
    }

    public int GetScenarioCount()
    {
        return m_ScenarioIndexes.Count;
    }

    public ScenarioData GetScenarioByIndex(int nIndex)
    {
        // nIndex is a position in the active list (0 to GetScenarioCount() - 1) and is mapped to
        // the data list; null comes back when the assert reports failure.
        if (Assert.True(nIndex < m_ScenarioIndexes.Count, "Scenario index out of range"))
        {
            int nScenario = m_ScenarioIndexes[nIndex];
            return m_ScenarioDataList[nScenario];
        }
        return null;
    }

    public void StartScenario(string szPrototypeName)
    {
        int nIndex = GetScenarioIndex(szPrototypeName);
        // Starts the active entry registered for that name; nothing starts for an unknown name.
        if (Assert.True(nIndex >= 0, "Scenario not found:", szPrototypeName))
            m_ScenarioList[nIndex].StartGame();
    }

    private int GetAnomalyIndex(string szPrototypeName)
    {
        if (m_AnomalyDictionary.ContainsKey(szPrototypeName))
            return m_AnomalyDictionary[szPrototypeName];
        return -1;
    }

    public int GetAnomalyCount()
    {
        return m_AnomalyIndexes.Count;
    }

    public AnomalyData GetAnomalyByIndex(int nIndex)
    {
        if (Assert.True(nIndex < m_AnomalyIndexes.Count, "Anomaly index out of range"))
        {
            int nAnomaly = m_AnomalyIndexes[nIndex];
            return m_AnomalyDataList[nAnomaly];
        }
        return null;
    }

    public void StartAnomaly(string szPrototypeName)
    {
        int nIndex = GetAnomalyIndex(szPrototypeName);
        if (Assert.True(nIndex >= 0, "Anomaly not found:", szPrototypeName))
            m_AnomalyList[nIndex].StartGame();
    }
}
