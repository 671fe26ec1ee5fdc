/*
 * Lets scripts create named decks, add card prototypes to them by name and draw from them. Each
 * call goes to the DeckManager or CardManager fetched from GameManager at construction.
 */
using MoonSharp.Interpreter;
using ParhelionTools.Assertions;

public class ModuleDeck : ModuleBase 
{
    private CardManager m_sCardManager;
    private DeckManager m_sDeckManager;

    // Constructors ////////////////////////////////////////////////////////
    [MoonSharpHidden]
    public ModuleDeck()
    {
        GameManager sGameManager = GameManager.GetInstance();
        m_sCardManager = sGameManager.GetCardManager();
        m_sDeckManager = sGameManager.GetDeckManager();

        m_szModuleName = "Deck";
    }

    public void Create(string szDeckName)
    {
        Assert.Valid(m_sDeckManager);
        m_sDeckManager.CreateDeck(szDeckName);
    }

    public void AddCard(string szDeckName, string szCardPrototypeName)
    {
        Assert.Valid(m_sDeckManager);
        m_sDeckManager.AddToDeck(szDeckName, szCardPrototypeName);
    }
    
    public void DrawCard(string szDeckName)
    {
        Assert.Valid(m_sCardManager);
        // DrawCard gets null as its first argument; the deck is chosen only by name.
        m_sCardManager.DrawCard(null, szDeckName);
    }
};
