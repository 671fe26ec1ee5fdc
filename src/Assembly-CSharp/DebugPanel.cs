using UnityEngine;
using TMPro;

// Lists the queued actions by type, where the scene holds a debug panel.
public class DebugPanel : MonoBehaviour
{
    public TextMeshProUGUI m_Text;

    static DebugPanel m_Instance;

    private string m_szText = "";

    void Awake()
    {
        m_Instance = this;
    }

    void LateUpdate()
    {
        m_Text.text = m_szText;
        m_szText = "";
    }

    public static void SetText(ActionBase sAction)
    {
        if (!m_Instance)
        {
            return;
        }

        m_Instance.m_szText += sAction.GetType().Name + "\n";
    }
}
