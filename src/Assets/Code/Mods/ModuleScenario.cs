using UnityEngine;
using MoonSharp.Interpreter;

//This script is loaded before the scenario Lua file, and can be used to name the scenario and create a description
public class ModuleScenario : ModuleBase
{
	/// <summary>
	/// Every setter writes straight into this ScenarioData instance.
	/// </summary>
	private ScenarioData m_ActiveData;

	//INTERFACE*****************************************************************************************
	[MoonSharpHidden]
	public ModuleScenario(ScenarioData data)
	{
		m_szModuleName = "Scenario";
		m_ActiveData = data;
	}

	//PUBLIC METHODS************************************************************************************
	//Set the Scenario name
	public void SetName(string szName)
	{
		m_ActiveData.SetDisplayName(szName);
	}

	//Set the Scenario Description
	public void SetDescription(string szInfo)
	{
		m_ActiveData.SetDescription(szInfo);
	}

	//Set the scenario image name: Not implemented yet
	public void SetImage(string szImage)
	{
		m_ActiveData.SetImageName(szImage);
	}

	//Scenarios will attempt to load the default trait unless this function is called.
	public void LoadAsReplacement()
	{
		// Only ever sets the flag to true; no script call clears it.
		m_ActiveData.SetIsReplacement(true);
	}
}
