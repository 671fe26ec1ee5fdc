/*
 * Shows mod entries as a vertical list inside a panel that a scrollbar moves. Add configures and
 * parents an entry, and Refresh lays the entries out in list order and sizes the scrollbar, so
 * call it after adding. Update moves the panel every frame by the scrollbar value times the scroll
 * distance. MoveEntryUp and MoveEntryDown swap neighbours in the list and refresh. GetModStatus
 * reads the entries in the same list order, so the returned array follows what is displayed.
 */
using UnityEngine;
using System.Collections.Generic;
using ParhelionTools.Assertions;
using UnityEngine.UI;

public class UIScrollView : MonoBehaviour
{
	public RectTransform m_sScrollPanel;
	public Scrollbar m_sScrollBar;

	/// <summary>
	/// The list order is the display order, the index given to each ModEntry, and the order of
	/// GetModStatus.
	/// </summary>
	List<RectTransform> m_aChildrenTransforms = new List<RectTransform>();
	/// <summary>
	/// Captured in Start; all scrolling is measured as an offset from this y.
	/// </summary>
	float m_fStartY;
	/// <summary>
	/// Distance the panel travels at full scroll; it is 0 while the content fits.
	/// </summary>
	float m_fScrollSize = 0f;
	/// <summary>
	/// A negative spacing places later entries further down: entry i sits at y = -5 - 62i, so the
	/// third entry (i = 2) is at -129.
	/// </summary>
	float m_fSpacingY = -62;
	float m_fOffsetX = 5;
	float m_fOffsetY = -5;
	float m_fScrollPadding = 10;

	void Start()
	{
		m_fStartY = m_sScrollPanel.anchoredPosition.y;
	}

	void Update()
	{
		Vector2 v2Position = m_sScrollPanel.anchoredPosition;
		// A scrollbar value of 0 leaves the panel at its start, while 1 raises it by the full
		// scroll distance and brings the last entry into view.
		v2Position.y = m_fStartY + m_fScrollSize * m_sScrollBar.value;

		m_sScrollPanel.anchoredPosition = v2Position;
	}

	/// <summary>
	/// Configures the entry from the mod data but does not position it; Refresh does that.
	/// </summary>
	public void Add(GameObject oObject, ModData data, OnEntryClicked callback)
	{
		ModEntry modEntry = oObject.GetComponent<ModEntry>();
		modEntry.SetText(data.GetDisplayName());
		modEntry.SetOnClickCallback(callback);
		modEntry.SetFolder(data.GetFolder());
		modEntry.SetEnabled(data.GetEnabled());

		RectTransform sChildTransform = oObject.GetComponent<RectTransform>();
        // Passing false keeps the entry's local layout values instead of preserving its world
        // position.
        sChildTransform.SetParent(m_sScrollPanel, false);
        
        m_aChildrenTransforms.Add(sChildTransform);
	}

	public void Refresh()
    {
		RefreshLayout();
		RefreshScrollArea();
	}

	/// <summary>
	/// Also updates each ModEntry's index, so the indices follow any reordering.
	/// </summary>
	void RefreshLayout()
    {
		for (int i = 0; i < m_aChildrenTransforms.Count; i++)
		{
			RectTransform child = m_aChildrenTransforms[i];

			ModEntry modEntry = child.gameObject.GetComponent<ModEntry>();
			modEntry.SetIndex(i);

			Vector2 v2AnchoredPosition = child.anchoredPosition;
			v2AnchoredPosition.x = m_fOffsetX;
			v2AnchoredPosition.y = m_fOffsetY + m_fSpacingY * i;
			child.anchoredPosition = v2AnchoredPosition;
		}
	}

	/// <summary>
	/// An empty list returns early, leaving the previous scroll distance and handle size unchanged.
	/// </summary>
	void RefreshScrollArea()
    {
		if(m_aChildrenTransforms.Count == 0)
        {
			return;
        }

		RectTransform sFirstTransform = m_aChildrenTransforms[0];
		RectTransform sLastTransform = m_aChildrenTransforms[m_aChildrenTransforms.Count - 1];
		
		// The visible height is taken from the panel's own offsets.
		float fViewHeight = Mathf.Abs(m_sScrollPanel.offsetMax.y - m_sScrollPanel.offsetMin.y);
		// The content height runs from the top of the first entry to the bottom of the last one,
		// so entries must be laid out before this is measured.
		float fContentSize = Mathf.Abs(sFirstTransform.offsetMax.y - sLastTransform.offsetMin.y);
		
		float fSize = 1;
		m_fScrollSize = 0f;
		// When the content overflows, the handle shrinks in proportion and the travel covers the
		// overflow plus padding. For example, a view of 300 and content of 600 give a handle size
		// of 0.5 and a travel of 310. Otherwise the handle fills the bar and nothing scrolls.
		if (fContentSize > fViewHeight && fContentSize > 0)
        {
			fSize = fViewHeight / fContentSize;
			m_fScrollSize = fContentSize - fViewHeight + m_fScrollPadding;
        }

		m_sScrollBar.size = fSize;
	}

	public void MoveEntryUp(GameObject oEntry)
    {
		int nIndex = GetIndexByObject(oEntry);
		// Covers both an entry that is not found (-1) and the top entry.
		if(nIndex <= 0)
        {
			return; // Can't move up
        }

		int nOtherIndex = nIndex - 1;
		RectTransform sTempTransform = m_aChildrenTransforms[nOtherIndex];
		m_aChildrenTransforms[nOtherIndex] = m_aChildrenTransforms[nIndex];
		m_aChildrenTransforms[nIndex] = sTempTransform;

		Refresh();
	}

	public void MoveEntryDown(GameObject oEntry)
	{
		int nIndex = GetIndexByObject(oEntry);
		// Rejects an entry that is not found or is already last.
		if (nIndex < 0 || nIndex >= m_aChildrenTransforms.Count - 1)
		{
			return; // Can't move down
		}

		int nOtherIndex = nIndex + 1;
		RectTransform sTempTransform = m_aChildrenTransforms[nOtherIndex];
		m_aChildrenTransforms[nOtherIndex] = m_aChildrenTransforms[nIndex];
		m_aChildrenTransforms[nIndex] = sTempTransform;

		Refresh();
	}

	/// <summary>
	/// Linear search by GameObject identity; returns -1 if the object is not in the list.
	/// </summary>
	int GetIndexByObject(GameObject oObject)
	{
		for(int i = 0; i < m_aChildrenTransforms.Count; i++)
        {
			if(m_aChildrenTransforms[i].gameObject == oObject)
            {
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// One status per entry, in the current display order.
	/// </summary>
	public ModStatus[] GetModStatus()
    {
		ModStatus[] modStatus = new ModStatus[m_aChildrenTransforms.Count];

		for(int i = 0; i < m_aChildrenTransforms.Count; i++)
        {
			ModEntry modEntry = m_aChildrenTransforms[i].gameObject.GetComponent<ModEntry>();
			modStatus[i] = modEntry.GetStatus();
		}

		return modStatus;
	}
}
