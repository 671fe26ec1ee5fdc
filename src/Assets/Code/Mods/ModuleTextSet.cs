using UnityEngine;
using MoonSharp.Interpreter;

//Script used to create and manage randomized text sets.
public class ModuleTextSet : ModuleBase
{
	private RandTextManager m_RandTextManager;
	
	//INTERFACE*****************************************************************************************
	[MoonSharpHidden]
	public ModuleTextSet()
	{
		GameManager GM = GameManager.GetInstance();

		m_RandTextManager = GM.GetRandTextManager();

		m_szModuleName = "TextSet";
	}

	//PUBLIC METHODS************************************************************************************
	//Remove all textsets
	public void ClearAllSets()
	{
		// Removes every set. Clear only empties the one named set.
		m_RandTextManager.ClearAll();
	}

	//Remove cards, preparing for adding new ones.
	public void Clear(string szSetName)
	{
		m_RandTextManager.ClearSet(szSetName);
	}

	//Add a name for this set, creating it if it doesn't exist.
	public void Create(string szSetName)
	{
		m_RandTextManager.CreateTextSet(szSetName);
	}
	
	//Add random text to a set.
	public void AddText(string szSetName, string szText)
	{
		// Adds to the named set; whether the set must already exist is up to RandTextManager.
		m_RandTextManager.AddText(szSetName, szText);
	}
	
	public string GetText(string szSetName)
	{
		return m_RandTextManager.GetRandomText(szSetName);
	}

	//Load mod-specific text set
	public void LoadFile(string szSetName, string szFileName)
	{
		// When no mod folder is given (null), nothing is loaded and no error is raised.
		string szModFolder = StaticData.GetLoadingModFolder();
		if(szModFolder == null)
		{
			return;
		}

		m_RandTextManager.LoadFile(szModFolder, szSetName, szFileName);
	}
	
	//Load textset from StreamingAssets folder.
	public void LoadDefaults()
	{
		m_RandTextManager.LoadDefaults();
	}
}
