/*
 * Lays out a horizontal row of icons with tooltips on a background bar, centring the visible icons
 * and sizing the bar to fit them. Init caches each icon's RectTransform and TooltipTrigger2D in
 * arrays parallel to m_Icons and must run before the setters. Only SetIconVisible triggers a
 * relayout.
 */
using UnityEngine;
using UnityEngine.UI;
using ParhelionTools.Assertions;
using TMPro;

// Script for the attribute bar that appears at the bottom of an info panel
public class IconBar : MonoBehaviour
{
    private const int m_nSizePerIcon = 55;
    private const int m_nBarExtraWidth = 15;

    public Image m_BackgroundBar;
    public TextMeshProUGUI m_HeadingText;
    public Image[] m_Icons;

    private TooltipTrigger2D[] m_aTooltip;
    private RectTransform[] m_IconTransforms;
    private RectTransform m_BarTransform;


    public void Init()
    {
        m_BarTransform = m_BackgroundBar.GetComponent<RectTransform>();

        int nNumIcons = m_Icons.Length;
        m_aTooltip = new TooltipTrigger2D[nNumIcons];
        m_IconTransforms = new RectTransform[nNumIcons];

        for (int i = 0; i < nNumIcons; i++)
        {
            m_IconTransforms[i] = m_Icons[i].GetComponent<RectTransform>();
            m_aTooltip[i] = m_Icons[i].GetComponent<TooltipTrigger2D>();
        }
    }


    /// <summary>
    /// Writes only when the index is below the icon count; otherwise the assertion reports it and
    /// nothing changes.
    /// </summary>
    public void SetSprite(int nIndex, Sprite sprite)
    {
        if (Assert.True(nIndex < m_Icons.Length, "IconBar sprite index out of range."))
        {
            m_Icons[nIndex].sprite = sprite;
        }
    }


    public void SetTooltip(int nIndex, string szTooltip)
    {
        if (Assert.True(nIndex < m_aTooltip.Length, "IconBar tooltip index out of range."))
        {
            m_aTooltip[nIndex].m_szText = szTooltip;
        }
    }


    public void SetIconVisible(int nIndex, bool bVisible)
    {
        if (Assert.True(nIndex < m_Icons.Length, "IconBar sprite index out of range."))
        {
            m_Icons[nIndex].enabled = bVisible;
            RefreshBar();
        }
    }


    /// <summary>
    /// Counts enabled icons, then places the first that many transforms at 55-unit steps centred on
    /// zero. With 3 icons the start is -55, giving -55, 0 and 55. With 4 icons, 55 / 2 is integer
    /// division, so the start is 27 - 110 = -83, giving -83, -28, 27 and 82. The bar width becomes
    /// 55 per icon plus 15, so 4 icons make 235.
    /// </summary>
    void RefreshBar()
    {
        int nCountedIcons = 0;
        foreach (Image iconImage in m_Icons)
        {
            if (iconImage.enabled)
                nCountedIcons++;
        }

        float ficonX = 0.0f;

        // Shorten the distance between icons by half a position for an even number
        if ((nCountedIcons % 2) == 0)
            ficonX += m_nSizePerIcon / 2;

        // Then shift them to the left to center them
        ficonX -= ((nCountedIcons / 2) * m_nSizePerIcon);

        for (int i = 0; i < nCountedIcons; i++)
        {
            Vector2 v2Position = m_IconTransforms[i].anchoredPosition;
            v2Position.x = ficonX + (m_nSizePerIcon * i);

            m_IconTransforms[i].anchoredPosition = v2Position;
        }

        // Finally add disabled space at the end of the bar
        Vector2 size = m_BarTransform.sizeDelta;
        size.x = m_nSizePerIcon * nCountedIcons + m_nBarExtraWidth;

        m_BarTransform.sizeDelta = size;
    }


    public void SetText(string szText)
    {
        m_HeadingText.text = szText;
    }


    public void SetTextColour(Color color)
    {
        m_HeadingText.color = color;
    }


    public void SetTextVisible(bool bVisible)
    {
        m_HeadingText.gameObject.SetActive(bVisible);
    }
}
