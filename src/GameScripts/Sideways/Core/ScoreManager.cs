// The figures of the game in progress, shown by the end screen.
public static class ScoreManager
{
    /// <summary>
    /// The fields are static, so they keep their values past the end of a scene; only Reset starts
    /// them again.
    /// </summary>
    static int m_nTurns;
    static int m_nConstructed;
    static int m_nUpgraded;
    static int m_nDemolished;
    static int m_nTechnologies;
    static int m_nExpeditions;
    static int m_nAttacks;
    static int m_nEnemiesKilled;
    static int m_nColonistDeaths;
    /// <summary>
    /// Set once at the end of the game, unlike the counters above it.
    /// </summary>
    static int m_nColonists;
    static bool m_bVictory;

    // New game
    public static void Reset()
    {
        // Every field returns to its starting value: each count to 0 and victory to false.
        m_nTurns = 0;
        m_nConstructed = 0;
        m_nUpgraded = 0;
        m_nDemolished = 0;
        m_nTechnologies = 0;
        m_nExpeditions = 0;
        m_nAttacks = 0;
        m_nEnemiesKilled = 0;
        m_nColonistDeaths = 0;
        m_nColonists = 0;
        m_bVictory = false;
    }

    public static void IncreaseTurns()
    {
        // Each counter only ever goes up by one; nothing but Reset lowers it.
        m_nTurns++;
    }

    public static void IncreaseConstructed()
    {
        m_nConstructed++;
    }

    public static void IncreaseUpgraded()
    {
        m_nUpgraded++;
    }

    public static void IncreaseDemolished()
    {
        m_nDemolished++;
    }

    public static void IncreaseTechnologies()
    {
        m_nTechnologies++;
    }

    public static void IncreaseExpeditions()
    {
        m_nExpeditions++;
    }

    public static void IncreaseAttacks()
    {
        m_nAttacks++;
    }

    public static void IncreaseEnemiesKilled()
    {
        m_nEnemiesKilled++;
    }

    public static void IncreaseColonistDeaths()
    {
        m_nColonistDeaths++;
    }

    // End of the game
    public static void SetColonists(int nColonists)
    {
        // Overwritten rather than added to, so the last call wins.
        m_nColonists = nColonists;
    }

    public static void SetVictory(bool bVictory)
    {
        // Also overwritten, so a later call can turn a victory back into a loss.
        m_bVictory = bVictory;
    }

    public static int GetTurns()
    {
        return m_nTurns;
    }

    public static int GetConstructed()
    {
        return m_nConstructed;
    }

    public static int GetUpgraded()
    {
        return m_nUpgraded;
    }

    public static int GetDemolished()
    {
        return m_nDemolished;
    }

    public static int GetTechnologies()
    {
        return m_nTechnologies;
    }

    public static int GetExpeditions()
    {
        return m_nExpeditions;
    }

    public static int GetAttacks()
    {
        return m_nAttacks;
    }

    public static int GetEnemiesKilled()
    {
        return m_nEnemiesKilled;
    }

    public static int GetColonistDeaths()
    {
        return m_nColonistDeaths;
    }

    public static int GetColonists()
    {
        return m_nColonists;
    }

    public static bool GetIsVictory()
    {
        return m_bVictory;
    }
}
