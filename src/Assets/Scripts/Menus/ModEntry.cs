/*
 * One mod row. It shows a label prefixed by its index, holds a ModStatus whose folder is set by
 * the caller, and reports clicks through a callback that receives its GameObject. The Toggle holds
 * the live enabled flag, and GetStatus copies it into the status before returning it.
 */
using TMPro;
using UnityEngine;

using UnityEngine.UI;


public class ModEntry : MonoBehaviour
{
	public Image m_sHighlight = null;
	public Image m_sImage = null;
	public TextMeshProUGUI m_sText = null;
	public Toggle m_sToggle = null;

	Button m_sSelectButton = null;

	string m_szText = "";
	string m_szSeparator = ": ";

	ModStatus m_ModStatus = null;
	int m_nIndex = 0;


	private void Awake()
	{
		m_sSelectButton = GetComponent<Button>();
		m_ModStatus = new ModStatus();
	}

	void Start()
	{
		SetHighlighted( false );
	}

	public void SetFolder( string szFolder )
	{
		m_ModStatus.folder = szFolder;
	}

	public void SetText( string szText )
	{
		m_szText = szText;
		// SetText and SetIndex both rebuild the label, so in either order index 3 with text Name
		// gives "3: Name".
		m_sText.text = m_nIndex + m_szSeparator + m_szText;
	}

	public void SetIndex( int nIndex )
	{
		m_nIndex = nIndex;
		m_sText.text = m_nIndex + m_szSeparator + m_szText;
	}

	public void SetOnClickCallback( OnEntryClicked callback )
	{
		m_sSelectButton.onClick.AddListener( () => { callback( gameObject ); } );
	}

	public void SetHighlighted( bool bHightlighed )
	{
		m_sHighlight.enabled = bHightlighed;
	}

	public ModStatus GetStatus()
	{
		m_ModStatus.enabled = m_sToggle.isOn;
		return m_ModStatus;
	}

	public void SetEnabled( bool bEnabled )
	{
		m_ModStatus.enabled = bEnabled;
		m_sToggle.isOn = bEnabled;
	}
}
