using TMPro;
using UnityEngine;

public class CombatStat : MonoBehaviour 
{
	public TextMeshPro	m_Text;
	public EResource 		m_eResource = EResource.Defence;
	
	ResourceManager		m_ResourceManager;
	
	// Use this for initialization
	void Start () 
	{
        var gameManager = GameManager.GetInstance();
        m_ResourceManager = gameManager.GetResourceManager();
    }
	
	// Update is called once per frame
	void Update () 
	{
		// Read every frame so the text follows surplus changes. Start must have cached the manager
		// first.
		int value = m_ResourceManager.GetSurplus(m_eResource);
		m_Text.text = value.ToString();
	}
}
