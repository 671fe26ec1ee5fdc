using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds named event decks; the five standard decks always exist after construction.
/// </summary>
public class DeckManager
{
    public const string     m_szPollutionDeck		= "Pollution";      // The deck of events that occur on enviromental stress
    public const string     m_szRebellionDeck		= "Rebellion";      // The deck of events that occur on chance of rebellion
    public const string     m_szEasyAttackDeck		= "EasyAttack";     // The deck of events that represent an easy (low combat power) attack
    public const string     m_szMediumAttackDeck	= "MediumAttack";   // The deck of events that represent a medium combat power) attack
    public const string     m_szHardAttackDeck		= "HardAttack";     // The deck of events that represent a heavy combat power) attack
    
    private Dictionary<string, CardDeck> m_Decks = new Dictionary<string, CardDeck>();

    public DeckManager()
    {
	    CreateDeck(m_szPollutionDeck);
	    CreateDeck(m_szRebellionDeck);
	    CreateDeck(m_szEasyAttackDeck);
	    CreateDeck(m_szMediumAttackDeck);
	    CreateDeck(m_szHardAttackDeck);
	    
	    foreach (string szDeckName in m_Decks.Keys)
	    {
	        m_Decks[szDeckName].Shuffle();
	    }
    }

    public void CreateDeck(string szDeckName)
    {
	    // Dictionary.Add throws if a deck with this name already exists.
	    m_Decks.Add(szDeckName, new CardDeck());
    }

    public void AddToDeck(string szDeckName, string szCardPrototypeName)
    {
	    // A card for an unknown deck is logged and dropped.
	    if (m_Decks.ContainsKey(szDeckName))
	    {
		    m_Decks[szDeckName].AddCard(szCardPrototypeName);
	    }
	    else
        {
		    Debug.Log("Deck " + szDeckName + " doesn't exist");
        }
    }

    public string DrawCard(string szDeckName)
    {
	    if (m_Decks.ContainsKey(szDeckName))
        {
		    return m_Decks[szDeckName].DrawCard();
	    }

	    Debug.Log("Deck " + szDeckName + " doesn't exist");
	    // An unknown deck yields an empty string rather than null.
	    return "";
    }
}
