/// <summary>
/// Holds the metadata for one scenario, keyed by a prototype name derived from its file path when
/// it is constructed; the display name, description, image name and replacement flag are set later
/// through setters. GetDisplayName falls back to the prototype name until a display name is set.
/// </summary>
public class ScenarioData
{
    /// <summary>
    /// Read by ScenarioFactory when a prototype name is already registered, to decide whether this
    /// entry takes over that name.
    /// </summary>
    private bool m_bIsReplacement;
    private string m_szPrototypeName = "";
    private string m_szDisplayName = "";
    private string m_szDescription = "";
    private string m_szImageName = "";

    public ScenarioData(string szFilePath)
    {
        m_szPrototypeName = StaticData.FilePathToPrototypeName(szFilePath);
    }

    public string GetPrototypeName()
    {
        return m_szPrototypeName;
    }

    public void SetDisplayName(string szName)
    {
        m_szDisplayName = szName;
    }

    public string GetDisplayName()
    {
        if (m_szDisplayName != "")
            return m_szDisplayName;
        return m_szPrototypeName;
    }

    public void SetDescription(string szDescription)
    {
        m_szDescription = szDescription;
    }

    public string GetDescription()
    {
        return m_szDescription;
    }

    public void SetImageName(string szImage)
    {
        m_szImageName = szImage;
    }

    public string GetImageName()
    {
        return m_szImageName;
    }

    public bool GetIsReplacement()
    {
        return m_bIsReplacement;
    }

    public void SetIsReplacement(bool bIsReplacement)
    {
        m_bIsReplacement = bIsReplacement;
    }
}
