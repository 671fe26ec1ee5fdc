/*
 * Advances the turn counter on entry, then waits until no actions are animating. It runs one
 * attack check and hands control to the start phase. Pending cards held by the card manager are
 * destroyed as the phase is left.
 */
using UnityEngine;
using ParhelionTools.Assertions;

public class SpawnAttackPhase : BasePhase
{
	private GameManager m_sGameManager;
	private CardManager m_CardManager;
	private readonly AttackManager m_AttackManager;

	//----------------------------------------------------------------------------------------------------
	public SpawnAttackPhase( TurnStateMachine stateMachine ) : base( stateMachine )
	{
		m_sGameManager = GameManager.GetInstance();
		m_CardManager = m_sGameManager.GetCardManager();
		m_AttackManager = m_sGameManager.GetAttackManager();
	}

public override void OnEnter( ) {
		Assert.Valid(m_sGameManager);
		m_sGameManager.IncreaseTurnNumber();
	}

	public override void OnUpdate( ) {
		Assert.Valid(m_ActionManager);
		Assert.Valid(m_sGameManager);

		// Exit early if there are still animations playing
		if ( m_ActionManager.GetActionsInProgress() ) {
			return;
		}

		m_AttackManager.CheckForAttack();

		m_StateMachine.ChangeState(EGamePhase.StartPhase);
	}

	public override void OnExit( ) {
		// This runs inside ChangeState, after CheckForAttack and before StartPhase.OnEnter walks
		// the cards in play.
		m_CardManager.DestroyPendingCards();
	}
}
