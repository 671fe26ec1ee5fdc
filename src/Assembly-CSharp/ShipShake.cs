using UnityEngine;


// Jittering effect for our ship
public class ShipShake : MonoBehaviour
{
    // Multiplier for intensity before clamping
    public float m_fMaxIntensity = 0.1f;

    // Fixes the ship position for different screen sizes
    public Vector3 m_v3ResolutionOffset = Vector3.zero;

    // The position we want to shake around
    private Vector3 m_v3StartPos;

    // The current range of the shake
    private float m_fCurrentIntensity = 0.05f;

    /// <summary>
    /// Reference resolution. The offset is zero whenever the screen has this 16:9 aspect.
    /// </summary>
    private static float m_fTargetWidth = 1920;
    private static float m_fTargetHeight = 1080;


    private void Start()
    {
        // Store our position as the basis for the shake
        m_v3StartPos = this.transform.position;
    }


    private void Update()
    {
        // Calculate new position
        Vector3 newPos = m_v3StartPos + GetResolutionOffset() + (Random.insideUnitSphere * m_fCurrentIntensity); 
        
        // Smoothly reduce myntensity over time
        m_fCurrentIntensity -= Time.deltaTime;

        // Pick a new random intensity up to the maximum once it runs out
        if (m_fCurrentIntensity <= 0)
            m_fCurrentIntensity = Random.Range(0, m_fMaxIntensity);

        // And finally apply
        this.transform.position = newPos;
    }


    private Vector3 GetResolutionOffset()
    {
        // At 1280x720 both terms are 1/3, so the offset is zero. At 2560x1080 it is (-1/3 - 0)
        // times m_v3ResolutionOffset. This is recomputed every frame, so a resize is picked up.
        float fvalueW = 1.0f - (Screen.width / m_fTargetWidth);
        float fvalueH = 1.0f - (Screen.height / m_fTargetHeight);

        return m_v3ResolutionOffset * (fvalueW - fvalueH);
    }
}
