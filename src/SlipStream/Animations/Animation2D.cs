using UnityEngine;

public class Animation2D : MonoBehaviour
{
    public Sprite[] m_Frames;
    public string m_szAnimationName = "";
    public int m_nFrameRate = 15;
    public float m_fEndDuration = 1.0f;
    SpriteRenderer m_SpriteRenderer;

    private int m_nCurrentFrame;
    private float m_fFrameDelay;
    private bool m_bIsPlaying;
    private bool m_bEnding;

    private float m_fFrameTimer;
    private float m_fEndTimer;

    // Start is called before the first frame update
    void Start()
    {
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        m_SpriteRenderer.enabled = false;

        // Non-positive rates fall back to 15 fps, which avoids dividing by zero. At 15 fps each
        // frame lasts about 0.067 s.
        if (m_nFrameRate <= 0 )
        {
            m_nFrameRate = 15;
        }
        m_fFrameDelay = 1.0f / m_nFrameRate;
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_bIsPlaying)
            return;

        // Process frame animation
        if (!m_bEnding)
        {
            m_fFrameTimer += Time.deltaTime;
            if (m_fFrameTimer >= m_fFrameDelay)
            {
                // Subtracting keeps the leftover time. At most one frame advances per Update, even
                // after a long hitch.
                m_fFrameTimer -= m_fFrameDelay;
                m_nCurrentFrame++;

                if (m_nCurrentFrame < m_Frames.Length)
                {
                    m_SpriteRenderer.sprite = m_Frames[m_nCurrentFrame];
                    return;
                }

                // We've played all our frames. Mark that we're ending.
                m_bEnding = true;
            }

            return;
        }

        // We're ending. Check for end duration time.
        m_fEndTimer += Time.deltaTime;
        // After the last frame, the final sprite stays visible for m_fEndDuration seconds before
        // being hidden.
        if (m_fEndTimer >= m_fEndDuration)
        {
            m_bIsPlaying = false;
            m_SpriteRenderer.enabled = false;
        }
    }

    public void Play()
    {
        // Reset all the values
        m_fFrameTimer = 0.0f;
        m_fEndTimer = 0.0f;
        m_nCurrentFrame = 0;
        // Needs at least one frame, and Start must have run first, or m_SpriteRenderer is still
        // null.
        m_SpriteRenderer.sprite = m_Frames[m_nCurrentFrame];

        // Start the animation
        m_bIsPlaying = true;
        m_SpriteRenderer.enabled = true;
        m_bEnding = false;
    }

    public bool IsPlaying()
    {
        return m_bIsPlaying;
    }
}
