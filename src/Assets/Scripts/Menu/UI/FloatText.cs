/*
 * Drifts the text upward every frame while its alpha fades from opaque to zero over m_fLifetime
 * seconds, and passes its object to the float text manager's Deallocate once it is nearly
 * transparent.
 */
using UnityEngine.UI;
using UnityEngine;

public class FloatText : MonoBehaviour
{
    float m_fSpeed = 20;
    float m_fLifetime = 0.5f;

    FloatTextManager m_sFloatTextManager;

    Text m_Text;


    void Awake()
    {
        m_Text = this.GetComponent<Text>();

    }


    void Start()
    {
        UIManager sUIManager = UIManager.GetInstance();

        m_sFloatTextManager = sUIManager.GetFloatTextManager();
       
    }


    void Update()
    {
        gameObject.transform.localPosition += Vector3.up * m_fSpeed * Time.deltaTime;

        if(m_Text.canvasRenderer.GetAlpha()<=0.01f)
        {
            m_sFloatTextManager.Deallocate(gameObject);
        }

    }


    public void Show(string szText)
    {
        m_Text.text = szText;
        // Setting alpha to 1 instantly makes the fade on the next line start from opaque, even if
        // this text had already faded.
        m_Text.CrossFadeAlpha(1, 0, true);
        m_Text.CrossFadeAlpha(0, m_fLifetime, false);
    }
}
