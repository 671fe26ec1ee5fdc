/*
 * Holds the main menu buttons and fades its child renderers in over half a second after Show. An
 * input blocker object is active while the canvas is hidden and is turned off when Show starts the
 * fade. Most buttons forward to MainMenuManager; play loads the Game scene directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class MiddleCanvas : MonoBehaviour
{
	MainMenuManager m_sMainMenuManager = null;

	float m_fFadeInTimer = 0.5f;
	float m_fTimer = 0.0f;

	public GameObject m_oInputBlocker = null;

	CanvasRenderer[] m_RendererList = null;

	bool m_bFadingIn = false;


	private void Awake()
	{
		m_RendererList = GetComponentsInChildren<CanvasRenderer>();
	}

	void Start()
	{
		m_sMainMenuManager = MainMenuManager.GetInstance();
	}

	void Update()
	{
		if( m_bFadingIn )
		{
			m_fTimer += Time.unscaledDeltaTime;

			float fAlpha = m_fTimer / m_fFadeInTimer;
			if( fAlpha > 1.0f )
			{
				fAlpha = 1.0f;
				m_bFadingIn = false;
			}

			foreach( CanvasRenderer r in m_RendererList )
			{
				r.SetAlpha( fAlpha );
			}
		}
	}

	// Button functions
	public void PlayClicked()
	{
		// Loads the scene without calling NewGameMenu.ApplyResults, unlike
		// MainMenuManager.PlayClicked.
		SceneManager.LoadScene( "Game" );
	}

	public void SettingsClicked()
	{
		m_sMainMenuManager.ShowSettingsMenu();
	}

	public void ModsClicked()
	{
		m_sMainMenuManager.ShowModMenu();
	}

	public void CreditsClicked()
	{
		m_sMainMenuManager.ShowCreditsMenu();
	}

	public void QuitClicked()
	{
		m_sMainMenuManager.QuitGame();
	}

	// Menu functions
	public void Hide()
	{
		// Hide turns the blocker on and Show turns it off, so it stays on until the fade begins.
		m_oInputBlocker.SetActive( true );

		foreach( CanvasRenderer r in m_RendererList )
		{
			r.SetAlpha( 0.0f );
		}
	}

	public void Show()
	{
		m_oInputBlocker.SetActive( false );

		m_bFadingIn = true;
		m_fTimer = 0.0f;
	}
}
