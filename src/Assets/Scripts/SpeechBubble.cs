using UnityEngine;
using TMPro;

public class SpeechBubble : MonoBehaviour
{
    //State enum
    private enum EState
    {
        Hidden,
        Visible,
        Appearing,
        Disapearing
    }

    //Unity variables
    public TextMeshPro m_sText;
    public GameObject m_oBackground;
    public GameObject m_oTail;

    //Private variables
    private Vector3 m_v3TailSize = Vector3.zero;
    private Vector3 m_v3TailOffset = new Vector3(-0.04f, 0.03f, 0.0f);
    private Vector3 m_v3SpeechOffset = new Vector3(-0.2f, 0.8f, -0.6f);
    private float m_fMargin = 0.2f;
    /// <summary>
    /// Speeds scale a 0 to 1 timer, so showing takes 1 second and hiding 0.2 seconds. The visible
    /// duration is in plain seconds.
    /// </summary>
    private float m_fShowSpeed = 1.0f;
    private float m_fHideSpeed = 5.0f;
    private float m_fVisibleDuration = 3.0f;

    private SpriteRenderer m_sTailRenderer;
    private BoxCollider2D m_sCollider;

    private float m_fTimer;
    private EState m_eState;

    // Start is called before the first frame update
    void Start()
    {        
        //Cache components
        m_sTailRenderer = m_oTail.GetComponent<SpriteRenderer>();
        // The tail size read next is used by SetSpeech, so it is still zero if SetSpeech runs
        // before Start.
        m_sCollider = GetComponent<BoxCollider2D>();

        //Get tail size for layout
        m_v3TailSize = m_sTailRenderer.bounds.size;
    }

    // Update is called once per frame
    void Update()
    {
        switch (m_eState)
        {
            case EState.Visible:
            {
                //Increment timer
                m_fTimer += Time.deltaTime;

                //Waiting for interact message
                if (m_fTimer >= m_fVisibleDuration)
                {
                    m_fTimer = 0.0f;

                    m_eState = EState.Disapearing;
                }
            }
            break;
            case EState.Appearing:
            {
                //Increment timer
                m_fTimer += Time.deltaTime * m_fShowSpeed;

                float t = EaseBounce(m_fTimer);

                // LerpUnclamped keeps EaseBounce's overshoot above 1, which gives the bounce. z
                // stays 1 so only width and height animate.
                Vector3 v3LocalScale = Vector3.LerpUnclamped(Vector3.zero, Vector3.one, t);
                v3LocalScale.z = 1.0f;
                transform.localScale = v3LocalScale;

                if (m_fTimer >= 1.0f)
                {
                    m_fTimer = 0.0f;

                    m_eState = EState.Visible;
                }
            }
            break;
            case EState.Disapearing:
            {
                //Increment timer
                m_fTimer += Time.deltaTime * m_fHideSpeed;

                // Lerp clamps, so a timer past 1 on the last frame gives exactly zero scale.
                Vector3 v3LocalScale = Vector3.Lerp(Vector3.one, Vector3.zero, m_fTimer);
                v3LocalScale.z = 1.0f;
                transform.localScale = v3LocalScale;

                if (m_fTimer >= 1.0f)
                {
                    m_fTimer = 0.0f;

                    // Detached from the card once fully shrunk, so the bubble no longer follows
                    // it.
                    m_eState = EState.Hidden;

                    //Removes parent
                    transform.SetParent(null);
                    //Make sure any rotation is undone
                    transform.localRotation = Quaternion.identity;
                }
            }
            break;
        }
    }

    public void SetSpeech(GameObject oCard, string szText)
    {
        //Update text
        m_sText.text = szText;

        //Changes must be applied before text bounds are valid
        m_sText.ForceMeshUpdate(true, false);

        //Scale background to content, with margin            
        Vector3 v3Size = m_sText.textBounds.size;
        // Text bounds of 1.0 by 0.4 with margin 0.2 give a 1.2 by 0.6 background. The x offset is
        // then -0.6, the y offset is half the tail height plus 0.3, and the tail offset is added.
        v3Size.x += m_fMargin;
        v3Size.y += m_fMargin;
        m_oBackground.transform.localScale = v3Size;

        //Update size of collider
        m_sCollider.size = v3Size;

        //Shift background so bottom is the same with different sized text
        //Also line text up with center off background
        Vector3 v3Offset = m_oBackground.transform.localPosition;
        v3Offset.x = -(v3Size.x * 0.5f);
        v3Offset.y = (m_v3TailSize.y * 0.5f) + (v3Size.y * 0.5f);
        v3Offset += m_v3TailOffset;
        m_oBackground.transform.localPosition = v3Offset;
        m_sText.transform.localPosition = v3Offset;

        //Sync offset with collider
        m_sCollider.offset = v3Offset;

        //Set bubble to card
        transform.SetParent(oCard.transform);

        //Offset bubble from card
        transform.localPosition = m_v3SpeechOffset;
        transform.localRotation = Quaternion.identity;
    }

    void SetVisible(bool bVisible)
    {
        m_oBackground.SetActive(bVisible);
        m_oTail.SetActive(bVisible);
        m_sText.gameObject.SetActive(bVisible);
    }

    public void Show()
    {
        //Start appearing animation
        m_fTimer = 0.0f;

        m_eState = EState.Appearing;
        
        SetVisible(true);
    }

    public void Hide()
    {
        //Immediate for now
        m_eState = EState.Disapearing;

        // The state stays Disapearing, not Hidden, so GetVisible stays true until Update finishes
        // the shrink. The timer is not reset, so a value already at 1 or more finishes on the next
        // frame.
        SetVisible(false);

        //Removes parent, in case hide is called when parent is absent
        transform.SetParent(null);
    }

    public bool GetVisible()
    {
        return m_eState != EState.Hidden;
    }

    public float GetTimer()
    {
        return m_fTimer;
    }

    private float EaseBounce(float t)
    {
        // Ease-out that is 0 at t=0 and 1 at t=1 and overshoots in between. For example, t=0.1
        // gives 0.5*sin(pi/6)+1 = 1.25. The ends are clamped so a timer past 1 gives exactly full
        // scale.
        float c4 = (2.0f * Mathf.PI) / 3.0f;
        
        if (t <= 0.0f)
        {
            return 0.0f;
        }

        if (t >= 1.0f)
        {
            return 1.0f;
        }

        return Mathf.Pow(2.0f, -10.0f * t) * Mathf.Sin((t * 10.0f - 0.75f) * c4) + 1.0f;
    }

    private void OnMouseDown()
    {
        // Relies on the BoxCollider2D sized in SetSpeech. A click dismisses the bubble early,
        // shrinking from full scale.
        if (m_eState == EState.Visible || m_eState == EState.Appearing)
        {
            m_fTimer = 0.0f;

            m_eState = EState.Disapearing;
        }
    }
}
