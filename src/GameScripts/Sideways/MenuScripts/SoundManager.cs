using UnityEngine;
using UnityEngine.Audio;
using ParhelionTools.Assertions;

public class SoundManager : MonoBehaviour 
{ 
    public float m_fPitchOffset     = 0.05f;
    public float m_fVolumeOffset    = 0.1f;
    public float m_fRepeatRatio     = 0.6f;

    private AudioSource[] m_sAudioSource;
    public AudioMixerGroup[] m_Mixer;
    public bool[] m_aPlayOneShot;

    private AssetManager m_AssetManager;

    private void Awake ()
    {
        Assert.True(m_Mixer.Length == 6, "Incorrect number of audio mixer groups.");

        m_sAudioSource = new AudioSource[m_Mixer.Length];
        for (int i = 0; i < m_Mixer.Length; i++)
        {
            m_sAudioSource[i] = gameObject.AddComponent<AudioSource>();
            m_sAudioSource[i].outputAudioMixerGroup = m_Mixer[i];
        }
    }
    
    private void Start()
    {
        GameManager gameManager = GameManager.GetInstance();
        m_AssetManager = gameManager.GetAssetManager();
    }
    
    public void PlaySound(string szSoundName, ESoundType eType)
    {
        bool bSoundsEnabled = SettingsManager.GetSoundsEnabled();
        if (!bSoundsEnabled)
            return;

        AudioClip sound = m_AssetManager.GetSound(szSoundName);

        if (sound)
        {
            int nIndex = (int)eType;
            if (nIndex >= m_sAudioSource.Length)
                nIndex = m_sAudioSource.Length - 1;

            m_sAudioSource[nIndex].volume = (0.9f + UnityEngine.Random.Range(-m_fVolumeOffset, m_fVolumeOffset));
            m_sAudioSource[nIndex].pitch = 1.0f + UnityEngine.Random.Range(-m_fPitchOffset, m_fPitchOffset);
            if (m_aPlayOneShot[nIndex])
            {
                m_sAudioSource[nIndex].PlayOneShot(sound);
            }
            else
            {
                if (!m_sAudioSource[nIndex].isPlaying 
                    || m_sAudioSource[nIndex].time > m_sAudioSource[nIndex].clip.length * m_fRepeatRatio 
                    || m_sAudioSource[nIndex].clip != sound)
                {
                    m_sAudioSource[nIndex].clip = sound;
                    m_sAudioSource[nIndex].Play();
                }
            }
        }
    }
}
