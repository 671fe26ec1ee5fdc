using UnityEngine;

//This class exists to standardise the non-motion variables of the resource tray container
public class ResourceTray : MonoBehaviour
{
    //Panel game objects
    public GameObject m_oFoodPanel;
    public GameObject m_oWaterPanel;
    public GameObject m_oMaterialPanel;
    public GameObject m_oPolymerPanel;
    public GameObject m_oPowerPanel;
    public GameObject m_oColonistPanel;
    public GameObject m_oPollutionPanel;
    public GameObject m_oMoralePanel;
    public GameObject m_oDefencePanel;
    public GameObject m_oThreatPanel;

    //Unity functions
    private void Awake()
    {
        //Set up non-motion panel scripting
        m_oFoodPanel.AddComponent<StatUIFood>();
        // Every panel field must be assigned in the scene. AddComponent adds a new instance each
        // time, so the panels should not already carry these components.
        m_oWaterPanel.AddComponent<StatUIWater>();
        m_oMaterialPanel.AddComponent<StatUIMaterials>();
        m_oPolymerPanel.AddComponent<StatUIPolymers>();
        m_oPowerPanel.AddComponent<StatUIPower>();
        m_oColonistPanel.AddComponent<StatUIColonist>();
        m_oPollutionPanel.AddComponent<StatUIPollution>();
        m_oMoralePanel.AddComponent<StatUIMorale>();
        m_oDefencePanel.AddComponent<StatUIDefence>();
        m_oThreatPanel.AddComponent<StatUIThreat>();
    }
}
