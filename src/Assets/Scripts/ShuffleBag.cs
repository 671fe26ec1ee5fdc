/*
 * Returns integers from an inclusive range in shuffled order, with each value appearing
 * nRandomness times per pass through the bag. When the bag runs out, it refills from
 * m_anNumberList and reshuffles using Rand. Because of that, Rand.Init must already have run. For
 * example, range 2..4 with randomness 2 gives a bag of six holding 2,3,4,2,3,4 in shuffled order.
 * The last number of one pass can match the first number of the next.
 */
using UnityEngine;


public class ShuffleBag
{
    public ShuffleBag(int nMinInclusive, int nMaxInclusive, int nRandomness = 1)
    {
        // Randomness values of zero or below are treated as 1, so the bag always holds each value
        // at least once.
        if(nRandomness <= 0)
        {
            nRandomness = 1;
        }

        // When max is one below min, the range size is 0 and both arrays are empty; GetNumber
        // handles that case.
        m_nRangeSize = nMaxInclusive - nMinInclusive + 1;
        m_nBagSize = m_nRangeSize * nRandomness;

        m_anNumberList = new int[m_nRangeSize];
        m_anShuffleBag = new int[m_nBagSize];

        for(int i = 0; i < m_nRangeSize; i++)
        {
            m_anNumberList[i] = nMinInclusive + i;
        }

        Reset();
    }

    public void Reset()
    {
        for(int i = 0; i < m_nBagSize; i++)
        {
            // Fills the bag by cycling through the value list, so each value appears exactly
            // nRandomness times.
            int nListIndex = i % m_nRangeSize;
            m_anShuffleBag[i] = m_anNumberList[nListIndex];
        }
        Shuffle();
        m_nNextNumber = 0;
    }

    public int GetNumber()
    {
        // An empty range has nothing to draw, so 0 is returned.
        if(m_anShuffleBag.Length == 0)
        {
            return 0;
        }

        int nNumber = m_anShuffleBag[m_nNextNumber];

        m_nNextNumber++;
        // The refill happens right after the final number is taken, so the next call always starts
        // a new shuffled pass.
        if(m_nNextNumber >= m_nBagSize)
        {
            Reset();
        }

        return nNumber;
    }

    void Shuffle()
    {
        int n = m_anShuffleBag.Length;
        while (n > 1)
        {
            // Fisher-Yates: the exclusive bound is n before the decrement, so k is chosen from 0
            // to the last unshuffled slot, and that slot (the new n) is swapped with k.
            int k = Rand.GetInt(0, n--);
            int tmp = m_anShuffleBag[n];
            m_anShuffleBag[n] = m_anShuffleBag[k];
            m_anShuffleBag[k] = tmp;
        }
    }

    /// <summary>
    /// The ordered values min..max, used as the template for each refill.
    /// </summary>
    int[] m_anNumberList;
    int[] m_anShuffleBag;
    /// <summary>
    /// Index of the next number to return; Reset sets it back to 0.
    /// </summary>
    int m_nNextNumber = 0;
    int m_nRangeSize;
    int m_nBagSize;
}
