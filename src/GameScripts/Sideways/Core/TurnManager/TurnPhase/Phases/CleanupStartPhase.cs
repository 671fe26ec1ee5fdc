/*
 * Start-of-turn cleanup. OnEnter has the CardManager process pollution and morale. OnUpdate waits
 * for any running actions to finish, then goes to MainPhase. OnExit updates resources and strikes
 * and resets pending location blocks.
 */
using ParhelionTools.Assertions;
using UnityEngine;

public class CleanupStartPhase : BasePhase
{
    LocationManager m_sLocationManager;
    ResourceManager m_sResourceManager;
    CardManager m_sCardManager;

    public CleanupStartPhase(TurnStateMachine stateMachine)
        : base(stateMachine)
    {
        GameManager gameManager = GameManager.GetInstance();
        m_sLocationManager = gameManager.GetLocationManager();
        m_sResourceManager = gameManager.GetResourceManager();
    }

    public override void OnEnter()
    {
        GameManager gameManager = GameManager.GetInstance();
        // The card manager is fetched here rather than in the constructor, so OnExit relies on
        // OnEnter having run first.
        m_sCardManager = gameManager.GetCardManager();
        m_sCardManager.ProcessPollution();
        m_sCardManager.ProcessMorale();
    }

    public override void OnUpdate()
    {
        Assert.Valid(m_ActionManager);
        if (m_ActionManager.GetActionsInProgress())
            return;

        m_StateMachine.ChangeState(EGamePhase.MainPhase);
    }

    public override void OnExit()
    {
        Assert.Valid(m_sLocationManager);
        Assert.Valid(m_sResourceManager);
        m_sResourceManager.UpdateResources();
        m_sCardManager.UpdateStrike();
        m_sLocationManager.ResetPendingBlocks();
    }
}
