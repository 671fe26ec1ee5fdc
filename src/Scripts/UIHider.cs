/*
 * Slides a RectTransform between its starting anchored position and that position plus
 * m_v2HiddenOffset. Show and Hide set a transition state. Update lerps the position over
 * 1/m_fLerpSpeed seconds (0.2 s at speed 5), then snaps to the end point and resets the timer.
 */
using UnityEngine;

public class UIHider : MonoBehaviour
{
    public Vector2 m_v2HiddenOffset = Vector2.zero;

    private RectTransform m_RectTransform;
    /// <summary>
    /// Captured once in Awake and used as the visible position from then on.
    /// </summary>
    private Vector2 m_v2VisiblePos = Vector2.zero;
    private float m_fLerpSpeed = 5.0f;

    private EState m_eState = EState.Visible;
    private float m_fLerpTimer = 0.0f;

    void Awake()
    {
        m_RectTransform = GetComponent<RectTransform>();
        m_v2VisiblePos = m_RectTransform.anchoredPosition;//The score bar likes to slide down on start, this should fix that.
    }

    void Update()
    {
        switch(m_eState)
        {
            case EState.Showing:
            {
                // The timer runs from 0 to 1 and Vector2.Lerp clamps it, so after 0.1 s at speed 5
                // the panel is halfway.
                m_fLerpTimer += Time.deltaTime * m_fLerpSpeed;
                Vector2 v2Hidden = m_v2VisiblePos + m_v2HiddenOffset;
                m_RectTransform.anchoredPosition = Vector2.Lerp(v2Hidden, m_v2VisiblePos, m_fLerpTimer);
                if (m_fLerpTimer >= 1.0f)
                {
                    m_RectTransform.anchoredPosition = m_v2VisiblePos;
                    m_eState = EState.Visible;
                    m_fLerpTimer = 0.0f;
                }
                break;
            }
            case EState.Hidding:
            {
                m_fLerpTimer += Time.deltaTime * m_fLerpSpeed;
                Vector2 v2Hidden = m_v2VisiblePos + m_v2HiddenOffset;
                m_RectTransform.anchoredPosition = Vector2.Lerp(m_v2VisiblePos, v2Hidden, m_fLerpTimer);
                if (m_fLerpTimer >= 1.0f)
                {
                    m_RectTransform.anchoredPosition = v2Hidden;
                    m_eState = EState.Hidden;
                    m_fLerpTimer = 0.0f;
                }
                break;
            }
        }
    }

    public void Show()
    {
        // Calls while already Visible or Showing change nothing.
        if(m_eState == EState.Hidden || m_eState == EState.Hidding)
        {
            if(m_eState == EState.Hidding)
            {
                // Reversing mid-slide keeps the position continuous: 0.3 into a hide is visible
                // plus 0.3 of the offset, the same spot as 0.7 into a show.
                m_fLerpTimer = 1.0f - m_fLerpTimer;
            }
            m_eState = EState.Showing;
        }
    }

    public void Hide()
    {
        if (m_eState == EState.Showing || m_eState == EState.Visible)
        {
            if (m_eState == EState.Showing)
            {
                // Same mirroring as in Show, so a hide begun during a show continues from the
                // current position.
                m_fLerpTimer = 1.0f - m_fLerpTimer;
            }
            m_eState = EState.Hidding;
        }
    }

    private enum EState
    {
        Visible = 0,
        Showing,
        Hidding,
        Hidden
    };
}
