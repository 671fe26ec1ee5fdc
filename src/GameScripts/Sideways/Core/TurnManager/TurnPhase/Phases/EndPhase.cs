/*
 * End-of-turn phase that calls EndTurn on every card in play. OnEnter queues workers at the front,
 * in reverse in-play order, and other cards at the back. OnUpdate pops cards while no action is
 * running, so an action started by one card's EndTurn holds the rest for later frames. When the
 * queue is empty it moves to CleanupEndPhase. OnExit updates resources with the true flag and
 * resets pending location blocks.
 */
using ParhelionTools.Assertions;
using UnityEngine;
using System.Collections.Generic;  //  using LinkedList

public class EndPhase : BasePhase
{
    CardManager m_sCardManager;
    LocationManager m_sLocationManager;
    ResourceManager m_sResourceManager;

    LinkedList<GameObject> m_CardDeque = new LinkedList<GameObject>();

    public EndPhase(TurnStateMachine stateMachine)
        : base(stateMachine)
    {
        GameManager gameManager = GameManager.GetInstance();
        m_sCardManager = gameManager.GetCardManager();
        m_sResourceManager = gameManager.GetResourceManager();
        m_sLocationManager = gameManager.GetLocationManager();
    }

    public override void OnEnter()
    {
        Assert.Valid(m_sCardManager);
        m_CardDeque.Clear();
        for (int i = 0; i < m_sCardManager.GetCardsInPlayCount(); i++)
        {
            GameObject card = m_sCardManager.GetCardInPlay(i);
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
            if (cardScript)
            {
                ActionEnterPlay.ResetCardSpeed();
                cardScript.EndTurn();
            }
        }

        // Stays in this phase while cards remain, so cards left behind a running action are
        // handled on later updates.
        if (m_CardDeque.Count == 0)
        {
            m_StateMachine.ChangeState(EGamePhase.CleanupEndPhase);
        }
    }

    public override void OnExit()
    {
        Assert.Valid(m_sLocationManager);
        Assert.Valid(m_sResourceManager);
        m_sResourceManager.UpdateResources(true);
        m_sLocationManager.ResetPendingBlocks();
    }
}
