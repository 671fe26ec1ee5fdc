/*
 * Exposes setters to an anomaly's Lua script that write the anomaly's display name, description,
 * image name and replacement flag straight into the AnomalyData it was built with.
 */
using MoonSharp.Interpreter;
////////////////////////////////////////////////////////////////////////////////

public class ModuleAnomaly : ModuleBase 
{
    private AnomalyData m_ActiveData;

    // Constructors ////////////////////////////////////////////////////////
    [MoonSharpHidden]
    public ModuleAnomaly(AnomalyData data)
    {
        m_szModuleName = "Anomaly";
        m_ActiveData = data;
    }

    public void SetName(string szName)
    {
        m_ActiveData.SetDisplayName(szName);
    }

    public void SetDescription(string szInfo)
    {
        m_ActiveData.SetDescription(szInfo);
    }

    public void SetImage(string szImage)
    {
        m_ActiveData.SetImageName(szImage);
    }

    /// <summary>
    /// The flag can only be raised from script; nothing here clears it.
    /// </summary>
    public void LoadAsReplacement()
    {
        m_ActiveData.SetIsReplacement(true);
    }
};
