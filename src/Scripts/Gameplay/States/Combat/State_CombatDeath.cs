/*
 * Holds the combat sequence briefly after the attack animations, showing a death effect and sound
 * for each destroyed dummy card, then moves to HideTray. OnEnter checks every dummy attacker and
 * defender in each battle, and OnUpdate waits out the chosen delay.
 */
using UnityEngine;

public class State_CombatDeath : CombatStateBase
{
	SoundManager m_sSoundManager;
	
	float m_fTimer;
	float m_fDelay;
	
	readonly float m_fStandardDelay = 0.3f;
	readonly float m_fDyingDelay = 1.5f;
	
	public State_CombatDeath(ActionCombat sActionCombat)
	{
        var gameManager = GameManager.GetInstance();
		m_sSoundManager = gameManager.GetSoundManager();
		m_sActionCombat = sActionCombat;
	}

	public override void OnEnter()
	{
		// Reset before the checks, so a longer delay from an earlier combat does not carry over.
		m_fDelay = m_fStandardDelay;
		
		// Check for any dead cards.
		foreach( Battle oBattle in m_sActionCombat.GetResults() )
		{
			for( int i = 0; i < oBattle.m_nAttackerCount; i++ )
			{
			    CheckForDeath( oBattle.m_aDummyAttackers[i] );
			}
			
			for( int i = 0; i < oBattle.m_nDefenderCount; i++ )
			{
			    CheckForDeath( oBattle.m_aDummyDefenders[i] );
			}
		}
		
		m_fTimer = 0.0f;
	}

	public override void OnUpdate(StateMachine stateMachine)
	{
        // Hold.
		m_fTimer += Time.deltaTime;

        if (m_fTimer >= m_fDelay)
        {
            stateMachine.ChangeState((int)ECombatState.HideTray);
        }
    }

	public override void OnExit()
	{
	}
	
	void CheckForDeath( GameObject oActor )
	{
		var card = oActor.GetComponent<Card>();
        var cardData = card.GetCardData();

        if (cardData.CheckForDestruction())
        {
			var ui = card.GetCardUI();
            ui.ShowDeath();

			// One destroyed card is enough to stretch the hold to the dying delay for the whole
			// state.
			m_fDelay = m_fDyingDelay;
			
			string szDestructionSound = cardData.GetDestructionSound();
			m_sSoundManager.PlaySound(szDestructionSound, ESoundType.Combat);
		}
	}
}
