/*
 * Routes the popup menus' close and play buttons to the MainMenuManager singleton, and fades every
 * child renderer from transparent to opaque over half a second after Show. Hide drops the alpha to
 * zero at once. MainMenuManager calls Hide in Start and calls Show once the splash screens finish.
 */
using UnityEngine;


public class ForegroundCanvas : MonoBehaviour
{
	MainMenuManager m_sMainMenuManager = null;

	CanvasRenderer[] m_RendererList = null;

	bool m_bFadingIn = false;
	float m_fFadeInTimer = 0.5f;
	float m_fTimer = 0.0f;


	private void Awake()
	{
		// Renderers are collected once here, so children added later are not faded.
		m_RendererList = GetComponentsInChildren<CanvasRenderer>();
	}

	// Start is called before the first frame update
	void Start()
	{
		m_sMainMenuManager = MainMenuManager.GetInstance();
	}

	// Update is called once per frame
	void Update()
	{
		if( m_bFadingIn )
		{
			m_fTimer += Time.unscaledDeltaTime;

			// After 0.25 s the alpha is 0.25 / 0.5 = 0.5. The frame that passes 0.5 s clamps the
			// alpha to 1 and ends the fade.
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
	public void CloseNewGameMenu()
	{
		m_sMainMenuManager.HideNewGameMenu();
	}

	public void PlayButtonClicked()
	{
		m_sMainMenuManager.PlayClicked();
	}

	public void CloseSettingsMenu()
	{
		m_sMainMenuManager.HideSettingsMenu();
	}

	public void CloseCreditsMenu()
	{
		m_sMainMenuManager.HideCreditsMenu();
	}

	public void CloseModMenu()
	{
		m_sMainMenuManager.HideModMenu();
	}

	// Menu functions
	public void Hide()
	{
		foreach( CanvasRenderer r in m_RendererList )
		{
			r.SetAlpha( 0.0f );
		}
	}

	public void Show()
	{
		m_bFadingIn = true;
		m_fTimer = 0.0f;
	}
}
