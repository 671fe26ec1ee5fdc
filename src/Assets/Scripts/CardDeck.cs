/*
 * Holds a draw pile and a discard pile of card prototype names. Drawing takes the last name in the
 * pile and moves it to discard. The pile is reshuffled first whenever cards were added since the
 * last shuffle. When the pile runs dry, the discards are recycled into it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardDeck
{
    List<string> m_Deck = new List<string>();
    List<string> m_Discarded = new List<string>();
    bool m_bShuffled = false;

    // constructor   
    public CardDeck()
    {
    }

    /// <summary>
    /// Walks backward from the last index, swapping each position with a random index k drawn from
    /// 0 up to iCount+1. A deck of zero or one cards skips the loop but is still marked shuffled.
    /// </summary>
    public void Shuffle()
    {
        int iCount = m_Deck.Count;

        while (iCount > 1)
        {
            iCount--;

            int k = Rand.GetInt(0, (iCount + 1));
            string value = m_Deck[k];
            m_Deck[k] = m_Deck[iCount];
            m_Deck[iCount] = value;
        }

        m_bShuffled = true;
    }

    public void ShuffleInDiscard()
    {
        // transfer discards back to deck
        m_Deck.AddRange(m_Discarded);

        // clear discards
        m_Discarded.Clear();

        // shuffle
        Shuffle();
    }

    public void AddCard(string szCardPrototypeName)
    {
        m_Deck.Add(szCardPrototypeName);
        m_bShuffled = false;
    }

    public string DrawCard()
    {
        if (!m_bShuffled)
        {
            Shuffle();
        }

        // grab card from the end of the deck
        int index = m_Deck.Count - 1;

        // An empty pile pulls every discard back in and reshuffles, so drawn cards come around
        // again.
        if (index < 0)
        {
            ShuffleInDiscard();
            
            index = m_Deck.Count - 1;
        }

        // Both piles were empty, so an empty string stands for no card.
        if (index < 0)
        {
            return "";
        }

        // get prototype name
        string szCardPrototypeName = m_Deck[index];

        // remove it
        m_Deck.RemoveAt(index);

        // stack it in discard
        m_Discarded.Add(szCardPrototypeName);

        return szCardPrototypeName;
    }
}
