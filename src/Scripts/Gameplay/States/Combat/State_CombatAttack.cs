public class State_CombatAttack : CombatStateBase
{
	public State_CombatAttack(ActionCombat stateMachine)
	{
		m_StateMachine = stateMachine;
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
