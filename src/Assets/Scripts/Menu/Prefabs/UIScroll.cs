/*
 * Lays out toggles in pages of 7 columns by 2 rows on a panel, and slides that panel one page
 * width at a time. AddElement places each toggle from its index and records the rightmost x
 * reached; ScrollRight uses that value as its limit. Each scroll is eased with SmoothStep over
 * unscaled time, and scroll requests are ignored while one is still running.
 */
using System.Collections.Generic;
using ParhelionTools.Assertions;
using UnityEngine;


public class UIScroll : MonoBehaviour
{
	public GameObject m_ScrollPanel = null;
	RectTransform m_ScrollPanelTransform = null;

	/// <summary>
	/// Gap in canvas units between neighbouring buttons, used both across and down.
	/// </summary>
	private const float m_fOffset = 83.0f;
	private const int m_nHorizontalButtons = 7;
	private const int m_nVerticalButtons = 2;

	/// <summary>
	/// Distance between pages, and how far each scroll moves the panel.
	/// </summary>
	private const float m_fScrollWidth = 581.0f;
	private const float m_fMinScroll = 2.0f;

	float m_fRightMostX = 0.0f;
	float m_fLerpTimer = 0.0f;

	private const float m_fScrollSpeed = 5.0f;

	bool m_bMoving = false;

	// Button Data
	List<ScenarioToggle> m_ButtonList = new List<ScenarioToggle>();

	Vector2 m_v2StartPos = Vector2.zero;
	Vector2 m_v2TargetPos = Vector2.zero;
	

	private void Awake()
	{
		m_ScrollPanelTransform = m_ScrollPanel.GetComponent<RectTransform>();
		m_v2StartPos = m_ScrollPanelTransform.anchoredPosition;
		m_v2TargetPos = m_ScrollPanelTransform.anchoredPosition;
	}

	void Update()
	{
		if( m_bMoving )
		{
			// At speed 5 the timer reaches 1 after about 0.2 seconds. Unscaled time keeps the
			// scroll running while the game is paused.
			m_fLerpTimer += Time.unscaledDeltaTime * m_fScrollSpeed;
			if( m_fLerpTimer > 1 )
			{
				m_fLerpTimer = 1;
				m_bMoving = false;
			}

			// Calculate how much we need to move
			m_ScrollPanelTransform.anchoredPosition = Vector2.Lerp( m_v2StartPos, m_v2TargetPos, Mathf.SmoothStep( 0.0f, 1.0f, m_fLerpTimer ) );
		}
	}


	// Use button press
	public void ScrollLeft()
	{
		if( m_bMoving )
		{
			return;
		}

		// Check if we can move
		Vector2 v = m_ScrollPanelTransform.anchoredPosition;
		// Only allowed while the panel is left of its start, meaning x below -578. From x = -581
		// the target becomes 0.
		if( v.x + m_fScrollWidth < 3.0f )
		{
			v.x += m_fScrollWidth;

			m_v2TargetPos = v;
			m_v2StartPos = m_ScrollPanelTransform.anchoredPosition;
			m_fLerpTimer = 0.0f;

			m_bMoving = true;
		}
	}

	public void ScrollRight()
	{
		if( m_bMoving )
		{
			return;
		}

		// Check if we can move
		Vector2 v = m_ScrollPanelTransform.anchoredPosition;
		// With 15 buttons the rightmost sits at x = 581. From 0, one scroll reaches -581, which is
		// allowed; a second would reach -1162 and is refused.
		if( v.x - m_fScrollWidth >= -m_fRightMostX )
		{
			v.x -= m_fScrollWidth;

			m_v2TargetPos = v;
			m_v2StartPos = m_ScrollPanelTransform.anchoredPosition;
			m_fLerpTimer = 0.0f;

			m_bMoving = true;
		}
	}


	// Button Functions

	public void AddElement( ScenarioToggle sToggle )
	{
		// Store our parent
		sToggle.transform.SetParent( m_ScrollPanel.transform, false );
		RectTransform sRectTransform = sToggle.GetComponent<RectTransform>();

		// Get our position in the layout
		int nItems = m_ButtonList.Count;

		// Index 16 gives column 2, row 16/7 = 2 wrapped to 0, and page 1. That places it at x =
		// 2*83 + 581 = 747 and y = 0.
		int x = nItems % m_nHorizontalButtons;
		int y = nItems / m_nHorizontalButtons;
		y = y % m_nVerticalButtons;
		int z = nItems / (m_nHorizontalButtons * m_nVerticalButtons);

		// Set our position
		Vector2 v = sRectTransform.anchoredPosition;
		v.x = ( x * m_fOffset) + (z * m_fScrollWidth);
		v.y = y * -m_fOffset;
		sRectTransform.anchoredPosition = v;

		// Check if we have a new rightmost point to scroll
		if( v.x > m_fRightMostX )
		{
			m_fRightMostX = v.x;
		}

		// Add it to our list of data
		m_ButtonList.Add( sToggle );
	}

	public int GetButtonCount()
	{
		return m_ButtonList.Count;
	}

	public ScenarioToggle GetButtonByIndex( int nIndex )
	{
		// When the index is past the end, the assertion fails and null is returned instead of a
		// toggle.
		if( Assert.True( nIndex < m_ButtonList.Count, "Button index out of range" ) )
		{
			return m_ButtonList[nIndex];
		}

		return null;
	}

	public void Reset()
	{
		// Clear our button dict
		m_ButtonList.Clear();

		// The toggle objects and the panel position are left as they are; ButtonMenu.Reset
		// destroys the objects before calling this.
		m_fRightMostX = 0.0f;
	}
}
