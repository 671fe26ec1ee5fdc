/*
 * Every LateUpdate stacks the active buttons of the OptionPanel on the same object downwards from
 * y 0, keeping each button's x. Inactive buttons take no room and keep their old positions.
 */
using UnityEngine;

// Arranges the option buttons of an OptionPanel in a column, top to bottom.
public class OptionLayoutGroup : MonoBehaviour
{
    public float m_fSpacing = 10.0f;

    private OptionPanel m_OptionPanel;

    void Awake()
    {
        m_OptionPanel = GetComponent<OptionPanel>();
    }

    void LateUpdate()
    {
        float fY = 0.0f;
        foreach (GameObject oButton in m_OptionPanel.m_aButtons)
        {
            if (!oButton.activeSelf)
            {
                continue;
            }

            RectTransform sTransform = oButton.GetComponent<RectTransform>();
            sTransform.anchoredPosition = new Vector2(sTransform.anchoredPosition.x, fY);
            // Example: two active buttons 40 high with spacing 10 sit at y 0 and y -50.
            fY -= sTransform.sizeDelta.y + m_fSpacing;
        }
    }
}
