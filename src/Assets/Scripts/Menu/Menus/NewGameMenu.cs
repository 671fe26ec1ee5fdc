using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class NewGameMenu : MonoBehaviour
{
	public ButtonMenu m_sScenarioButtonMenu = null;
	public ButtonMenu m_sAnomalyButtonMenu = null;
	public Button m_sPlayButton = null;

	ScenarioFactory m_ScenarioFactory = null;
	PopupPanel m_PopupPanel = null;

	List<string> m_AnomalyList = new List<string>();

	string m_szScenarioTitle = "Scenario";
	string m_szAnomalyTitle = "Anomaly";

	bool m_bShowing = false;


	private void Awake()
	{
		m_PopupPanel = GetComponent<PopupPanel>();
	}

	/// <summary>
	/// Called from MenuLoadScriptsState.OnEnter. It must run before LoadButtons, which uses
	/// m_ScenarioFactory.
	/// </summary>
	public void Init()
	{
		MainMenuManager sManager = MainMenuManager.GetInstance();

		// Store the scenario factory
		m_ScenarioFactory = sManager.GetScenarioFactory();

		// Setup the buttons
		m_sScenarioButtonMenu.SetTitle( m_szScenarioTitle );
		m_sScenarioButtonMenu.SetAllowMultiple( false );

		m_sAnomalyButtonMenu.SetTitle( m_szAnomalyTitle );
		m_sAnomalyButtonMenu.SetAllowMultiple( true );
	}

	/// <summary>
	/// Runs every frame, so Play is disabled until a scenario toggle is on, including before any
	/// buttons exist.
	/// </summary>
	private void Update()
	{
		// Check our  state of all our scenario toggles
		// Only allow us to play if we have one activated
		bool bPlayable = m_sScenarioButtonMenu.GetAtLeastOneClicked();

		m_sPlayButton.interactable = bPlayable;
	}

	public void LoadButtons()
	{
		// Clearing first stops a repeated load from duplicating buttons.
		m_sScenarioButtonMenu.Reset();
		m_sAnomalyButtonMenu.Reset();

		// Add in our buttons
		int nScenarioCount = m_ScenarioFactory.GetScenarioCount();
		for( int i = 0; i < nScenarioCount; i++ )
		{
			// Get our scenario data
			ScenarioData sScenarioData = m_ScenarioFactory.GetScenarioByIndex( i );
			// Null entries are skipped, so a button's position may differ from its factory index.
			// The prototype name is the button's data.
			if( sScenarioData != null )
			{
				// Add to our list
				m_sScenarioButtonMenu.AddButton( sScenarioData.GetPrototypeName() );
			}
		}

		int nAnomalyCount = m_ScenarioFactory.GetAnomalyCount();
		for( int i = 0; i < nAnomalyCount; i++ )
		{
			// Get our anomaly data
			AnomalyData sAnomalyData = m_ScenarioFactory.GetAnomalyByIndex( i );
			if( sAnomalyData != null )
			{
				// Add to our list
				m_sAnomalyButtonMenu.AddButton( sAnomalyData.GetPrototypeName() );
			}
		}
	}

	public void Show()
	{
		m_bShowing = true;
		m_PopupPanel.Show( Vector3.zero );
	}

	public void Hide()
	{
		m_bShowing = false;
		m_PopupPanel.Hide();
	}

	public bool GetIsShowing()
	{
		return m_bShowing;
	}

	// Functions

	public void ApplyResults()
	{
		// Get what we have clicked on
		StaticData.SetScenarioID( m_sScenarioButtonMenu.GetLastData() );

		StaticData.ResetAnomalyList();

		// The member list is reused, and GetSelectedData clears it first.
		m_sAnomalyButtonMenu.GetSelectedData( ref m_AnomalyList );

		int nAnomalyCount = m_AnomalyList.Count;

		for( int i = 0; i < nAnomalyCount; i++ )
		{
			StaticData.AddAnomalyID( m_AnomalyList[i] );
		}
	}
}
