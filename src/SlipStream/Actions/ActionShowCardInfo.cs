using UnityEngine;

public class ActionShowCardInfo : ActionBase
{
    bool m_bInfoShown;

    public ActionShowCardInfo(Card sActingCard, Card sTargetCard)
        : base(sActingCard,  sTargetCard)
    {
    }

    public override void OnEnter()
    {
        m_bInfoShown = false;
    }

    public override void OnUpdate()
    {
        if (!m_UIManager.GetPanelsShowing())
        {
            if (!m_bInfoShown)
            {
                m_UIManager.InfoPanel_ShowCard(m_sActingCard);
                m_bInfoShown = true;
            }
            else
            {
                m_bIsComplete = true;
            }
        }
    }
}
