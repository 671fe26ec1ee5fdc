/*
 * Shows the build button on its first update and completes in the same frame, so it never waits
 * for panels.
 */
using ParhelionTools.Assertions;

public class ActionShowBuildButton : ActionBase
{
    private UIManager m_sUIManager;

    public ActionShowBuildButton(Card sActingCard, Card sTargetCard)
        : base(sActingCard,  sTargetCard)
    {
        m_sUIManager = UIManager.GetInstance();
    }

    public override void OnEnter()
    {
    }

    public override void OnUpdate()
    {
        Assert.Valid(m_sUIManager);

        m_sUIManager.ShowBuildButton();

        m_bIsComplete = true;
    }
}
