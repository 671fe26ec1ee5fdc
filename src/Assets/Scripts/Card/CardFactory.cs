/*
 * Builds card prototypes from the Lua scripts that the script loader returns for a mod folder, and
 * spawns card objects from them. LoadCards runs each script's init against a fresh CardData. It
 * appends the CardData and its LuaDef to two parallel lists that share one index, and registers
 * the card's name in a dictionary and in a per-type index list. Lookups by name, or by card type
 * plus position in that type's list, both resolve to a prototype index. Every spawn path
 * instantiates the card prefab and hands the prototype's CardData and LuaDef to its Card
 * component, so LoadCards must run before any lookup finds a card.
 */
using System.Collections.Generic;

using UnityEngine;
using ParhelionTools.Assertions;

public class CardFactory
{
    private ScriptLoader m_ScriptLoader;
    
    /// <summary>
    /// The prototype list and the LuaDef list grow together in LoadCards, so an index into one is
    /// valid for the other. Entries are never removed, even when a card is replaced or duplicated,
    /// which keeps every stored prototype index stable.
    /// </summary>
    private List<CardData> m_CardDataPrototypes = new List<CardData>();
    private List<LuaDef> m_CardLuaDefs = new List<LuaDef>();
    
    private GameObject m_oCardPrefab;
    private GameObject m_oCharacterOverlay;

    /// <summary>
    /// Holds one list per card type, each containing the indexes of the prototypes currently active
    /// for that type. A replaced prototype's index is taken out of its list.
    /// </summary>
    private List<int>[] m_CardPrototypeIndexes = new List<int>[(int)ECardType.Count];
    /// <summary>
    /// Maps a prototype name to its active prototype index. The first card loaded with a name keeps
    /// it unless a later card with that name marks itself as a replacement.
    /// </summary>
    private Dictionary<string, int> m_CardPrototypeDictionary = new Dictionary<string, int>();

    /// <summary>
    /// True while LoadCards runs card init scripts. The private CreateCard refuses to spawn while
    /// it is set, so a spawn requested from inside an init gets null.
    /// </summary>
    private bool m_bInitialisingCards = false;

    public CardFactory(GameObject oCardPrefab, GameObject oOverlayPrefab)
    {
        GameManager sGameManager = GameManager.GetInstance();
        m_ScriptLoader = sGameManager.GetScriptLoader();
        m_oCardPrefab = oCardPrefab;
        m_oCharacterOverlay = oOverlayPrefab;

        // The array is sized by ECardType.Count, but each of its lists has to be created here
        // before LoadCards adds indexes to them.
        for(int i = 0; i < (int)ECardType.Count; ++i)
            m_CardPrototypeIndexes[i] = new List<int>();
    }
    public void LoadCards(string szModFolder)
    {
        m_bInitialisingCards = true;
        List<LuaDef> cardLuaDefs = new List<LuaDef>();
        m_ScriptLoader.LoadCards(szModFolder, ref cardLuaDefs);

        for(int i = 0; i < cardLuaDefs.Count; i++)
        {
            // The new index is the list count taken before appending: with prototypes already at
            // 0, 1 and 2, the next one gets 3.
            int nPrototypeIndex = m_CardDataPrototypes.Count;
            CardData oCardData = new CardData(cardLuaDefs[i].m_szFileName, nPrototypeIndex);
            CardLua oCardLua = new CardLua(cardLuaDefs[i].m_szLuaCode, cardLuaDefs[i].m_szFileName, oCardData);
            oCardLua.Init();

            // The card type is read only after the Lua init has run with this CardData.
            ECardType eCardType = oCardData.GetCardType();
            bool bResult = Assert.True((int)eCardType >= 0 && (int)eCardType < (int)ECardType.Count, "Card type out of range.");
            // On an out-of-range type, loading stops. Cards earlier in this batch stay registered
            // and the rest of the batch is skipped.
            if(!bResult)
            {
                m_bInitialisingCards = false;
                return;
            }

            // The card is stored before the name check, so duplicates and replacements still take
            // up an index and keep the two lists aligned.
            m_CardDataPrototypes.Add(oCardData);
            m_CardLuaDefs.Add(cardLuaDefs[i]);

            string szCardName = oCardData.GetPrototypeName();
            if(!m_CardPrototypeDictionary.ContainsKey(szCardName))
            {
                m_CardPrototypeIndexes[(int)(eCardType)].Add(nPrototypeIndex);                
                m_CardPrototypeDictionary.Add(szCardName, nPrototypeIndex);
            }
            else
            {
                // For a replacement, the old index is removed from the new card's type list and
                // the new index is appended, and the name is repointed to it. The old prototype
                // stays in storage.
                if(oCardData.GetIsReplacement())
                {
                    int nOldIndex = m_CardPrototypeDictionary[szCardName];
                    m_CardPrototypeIndexes[(int)(eCardType)].Remove(nOldIndex);
                    m_CardPrototypeIndexes[(int)(eCardType)].Add(nPrototypeIndex);
                    m_CardPrototypeDictionary[szCardName] = nPrototypeIndex;
                }
                else
                {
                    // A non-replacement duplicate is still stored, but it cannot be reached by
                    // name or by type.
                    Debug.Log("Card " + szCardName + " already exists.");
                }
            }

        }
        m_bInitialisingCards = false;

    }

    public int GetPrototypeCountByType(ECardType eCardType)
    {
        return m_CardPrototypeIndexes[(int)(eCardType)].Count;
    }
    
    /// <summary>
    /// nListIndex is a position in that type's list (0 to count minus 1), not a prototype index.
    /// </summary>
    public int GetPrototypeIndex(ECardType eCardType, int nListIndex)
    {
        return m_CardPrototypeIndexes[(int)(eCardType)][nListIndex];
    }

    /// <summary>
    /// Returns -1 for an unknown name; CreateCard then rejects that index through its assertion.
    /// </summary>
    public int GetCardIndex(string szPrototypeName)
    {
        if (m_CardPrototypeDictionary.ContainsKey(szPrototypeName))
        {
            return m_CardPrototypeDictionary[szPrototypeName];
        }
        else
            return -1;
    }

    public bool GetCardExists(string szPrototypeName)
    {
        return m_CardPrototypeDictionary.ContainsKey(szPrototypeName);
    }

    public CardData GetCardData(string szPrototypeName)
    {
        int nPrototypeIndex = GetCardIndex(szPrototypeName);
        if(nPrototypeIndex >= 0)
            return m_CardDataPrototypes[nPrototypeIndex];
        else
            return null;
    }
    
    public CardData GetCardData(ECardType eCardType, int nListIndex)
    {
        int nPrototypeIndex = GetPrototypeIndex(eCardType, nListIndex);
        if (nPrototypeIndex >= 0)
            return m_CardDataPrototypes[nPrototypeIndex];
        else
            return null;
    }

    /// <summary>
    /// Shared spawn path for both public CreateCard overloads. It returns null while cards are
    /// loading or when the index is negative.
    /// </summary>
    private GameObject CreateCard(int nPrototypeIndex)
    {
        if (m_bInitialisingCards)
        {
            Debug.Log("Error: cannot spawn during card's init");
            return null;
        }
        bool bResult = Assert.True((nPrototypeIndex >= 0), "Invalid card prototype index");
        if (!bResult)
            return null;
        
        CardData oCardData = m_CardDataPrototypes[nPrototypeIndex];
        LuaDef luaDef = m_CardLuaDefs[nPrototypeIndex];

        GameObject oCard = GameObject.Instantiate<GameObject>(m_oCardPrefab, Vector3.zero, Quaternion.identity);
        
        
        // Passes true here, while the dummy and clone paths pass false.
        oCard.GetComponent<Card>().SetupCard(oCardData, luaDef, true);
        oCard.name = "Card (" + oCardData.GetDisplayName() + ")";
        return oCard;
    }

    public GameObject CreateCard(ECardType eCardType, int nListIndex)
    {
        int nPrototypeIndex = GetPrototypeIndex(eCardType, nListIndex);
        return CreateCard(nPrototypeIndex);
    }

    public GameObject CreateCard(string szPrototypeName)
    {
        int nPrototypeIndex = GetCardIndex(szPrototypeName);
        return CreateCard(nPrototypeIndex);
    }

    /// <summary>
    /// Builds a second object straight from the prefab, giving it the original's own CardData
    /// instead of a lookup by name, and passing false to SetupCard. It does not check the loading
    /// flag.
    /// </summary>
    public GameObject CreateDummyCard(GameObject oCardToClone)
    {
        Card sCardToClone = oCardToClone.GetComponent<Card>();


        GameObject oCard = GameObject.Instantiate<GameObject>(m_oCardPrefab, Vector3.zero, Quaternion.identity);
        Card sCard = oCard.GetComponent<Card>();
        
        CardData oCardData = sCardToClone.GetCardData();
        int nPrototypeIndex = oCardData.GetPrototypeIndex();
        LuaDef luaDef = m_CardLuaDefs[nPrototypeIndex];
        sCard.SetupCard(oCardData, luaDef, false);

        oCard.name = "Card (" + oCardData.GetDisplayName() + ") - (Dummy)";
        return oCard;
    }

    /// <summary>
    /// Spawns by name through the normal path, which already calls SetupCard with true, then calls
    /// SetupCard again with the original's CardData and false. Returns null when the spawn was
    /// refused.
    /// </summary>
    public GameObject CloneCard(Card sOriginal)
    {
        CardData oCardData = sOriginal.GetCardData();
        
        GameObject oNewCardObject = CreateCard(oCardData.GetPrototypeName());
        if (oNewCardObject)
        {
            Card sNewCard = oNewCardObject.GetComponent<Card>();

            int nPrototypeIndex = oCardData.GetPrototypeIndex();
            LuaDef luaDef = m_CardLuaDefs[nPrototypeIndex];
            sNewCard.SetupCard(oCardData, luaDef, false);
            return oNewCardObject;
        }
        
        return null;
    }

    public GameObject CreateCharacterSprite()
    {
        return GameObject.Instantiate<GameObject>(m_oCharacterOverlay, Vector3.zero, Quaternion.identity);
    }
}
