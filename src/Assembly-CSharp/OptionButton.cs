/*
 * Wraps one option button: Awake caches the Button, SetText changes its label, and SetEnabled
 * toggles whether it can be clicked without hiding it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


[RequireComponent(typeof(LayoutElement))]
[RequireComponent(typeof(Button))]

public class OptionButton : MonoBehaviour
{
    public TextMeshProUGUI m_sText;

    private Button m_sButton;


    void Awake()
    {
        m_sButton = GetComponent<Button>();
    }


    public void SetText(string szText)
    {
        m_sText.text = szText;
    }


    public void SetEnabled(bool bEnabled)
    {
        m_sButton.interactable = bEnabled;
    }
}
