/*
 * End-of-turn cleanup that checks every card in play for destruction, workers first. OnEnter
 * builds a queue of the cards in play. OnUpdate drains the queue while no action is running, so a
 * destruction action started for one card pauses the rest until a later frame. When the queue is
 * empty it moves to SpawnAttackPhase.
 */
using ParhelionTools.Assertions;
using UnityEngine;
using System.Collections.Generic;  //  using LinkedList

public class CleanupEndPhase : BasePhase
{
    CardManager m_CardManager;
    LinkedList<GameObject> m_CardDeque = new LinkedList<GameObject>();

    public CleanupEndPhase(TurnStateMachine stateMachine)
        : base(stateMachine)
    {
        GameManager gameManager = GameManager.GetInstance();
        m_CardManager = gameManager.GetCardManager();
    }

    public override void OnEnter()
    {
        Assert.Valid(m_CardManager);
        m_CardDeque.Clear();
        for (int i = 0; i < m_CardManager.GetCardsInPlayCount(); i++)
        {
            GameObject card = m_CardManager.GetCardInPlay(i);
            if (card.GetComponent<CardJob>().GetIsWorker())
                m_CardDeque.AddFirst(card);
            else
                m_CardDeque.AddLast(card);
        }
    }

    public override void OnUpdate()
    {
        Assert.Valid(m_ActionManager);
        if (m_ActionManager.GetActionsInProgress())
            return;

        while (!m_ActionManager.GetActionsInProgress())
        {
            if (m_CardDeque.Count <= 0)
                break;

            GameObject card = m_CardDeque.First.Value;
            m_CardDeque.RemoveFirst();
            Card cardScript = card.GetComponent<Card>();
            if(cardScript)
            {
                ActionEnterPlay.ResetCardSpeed();

                if (cardScript.GetCardData().CheckForDestruction())
                {
                    cardScript.GetCardUI().ShowDeath();
                    m_CardManager.DestroyCardByAction(card);
                }
            }
        }

        // Leaves only after every card is handled; if an action started while cards remain, the
        // phase stays and resumes on a later update.
        if (m_CardDeque.Count == 0)
        {
            m_StateMachine.ChangeState(EGamePhase.SpawnAttackPhase);
        }
    }

    public override void OnExit()
    {

    }
}
