/*
 * Wraps the UI Toggle on the same object and keeps a data string that also becomes its visible
 * label. Value changes are forwarded to a callback that receives the toggle itself.
 */
using UnityEngine;
using UnityEngine.UI;


public partial class ScenarioToggle : MonoBehaviour
{
	public Text m_Text = null;

	Toggle m_sToggle = null;
	string m_szData = "";


	private void Awake()
	{
		m_sToggle = GetComponent<Toggle>();
	}

	public bool GetIsOn()
	{
		return m_sToggle.isOn;
	}

	public void SetIsOn( bool bIsOn )
	{
		m_sToggle.isOn = bIsOn;
	}

	public void SetData( string szData )
	{
		m_Text.text = szData;
		m_szData = szData;
	}

	public string GetData()
	{
		return m_szData;
	}

	public void SetListener( ToggleCallback callback )
	{
		// The callback gets this toggle rather than the new value, so it must read GetIsOn. Each
		// call adds one more listener.
		m_sToggle.onValueChanged.AddListener( (bool bOn) => { callback( this ); } );
	}
}
