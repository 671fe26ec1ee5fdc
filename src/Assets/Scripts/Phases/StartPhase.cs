/*
 * Refreshes resources on entry and queues every card in play, with workers at the front and all
 * other cards at the back. Updates then start each card's turn one at a time, pausing whenever a
 * started card leaves actions in progress. Once the queue is empty, the turn moves to the cleanup
 * start phase.
 */
using System.Collections.Generic;
using UnityEngine;
using ParhelionTools.Assertions;

public class StartPhase : BasePhase
{
	private CardManager m_CardManager;
	private ResourceManager m_ResourceManager;
	/// <summary>
	/// Cards still waiting for StartTurn; it is rebuilt on each entry and drained across frames.
	/// </summary>
	private readonly LinkedList<GameObject> m_CardDeque = new();

	//==================================================================================================================
	public StartPhase( TurnStateMachine stateMachine ) : base( stateMachine )
	{
		GameManager sGameManager = GameManager.GetInstance();
		m_CardManager = sGameManager.GetCardManager();
		m_ResourceManager = sGameManager.GetResourceManager();
	}

	//----------------------------------------------------------------------------------------------------
	public override void OnEnter( ) {
		Assert.Valid(m_CardManager);

		m_ResourceManager.UpdateResources( /*bIsInitial*/false );

		m_CardDeque.Clear();
		for (int i = 0; i < m_CardManager.GetCardsInPlayCount(); ++i) {
			GameObject card = m_CardManager.GetCardInPlay(i);

			// Workers go to the front so they start before non-workers, but AddFirst reverses
			// their relative order: workers A then B in play order are queued as B, A.
			if (card.GetComponent<CardJob>().GetIsWorker()) {
				m_CardDeque.AddFirst(card);
			}
			else {
				m_CardDeque.AddLast(card);
			}
		}
	}

	public override void OnUpdate( )
	{
		Assert.Valid(m_ActionManager);

		// Exit early if there are still animations
		if (m_ActionManager.GetActionsInProgress() == true) {
			return;
		}

		// The loop stops as soon as a StartTurn queues an action, leaving the remaining cards for
		// later frames; an entry without a Card component is removed without being started.
		while (m_CardDeque.Count > 0 && m_ActionManager.GetActionsInProgress() == false) {
			GameObject cardObj = m_CardDeque.First.Value;
			m_CardDeque.RemoveFirst();

			if (cardObj.TryGetComponent<Card>(out var card)) {
				ActionEnterPlay.ResetCardSpeed();
				card.StartTurn();
			}
		}

		// The phase advances only once every queued card has been handled.
		if (m_CardDeque.Count == 0) {
			m_StateMachine.ChangeState(EGamePhase.CleanupStartPhase);
		}
	}

	//----------------------------------------------------------------------------------------------------
	public override void OnExit( ) {
	}
}
