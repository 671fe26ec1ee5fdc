/*
 * Opens the choice panel with a description, three choice strings and a callback name for the
 * acting card, once no panels are showing. Completion follows on a later update with no panel
 * showing, so the queue is held while GetPanelsShowing stays true.
 */
using UnityEngine;

public class ActionShowChoice : ActionBase
{
    bool m_bMessageShown;
    string m_szDesc = "";
    string m_szChoice0 = "";
    string m_szChoice1 = "";
    string m_szChoice2 = "";
    string m_szCallbackName = "";

    public ActionShowChoice(Card sActingCard, Card sTargetCard)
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
                m_UIManager.ChoicePanel_Show(m_sActingCard, m_szDesc, m_szChoice0, m_szChoice1, m_szChoice2, m_szCallbackName);
                m_bMessageShown = true;
            }
            else
            {
                m_bIsComplete = true;
            }
        }
    }

    /// <summary>
    /// Must be called before the action's first free update, since the panel opens with whatever
    /// values are stored at that moment.
    /// </summary>
    public void SetActionData(string szDesc, string szChoice0, string szChoice1, string szChoice2, string szCallback)
    {
        m_szDesc = szDesc;
        m_szChoice0 = szChoice0;
        m_szChoice1 = szChoice1;
        m_szChoice2 = szChoice2;
        m_szCallbackName = szCallback;
    }
}
