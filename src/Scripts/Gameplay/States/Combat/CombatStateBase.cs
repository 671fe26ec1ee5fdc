/// <summary>
/// Base class for the combat states: caches the combat tray from the game manager, while each
/// derived constructor stores the combat action.
/// </summary>
public abstract class CombatStateBase : StateBase
{
	protected CombatTray        m_sCombatTray;
	protected ActionCombat		m_sActionCombat;

	public CombatStateBase()
    {
        var gameManager = GameManager.GetInstance();
        m_sCombatTray = gameManager.GetCombatTray();
    }

    public override abstract void OnEnter();
	public override abstract void OnUpdate(StateMachine stateMachine);
	public override abstract void OnExit();
}
