using UnityEngine;


// MenuLoadScriptsState
// Our menu is now fully loaded, so we can perform files loading to get game data

public class MenuLoadScriptsState : MenuBaseState
{
	ScenarioFactory m_ScenarioFactory = null;
	NewGameMenu m_sNewGameMenu = null;


	/// <summary>
	/// Runs inside MainMenuManager.Awake, so GetInstance() must already be set.
	/// </summary>
	public MenuLoadScriptsState( MenuStateMachine stateMachine ) : base( stateMachine )
	{
		MainMenuManager sManager = MainMenuManager.GetInstance();
		m_ScenarioFactory = sManager.GetScenarioFactory();
		m_sNewGameMenu = sManager.GetNewGameMenu();
	}

	// OnEnter
	// Called when our state machine enters this state
	public override void OnEnter()
	{
		// Init assigns the factory and titles, and OnUpdate's LoadButtons needs both.
		m_sNewGameMenu.Init();
	}

	// OnUpdate
	// Called every frame while in this state
	public override void OnUpdate()
	{
		// Entered again on every ShowNewGameMenu, so old data is cleared to avoid stacking
		// scenarios.
		m_ScenarioFactory.ClearLoadedData();

		// This expects a non-null mod config here, unlike MenuLoadModsState.
		ModConfig sModConfig = StaticData.GetModConfig();
		int nConfigCount = sModConfig.modConfig.Length;
		for( int i = 0; i < nConfigCount; i++ )
		{
			ModStatus sModStatus = sModConfig.modConfig[i];
			// Only enabled mods load, in config order.
			if( sModStatus.enabled )
			{
				// Load scenarios
				m_ScenarioFactory.LoadScenarios( sModStatus.folder, false );
				m_ScenarioFactory.LoadAnomalies( sModStatus.folder, false );
			}
		}

		m_sNewGameMenu.LoadButtons();
		// ChangeState calls OnExit right away, so the menu shows in this same frame.
		m_StateMachine.ChangeState( EMenuState.Ready );
	}

	// OnExit
	// Called when state machine exits this state
	public override void OnExit()
	{
		m_sNewGameMenu.Show();
	}
}
