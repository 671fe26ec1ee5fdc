/*
 * Shows the popup panel on the same object at the origin and hides it, without recording whether
 * it is showing.
 */
using UnityEngine;


public class PauseMenu : MonoBehaviour
{
	PopupPanel m_PopupPanel = null;


	private void Awake()
	{
		m_PopupPanel = GetComponent<PopupPanel>();
	}

	public void Show()
	{
		m_PopupPanel.Show( Vector3.zero );
	}

	public void Hide()
	{
		m_PopupPanel.Hide();
	}
}
