// Player settings that outlive a game.
public static class SettingsManager
{
    static bool m_bTutorialsEnabled = true;
    static bool m_bSoundsEnabled = true;

    public static bool GetTutorialsEnabled()
    {
        return m_bTutorialsEnabled;
    }

    // Scripts can turn the tutorials off
    public static void SetTutorialsEnabled(bool bEnabled)
    {
        m_bTutorialsEnabled = bEnabled;
    }

    public static bool GetSoundsEnabled()
    {
        return m_bSoundsEnabled;
    }
}
