/*
 * Holds the action queue for a set time, 0.5 seconds unless SetDelay changes it, and never starts
 * the next action early.
 */
using UnityEngine;

public class ActionDelay : ActionBase
{
    private float m_fTimer;
    private float m_fDelay = 0.5f;

    public ActionDelay(Card sActingCard, Card sTargetCard)
        :base( sActingCard,  sTargetCard)
    {
    }

    public override void OnUpdate()
    {
        m_fTimer += Time.deltaTime;
        if (m_fTimer >= m_fDelay)
        {
            m_bIsComplete = true;
        }
    }

    public void SetDelay(float fDelay)
    {
        m_fDelay = fDelay;
    }
}
