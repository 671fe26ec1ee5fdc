/*
 * Discards a card without holding up the queue: its first update starts the next action, and after
 * one second, or on that first update after SkipDelay, the card goes to the CardManager discard
 * list.
 */
using ParhelionTools.Assertions;
using UnityEngine;

public class ActionDiscard : ActionBase
{
    private CardManager m_sCardManager;
    private float m_fTimer;
    private float m_fTimeDelay = 1.0f;
    private bool m_bDelaying = true;

    public ActionDiscard( Card sActingCard, Card sTargetCard)
        : base( sActingCard,  sTargetCard)
    {
        GameManager gameMgr = GameManager.GetInstance();
        m_sCardManager = gameMgr.GetCardManager();
        // Set when the action is built, not when it runs, so the card is flagged while still
        // waiting in the queue.
        sTargetCard.GetCardData().SetDestructionPending( true);
    }

    public override void OnUpdate()
    {
        Assert.Valid(m_sCardManager);
        Assert.Valid(m_ActionManager);

        m_fTimer += Time.deltaTime;

        if (m_fTimer >= m_fTimeDelay)
        {
            m_sCardManager.AddToDiscardList( m_sTargetCard.gameObject);
            m_bIsComplete = true;
        }

        if (m_bDelaying)
        {
            m_bDelaying = false;
            m_ActionManager.PlayNextAction();
        }
    }

    public void SkipDelay()
    {
        m_fTimer = m_fTimeDelay;
    }
}
