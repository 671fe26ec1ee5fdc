using System.Collections.Generic;
using TMPro;
using UnityEngine;


public class ButtonMenu : MonoBehaviour
{
	public GameObject m_oButtonPrefab = null;
	public TextMeshProUGUI m_TitleText = null; 

	public UIScroll m_sUIScroll = null;

	bool m_bAllowMultiple = false;

	/// <summary>
	/// In single-select mode this is the one toggle that may stay on.
	/// </summary>
	ScenarioToggle m_LastActivated = null;  // When we don't allow multiple toggles, this is the last activated


	// Add a button
	public void AddButton( string szButtonText )
	{
		GameObject oButtonObj = Instantiate( m_oButtonPrefab );
		ScenarioToggle sToggle = oButtonObj.GetComponent<ScenarioToggle>();

		// The first button added is the active toggle
		bool bFirstButton = m_sUIScroll.GetButtonCount() == 0;
		if( bFirstButton )
		{
			m_LastActivated = sToggle;
		}
		else
		{
			// Make sure we dont already have a toggle on, in case something has been set around us
			sToggle.SetIsOn( false );
		}

		sToggle.SetData( szButtonText );
		sToggle.SetListener( ButtonToggled );

		m_sUIScroll.AddElement( sToggle );
	}

	public void Reset()
	{
		// Read the count before UIScroll.Reset empties the list. Destroy itself is deferred to the
		// end of the frame.
		int nButtonCount = m_sUIScroll.GetButtonCount();
		for( int i = 0; i < nButtonCount; i++ )
		{
			Destroy( m_sUIScroll.GetButtonByIndex( i ).gameObject );
		}
		m_sUIScroll.Reset();

		m_LastActivated = null;
	}


	// Text
	public void SetTitle( string szText )
	{
		m_TitleText.text = szText;
	}

	// Toggle
	public void SetAllowMultiple( bool bAllow )
	{
		m_bAllowMultiple = bAllow;
	}

	/// <summary>
	/// Fires on both on and off.
	/// </summary>
	public void ButtonToggled( ScenarioToggle toggle )
	{
		if( !m_bAllowMultiple )
		{
			// Make sure only one toggle is on
			if( (m_LastActivated != null) && (m_LastActivated != toggle) )
			{
				// This re-enters ButtonToggled for the old toggle. It matches m_LastActivated, so
				// nothing more happens, and the assignment below then wins.
				m_LastActivated.SetIsOn( false );
			}
			
			m_LastActivated = toggle;
		}
	}

	/// <summary>
	/// Returns an empty string when the last toggle is off or none exists.
	/// </summary>
	public string GetLastData()
	{
		if( m_LastActivated != null && m_LastActivated.GetIsOn() )
		{
			return m_LastActivated.GetData();
		}

		return "";
	}

	public bool GetAtLeastOneClicked()
	{
		return m_LastActivated != null && m_LastActivated.GetIsOn();
	}

	public void GetSelectedData( ref List<string> dataList )
	{
		// The list is cleared first, then filled in display order.
		dataList.Clear();

		int nButtonCount = m_sUIScroll.GetButtonCount();
		for( int i = 0; i < nButtonCount; i++ )
		{
			ScenarioToggle sButton = m_sUIScroll.GetButtonByIndex( i );
			if( sButton.GetIsOn() )
			{
				string szData = sButton.GetData();
				dataList.Add( szData );
			}
		}
	}
}
