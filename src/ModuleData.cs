/*
 * Exposes named int, float and string values to Lua by forwarding every call to the DataManager
 * taken from GameManager when the module is built. Each value type has one Create, Set, Get and
 * Exists call.
 */
using MoonSharp.Interpreter;
using UnityEngine;

public class ModuleData : ModuleBase 
{
    private DataManager m_DataManager;
    // Constructors ////////////////////////////////////////////////////////
    [MoonSharpHidden]
    public ModuleData()
    {
        GameManager sGameManager = GameManager.GetInstance();
        // Each wrapper builds its own ModuleData, but every one fetches its manager through
        // GameManager.GetInstance(), so stored state lives in that manager, not in the module.
        m_DataManager = sGameManager.GetDataManager();

        m_szModuleName = "Data";
    }

    public void CreateInt(string szName, int nValue)
    {
        m_DataManager.CreateInt(szName, nValue);
    }

    public void SetInt(string szName, int nValue)
    {
        m_DataManager.SetInt(szName, nValue);
    }

    public int GetInt(string szName)
    {
        return m_DataManager.GetInt(szName);
    }

    /// <summary>
    /// The Exists calls let a script check a name before Get; what Get returns for an unknown name
    /// is decided by DataManager.
    /// </summary>
    public bool GetIntExists(string szName)
    {
        return m_DataManager.GetIntExists(szName);
    }

    public void CreateFloat(string szName, float fValue)
    {
        m_DataManager.CreateFloat(szName, fValue);
    }

    public void SetFloat(string szName, float fValue)
    {
        m_DataManager.SetFloat(szName, fValue);
    }

    public float GetFloat(string szName)
    {
        return m_DataManager.GetFloat(szName);
    }

    public bool GetFloatExists(string szName)
    {
        return m_DataManager.GetFloatExists(szName);
    }

    public void CreateString(string szName, string szValue)
    {
        m_DataManager.CreateString(szName, szValue);
    }

    public void SetString(string szName, string szValue)
    {
        m_DataManager.SetString(szName, szValue);
    }

    public string GetString(string szName)
    {
        return m_DataManager.GetString(szName);
    }

    public bool GetStringExists(string szName)
    {
        return m_DataManager.GetStringExists(szName);
    }
};
