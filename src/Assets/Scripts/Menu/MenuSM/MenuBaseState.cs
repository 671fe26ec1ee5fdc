/// <summary>
/// Base for menu loading states; MenuStateMachine calls OnExit on the old state and OnEnter on the
/// new one when it switches, and calls OnUpdate every frame.
/// </summary>
public abstract class MenuBaseState
{
	protected MenuStateMachine m_StateMachine;


	public MenuBaseState( MenuStateMachine stateMachine )
	{
		this.m_StateMachine = stateMachine;
	}

	public abstract void OnEnter();
	public abstract void OnUpdate();
	public abstract void OnExit();
}
