/// <summary>
/// Our state machine for loading the main menu.
/// Our menu needs to load mods, look for scripts within them, and then load that data in
/// MenuReadyState is the state we go into to wait for for getting called as the player is in the menu
/// </summary>


public class MenuStateMachine
{
	// Our array of states, stored here by index
	MenuBaseState[] m_aStates;
	/// <summary>
	/// States are indexed by enum value, so Count must follow every real state.
	/// </summary>
	EMenuState m_eCurrentState = EMenuState.None;


	/// <summary>
	/// The states' constructors read from MainMenuManager, so the machine must be built after its
	/// managers.
	/// </summary>
	public MenuStateMachine()
	{
		// Reserve enough room for our EMenuState enum
		m_aStates = new MenuBaseState[(int)EMenuState.Count];
		// Add our states to our state list
		m_aStates[(int)EMenuState.LoadMods] = new MenuLoadModsState( this );
		m_aStates[(int)EMenuState.LoadScripts] = new MenuLoadScriptsState( this );
		m_aStates[(int)EMenuState.Ready] = new MenuReadyState( this );
	}

	public void Update()
	{
		MenuBaseState sCurrentState = GetCurrentState();
		if( sCurrentState != null )
		{
			sCurrentState.OnUpdate();
		}
	}

	/// <summary>
	/// The old state exits before the new one enters. Re-entering the current state runs OnExit
	/// then OnEnter again. A change made inside OnUpdate enters at once, but the new OnUpdate waits
	/// for the next frame.
	/// </summary>
	public void ChangeState( EMenuState eNewState )
	{
		MenuBaseState sCurrentState = GetCurrentState();
		if( sCurrentState != null )
		{
			sCurrentState.OnExit();
		}

		m_eCurrentState = eNewState;

		sCurrentState = GetCurrentState();
		if( sCurrentState != null )
		{
			sCurrentState.OnEnter();
		}
	}

	/// <summary>
	/// A value at or past Count, or an empty slot, gives null, so no callbacks run.
	/// </summary>
	MenuBaseState GetCurrentState()
	{
		if( m_eCurrentState < EMenuState.Count )
		{
			return m_aStates[((int)m_eCurrentState)];
		}

		return null;
	}

	// Functions to set thestate machine

	// StartLoad
	// This must be called once to tell our state machine to start loading
	public void StartLoad()
	{
		ChangeState( EMenuState.LoadMods );
	}

	// LoadScripts
	// Called by external players to load our game in
	public void LoadScripts()
	{
		ChangeState( EMenuState.LoadScripts );
	}
}
