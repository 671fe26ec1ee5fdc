using UnityEngine;

public class TooltipTrigger3D : MonoBehaviour
{
    [TextArea(3, 10)]
    public string m_szText = "";
    private bool m_bVisible = true;

    private TooltipPanel m_TooltipPanel;

    // Start is called before the first frame update
    void Start()
	{
		UIManager sUIManager = UIManager.GetInstance();
		m_TooltipPanel = sUIManager.GetTooltipPanel();
	}

    /// <summary>
    /// OnMouseEnter and OnMouseExit need a collider on this object.
    /// </summary>
    void OnMouseEnter()
    {
        StartHover();
    }

    void OnMouseExit()
    {
        StopHover();
    }

    private void StartHover()
    {
        // An invisible trigger neither shows nor hides, so it cannot close a tooltip shown for
        // another object.
        if (m_bVisible && m_szText.Length > 0)
        {
            m_TooltipPanel.ShowTooltip(m_szText);
        }
    }

    private void StopHover()
    {
        if (m_bVisible)
        {
            m_TooltipPanel.HideTooltip();
        }
    }

    public void SetVisible(bool bVisible)
    {
        // Hides only when changing from visible to hidden.
        if(m_bVisible && !bVisible)
        {
            m_TooltipPanel.HideTooltip();
        }
        m_bVisible = bVisible; //Set after hiding to make sure we get the one we were showing
    }
}
