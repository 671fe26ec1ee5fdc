/*
 * Keeps three separate tables from name to value, for ints, floats and strings, so one name can
 * exist in each. Create adds a value or overwrites one. Set only changes a name that already
 * exists, and otherwise logs an error and changes nothing. Get of a missing name logs an error and
 * returns the type's default: 0, 0.0 or null. The Exists checks let callers avoid those errors.
 */
using System.Collections.Generic;
using UnityEngine;

// Named values the scripts share
public class DataManager
{
    private Dictionary<string, int> m_IntData = new Dictionary<string, int>();
    private Dictionary<string, float> m_FloatData = new Dictionary<string, float>();
    private Dictionary<string, string> m_StringData = new Dictionary<string, string>();

    // Ints
    public void CreateInt(string szName, int nValue)
    {
        // Indexer assignment, so creating a name twice just replaces its value.
        m_IntData[szName] = nValue;
    }

    public void SetInt(string szName, int nValue)
    {
        SetValue(m_IntData, szName, nValue);
    }

    public int GetInt(string szName)
    {
        return GetValue(m_IntData, szName);
    }

    public bool GetIntExists(string szName)
    {
        return m_IntData.ContainsKey(szName);
    }

    // Floats
    public void CreateFloat(string szName, float fValue)
    {
        m_FloatData[szName] = fValue;
    }

    public void SetFloat(string szName, float fValue)
    {
        SetValue(m_FloatData, szName, fValue);
    }

    public float GetFloat(string szName)
    {
        return GetValue(m_FloatData, szName);
    }

    public bool GetFloatExists(string szName)
    {
        return m_FloatData.ContainsKey(szName);
    }

    // Strings
    public void CreateString(string szName, string szValue)
    {
        m_StringData[szName] = szValue;
    }

    public void SetString(string szName, string szValue)
    {
        SetValue(m_StringData, szName, szValue);
    }

    public string GetString(string szName)
    {
        return GetValue(m_StringData, szName);
    }

    public bool GetStringExists(string szName)
    {
        return m_StringData.ContainsKey(szName);
    }

    private void SetValue<T>(Dictionary<string, T> data, string szName, T value)
    {
        // A null name throws from the dictionary instead of reaching this log.
        if (!data.ContainsKey(szName))
        {
            Debug.LogError("Data value " + szName + " does not exist.");
            return;
        }

        data[szName] = value;
    }

    private T GetValue<T>(Dictionary<string, T> data, string szName)
    {
        T value;
        // TryGetValue leaves the value at its default when the name is missing, and that default
        // is what gets returned.
        if (!data.TryGetValue(szName, out value))
        {
            Debug.LogError("Data value " + szName + " does not exist.");
        }

        return value;
    }
}
