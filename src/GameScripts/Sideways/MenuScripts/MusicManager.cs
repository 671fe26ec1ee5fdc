/*
 * Background music player that alternates between a music track and a music texture clip, each
 * drawn from its own ShuffleBag, and crossfades to the next clip over five seconds. Each frame,
 * ChooseMusic picks a clip when the current one is within six seconds of its end or a forced
 * change was requested. UpdateMusic then starts the crossfade and clears the pick. ForceNextTrack
 * sets the flag that GetPlayNext consumes.
 */
using UnityEngine;
using UnityEngine.Audio;
using ParhelionTools.Assertions;

public class MusicManager : MonoBehaviour 
{
    private CardManager m_CardManager;
    private ResourceManager m_ResourceManager;
    
    public GameObject m_oAudioPrefab;
    public AudioClip[] m_aMusicList;
    public AudioClip[] m_aMusicTextures;
    private ShuffleBag m_MusicRandomiser;
    private ShuffleBag m_MusicTextureRandomiser;

    private DoubleAudioSource m_sMusicSource;
    private AudioClip m_NextClip;
    private float m_fCrossFadeDuration = 5.0f;

    public bool m_bForceUpdate;
    private bool m_bTextureNext;

    private void Awake()
    {
        GameManager gameManager = GameManager.GetInstance();
        m_CardManager = gameManager.GetCardManager();
        m_ResourceManager = gameManager.GetResourceManager();

        m_sMusicSource = GetComponent<DoubleAudioSource>();
        // Each bag covers every index of its clip array, 0 to Length - 1.
        m_MusicRandomiser = new ShuffleBag(0, m_aMusicList.Length - 1, 1);
        m_MusicTextureRandomiser = new ShuffleBag(0, m_aMusicTextures.Length - 1, 1);
    }

    private void Update()
    {
        ChooseMusic();
        UpdateMusic();
    }

    private void ChooseMusic()
    {
        if (m_NextClip != null)
            return;

        if (!GetPlayNext())
            return;

        // Choose if texture or track to play
        if (m_bTextureNext)
        {
            int nIndex = m_MusicTextureRandomiser.GetNumber();
            // If the number falls outside the array, no clip is chosen this frame, but the
            // alternation still flips.
            if (nIndex < m_aMusicTextures.Length)
                m_NextClip = m_aMusicTextures[nIndex];

            m_bTextureNext = false;
        }
        else
        {
            int nIndex = m_MusicRandomiser.GetNumber();
            if (nIndex < m_aMusicList.Length)
                m_NextClip = m_aMusicList[nIndex];
            m_bTextureNext = true;
        }
    }

    private void UpdateMusic()
    {
        if (m_NextClip != null)
        {
            m_sMusicSource.CrossFade(m_NextClip, 1.0f, m_fCrossFadeDuration, 0.0f);
            m_NextClip = null;
        }
    }

    private bool GetPlayNext()
    {
        if (m_bForceUpdate)
        {
            m_bForceUpdate = false;
            return true;
        }

        float fTime    = m_sMusicSource.GetTime();
        float fDuration   = m_sMusicSource.GetDuration();

        // Example: a 120 s clip triggers once playback passes 114 s, which leaves the 5 s
        // crossfade time to finish before the end.
        if (fTime > fDuration - (m_fCrossFadeDuration + 1.0f))
            return true;

        return false;
    }

    public void ForceNextTrack()
    {
        m_bForceUpdate = true;
    }
}
