using UnityEngine;
using TMPro;

// Base of the info panel's boxes (general, building, colonist).
public abstract class InfoBoxBase : MonoBehaviour
{
    protected static int s_nAttributeBarLength = 5;

    private float m_fIconTextSpacing = 10.0f;

    public abstract void Init();
    public abstract void SetInfo(string szInfo);
    public abstract void SetIcons(CardData cardData);

    public void SetVisible(bool bVisible)
    {
        gameObject.SetActive(bVisible);
    }

    // Size the info text to its content and put the icon text below it
    protected void CalculateTextBox(TextMeshProUGUI text, RectTransform textTransform, RectTransform iconTextTransform)
    {
        text.ForceMeshUpdate(true, false);

        Vector2 v2Size = textTransform.sizeDelta;
        v2Size.y = text.textBounds.size.y;
        textTransform.sizeDelta = v2Size;

        Vector2 v2IconPos = iconTextTransform.anchoredPosition;
        v2IconPos.y = textTransform.anchoredPosition.y - v2Size.y - m_fIconTextSpacing;
        iconTextTransform.anchoredPosition = v2IconPos;
    }

    protected string GetFormatedProductionText(CardData cardData)
    {
        return cardData.GetProductionDescription();
    }
}
