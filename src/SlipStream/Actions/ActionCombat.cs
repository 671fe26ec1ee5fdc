/*
 * Plays out a combat as a state machine that enters ShowTray when the action starts and advances
 * once per update. The battle list is set through SetupCombat before queueing and is read back by
 * the states.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionCombat : ActionBase
{
    private List<Battle> m_CombatResults;
    private StateMachine m_StateMachine;

    /// <summary>
    /// Each state is given this action, which is how it reaches GetResults and SetComplete;
    /// SetComplete is the only path to completion in this class.
    /// </summary>
    public ActionCombat(Card sActingCard, Card sTargetCard)
        : base(sActingCard, sTargetCard)
    {
        // Push in all valid states
        m_StateMachine = new StateMachine();
        m_StateMachine.AddState((int)ECombatState.ShowTray, new State_CombatShowTray(this));
        m_StateMachine.AddState((int)ECombatState.Attack, new State_CombatAttack(this));
        m_StateMachine.AddState((int)ECombatState.Death, new State_CombatDeath(this));
        m_StateMachine.AddState((int)ECombatState.HideTray, new State_CombatHideTray(this));
        m_StateMachine.AddState((int)ECombatState.Result, new State_CombatResult(this));
    }

    public override void OnEnter()
    {
        // Start the state
        m_StateMachine.ChangeState((int)ECombatState.ShowTray);
    }

    public override void OnUpdate()
    {
        m_StateMachine.Update();
    }

    public void SetupCombat(List<Battle> results)
    {
        m_CombatResults = results;
    }

    public void SetComplete()
    {
        m_bIsComplete = true;
    }

    public List<Battle> GetResults()
    {
        return m_CombatResults;
    }
}
