/*
 * Fades a card's glow each frame towards a target colour. The target is a white tint while the
 * mouse is over the card and black otherwise, unless an override colour and speed are set.
 * SetMouseOver records the hover state even during an override, so StopGlowOverride can restore
 * the right hover target.
 */
using UnityEngine;

// Glow of a card: on mouse over, or overridden while the card acts.
public class GlowObject : MonoBehaviour
{
    public SpriteRenderer m_GlowRenderer;

    private Color m_MouseOverColour = Color.white;
    private float m_fMouseOverIntensity = 0.5f;
    private float m_fMouseOverLerpSpeed = 10.0f;

    private Material m_Material;
    private Color m_CurrentColour = Color.black;
    private Color m_TargetColour = Color.black;
    private float m_fLerpSpeed = 10.0f;
    private bool m_bMouseOver;
    private bool m_bOverride;

    void Awake()
    {
        // Reading Renderer.material gives this renderer its own material instance, so setting the
        // glow colour changes only this card.
        m_Material = m_GlowRenderer.material;
    }

    void Update()
    {
        // Lerping by deltaTime times speed eases rather than moves linearly. At speed 10 and 60
        // fps each frame closes about a sixth of the remaining gap, so the colour nears the target
        // without quite reaching it.
        m_CurrentColour = Color.Lerp(m_CurrentColour, m_TargetColour, Time.deltaTime * m_fLerpSpeed);
        m_Material.SetColor("_GlowColor", m_CurrentColour);
    }

    public void SetMouseOver(bool bMouseOver)
    {
        m_bMouseOver = bMouseOver;
        if (!m_bOverride)
        {
            UpdateMouseOverTarget();
        }
    }

    public void StartGlowOverride(Color colour, float fIntensity, float fLerpSpeed)
    {
        m_bOverride = true;
        // Multiplying a Color by the intensity scales all four channels, alpha included.
        m_TargetColour = colour * fIntensity;
        m_fLerpSpeed = fLerpSpeed;
    }

    public void StopGlowOverride()
    {
        m_bOverride = false;
        UpdateMouseOverTarget();
    }

    private void UpdateMouseOverTarget()
    {
        m_TargetColour = m_bMouseOver ? m_MouseOverColour * m_fMouseOverIntensity : Color.black;
        m_fLerpSpeed = m_fMouseOverLerpSpeed;
    }
}
