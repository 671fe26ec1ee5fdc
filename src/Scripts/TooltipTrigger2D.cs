/*
 * Forwards pointer enter and exit, plus UI select and deselect, to the shared TooltipPanel from
 * UIManager, so the panel shows m_szText or hides it again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TooltipTrigger2D : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
{
	/// <summary>
	/// Set in the inspector or, on stat readouts, rewritten every frame by a StatUI subclass, so
	/// hovering shows the latest text.
	/// </summary>
	[TextArea(3, 10)]
	public string m_szText;

	private TooltipPanel m_TooltipPanel;

	// Start is called before the first frame update
	void Start()
	{
		UIManager sUIManager = UIManager.GetInstance();
		m_TooltipPanel = sUIManager.GetTooltipPanel();
	}

	public void OnPointerEnter(PointerEventData eventData)
    {
		StartHover();
    }

	public void OnSelect(BaseEventData eventData)
	{
		StartHover();
	}

	public void OnPointerExit(PointerEventData eventData)
    {
		StopHover();
	}

	public void OnDeselect(BaseEventData eventData)
	{
		StopHover();
	}

	private void StartHover()
	{
        // Empty text shows nothing, but exit and deselect still call HideTooltip.
        if (m_szText != "")
        {
            m_TooltipPanel.ShowTooltip(m_szText);
        }
    }

	private void StopHover()
	{
        m_TooltipPanel.HideTooltip();
    }
}
