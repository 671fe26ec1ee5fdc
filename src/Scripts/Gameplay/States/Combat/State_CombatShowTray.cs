/*
 * Opens the tray with the action's battle results, then waits for the entrance animation plus a
 * further 0.4 seconds before entering Attack.
 */
using ParhelionTools.Assertions;
using UnityEngine;

public class State_CombatShowTray : CombatStateBase
{
	private float m_fTimer;

	public State_CombatShowTray(ActionCombat sActionCombat)
	{
		m_sActionCombat = sActionCombat;
	}

	public override void OnEnter()
	{
		Assert.Valid(m_sCombatTray);
		m_fTimer = 0.0f;
		m_sCombatTray.ShowCombat(m_sActionCombat.GetResults());
    }

	public override void OnUpdate(StateMachine stateMachine)
	{
		Assert.Valid(m_sCombatTray);
		
		if (m_sCombatTray.GetAnimating() == false)
		{
			// The timer only advances while the tray is idle, so the pause starts after the
			// entrance animation.
			m_fTimer += Time.deltaTime;
			
			if (m_fTimer >= 0.4f)
            {
                stateMachine.ChangeState((int)ECombatState.Attack);
            }
        }
    }

	public override void OnExit()
	{
	}
}
