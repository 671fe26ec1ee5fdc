/*
 * Turn phase that resolves combat once each time it is entered. OnEnter validates attacks and arms
 * a pending flag. OnUpdate waits until no actions are running, then queues a single combat action
 * if there are attack cards. When that action has finished, or when there is nothing to fight, it
 * moves to LuaEventPhase.
 */
using ParhelionTools.Assertions;
using UnityEngine;

public class AttackPhase : BasePhase
{
    CardManager m_CardManager;
    AttackManager m_AttackManager;
    bool m_bCombatPending;

    public AttackPhase(TurnStateMachine stateMachine)
        : base(stateMachine)
    {
        GameManager gameManager = GameManager.GetInstance();
        m_CardManager = gameManager.GetCardManager();
        m_AttackManager = gameManager.GetAttackManager();
    }

    public override void OnEnter()
    {
        m_bCombatPending = true;
        m_CardManager.ValidateAttacks();
    }

    public override void OnUpdate()
    {
        Assert.Valid(m_ActionManager);
        if (m_ActionManager.GetActionsInProgress())
            return;

        if (m_CardManager.GetAttackCardCount() > 0 && m_bCombatPending)
        {
            var battleList = m_AttackManager.CalculateCombat();
            m_ActionManager.AddAction_Combat(battleList);
            // Cleared so the next idle update moves on instead of fighting a second time.
            m_bCombatPending = false;
        }
        else
        {
            m_StateMachine.ChangeState(EGamePhase.LuaEventPhase);
        }
    }

    public override void OnExit()
    {
        
    }
}
