using System.Collections.Generic;
using UnityEngine;
using ParhelionTools.Assertions;

/// <summary>
/// Each default set name is also the file name that LoadDefaults reads.
/// </summary>
public class RandTextManager 
{
    // Script Managers
    private ScriptLoader m_ScriptLoader;

    // Data Dictionary
    private Dictionary<string, DataSet<string>> m_Dictionary;
    private bool m_bDefaultsLoaded = false;

    // Names of default text list and filenames
    private string m_szFirstNameDataSet     = "FirstNames";
    private string m_szLastNameDataSet      = "LastNames";
    private string m_szOriginDataSet        = "Origins";
    private string m_szInterestDataSet      = "Interests";
    private string m_szSpeechDangerSet      = "SpeechDanger";
    private string m_szSpeechLowHealthSet   = "SpeechLowHealth";
    private string m_szSpeechLowMoraleSet   = "SpeechLowMorale";
    private string m_szSpeechHighMoraleSet  = "SpeechHighMorale";
    private string m_szSpeechIdleSet        = "SpeechIdle";

    /// <summary>
    /// All sets exist from construction, so AddText and GetRandomText work before any file is
    /// loaded.
    /// </summary>
    public RandTextManager()  
    {
        m_Dictionary = new Dictionary<string, DataSet<string>>();
        
        // Initialise data sets with default values
        CreateTextSet(m_szFirstNameDataSet);
        CreateTextSet(m_szLastNameDataSet);
        CreateTextSet(m_szOriginDataSet);
        CreateTextSet(m_szInterestDataSet);
        CreateTextSet(m_szSpeechDangerSet);
        CreateTextSet(m_szSpeechLowHealthSet);
        CreateTextSet(m_szSpeechLowMoraleSet);
        CreateTextSet(m_szSpeechHighMoraleSet);
        CreateTextSet(m_szSpeechIdleSet);
    }

    /// <summary>
    /// Must run before LoadFile or LoadDefaults, which use the script loader obtained here.
    /// </summary>
    public void Init() 
    {
        GameManager gameManager = GameManager.GetInstance();
        m_ScriptLoader = gameManager.GetScriptLoader();
    }

    /// <summary>
    /// Call once all text has been added to the sets.
    /// </summary>
    public void FinalizeInitialisation()
    {
        foreach (KeyValuePair<string, DataSet<string>> set in m_Dictionary) 
        {   
            set.Value.EndInitialisation();
        }   
    }

    public void ClearAll()
    {
       foreach (KeyValuePair<string, DataSet<string>> set in m_Dictionary) 
        {   
            set.Value.Clear();
        }   
    }

    /// <summary>
    /// An unknown set name is ignored silently, unlike AddText and GetRandomText, which assert.
    /// </summary>
    public void ClearSet(string szSetName)
    {
        if (m_Dictionary.ContainsKey(szSetName))
        {
            m_Dictionary[szSetName].Clear();
        }
    }

    // Creates an empty text set
    public void CreateTextSet(string szSetName)
    {        
        // Assert.True's result gates the add, so a duplicate name asserts and leaves the existing
        // set untouched.
        if (Assert.True(!m_Dictionary.ContainsKey(szSetName)))
        {            
            m_Dictionary.Add(szSetName, new DataSet<string>());
        }
    }

    public void AddText(string szSetName, string szText)
    {
        if (Assert.True(m_Dictionary.ContainsKey(szSetName), "TextSet not found:", szSetName))
        {                                   
            m_Dictionary[szSetName].AddData(szText);
        }
    }

    public string GetRandomText(string szSetName)
    {
        // A missing set asserts and then returns an empty string.
        if (Assert.True(m_Dictionary.ContainsKey(szSetName), "TextSet not found:", szSetName))
        {   
            return m_Dictionary[szSetName].GetRandom();
        }

        return "";
    }

    public string GetRandomName()
    {
        string szFirstName  = GetRandomText(m_szFirstNameDataSet);
        string szLastName   = GetRandomText(m_szLastNameDataSet);

        // The two parts are joined with one space, e.g. "A" and "B" give "A B".
        return szFirstName + " " + szLastName;
    }

    public string GetRandomOrigin()
    {
        return GetRandomText(m_szOriginDataSet);
    }

    public string GetRandomInterest()
    {
        return GetRandomText(m_szInterestDataSet);
    }

    public string GetRandomDangerSpeech()
    {
        return GetRandomText(m_szSpeechDangerSet);
    }

    public string GetRandomLowHealthSpeech()
    {
         return GetRandomText(m_szSpeechLowHealthSet);   
    }
    
    public string GetRandomLowMoraleSpeech()
    {
         return GetRandomText(m_szSpeechLowMoraleSet);   
    }

    public string GetRandomHighMoraleSpeech()
    {
         return GetRandomText(m_szSpeechHighMoraleSet);   
    }

    public string GetRandomIdleSpeech()
    {
         return GetRandomText(m_szSpeechIdleSet);   
    }
    
    // Load From Files
    public void LoadFile(string szModFolder, string szListName, string szFileName)
    {
        string[] aszWords = m_ScriptLoader.LoadTextFile(szModFolder, szFileName);
        
        // A null result from the loader leaves the set unchanged.
        if (aszWords == null)
        {
            return;
        }

        foreach (string szWord in aszWords) 
        {                       
            AddText(szListName, szWord);
        }
    }
    
    public void LoadDefaults()
    {
        // Guarded because each call appends to the sets, and a second load would add duplicates.
        if (m_bDefaultsLoaded)
        {
            return;
        }

        // Defaults
        string szModFolder = StaticData.GetDefaultModFolder();

        // The set name is passed as both the list name and the file name.
        LoadFile(szModFolder, m_szFirstNameDataSet,     m_szFirstNameDataSet);
        LoadFile(szModFolder, m_szLastNameDataSet,      m_szLastNameDataSet);
        LoadFile(szModFolder, m_szOriginDataSet,        m_szOriginDataSet);
        LoadFile(szModFolder, m_szInterestDataSet,      m_szInterestDataSet);
        LoadFile(szModFolder, m_szSpeechDangerSet,      m_szSpeechDangerSet);
        LoadFile(szModFolder, m_szSpeechLowHealthSet,   m_szSpeechLowHealthSet);
        LoadFile(szModFolder, m_szSpeechLowMoraleSet,   m_szSpeechLowMoraleSet);
        LoadFile(szModFolder, m_szSpeechHighMoraleSet,  m_szSpeechHighMoraleSet);
        LoadFile(szModFolder, m_szSpeechIdleSet,        m_szSpeechIdleSet);

        m_bDefaultsLoaded = true;
    }
}
