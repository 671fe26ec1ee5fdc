/*
 * Runs one shared tooltip panel that follows the mouse and fades in and out. Triggers call
 * ShowTooltip with text on enter and HideTooltip on exit. Update steps a fade state machine that
 * sets alpha on the panel and text renderers, then UpdateTooltip moves the panel next to the
 * cursor unless it is fading out or hidden. Init_TooltipPanel has to run before the first Update,
 * because Update uses the game manager and renderers it caches.
 */
using UnityEngine;
using UnityEngine.UI;
using ParhelionTools.Assertions;
using TMPro;

public class TooltipPanel : MonoBehaviour
{
    /// <summary>
    /// Alpha change per second, so a full fade takes about 1/60 s. m_fDelay is the 0.1 s wait in
    /// Delayed before fading in.
    /// </summary>
    private float m_fFadeSpeed = 60.0f;
    private EFadeState m_eFadeState = EFadeState.Hidden;
    private float m_fFadeAmount = 0.0f;
    private float m_fDelay = 0.1f;
    private float m_fDelayTimer = 0.0f;
    /// <summary>
    /// Set by ShowTooltip and copied into the text mesh only during Delayed, so new text swaps in
    /// before the fade-in starts.
    /// </summary>
    private string m_szPendingText = "";

    public TextMeshProUGUI m_TooltipText;

    private GameManager m_sGameManager;
    private RectTransform m_rectTransform;
    private Canvas m_canvas;
    private CanvasRenderer m_CanvasRenderer;
    private CanvasRenderer m_TextRenderer;
    private Vector3 m_v3Position;

    public void Init_TooltipPanel()
    {
        m_sGameManager = GameManager.GetInstance();
        m_rectTransform = GetComponent<RectTransform>();
        m_canvas = transform.root.GetComponent<Canvas>();
        m_CanvasRenderer = GetComponent<CanvasRenderer>();
        m_TextRenderer = m_TooltipText.GetComponent<CanvasRenderer>();
        // Starting in FadeOut drives alpha down to zero on the first Updates and then settles in
        // Hidden.
        HideTooltip();
    }

    // Update is called once per frame
    void Update()
    {
        // While paused, no state changes and no repositioning happen, so a fade stops partway
        // until the game resumes.
        if (m_sGameManager.GetGamePaused())
        {
            return;
        }

        switch (m_eFadeState)
        {
            case EFadeState.Delayed:
            {
                //We check the text here in case it has changed
                if (m_TooltipText.text != m_szPendingText)
                {
                    m_TooltipText.text = m_szPendingText;
                }

                m_fDelayTimer += Time.deltaTime;
                if (m_fDelayTimer >= m_fDelay)
                {
                    // The timer is clamped here but reset only by HideTooltip. A second
                    // ShowTooltip with no hide in between goes straight to FadeIn without the
                    // delay.
                    m_fDelayTimer = m_fDelay;
                    m_eFadeState = EFadeState.FadeIn;
                }
                break;
            }
            case EFadeState.FadeIn:
            {
                m_fFadeAmount += m_fFadeSpeed * Time.deltaTime;
                if (m_fFadeAmount >= 1.0f)
                {
                    m_fFadeAmount = 1.0f;
                    m_eFadeState = EFadeState.Visible;
                }
                m_CanvasRenderer.SetAlpha(m_fFadeAmount);
                m_TextRenderer.SetAlpha(m_fFadeAmount);
                m_TooltipText.ForceMeshUpdate(true, false); //This fixes the layout
                break;
            }
            // FadeInPending first fades the old tooltip fully out, then goes to Delayed so the new
            // text swaps in while the panel is invisible.
            case EFadeState.FadeInPending:
            case EFadeState.FadeOut:
            {
                m_fFadeAmount -= m_fFadeSpeed * Time.deltaTime;
                if (m_fFadeAmount <= 0.0f)
                {
                    m_fFadeAmount = 0.0f;
                    if (m_eFadeState == EFadeState.FadeInPending)
                    {
                        m_eFadeState = EFadeState.Delayed;
                    }
                    else
                    {
                        m_eFadeState = EFadeState.Hidden;
                    }
                }
                m_CanvasRenderer.SetAlpha(m_fFadeAmount);
                m_TextRenderer.SetAlpha(m_fFadeAmount);
                m_TooltipText.ForceMeshUpdate(true, false); //This fixes the layout
                break;
            }
            case EFadeState.Hidden:
            case EFadeState.Visible:
            {
                break;
            }
        }

        // Runs every unpaused frame. UpdateTooltip itself returns early for FadeOut and Hidden.
        UpdateTooltip();
    }

    private void UpdateTooltip()
    {
        // A tooltip that is fading out stays where it was instead of following the cursor.
        if (m_eFadeState == EFadeState.FadeOut || m_eFadeState == EFadeState.Hidden)
        {
            return;
        }

        //This is (0, 0) for the top left ignoring any scaling, unity's layout code reports the bottom left
        //For this reason we have to fake it
        float fWidth = m_rectTransform.rect.width * m_canvas.scaleFactor;
        float fHeight = m_rectTransform.rect.height * m_canvas.scaleFactor;

        // Pivot is (0, 1)
        m_v3Position.x = Input.mousePosition.x + 15;
        m_v3Position.y = Input.mousePosition.y - 15;

        //This is now (0, 0) for the top left taking into account window scale
        float fScreenWidth = Screen.width;

        // Keeps the right edge on screen: with a 1920 screen and a 300-wide panel, mouse x 1800
        // gives 1815, which is clamped to 1620.
        if (m_v3Position.x + fWidth > fScreenWidth)
        {
            m_v3Position.x = fScreenWidth - fWidth;
        }


        // Keeps the bottom edge on screen: mouse y 50 gives 35, and with a 200-high panel 35 - 200
        // < 0, so y becomes 200.
        if (m_v3Position.y - fHeight < 0.0f)
        {
            m_v3Position.y = fHeight;
        }
        m_v3Position.z = 10.0f;
        m_rectTransform.position = m_v3Position;
    }


    public void ShowTooltip(string text)
    {
        m_szPendingText = text;

        // A tooltip that is still fading out finishes that fade before the delay. Otherwise the
        // state goes to Delayed and keeps whatever alpha is current.
        if(m_eFadeState == EFadeState.FadeOut)
        {
            m_eFadeState = EFadeState.FadeInPending;
        }
        else
        {
            m_eFadeState = EFadeState.Delayed;
        }
    }

    public void HideTooltip()
    {
        // Always enters FadeOut, even from Hidden. From zero alpha it returns to Hidden on the
        // next unpaused frame.
        m_eFadeState = EFadeState.FadeOut;
        m_fDelayTimer = 0.0f;
    }

    private enum EFadeState
    {
        Hidden = 0,
        Visible,
        Delayed,
        FadeIn,
        FadeInPending,
        FadeOut
    };
}
