/*
 * Shows a titled message in the info panel for the acting card. Each update waits while any panel
 * is showing. The first free update opens the message, and a later free update completes the
 * action, so the queue waits for GetPanelsShowing to turn false again.
 */
using UnityEngine;

public class ActionMessage : ActionBase
{
    bool m_bMessageShown;
    string m_szTitle = "";
    string m_szMessage = "";

    public ActionMessage(Card sActingCard, Card sTargetCard)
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
                m_UIManager.InfoPanel_ShowMessage(m_sActingCard, m_szTitle, m_szMessage);
                m_bMessageShown = true;
            }
            else
            {
                m_bIsComplete = true;
            }
        }
    }

    public void SetMessage(string szTitle, string szMessage)
    {
        m_szTitle = szTitle;
        m_szMessage = szMessage;
    }
}
