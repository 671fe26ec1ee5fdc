/*
 * Creates the file, script, mod and scenario services and the menu state machine for the main menu
 * scene, and hands them to the states and canvases. Canvas button requests are forwarded to the
 * popup menus. Update ticks the state machine each frame and, once the splash screen reports it is
 * complete, swaps it for the menu canvases.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Main menu state controller
/// </summary>
/// 
public class MainMenuManager : MonoBehaviour
{
	static MainMenuManager m_Instance = null;

	FileManager m_FileManager = null;
	ScriptLoader m_ScriptLoader = null;
	ModManager m_ModManager = null;
	ScenarioFactory m_ScenarioFactory = null;

	MenuStateMachine m_MenuStateMachine = null;


	public SplashScreenCanvas m_sSplashScreenCanvas = null;
	public MiddleCanvas m_sMiddleCanvas = null;
	public ForegroundCanvas m_sForegroundCanvas = null;
	public NewGameMenu m_sNewGameMenu = null;
	public SettingsMenu m_sSettingsMenu = null;
	public ModMenu m_sModMenu = null;
	public CreditsMenu m_sCreditsMenu = null;

	bool m_bShowingSplashScreens = true;


	void Awake()
	{
		// Set first because the state constructors run inside new MenuStateMachine and call
		// GetInstance to fetch these services.
		m_Instance = this;

		m_FileManager = new FileManager();
		m_ScriptLoader = new ScriptLoader();
		m_ModManager = new ModManager();
		m_ScenarioFactory = new ScenarioFactory();
		// Must come after the services above are created, since each state copies their references
		// in its constructor.
		m_MenuStateMachine = new MenuStateMachine();

		m_ModManager.Init( m_ScriptLoader );
		m_ScenarioFactory.Init( m_ScriptLoader );

		// Enters LoadMods; that state's loading work runs on the first Update.
		m_MenuStateMachine.StartLoad();
	}

	void Start()
	{
		m_sMiddleCanvas.Hide();
		m_sForegroundCanvas.Hide();
	}

	void Update()
	{
		m_MenuStateMachine.Update();

		// Check if we are showing our initial screen, and if so check if we should hide it
		if( m_bShowingSplashScreens && m_sSplashScreenCanvas.GetComplete() )
		{
			// Clearing the flag makes this swap happen only once.
			m_sSplashScreenCanvas.Hide();
			m_sMiddleCanvas.Show();
			m_sForegroundCanvas.Show();
			m_bShowingSplashScreens = false;
		}
	}

	public static MainMenuManager GetInstance()
	{
		return m_Instance;
	}

	public FileManager GetFileManager()
	{
		return m_FileManager;
	}

	public ScriptLoader GetScriptLoader()
	{
		return m_ScriptLoader;
	}

	public ModManager GetModManager()
	{
		return m_ModManager;
	}

	public ScenarioFactory GetScenarioFactory()
	{
		return m_ScenarioFactory;
	}

	// New game menu
	public NewGameMenu GetNewGameMenu()
	{
		return m_sNewGameMenu;
	}

	public void ShowNewGameMenu()
	{
		// Goes through the state machine. The LoadScripts state reloads scenarios from enabled
		// mods, fills the buttons, and shows this menu when it exits.
		m_MenuStateMachine.LoadScripts();
	}

	public void HideNewGameMenu()
	{
		m_sNewGameMenu.Hide();
	}

	// Settings Menu
	public void ShowSettingsMenu()
	{
		m_sSettingsMenu.Show();
	}

	public void HideSettingsMenu()
	{
		m_sSettingsMenu.Hide();
	}

	// Mod Menu
	public ModMenu GetModMenu()
	{
		return m_sModMenu;
	}

	public void ShowModMenu()
	{
		m_sModMenu.Show();
	}

	public void HideModMenu()
	{
		m_sModMenu.Hide();
	}

	// Credits Menu
	public void ShowCreditsMenu()
	{
		m_sCreditsMenu.Show();
	}

	public void HideCreditsMenu()
	{
		m_sCreditsMenu.Hide();
	}

	// Functions
	public void PlayClicked()
	{
		m_sNewGameMenu.ApplyResults();

		// ApplyResults runs first so the chosen scenario and anomalies are in StaticData before
		// the scene changes.
		SceneManager.LoadScene( "Game" );
	}

	public void QuitGame()
	{
		Application.Quit();
	}
}
