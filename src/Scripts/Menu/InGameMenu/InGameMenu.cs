/*
 * Coordinates the pause menu, its faded background, and the settings and database submenus.
 * m_bShowing tracks only the pause menu. Hiding the pause menu also closes any submenu that is
 * still open.
 */
using UnityEngine;


public class InGameMenu : MonoBehaviour
{
	public FadeBackground m_sFadeBackground = null;
	public PauseMenu m_sPauseMenu = null;
	public SettingsMenu m_sSettingsMenu = null;
	public DatabaseMenu m_sDatabaseMenu = null;

	bool m_bShowing = false;

	
	public void ShowPauseMenu()
	{
		m_bShowing = true;

		m_sFadeBackground.SetBackgroundVisible( true );
		m_sPauseMenu.Show();
	}

	public void HidePauseMenu()
	{
		m_bShowing = false;

		m_sFadeBackground.SetBackgroundVisible( false );
		m_sPauseMenu.Hide();

		// hide sub menus
		if( GetIsSettingsShowing() )
		{
			HideSettingsMenu();
		}

		if( GetIsDatabaseShowing() )
		{
			HideDatabaseMenu();
		}
	}

	public void ShowSettingsMenu()
	{
		m_sSettingsMenu.Show();
	}

	public void HideSettingsMenu()
	{
		m_sSettingsMenu.Hide();
	}

	public void ShowDatabaseMenu()
	{
		m_sDatabaseMenu.Show();
	}

	public void HideDatabaseMenu()
	{
		m_sDatabaseMenu.Hide();
	}

	public bool GetIsMenuShowing()
	{
		return m_bShowing;
	}

	public bool GetIsSettingsShowing()
	{
		return m_sSettingsMenu.GetIsShowing();
	}

	public bool GetIsDatabaseShowing()
	{
		return m_sDatabaseMenu.GetIsShowing();
	}
}
