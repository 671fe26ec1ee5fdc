/*
 * Plays a short pop-up icon over a card. Each Show call sets a sprite and restarts a two-phase
 * animation that Update drives every frame: the icon fades in fast, then fades out slowly while
 * growing, and finally hides itself. Attack animations are passed straight on to a separate
 * Animation2DManager.
 */
using UnityEngine;

public class FadeIcon : MonoBehaviour
{
    public Animation2DManager   m_AttackAnimation;

    public Sprite           m_HighMorale;
    public Sprite           m_LowMorale;
    public Sprite           m_DeathIcon;

    private SpriteRenderer  m_SpriteRenderer;
    private bool            m_bActive = false;
    private bool            m_bLerpingUp = true;
    /// <summary>
    /// Both rates are in alpha units per second, so the fade-in takes 1/15 s and the fade-out takes
    /// 2 s.
    /// </summary>
    private float           m_fFadeInSpeed = 15.0f;
    private float           m_fFadeOutSpeed = 0.5f;
    private float           m_fLerpTimer = 0.0f;

    private void Awake()
    {
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        m_SpriteRenderer.enabled = false;
    }
    
    void Update()
    {
        if(m_bActive)
        {
            float fScale = 1.0f;

            if(m_bLerpingUp)
            {
                m_fLerpTimer += m_fFadeInSpeed * Time.deltaTime;
            
                if(m_fLerpTimer >= 1.0f)
                {
                    m_fLerpTimer = 1.0f;
                    m_bLerpingUp = false;
                }
            }
            else
            {
                m_fLerpTimer -= m_fFadeOutSpeed * Time.deltaTime;

                if(m_fLerpTimer <= 0.0f)
                {
                    m_fLerpTimer = 0.0f;
                    m_bLerpingUp = true;
                    m_bActive = false;
                }

                // Scale grows from 1 to 2 as alpha falls; for example, a timer of 0.25 gives a
                // scale of 1.75. During the fade-in the scale stays at 1.
                fScale = 1.0f + (1.0f - m_fLerpTimer);
            }

            Color c = m_SpriteRenderer.color;
            c.a = m_fLerpTimer;
            m_SpriteRenderer.color = c;

            m_SpriteRenderer.enabled = true;
            transform.localScale = new Vector3(fScale,fScale,1.0f);
        }
        else
        {
            // While inactive, the scale is reset and the renderer disabled every frame.
            transform.localScale = new Vector3(1.0f,1.0f,1.0f);
            m_SpriteRenderer.enabled = false;
        }
    }

    /// <summary>
    /// Calling this during an animation resets the timer to 0, so the new icon fades in again from
    /// transparent.
    /// </summary>
    public void ShowHighMorale()
    {
        m_SpriteRenderer.sprite = m_HighMorale;
        m_fLerpTimer = 0.0f;
        m_bActive = true;
        m_bLerpingUp = true;
    }

    public void ShowLowMorale()
    {
        m_SpriteRenderer.sprite = m_LowMorale;
        m_fLerpTimer = 0.0f;
        m_bActive = true;
        m_bLerpingUp = true;
    }

    public void ShowDeath()
    {
        m_SpriteRenderer.sprite = m_DeathIcon;
        m_fLerpTimer = 0.0f;
        m_bActive = true;
        m_bLerpingUp = true;
    }

    public void PlayAttackAnim(string szAnimName)
    {
        m_AttackAnimation.Play(szAnimName);
    }
}
