/*
 * Wraps the build button, the build panel and the new-card icon. Init_CardMenus must run first: it
 * caches the panel and button components, hides them, and sets the panel up. Toggling open
 * rebuilds the panel's card list before showing it, so the list reflects the current cards, and it
 * clears the new icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildMenu : MonoBehaviour
{
	//----------------------------------------------------------------------------------------------------
	public GameObject m_oBuildButton;
	public GameObject m_oBuildMenu;
	public GameObject m_oNewIcon;

	private BuildPanel m_sBuildPanel;
	private Button m_sBuildButton;

	//==================================================================================================================
	public void Init_CardMenus()
	{
		m_sBuildPanel	 = m_oBuildMenu.GetComponent<BuildPanel>();
		m_sBuildButton   = m_oBuildButton.GetComponent<Button>();

		// The button and icon stay hidden until ShowBuildButton, which also raises the new icon.
		m_oBuildButton.SetActive( false );
		m_oNewIcon.SetActive( false );

		m_sBuildPanel.Init_CreateCardMenu();

		HideAllMenus();
	}

	//------------------------------------------------------------------------------------------------------------------
	public void ShowBuildButton() {
		m_oBuildButton.SetActive( true );
		SetNewIconVisible( true );
	}

	//------------------------------------------------------------------------------------------------------------------
	public void SetNewIconVisible(bool bVisible) {
		m_oNewIcon.SetActive( bVisible );
	}

	//------------------------------------------------------------------------------------------------------------------
	public void HideAllMenus() {
		m_sBuildPanel.SetVisible(false);
	}

	//------------------------------------------------------------------------------------------------------------------
	public void ToggleBuildMenu() {
		bool bMenuShowing = m_sBuildPanel.GetVisible();

		// The rebuild happens only when opening, and it must precede SetVisible because
		// BuildPanel.SetVisible forces the panel hidden while its list is empty; a type with no
		// eligible cards therefore stays closed.
		if ( bMenuShowing == false ) {
			HideAllMenus();
			m_sBuildPanel.UpdateList();
			SetNewIconVisible( false );
		}

		// When closing, bMenuShowing was true, so this hides the panel without rebuilding.
		m_sBuildPanel.SetVisible( !bMenuShowing );
	}

	//------------------------------------------------------------------------------------------------------------------
	public void SetBuildInteractive(bool bInteractive) {
		m_sBuildButton.interactable = bInteractive;
	}
}
