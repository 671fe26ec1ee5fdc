using UnityEngine;
using UnityEngine.UI;
using ParhelionTools.Assertions;


public class SplashScreenCanvas : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value across scene loads. Only the first Start plays the splash
    /// sequence.
    /// </summary>
    static bool m_bFirstTimeSplash = true;

    public Image m_Background;
    public SplashScreen[] m_aScreenList;

    private float m_fFadeOutTime = 0.5f;
    private int m_nCurrentScreenIndex;
    private bool m_bFadingOut = false;
    private float m_fTimer;


    private void Start()
    {
        // An annoying caveat with how we've set up awake means splash screens are only actually set to
        //  false in the editor, so do that here instead
        foreach (SplashScreen sScreen in m_aScreenList)
            sScreen.gameObject.SetActive(false);

        // This is super dirty, but if I don't do it this way the subsequent scene doesn't show up
        //  Possibly something to do with the DDOL objects
        if (m_bFirstTimeSplash)
            m_bFirstTimeSplash = false;
        else 
        {
            // On later loads every screen counts as done and the background fades at once, so
            // GetComplete is true straight away.
            m_nCurrentScreenIndex = m_aScreenList.Length;
            Hide();
        }
    }


    private void Update()
    {
        // If we're finished all UI elements, fade out the black background
        if (m_bFadingOut)
        {
            // Once fading out, the screen list is no longer advanced.
            m_fTimer += Time.unscaledDeltaTime;
            float fNewAlpha = 1.0f - (m_fTimer / m_fFadeOutTime);
            if (fNewAlpha < 0.0f)
            {
                fNewAlpha = 0.0f;
            }

            Color sColour = m_Background.color;
            sColour.a = fNewAlpha;
            m_Background.color = sColour;
        }

        // If we haven't finished displaying all UI elements, update the current active one
        else if (m_nCurrentScreenIndex < m_aScreenList.Length)
        {
            SplashScreen sScreen = m_aScreenList[m_nCurrentScreenIndex];
            if (sScreen)
            {
                if (!sScreen.GetShown())
                    sScreen.Show();

                // The index advances on the frame the page completes. The next page is shown on
                // the following frame.
                if(sScreen.GetComplete())
                    m_nCurrentScreenIndex++;
            }
        }
    }


    /// <summary>
    /// Tracks only the screens. The background fade may still be running.
    /// </summary>
    public bool GetComplete()
    {
        return m_nCurrentScreenIndex >= m_aScreenList.Length;
    }


    /// <summary>
    /// Fades the background over m_fFadeOutTime (0.5 s). The object stays active with alpha held at
    /// 0 afterwards.
    /// </summary>
    public void Hide()
    {
        m_fTimer = 0;
        m_bFadingOut = true;
    }
}
