/*
 * Base for turn phases: each one keeps its TurnStateMachine and the shared ActionManager, and
 * implements enter, per-frame update and exit hooks.
 */
using UnityEngine;
using ParhelionTools.Assertions;

public abstract class BasePhase
{
    public abstract void OnEnter();
    public abstract void OnUpdate();
    public abstract void OnExit();

    protected TurnStateMachine m_StateMachine;
    protected ActionManager m_ActionManager;

    public BasePhase(TurnStateMachine stateMachine)
    {
        GameManager gameManager = GameManager.GetInstance();
        m_ActionManager = gameManager.GetActionManager();

        m_StateMachine = stateMachine;
    }
}
