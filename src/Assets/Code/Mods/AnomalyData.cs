using UnityEngine;

using Object = UnityEngine.Object;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using Vector4 = UnityEngine.Vector4;
using Quaternion = UnityEngine.Quaternion;
using Rect = UnityEngine.Rect;
using RectOffset = UnityEngine.RectOffset;

//Class for a mod script, similar to Mod.lua or Scenario.lua
public class AnomalyData 
{
	//PUBLIC FUNCTIONS*********************************************************************************
	public AnomalyData(string szFilePath)
	{
		// The prototype name is taken from the file path and is the fallback name when no display
		// name has been set.
		m_szPrototypeName = StaticData.FilePathToPrototypeName(szFilePath);
	}
	
	public string GetPrototypeName()
	{
		return m_szPrototypeName;
	}
	
	//Set the friendly name
	public void SetDisplayName(string szName)
	{
		m_szDisplayName = szName;
	}
	
	public string GetDisplayName()
	{
		// An empty display name falls back to the prototype name, so a script that never calls
		// SetDisplayName still shows a name.
		if(m_szDisplayName != "")
		{
			return m_szDisplayName;
		}
		return m_szPrototypeName;
	}
	
	//Give a description
	public void SetDescription(string szDescription)
	{
		m_szDescription = szDescription;
	}
	
	public string GetDescription()
	{
		return m_szDescription;
	}
	
	//Set appearance
	public void SetImageName(string szImage)
	{
		m_szImageName = szImage;
	}
	
	public string GetImageName()
	{
		return m_szImageName;
	}
	
	//Allow the trait to load the default personality if none is provided. Should be used to retrofit a non-standard trait.
	public bool GetIsReplacement()
	{
		return m_bIsReplacement;
	}
	
	public void SetIsReplacement(bool bIsReplacement)
	{
		m_bIsReplacement = bIsReplacement;
	}
	
	/// <summary>
	/// Defaults to false, so the default is loaded unless a script calls SetIsReplacement(true).
	/// </summary>
	private bool		m_bIsReplacement = false;
	
	private string		m_szPrototypeName = "";
	private string		m_szDisplayName = "";
	private string		m_szDescription = "";
	private string		m_szImageName = "";
};
