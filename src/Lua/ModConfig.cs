// Saved to Config/Mods.json by FileManager
[System.Serializable]
public class ModConfig
{
    public ModStatus[] modConfig;
}
