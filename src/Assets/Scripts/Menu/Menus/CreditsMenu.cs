/*
 * Shows and hides the credits popup panel found on the same object, placing it at the origin, and
 * records whether it is showing so callers can query it.
 */
using UnityEngine;


public class CreditsMenu : MonoBehaviour
{
	PopupPanel m_PopupPanel = null;

	bool m_bShowing = false;


	private void Awake()
	{
		m_PopupPanel = GetComponent<PopupPanel>();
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
}
