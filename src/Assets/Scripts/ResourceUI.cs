/*
 * Holds a stat's icon and two text fields. Each setter skips its write when its text field is
 * unassigned, so a prefab may omit either field.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ResourceUI : MonoBehaviour
{
    //Unity variables
    public Image m_StatIcon;
    public TextMeshProUGUI m_StatText;
    public TextMeshProUGUI m_ProductionText;

    //Public functions
    public void SetStatText(string szText)
    {
        if (m_StatText)
        {
            m_StatText.text = szText;
        }
    }

    public void SetProductionText(string szText)
    {
        if (m_ProductionText)
        {
            m_ProductionText.text = szText;
        }
    }
};
