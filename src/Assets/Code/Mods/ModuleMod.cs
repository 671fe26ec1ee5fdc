using UnityEngine;
using MoonSharp.Interpreter;

//This script is loaded before all others, and can be used to label the mod for the mod list, and customize the cache settings.
public class ModuleMod : ModuleBase
{
	/// <summary>
	/// Every setter writes straight into this ModData; the module keeps no state of its own.
	/// </summary>
	private ModData	m_ActiveData;

	//INTERFACE*****************************************************************************************
	[MoonSharpHidden]
	public ModuleMod(ModData data)
	{
		m_szModuleName = "Mod";
		m_ActiveData = data;
	}

	//PUBLIC METHODS************************************************************************************
	//Set the Mod name
	public void SetName(string szName)
	{
		m_ActiveData.SetDisplayName(szName);
	}

	//Set the Mod Description for the expanded mod list
	public void SetDescription(string szInfo)
	{
		m_ActiveData.SetDescription(szInfo);
	}

	//Set the Mod Image: Not implemented yet
	public void SetImage(string szImage)
	{
		m_ActiveData.SetImageName(szImage);
	}

	//Set the loading priority. Lower priority mods will load before larger priority ones.
	public void SetPriority(int nPriority)
	{
		m_ActiveData.SetPriority(nPriority);
	}

	//Used to track saves and control compatibility
	public void SetVersion(int nMajor, int nMinor)
	{
		// Major and minor are stored as given, with no range check here.
		m_ActiveData.SetVersion(nMajor, nMinor);
	}
}
