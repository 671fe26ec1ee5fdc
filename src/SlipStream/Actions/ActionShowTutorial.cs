/*
 * Opens a tutorial screen by index once no panels are showing, then completes on a later update
 * with no panels showing.
 */
using UnityEngine;

public class ActionShowTutorial : ActionBase
{
    private bool m_bTutorialShown;
    /// <summary>
    /// Stays -1 unless SetScreenIndex is called; AddAction_ShowTutorial always sets it.
    /// </summary>
    int m_nScreenIndex = -1;

    public ActionShowTutorial(Card sActingCard, Card sTargetCard)
        : base(sActingCard,  sTargetCard)
    {
    }

    public override void OnEnter()
    {
        m_bTutorialShown = false;
    }

    public override void OnUpdate()
    {
        if (!m_UIManager.GetPanelsShowing())
        {
            if (!m_bTutorialShown)
            {
                m_UIManager.Tutorial_Show(m_nScreenIndex);
                m_bTutorialShown = true;
            }
            else
            {
                m_bIsComplete = true;
            }
        }
    }

    public void SetScreenIndex(int nIndex)
    {
        m_nScreenIndex = nIndex;
    }
}
