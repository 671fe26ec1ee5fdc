/*
 * Game tuning values: fixed ranges for pollution, morale and threat, attacker and worker caps,
 * card size, and per-level tables, plus static values that can change at run time and are restored
 * by Reset.
 */
using UnityEngine;

public class GameRules
{
    public const int m_nMinPollution = 0;
    public const int m_nMaxPollution = 10;
    public const int m_nMinMorale = -10;
    public const int m_nMaxMorale = 10;
    public const int m_nMinThreat = 0;
    public const int m_nMaxThreat = 10;

    public const int m_nMaxAttackers = 3;
    public const int m_nMaxWorkers = 3;

    public const float m_fCardWidth = 1;
    public const float m_fCardHeight = 1.51f;

    /// <summary>
    /// Unlike the const values above, these statics can be changed while the game runs, so Reset
    /// has to put them back.
    /// </summary>
    public static int m_nThreatFromPollution = 2;
    public static int m_nThreatFromPopulation = 5;
    public static int m_nThreatFromBuildings = 10;

    /// <summary>
    /// Each pollution table has 11 entries, one for each level from m_nMinPollution (0) to
    /// m_nMaxPollution (10).
    /// </summary>
    public static int[] m_anPollutionMin = { 0, 14, 13, 12, 11, 10, 9, 8, 7, 6, 5 };
    public static int[] m_anPollutionMax = { 0, 53, 44, 36, 29, 23, 18, 14, 11, 9, 8 };
    public static int[] m_anPollutionChance = { 0, 3, 6, 9, 12, 15, 18, 21, 24, 27, 30 };

    /// <summary>
    /// Each morale table also has 11 entries, at indices 0 to 10.
    /// </summary>
    public static int[] m_anMoraleMin = { 0, 0, 0, 0, 0, 3, 3, 3, 3, 3, 3 };
    public static int[] m_anMoraleMax = { 0, 0, 0, 0, 0, 10, 10, 10, 10, 10, 10 };
    public static int[] m_anMoraleChance = { 0, 0, 0, 0, 0, 10, 10, 20, 30, 40, 50 };

    public static int m_nMoraleChance = 3;

    public static int m_nStrikesStart = -3;
    public static int m_nStrikeFrequency = 2;

    public static int m_nRebellionStart = -5;

    public static int m_nRandomHairOverride = 3;
    public static bool m_bSnapCardToMouse = true;
    public static bool m_bAlwaysShowGrid = false;

    /// <summary>
    /// Restores all eight static ints to their declared values. The per-level arrays are not
    /// reassigned, so element changes persist, and the two bool flags keep their current values.
    /// </summary>
    public static void Reset()
    {
        m_nMoraleChance = 3;

        m_nStrikesStart = -3;
        m_nStrikeFrequency = 2;

        m_nRebellionStart = -5;

        m_nRandomHairOverride = 3;

        m_nThreatFromPollution = 2;
        m_nThreatFromPopulation = 5;
        m_nThreatFromBuildings = 10;
    }
}
