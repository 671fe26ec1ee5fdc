using UnityEngine;

// Two audio sources on one object, cross-fading from the playing clip to the next.
public class DoubleAudioSource : MonoBehaviour
{
    private AudioSource m_sSource0;
    private AudioSource m_sSource1;
    private AudioSource m_sCurrentSource;
    private AudioSource m_sFadeOutSource;

    private float m_fMaxVolume = 1.0f;
    private float m_fFadeOutVolume;
    private float m_fFadeTime;
    private float m_fTimer;
    private bool m_bFading;
    private bool m_bStarted;

    // The two sources already on the object, as the inspector sets them up, or two new ones
    void Awake()
    {
        AudioSource[] aSources = GetComponents<AudioSource>();
        m_sSource0 = aSources.Length > 0 ? aSources[0] : gameObject.AddComponent<AudioSource>();
        m_sSource1 = aSources.Length > 1 ? aSources[1] : gameObject.AddComponent<AudioSource>();
        m_sCurrentSource = m_sSource0;
    }

    void Update()
    {
        if (!m_bFading)
        {
            return;
        }

        // The delay runs while the timer is negative
        m_fTimer += Time.deltaTime;
        if (m_fTimer < 0.0f)
        {
            return;
        }

        if (!m_bStarted)
        {
            m_sCurrentSource.Play();
            m_bStarted = true;
        }

        float fAmount = m_fFadeTime > 0.0f ? Mathf.Clamp(m_fTimer / m_fFadeTime, 0.0f, 1.0f) : 1.0f;
        m_sCurrentSource.volume = fAmount * m_fMaxVolume;
        m_sFadeOutSource.volume = (1.0f - fAmount) * m_fFadeOutVolume;

        if (fAmount >= 1.0f)
        {
            m_sFadeOutSource.Stop();
            m_bFading = false;
        }
    }

    public void CrossFade(AudioClip clip, float fMaxVolume, float fFadeTime, float fDelay)
    {
        // A fade in progress ends at once
        if (m_bFading)
        {
            m_sFadeOutSource.Stop();
        }

        m_sFadeOutSource = m_sCurrentSource;
        m_sCurrentSource = m_sCurrentSource == m_sSource0 ? m_sSource1 : m_sSource0;

        m_sCurrentSource.clip = clip;
        m_sCurrentSource.volume = 0.0f;

        m_fFadeOutVolume = m_sFadeOutSource.volume;
        m_fMaxVolume = fMaxVolume;
        m_fFadeTime = fFadeTime;
        m_fTimer = -fDelay;
        m_bFading = true;
        m_bStarted = false;
    }

    // Of the clip playing
    public float GetTime()
    {
        return m_sCurrentSource.time;
    }

    public float GetDuration()
    {
        if (m_sCurrentSource.clip == null)
        {
            return 0.0f;
        }

        return m_sCurrentSource.clip.length;
    }
}
