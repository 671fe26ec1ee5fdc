/*
 * Plays named sounds from the AssetManager on one AudioSource per sound type, each routed to the
 * matching mixer group. For each type, m_aPlayOneShot chooses between overlapping one-shots and a
 * single clip that can be restarted. Volume and pitch are randomised on every play. Nothing plays
 * when sounds are disabled or the name is not found.
 */
using UnityEngine;
using UnityEngine.Audio;
using ParhelionTools.Assertions;

public class SoundManager : MonoBehaviour 
{ 
    public float m_fPitchOffset     = 0.05f;
    public float m_fVolumeOffset    = 0.1f;
    public float m_fRepeatRatio     = 0.6f;

    private AudioSource[] m_aAudioSources;
    public AudioMixerGroup[] m_Mixer;
    public bool[] m_aPlayOneShot;

    private AssetManager m_AssetManager;

    private void Awake ()
    {
        Assert.True(m_Mixer.Length == (int)ESoundType.Count, "Incorrect number of audio mixer groups.");

        m_aAudioSources = new AudioSource[m_Mixer.Length];
        for (int i = 0; i < m_Mixer.Length; i++)
        {
            m_aAudioSources[i] = gameObject.AddComponent<AudioSource>();
            m_aAudioSources[i].outputAudioMixerGroup = m_Mixer[i];
        }
    }
    
    private void Start()
    {
        GameManager gameManager = GameManager.GetInstance();
        m_AssetManager = gameManager.GetAssetManager();
    }
    
    public void PlaySound(string szSoundName, ESoundType eType)
    {
        if (!SettingsManager.GetSoundsEnabled())
            return;

        AudioClip sound = m_AssetManager.GetSound(szSoundName);

        if (sound)
        {
            int nIndex = (int)eType;
            // A type beyond the created sources falls back to the last source.
            if (nIndex >= m_aAudioSources.Length)
                nIndex = m_aAudioSources.Length - 1;

            m_aAudioSources[nIndex].volume = (0.9f + UnityEngine.Random.Range(-m_fVolumeOffset, m_fVolumeOffset));
            m_aAudioSources[nIndex].pitch = 1.0f + UnityEngine.Random.Range(-m_fPitchOffset, m_fPitchOffset);
            if (m_aPlayOneShot[nIndex])
            {
                m_aAudioSources[nIndex].PlayOneShot(sound);
            }
            else
            {
                // A non-one-shot source restarts only when it is idle, when its clip has passed
                // m_fRepeatRatio of its length, or when a different sound is requested; with a 1 s
                // clip, a repeat at 0.4 s is ignored and one at 0.7 s restarts it.
                if (!m_aAudioSources[nIndex].isPlaying 
                    || m_aAudioSources[nIndex].time > m_aAudioSources[nIndex].clip.length * m_fRepeatRatio 
                    || m_aAudioSources[nIndex].clip != sound)
                {
                    m_aAudioSources[nIndex].clip = sound;
                    m_aAudioSources[nIndex].Play();
                }
            }
        }
    }
}
