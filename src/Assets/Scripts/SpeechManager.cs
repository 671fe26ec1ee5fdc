using System.Collections.Generic;
using UnityEngine;
using ParhelionTools.Assertions;

/// <summary>
/// Plain class, so its owner must call Init once and then Update every frame.
/// </summary>
public class SpeechManager
{
    //Private classes
    private class SpeechData
    {
        //Card object of speaker
        public GameObject m_oSpeeker;
        //What is spoken by m_oSpeeker
        public string m_szText = "";
    }

    //Morale surplus at which a low/high morale message is anounced
    private int m_nMoraleChat = 3;

    //Delay before speech
    private float m_fMinChatDelay = 0.1f; 
    /// <summary>
    /// Chat waits a random 0.1 to 0.5 seconds after a main phase starts.
    /// </summary>
    private float m_fMaxChatDelay = 0.5f; 
    
    //Randomness of chat banter
    private int m_nMinChatTurns = 3;
    /// <summary>
    /// A random chat is tried once every m_nMinChatTurns to m_nMaxChatTurns main phases.
    /// </summary>
    private int m_nMaxChatTurns = 10;

    //Services
    private RandTextManager m_RandTextManager;
    private CardManager m_CardManager;
    private ResourceManager m_ResourceManager;

    //Components
    private SpeechBubble m_SpeechBubble;    
    //Queue of speech when SpeechBubble is busy
    private Queue<SpeechData> m_SpeechQueue;

    //Delay timer for random chat
    bool m_bSpeechPending;
    private float m_fChatTimer;
    private int m_nTurnCounter;
    
    public void Init
    (
        GameObject oSpeechBubble
    )
    {
        //Cache services
        GameManager gameManager = GameManager.GetInstance();

        m_RandTextManager = gameManager.GetRandTextManager();
        m_CardManager = gameManager.GetCardManager();
        m_ResourceManager = gameManager.GetResourceManager();

        //Allocate containers
        m_SpeechQueue = new Queue<SpeechData>();

        //speech bubble
        Assert.Valid(oSpeechBubble, "Speech bubble not found");
        m_SpeechBubble = oSpeechBubble.GetComponent<SpeechBubble>();
        m_SpeechBubble.Hide();

        //Randomise start delay, if cards are put down at the same time they won't all speak
        m_nTurnCounter = Rand.GetInt(m_nMinChatTurns, m_nMaxChatTurns);
    }

    public void Update()
    {
        UpdateRandomSpeech();

        //If speech bubble is not visible, then show them, if there is any queued
        if (m_SpeechQueue.Count > 0 && !m_SpeechBubble.GetVisible())
        {
            // At most one entry is taken per frame, and only once the bubble is Hidden, which
            // includes waiting for its shrink to finish.
            SpeechData sData = m_SpeechQueue.Dequeue();

            //A speaker must be supplied and workers can't speak
            if (sData.m_oSpeeker)
            {
                // Entries whose speaker was destroyed or is a worker are dropped, not requeued.
                // The speaker must have a CardJob component.
                if (!sData.m_oSpeeker.GetComponent<CardJob>().GetIsWorker())
                {
                    //Give infomation speech bubble needs to make it speak
                    m_SpeechBubble.SetSpeech(sData.m_oSpeeker, sData.m_szText);                
                
                    //Show Speech
                    m_SpeechBubble.Show();
                }
            }
        }
    }

    //Count down to show random chat
    private void UpdateRandomSpeech()
    {
        //Waiting for MainPhase START event to trigger
        if (!m_bSpeechPending)
        {
            return;
        }

        m_fChatTimer -= Time.deltaTime;

        if (m_fChatTimer <= 0)
        {
            // Cleared whether or not speech is shown, so each main phase gets only one check.
            m_bSpeechPending = false;

            // The counter is decremented in SetMainPhase, so a counter of 3 speaks at the third
            // main phase start.
            if (m_nTurnCounter <= 0) 
            {
                m_nTurnCounter = Rand.GetInt(m_nMinChatTurns, m_nMaxChatTurns);

                ShowRandomSpeech();
            }
        }
    }

    //Pick a card, then a sentence to say
    private void ShowRandomSpeech()
    {
        string szRandomSpeech = "";
        
        //Get colonists to act as speakers
        GameObject oSpeaker = m_CardManager.GetRandomColonist();

        if (!oSpeaker)
        {
            //Aborts if there were no matching cards to speak
            return;
        }

        int nAttackCardCount = m_CardManager.GetAttackCardCount();

        //If there are wild animals about, the colonists are concerned
        if (nAttackCardCount > 0)
        {
            // Checks run in priority order: danger, then a hurt colonist, then morale, then idle.
            // The first match wins.
            szRandomSpeech = m_RandTextManager.GetRandomDangerSpeech();
            ShowRandomSpeechInternal(oSpeaker, szRandomSpeech);
            return;
        }

        int nColonistCardCount = m_CardManager.GetColonistCardCount();

        //If there are colonists that are hurt, they might say so
        for (int nCard = 0; nCard < nColonistCardCount; nCard++)
        {
            GameObject oCard = m_CardManager.GetColonistCard(nCard);
            Card sCard = oCard.GetComponent<Card>();
            CardData cardData = sCard.GetCardData();
            if (cardData.GetCanRandomlySpeak())
            {
                int nMaxConditions = cardData.GetModifiedMaxConditions();
                // One condition short of the maximum, and only when more than one is allowed. Max
                // 3 speaks at 2 conditions, and max 1 never speaks.
                if (cardData.GetConditionCount() == (nMaxConditions - 1) && nMaxConditions > 1)
                {
                    szRandomSpeech = m_RandTextManager.GetRandomLowHealthSpeech();
                    // The hurt card speaks, not the randomly picked speaker.
                    ShowSpeech(oCard, szRandomSpeech);
                    return; //return, otherwise we could get too many texts
                }
            }
        }

        //If morale is enabled, show random text according to the morale level
        if (m_ResourceManager.GetMoraleEnabled())
        {
            int nMorale = m_ResourceManager.GetSurplus(EResource.Morale);
            // With m_nMoraleChat at 3, a surplus of -3 or less is low and 3 or more is high.
            // Values from -2 to 2 fall through to idle speech.
            if (nMorale <= -m_nMoraleChat)
            {
                szRandomSpeech = m_RandTextManager.GetRandomLowMoraleSpeech();
                ShowRandomSpeechInternal(oSpeaker, szRandomSpeech);
                return;
            }
            else if (nMorale >= m_nMoraleChat)
            {
                szRandomSpeech = m_RandTextManager.GetRandomHighMoraleSpeech();
                ShowRandomSpeechInternal(oSpeaker, szRandomSpeech);
                return;
            }
        }

        //Otherwise show idle speech
        szRandomSpeech = m_RandTextManager.GetRandomIdleSpeech();
        ShowRandomSpeechInternal(oSpeaker, szRandomSpeech);
    }

    //Set main phase to prime the random text countdown
    public void SetMainPhase(bool bMainPhase)
    {
        // False cancels a pending chat. True restarts the delay and decrements the counter each
        // time.
        m_bSpeechPending = bMainPhase;

        if (m_bSpeechPending)
        {
            m_fChatTimer = Rand.GetFloat(m_fMinChatDelay, m_fMaxChatDelay);

            //Decrement message counter
            m_nTurnCounter--;
        }
    }

    //Allow the specified object to speak
    public void ShowRandomSpeechInternal(GameObject oCard, string szText)
    {
        //only allow speech if not a worker
        if (oCard.GetComponent<CardJob>().GetIsWorker())
        {
            return;
        }

        //only allow colonists to speak
        if (!oCard.GetComponent<CardJob>().GetCardData().GetCanRandomlySpeak())
        {
            return;
        }

        //Queue speak request
        SpeechData sData = new SpeechData();
        // Speech is only queued here. Update shows it once the bubble is free.
        sData.m_oSpeeker = oCard;
        sData.m_szText = szText;
        m_SpeechQueue.Enqueue(sData);
    }

    //Change the speech bubble text and show it, with a speaker
    public void ShowSpeech(GameObject oCard, string szText)
    {
        // Unlike ShowRandomSpeechInternal, only workers are filtered here, so cards that cannot
        // randomly speak can still be given speech.
        if (oCard.GetComponent<CardJob>().GetIsWorker())
        {
            return;
        }
        SpeechData sData = new SpeechData();
        sData.m_oSpeeker = oCard;
        sData.m_szText = szText;
        m_SpeechQueue.Enqueue(sData);
    }

    //Hide the speech bubble
    public void HideSpeech()
    {
        m_SpeechBubble.Hide();
    }


    public GameObject GetSpeaker()
    {
        GameObject oSpeaker = null;

        //Attempt to get parent
        Transform parent = m_SpeechBubble.transform.parent;
        if (parent)
        {
            // SetSpeech parents the bubble to the speaking card and it is unparented when it
            // hides, so null means no one is speaking.
            oSpeaker = parent.gameObject;
        }

        return oSpeaker;
    }
}
