/*
 * Starts the tray's exit animation on entry, then waits until the tray reports it is idle before
 * changing to the Result state.
 */
using ParhelionTools.Assertions;

public class State_CombatHideTray : CombatStateBase
{
	public State_CombatHideTray(ActionCombat sActionCombat)
	{
		m_sActionCombat = sActionCombat;
	}

	public override void OnEnter()
	{
		Assert.Valid(m_sCombatTray);
		m_sCombatTray.HideCombat();
	}

	public override void OnUpdate(StateMachine stateMachine)
	{
		Assert.Valid(m_sCombatTray);
		if (m_sCombatTray.GetAnimating() == false)
        {
            stateMachine.ChangeState((int)ECombatState.Result);
        }
    }

	public override void OnExit()
	{
	}
}
