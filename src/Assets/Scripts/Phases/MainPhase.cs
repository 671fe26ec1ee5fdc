/*
 * Holds the turn in the interactive phase until the game manager reports a pending end-turn
 * request. It then consumes that flag and moves to the attack phase. Entering and leaving this
 * phase switch the speech manager's main-phase flag on and off.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainPhase : BasePhase
{
	private GameManager m_sGameManager;
	private readonly SpeechManager m_SpeechManager;

	//==================================================================================================================
	public MainPhase( TurnStateMachine stateMachine ) : base( stateMachine )
	{
		m_sGameManager = GameManager.GetInstance();
		m_SpeechManager = m_sGameManager.GetSpeechManager();
	}

	public override void OnEnter( ) {
		m_SpeechManager.SetMainPhase( true );
	}

	public override void OnUpdate( ) {
		if (m_sGameManager.GetEndTurnPending())
		{
			// The flag is cleared before the state change so that one request moves the turn on
			// only once.
			m_sGameManager.SetEndTurnPending(false);
			m_StateMachine.ChangeState(EGamePhase.AttackPhase);
		}
	}

	public override void OnExit( ) {
		m_SpeechManager.SetMainPhase( false );
	}
}
