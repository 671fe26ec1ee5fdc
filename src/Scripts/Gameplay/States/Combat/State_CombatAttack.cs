/// <summary>
/// Each frame it advances the tray's dummy actors along their timelines, then moves to Death once
/// AdvanceActors reports all timelines finished.
/// </summary>
public class State_CombatAttack : CombatStateBase
{
	public State_CombatAttack(ActionCombat sActionCombat)
	{
		m_sActionCombat = sActionCombat;
	}

	public override void OnEnter()
	{
	}

	public override void OnUpdate(StateMachine stateMachine)
	{
        if (m_sCombatTray.AdvanceActors())
        {
            stateMachine.ChangeState((int)ECombatState.Death);
        }
    }

	public override void OnExit()
	{
	}
}
