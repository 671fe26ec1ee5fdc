using System.Collections.Generic;


/// <summary>
/// Does all its work in one OnUpdate call, then moves straight to Ready.
/// </summary>
public class MenuLoadModsState : MenuBaseState
{
	FileManager m_FileManager = null;
	ModManager m_ModManager = null;
	ModMenu m_sModMenu = null;

	List<ModData> m_aModList = new List<ModData>();


	/// <summary>
	/// MainMenuManager.GetInstance() must already be set, and its managers built, when this runs.
	/// </summary>
	public MenuLoadModsState( MenuStateMachine stateMachine ) : base( stateMachine )
	{
		MainMenuManager sManager = MainMenuManager.GetInstance();
		m_FileManager = sManager.GetFileManager();
		m_ModManager = sManager.GetModManager();
		m_sModMenu = sManager.GetModMenu();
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
		// Load our mods first
		List<string> aModPathList = m_ModManager.LoadModPathList();
		// The path's last segment is the mod folder name and is used as the mod's key.
		foreach( string szPath in aModPathList )
		{
			string szFolder = System.IO.Path.GetFileName( szPath );
			ModData sModData = m_ModManager.LoadModInfo( szFolder );
			if( sModData != null )
			{
				// Check and adjust the mod priority
				int nPriority = sModData.GetPriority();
				// Add it to our list if needed
				if( nPriority > m_aModList.Count )
				{
					// A priority past the end appends. With 2 mods, priority 5 lands at index 2.
					m_aModList.Add( sModData );
				}
				else
				{
					// Otherwise the mod goes in at its priority and later entries shift up. With 2
					// mods, priority 1 pushes the old index 1 to 2.
					m_aModList.Insert( nPriority, sModData );
				}
			}
		}

		// Attempt to load mod config, will fail if not previously saved
		m_FileManager.LoadModConfig();

		ModConfig sModConfig = StaticData.GetModConfig();
		// With no config, the priority order and each mod's own enabled flag stand.
		if( sModConfig != null )
		{
			// Apply loaded data
			int nIndex = 0;

			int nConfigCount = sModConfig.modConfig.Length;
			for( int i = 0; i < nConfigCount; i++ )
			{
				// Mods named in the config move to the front in config order, and the rest keep
				// their relative order after them. [A,B,C] with config [C,A] gives [C,A,B].
				ModStatus sModStatus = sModConfig.modConfig[i];

				int nModCount = m_aModList.Count;
				for( int j = 0; j < nModCount; j++ )
				{
					ModData sMod = m_aModList[j];
					// A config entry with no matching folder does not advance nIndex.
					if( sModStatus.folder == sMod.GetFolder() )
					{
						sMod.SetEnabled( sModStatus.enabled );
						// RemoveAt then Insert leaves the count unchanged, so the cached nModCount
						// stays valid. Break stops at the first match.
						m_aModList.RemoveAt( j );
						m_aModList.Insert( nIndex, sMod );

						nIndex++;
						break;
					}
				}
			}
		}
        
		// Finally add the mods to the menu, and tell it to load the initial state
		int nModListCount = m_aModList.Count;
		for( int i = 0; i < nModListCount; i++ )
		{
			m_sModMenu.AddMod( m_aModList[i] );
		}
		// The menu gets mods in the final list order before the initial state is loaded.
		m_sModMenu.FinialiseLoad();
		m_sModMenu.LoadInitialModState();

		// We're done, we will stay in this state until new mods are loaded
		m_StateMachine.ChangeState( EMenuState.Ready );
	}

	// OnExit
	// Called when state machine exits this state
	public override void OnExit()
	{

	}
}
