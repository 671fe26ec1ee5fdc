/*
 * Turn phase that runs queued Lua events. OnEnter begins processing, and OnUpdate calls
 * ProcessNext until an action starts or nothing is left. The phase moves to EndPhase only after a
 * call reports that nothing was processed, and OnExit ends processing.
 */
using ParhelionTools.Assertions;

public class LuaEventPhase : BasePhase
{
    LuaEventManager m_LuaEventManager;

    public LuaEventPhase(TurnStateMachine stateMachine)
        : base(stateMachine)
    {
        GameManager gameManager = GameManager.GetInstance();
        m_LuaEventManager = gameManager.GetLuaEventManager();
    }

    public override void OnEnter()
    {
        m_LuaEventManager.BeginProcessing();
    }

    public override void OnUpdate()
    {
        Assert.Valid(m_ActionManager);
        if (m_ActionManager.GetActionsInProgress())
            return;

        bool bAnyProcessed = false;
        do
        {
            bAnyProcessed = m_LuaEventManager.ProcessNext();
        }
        while (!m_ActionManager.GetActionsInProgress() && bAnyProcessed != false);

        // If the loop stopped because an action started, the phase stays and carries on next
        // update.
        if(!bAnyProcessed)
        {
            m_StateMachine.ChangeState(EGamePhase.EndPhase);
        }
    }

    public override void OnExit()
    {
        m_LuaEventManager.EndProcessing();
    }
}
