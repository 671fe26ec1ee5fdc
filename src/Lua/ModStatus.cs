/// <summary>
/// Records whether one mod folder is enabled, in a serializable form.
/// </summary>
[System.Serializable]
public class ModStatus
{
    public string folder;
    public bool enabled;
}
