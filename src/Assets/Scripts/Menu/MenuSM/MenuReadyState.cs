/// <summary>
/// Idle state. MenuStateMachine.Update does nothing until LoadScripts or StartLoad is called.
/// </summary>
public class MenuReadyState : MenuBaseState
{
	public MenuReadyState( MenuStateMachine stateMachine ) : base( stateMachine )
	{

	}

	// OnEnter
	// Called when our state machine enters this state
	public override void OnEnter()
	{

	}

	// OnUpdate
	// Called every frame while in this state
	public override void OnUpdate()
	{
		// Do nothing
	}

	// OnExit
	// Called when state machine exits this state
	public override void OnExit()
	{

	}
}
