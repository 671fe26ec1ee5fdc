/*
 * Applies each battle's precomputed hits to the real cards in play once the animations are over,
 * then marks the combat action complete. OnEnter applies attacker hits to the battle's defenders
 * and defender hits to its attackers. It adds one damage condition per point dealt and queues
 * destroyed cards for discard.
 */
using ParhelionTools.Assertions;
using UnityEngine;

public class State_CombatResult : CombatStateBase
{
    private CardManager m_CardManager;

    public State_CombatResult(ActionCombat sActionCombat)
    {
        var gameManager = GameManager.GetInstance();

        m_CardManager = gameManager.GetCardManager();

        m_sActionCombat = sActionCombat;
    }

    // Copy attacker damage to defenders.
    void TransferResult(GameObject oTarget, int nDamage)
    {
        var card = oTarget.GetComponent<Card>();
        var cardData = card.GetCardData();

        // Apply damage to the defender.
        for (int i = 0; i < nDamage; i++)
        {
            cardData.AddCondition(ECondition.Damage);
        }

        // Destruction is checked once, after all points from this hit have been added.
        if (cardData.CheckForDestruction())
        {
            m_CardManager.AddToDiscardList(card.gameObject);
        }
    }

	public override void OnEnter()
	{
        foreach( Battle oBattle in m_sActionCombat.GetResults() )
		{
			// Transfer all attacker results...
		for( int i = 0; i < oBattle.m_nAttackerCount; i++ )
		{
				// A null entry means this attacker has no hit to apply, so its target index is not
				// read.
				CombatHit oHit = oBattle.m_aAttackerHits[i];
				
				if( oHit != null )
				{
					// Get each defender target.
					GameObject oDefender = oBattle.m_aDefenders[oHit.m_nTargetIndex];
					
					if( oDefender )
						TransferResult( oDefender, oHit.m_nDamageDealt );
}
			}
			
			// Transfer all defender results...
			for( int i = 0; i < oBattle.m_nDefenderCount; i++ )
			{
				// Defender hits index the real attacker array, not the dummy copies, so the damage
				// lands on cards in play.
				CombatHit oHit = oBattle.m_aDefenderHits[i];
				
				if( oHit != null )
				{
					// Get each attacker target.
					GameObject oAttacker = oBattle.m_aAttacker[oHit.m_nTargetIndex];
					
					if( oAttacker )
						TransferResult( oAttacker, oHit.m_nDamageDealt );
				}
			}
		}
	}

	public override void OnUpdate(StateMachine stateMachine)
	{
        // Runs on the first update; this state never changes state itself and leaves ending combat
        // to the action.
        m_sActionCombat.SetComplete();
    }

	public override void OnExit()
	{
	}
}
