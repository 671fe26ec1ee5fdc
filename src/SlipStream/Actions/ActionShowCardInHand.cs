/*
 * Shows a card's data in the info panel at a given position, waiting for free panels before
 * showing and again before completing. It is built with no acting card, so AddAction never adds a
 * glow for it.
 */
using ParhelionTools.Assertions;
using UnityEngine;

public class ActionShowCardInHand : ActionBase
{
    private CardData m_CardData;
    bool m_bMessageShown;
    private Vector3 m_v3ActionPosition = Vector3.zero;

    public ActionShowCardInHand(Card sActingCard, Card sTargetCard)
        : base(sActingCard,  sTargetCard)
    {
    }

    public override void OnEnter()
    {
        m_bMessageShown = false;
    }

    public override void OnUpdate()
    {
        if (!m_UIManager.GetPanelsShowing())
        {
            if (!m_bMessageShown)
            {
                m_UIManager.InfoPanel_ShowCardInHand(m_CardData, m_v3ActionPosition);
                m_bMessageShown = true;
            }
            else
            {
                m_bIsComplete = true;
            }
        }
    }

    public void SetActionData(CardData cardData, Vector3 v3ActionPosition)
    {
        m_CardData = cardData;
        m_v3ActionPosition = v3ActionPosition;
    }
}
