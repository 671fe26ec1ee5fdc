/*
 * Runs one splash screen through a timed state machine. Show starts a fade-in; Update dispatches
 * on the state to fade in, hold for m_fDisplayTime, then fade out; reaching Complete deactivates
 * the object. Alpha is written to every Image collected from its children in Awake. Timers use
 * unscaled time, so the sequence runs even with the time scale at zero, and Escape jumps straight
 * to Complete. GetShown and GetComplete let a caller step through several screens in order.
 */
using UnityEngine;
using UnityEngine.UI;
using ParhelionTools.Assertions;

public class SplashScreen : MonoBehaviour
{
    public float m_fDisplayTime = 3.0f;
    public float m_fFadeTime = 1.0f;

    private Image[] m_aImageList;
    private EState m_eScreenState = EState.NotShown;

    private float m_fTimer;

    /// <summary>
    /// NotShown and Complete do nothing in Update; only Show leaves NotShown.
    /// </summary>
    enum EState { NotShown, Visible, FadeIn, FadeOut, Complete };


    void Awake()
    {
        // Only Images on active objects are collected by default, and this list is fixed after
        // Awake.
        m_aImageList = GetComponentsInChildren<Image>();
    }


    void Update()
    {
        // Choose update function based on current state
        switch(m_eScreenState)
        {
            case EState.Visible:
                HoldForDuration();
                break;
            case EState.FadeIn:
                FadeIn();
                break;
            case EState.FadeOut:
                FadeOut();
                break;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
            Skip();
    }


    void Skip()
    {
        // Finish this UI element
        m_fTimer = 0.0f;
        m_eScreenState = EState.Complete;
        gameObject.SetActive(false);
    }


    void FadeIn()
    {
        // A fade time of zero or less makes the step instant instead of dividing by it.
        if (m_fFadeTime > 0.0f)
        {
            // Check if we're done yet
            m_fTimer += Time.unscaledDeltaTime;
            // With a fade time of 1.0 and 0.25 seconds elapsed, alpha is 0.25. Once it passes 1 it
            // is clamped, the timer resets and the hold phase starts from zero.
            float fNewAlpha = m_fTimer / m_fFadeTime;
            if (fNewAlpha > 1.0f)
            {
                fNewAlpha = 1.0f;
                m_fTimer = 0.0f;
                m_eScreenState = EState.Visible;
            }

            // Set colour
            SetAlpha(fNewAlpha);
        }
        else
        {
            m_fTimer = 0.0f;
            SetAlpha(1.0f);
            m_eScreenState = EState.Visible;
        }
    }


    void FadeOut()
    {
        if (m_fFadeTime > 0.0f)
        {
            // Check if we're done yet
            m_fTimer += Time.unscaledDeltaTime;
            // Mirror of FadeIn: 0.25 seconds into a 1.0 fade gives alpha 0.75, and going below 0
            // ends the screen.
            float fNewAlpha = 1.0f - (m_fTimer / m_fFadeTime);
            if (fNewAlpha < 0.0f)
            {
                m_fTimer = 0.0f;
                fNewAlpha = 0.0f;

                // Finish this UI element
                m_eScreenState = EState.Complete;
                gameObject.SetActive(false);
            }

            // Set colour
            SetAlpha(fNewAlpha);
        }
        else
        {
            // Finish this UI element
            m_fTimer = 0.0f;
            SetAlpha(0.0f);
            m_eScreenState = EState.Complete;
            gameObject.SetActive(false);
        }
    }


    void HoldForDuration()
    {
        m_fTimer += Time.unscaledDeltaTime;

        // Check if we're done yet
        if (m_fTimer >= m_fDisplayTime)
        {
            m_fTimer = 0.0f;
            m_eScreenState = EState.FadeOut;
        }
    }


    void SetAlpha(float fAlpha)
    {
        foreach(Image sImage in m_aImageList)
        {
            Color sColour = sImage.color;
            sColour.a = fAlpha;

            sImage.color = sColour;
        }
    }


    public void Show()
    {
        // Start canvas fade in
        m_eScreenState = EState.FadeIn;
        m_fTimer = 0.0f;
        SetAlpha(0.0f);

        // Turn on game object
        gameObject.SetActive(true);
    }


    public bool GetComplete()
    {
        // Return the completion state for this element
        return m_eScreenState == EState.Complete;
    }


    public bool GetShown()
    {
        return m_eScreenState != EState.NotShown;
    }
}
