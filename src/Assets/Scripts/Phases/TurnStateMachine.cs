/// <summary>
/// Owns one instance of each game phase, indexed by EGamePhase, and forwards per-frame updates to
/// whichever phase is current. ChangeState calls OnExit on the old phase, switches the index and
/// calls OnEnter on the new one, all synchronously. A phase that changes state from its own
/// OnUpdate therefore has its OnExit run before that OnUpdate returns. Nothing is entered until
/// StartGame selects the start phase.
/// </summary>
public class TurnStateMachine
{
	/// <summary>
	/// Sized by EGamePhase.Count; a slot the constructor does not fill stays null, and
	/// GetCurrentState's null makes Update and both halves of ChangeState skip it.
	/// </summary>
	private readonly BasePhase[] m_aStates = new BasePhase[(int)EGamePhase.Count];
	/// <summary>
	/// Initial state before StartGame.
	/// </summary>
	private EGamePhase m_eCurrentState = EGamePhase.None;

	//==================================================================================================================
	public TurnStateMachine( )
	{
		m_aStates[ (int)EGamePhase.StartPhase          ] = new StartPhase(this);
		m_aStates[ (int)EGamePhase.CleanupStartPhase   ] = new CleanupStartPhase( this );
		m_aStates[ (int)EGamePhase.MainPhase           ] = new MainPhase(this);
		m_aStates[ (int)EGamePhase.AttackPhase         ] = new AttackPhase(this);
		m_aStates[ (int)EGamePhase.LuaEventPhase       ] = new LuaEventPhase( this );
		m_aStates[ (int)EGamePhase.EndPhase            ] = new EndPhase(this);
		m_aStates[ (int)EGamePhase.CleanupEndPhase	   ] = new CleanupEndPhase( this );
		m_aStates[ (int)EGamePhase.SpawnAttackPhase    ] = new SpawnAttackPhase( this );
	}

	//----------------------------------------------------------------------------------------------------
	public void Update( ) {
		BasePhase currentPhase = GetCurrentState();
		if (currentPhase != null) {
			currentPhase.OnUpdate();
		}
	}

	//----------------------------------------------------------------------------------------------------
	public void ChangeState( EGamePhase eNewState )
	{
		BasePhase currentPhase = GetCurrentState();
		if ( currentPhase != null ) {
			currentPhase.OnExit( );
		}

		m_eCurrentState = eNewState;

		currentPhase = GetCurrentState();
		if ( currentPhase != null ) {
			currentPhase.OnEnter( );
		}
	}

	//----------------------------------------------------------------------------------------------------
	private BasePhase GetCurrentState()
	{
		// Values at or past Count map to no phase, so they are skipped instead of indexing past
		// the array.
		if ( (int)m_eCurrentState >= m_aStates.Length ) {
			return null;
		}

		return m_aStates[ (int)m_eCurrentState ];
	}

	//----------------------------------------------------------------------------------------------------
	public void StartGame() {
		ChangeState( EGamePhase.StartPhase );
	}

	/// <summary>
	/// True only between entering MainPhase and MainPhase consuming the end-turn flag.
	/// </summary>
	public bool GetMainPhaseActive() {
		return m_eCurrentState == EGamePhase.MainPhase;
	}
}
