/// <summary>
/// Holds the details of one mod folder, filled in through its setters; the display name starts as
/// the folder name and the mod starts enabled.
/// </summary>
public class ModData
{
    private string m_szFolder = "";
    private string m_szDisplayName = "";
    private string m_szDescription = "";
    private string m_szImageName = "";
    private int m_nPriority = int.MaxValue;    // Last unless Mod.lua sets one
    private int m_nVersionMajor = 0;
    private int m_nVersionMinor = 0;
    /// <summary>
    /// Enabled until SetEnabled turns it off.
    /// </summary>
    private bool m_bEnabled = true;

    public ModData(string szFolder)
    {
        m_szFolder = szFolder;
        m_szDisplayName = szFolder;
    }

    public string GetFolder()
    {
        return m_szFolder;
    }

    public string GetDisplayName()
    {
        return m_szDisplayName;
    }

    public void SetDisplayName(string szName)
    {
        m_szDisplayName = szName;
    }

    public void SetDescription(string szDescription)
    {
        m_szDescription = szDescription;
    }

    public void SetImageName(string szImageName)
    {
        m_szImageName = szImageName;
    }

    public int GetPriority()
    {
        return m_nPriority;
    }

    public void SetPriority(int nPriority)
    {
        m_nPriority = nPriority;
    }

    public void SetVersion(int nMajor, int nMinor)
    {
        m_nVersionMajor = nMajor;
        m_nVersionMinor = nMinor;
    }

    public bool GetEnabled()
    {
        return m_bEnabled;
    }

    public void SetEnabled(bool bEnabled)
    {
        m_bEnabled = bEnabled;
    }
}
