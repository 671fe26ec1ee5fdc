/*
 * Highlights the acting card in two half-second phases: the glow override runs through the first,
 * then it is stopped and the next action started. The action completes only after the second
 * phase, so it stays active for about a second while the next action already runs.
 */
using ParhelionTools.Assertions;
using UnityEngine;

public class ActionGlow : ActionBase
{
    private GlowObject m_sGlow;
    private float m_fTimer;
    private Color m_GlowColor = Color.yellow;
    private float m_fIntensity = 1.0f;
    private float m_fLerpSpeed = 10.0f;
    private float m_fDelay = 0.5f;
    private bool m_bGlowing = true;

    public ActionGlow( Card sActingCard, Card sTargetCard)
        : base( sActingCard,  sTargetCard)
    {
    }

    public override void OnEnter()
    {
        m_sGlow = m_sTargetCard.GetComponent<GlowObject>();
        m_sGlow.StartGlowOverride(m_GlowColor, m_fIntensity, m_fLerpSpeed);
    }

    public override void OnUpdate()
    {
        Assert.Valid(m_ActionManager);

        m_fTimer += Time.deltaTime;
        if (m_fTimer >= m_fDelay)
        {
            if (m_bGlowing)
            {
                m_bGlowing = false;
                m_fTimer = 0.0f;
                m_sGlow.StopGlowOverride();
                m_ActionManager.PlayNextAction();
            }
            else
            {
                m_bIsComplete = true;
            }
        }
    }
}
