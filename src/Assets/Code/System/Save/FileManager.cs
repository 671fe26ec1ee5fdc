using System.IO;
using UnityEngine;

//Set of functions to assist with writing data to/from json files on disk. Used to track mod and scenario compatiblity
public class FileManager
{
	private string		m_szRootFolder = "../";		//Root folder relative to the Assets folder
	private string		m_szConfigFolder = "Config";
	private string		m_szModStatusFile = "Mods.json";

	private string		m_szRootPath = "";
	private string		m_szConfigPath = "";
	private string		m_szModStatusPath = "";
	
	public FileManager()
	{
		// GetFullPath collapses the "../", e.g. a dataPath of Game/Assets gives a root of Game and
		// a config path of Game/Config.
		m_szRootPath = Path.GetFullPath(Path.Combine(Application.dataPath, m_szRootFolder));
		m_szConfigPath = Path.Combine(m_szRootPath, m_szConfigFolder);

		//Make sure the Config folder exists first.
		Directory.CreateDirectory(m_szConfigPath);
		m_szModStatusPath = Path.Combine(m_szConfigPath, m_szModStatusFile);
	}
	
	//PUBLIC METHODS*************************************************************************************************
	//Save changes back to disk.
	public void SaveModConfig()
	{
		ModConfig Config = StaticData.GetModConfig();
		SaveFile(m_szModStatusPath, Config);
	}
	
	//Read data into memory before loading.
	public void LoadModConfig()
	{
		ModConfig Config = LoadFile<ModConfig>(m_szModStatusPath);

		// A missing file gives null, and that null is passed to SetModConfig as is.
		StaticData.SetModConfig(Config);
	}
	
	//PRIVATE METHODS************************************************************************************************
	private void SaveFile(string szFullPath, object obj)
	{
		string json = JsonUtility.ToJson(obj, true);
		
		// StreamWriter with only a path replaces any existing file instead of appending.
		using(StreamWriter writer = new StreamWriter(szFullPath))
		{
			writer.Write(json);
		}
	}
	
	private T LoadFile<T>(string szFullPath) where T : class
	{
		T Data;

		if(File.Exists(szFullPath))
		{
			using(StreamReader reader = new StreamReader(szFullPath))
			{
				string json = reader.ReadToEnd();
				// JsonUtility fills only public or [SerializeField] fields of T; any other fields
				// keep their defaults.
				Data = JsonUtility.FromJson<T>(json);
			}
		}
		else
		{
			//Return null. Only the author of the Mod should need to handle a file error.
			return null;
		}

		return Data;
	}
}
