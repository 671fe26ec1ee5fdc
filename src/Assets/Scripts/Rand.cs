/*
 * Seeded wrapper around System.Random. Init must run before GetInt or GetFloat, because m_Random
 * is null until then. The same seed always gives the same sequence. GetFloat scales NextDouble,
 * which lies in [0,1), into the given span.
 */
using UnityEngine;

public static class Rand
{
    private static System.Random m_Random;
    public static int m_nSeed = 0;

    public static void Init(int nSeed)
    {
        m_nSeed = nSeed;
        m_Random = new System.Random(nSeed);
    }

    public static int GetInt(int nMinInclusive, int nMaxExclusive)
    {
        return m_Random.Next(nMinInclusive, nMaxExclusive);
    }

    public static float GetFloat(float fMinInclusive, float fMaxInclusive)
    {
        return (float)(m_Random.NextDouble() * (fMaxInclusive - fMinInclusive) + fMinInclusive);
    }
}
