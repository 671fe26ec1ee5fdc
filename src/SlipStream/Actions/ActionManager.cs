/*
 * Runs the game's actions in order. Actions wait in a pending queue and move to an active queue
 * when started. Several can be active at once because some actions call PlayNextAction partway
 * through, but they leave the active queue only in start order. Each frame Update starts one if
 * none is active, updates every incomplete active action, and then removes finished ones from the
 * front. AddAction inserts a glow, and sometimes a delay, whenever the acting card changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionManager
{
    private CardManager m_sCardManager;
    /// <summary>
    /// Acting card of the last action that received a glow; later actions by the same card skip the
    /// glow.
    /// </summary>
    private Card m_sActiveCard = null;
    private Queue<ActionBase> m_PendingAction = new Queue<ActionBase>();
    private Queue<ActionBase> m_ActiveActions = new Queue<ActionBase>();

    public ActionManager()
    {
    }

    public void Init(CardManager cardManager)
    {
        m_sCardManager = cardManager;
    }

    public void Update()
    {
        if (m_PendingAction.Count > 0)
        {
            // Only when nothing is active; while actions run, the next one is started by
            // PlayNextAction calls from those actions.
            if (m_ActiveActions.Count == 0)
            {
                PlayNextAction();
            }
        }

        // Iterates a snapshot because OnUpdate may call PlayNextAction, which enqueues onto
        // m_ActiveActions; an action started that way gets its first update on the next frame.
        foreach ( ActionBase sAction in m_ActiveActions.ToArray())
        {
            if (!sAction.GetComplete())
            {
                sAction.OnUpdate();
            }
        }

        if (m_ActiveActions.Count > 0)
        {
            ActionBase sActiveAction = m_ActiveActions.Peek();
            // Only the front is removed, so a finished action behind one still running keeps its
            // place, and the update loop skips it until it reaches the front; OnExit runs just
            // before removal.
            while (sActiveAction && sActiveAction.GetComplete())
            {
                sActiveAction.OnExit();

                m_ActiveActions.Dequeue();

                if (m_ActiveActions.Count > 0)
                {
                    sActiveAction = m_ActiveActions.Peek();
                }
                else
                {
                    sActiveAction = null;
                }
            }
        }

        UpdateDebug();
    }

    private void UpdateDebug()
    {
        foreach (ActionBase sAction in m_PendingAction.ToArray())
        {
            DebugPanel.SetText(sAction);
        }

        foreach (ActionBase sAction in m_ActiveActions.ToArray())
        {
            DebugPanel.SetText(sAction);
        }
    }

    public bool GetActionsInProgress()
    {
        return m_PendingAction.Count > 0 || m_ActiveActions.Count > 0;
    }

    /// <summary>
    /// Calls OnEnter before adding to the active queue; with nothing pending it does nothing.
    /// </summary>
    public void PlayNextAction()
    {
        if (m_PendingAction.Count > 0)
        {
            ActionBase sAction = m_PendingAction.Dequeue();
            sAction.OnEnter();
            m_ActiveActions.Enqueue( sAction);
        }
    }

    // General actions
    public void AddAction(ActionBase actionToAdd, bool bSkipDelay = false)
    {
        Card sActiveCard = actionToAdd.GetActingCard();
        // Unity's bool test on the card fails for null, so card-less actions such as combat never
        // add a glow and leave m_sActiveCard unchanged.
        if (sActiveCard &&
            !bSkipDelay &&
            sActiveCard != m_sActiveCard)
        {
            // Only pending actions trigger the pause, not active ones. Queuing a1 and a2 for card
            // A, then b1 for card B, gives Glow(A), a1, a2, Delay 0.5, Glow(B), b1.
            if (m_PendingAction.Count > 0)
            {
                AddAction_Delay(sActiveCard, 0.5f);
            }
            ActionGlow sGlowAction = new ActionGlow( sActiveCard,  sActiveCard);
            m_PendingAction.Enqueue( sGlowAction);
            m_sActiveCard = sActiveCard;
        }

        m_PendingAction.Enqueue(actionToAdd);
    }

    public void AddAction_EntersPlay(Card sActiveCard, Card sTargetCard, Vector3 v3TargetPos)
    {
        ActionEnterPlay pEnterPlay = new ActionEnterPlay(sActiveCard,  sTargetCard);
        pEnterPlay.SetTargetPosition(v3TargetPos);
        AddAction(pEnterPlay);
    }

    public void AddAction_Message(GameObject oCard, string szTitle, string szMessage)
    {
        ActionMessage sAction = new ActionMessage(oCard.GetComponent<Card>(), null);
        sAction.SetMessage( szTitle, szMessage);
        AddAction(sAction);
    }

    public void AddAction_ShowCardInfo( Card sCard)
    {
        ActionShowCardInfo sAction = new ActionShowCardInfo(sCard, null);
        AddAction( sAction, true);
    }


    public void AddAction_ShowCardInHand(CardData cardData, Vector3 v3ActionPosition)
    {
        ActionShowCardInHand sAction = new ActionShowCardInHand(null, null);
        sAction.SetActionData(cardData, v3ActionPosition);
        AddAction(sAction, true);
    }

    public void AddAction_ShowChoice(Card sCard, string szDesc, string szChoice0, string szChoice1, string szChoice2, string szCallback)
    {
        ActionShowChoice sAction = new ActionShowChoice(sCard, null);
        sAction.SetActionData(szDesc, szChoice0, szChoice1, szChoice2, szCallback);
        AddAction(sAction);
    }

    public void AddAction_LevelUp(Card sCard, ESkill eNewSkill)
    {
        ActionLevelUp sLevelUpAction = new ActionLevelUp(sCard, null);
        sLevelUpAction.SetReward(eNewSkill);
        AddAction(sLevelUpAction);
    }

    public void AddAction_Discard(GameObject oCard)
    {
        Card sCard = oCard.GetComponent<Card>();
        ActionDiscard discardAction = new ActionDiscard(sCard, sCard);
        AddAction(discardAction);
    }

    /// <summary>
    /// Same as AddAction_Discard, but the card is discarded on the action's first update instead of
    /// after a second.
    /// </summary>
    public void AddAction_DiscardImediate(GameObject oCard)
    {
        Card sCard = oCard.GetComponent<Card>();
        ActionDiscard sAction = new ActionDiscard(sCard, sCard);
        sAction.SkipDelay();
        AddAction(sAction);
    }

    public void AddAction_Replace(Card sActiveCard, Card sTargetCard)
    {
        ActionReplaceCard sAction = new ActionReplaceCard( sActiveCard,  sTargetCard);
        AddAction(sAction, true);
    }

    public void AddAction_Combat(List<Battle> results)
    {
        ActionCombat sActionCombat = new ActionCombat(null, null);
        sActionCombat.SetupCombat(results);
        AddAction(sActionCombat);
    }

    public void AddAction_GameOver()
    {
        ActionGameOver sActionGameOver = new ActionGameOver( null, null);
        AddAction( sActionGameOver);
    }

    public void AddAction_Victory()
    {
        ActionVictory sActionVictory = new ActionVictory(null, null);
        AddAction(sActionVictory);
    }

    public void AddAction_ShowBuildButton()
    {
        ActionShowBuildButton sAction = new ActionShowBuildButton(null, null);
        AddAction(sAction);
    }

    /// <summary>
    /// Enqueues straight onto the pending queue, bypassing AddAction, so no glow is added for the
    /// card.
    /// </summary>
    public void AddAction_Delay(Card sActiveCard, float fDelay)
    {
        ActionDelay sDelayAction = new ActionDelay(sActiveCard, null);
        sDelayAction.SetDelay(fDelay);
        m_PendingAction.Enqueue(sDelayAction);
    }

    public void AddAction_ShowTutorial(int nTutorialScreenIndex)
    {
        // With tutorials disabled nothing is queued.
        if (!SettingsManager.GetTutorialsEnabled())
        {
            return;
        }

        ActionShowTutorial sAction = new ActionShowTutorial(null, null);
        sAction.SetScreenIndex(nTutorialScreenIndex);
        AddAction(sAction);
    }
}
