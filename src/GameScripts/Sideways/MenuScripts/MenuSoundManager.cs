/*
 * Menu sound player reached through static methods. Awake stores the instance and its AudioSource.
 * PlayButtonClick plays the click clip with slightly randomised volume and pitch, but only when
 * sounds are enabled in settings.
 */
using UnityEngine;
using UnityEngine.Audio;
using ParhelionTools.Assertions;

public class MenuSoundManager : MonoBehaviour 
{ 
    public float m_fPitchOffset     = 0.05f;
    public float m_fVolumeOffset    = 0.1f;

    public AudioClip m_ButtonHover;
    public AudioClip m_ButtonClick;

    static MenuSoundManager m_Instance;
    
    private AudioSource m_sAudioSource;

    private void Awake()
    {
        m_Instance = this;
        m_sAudioSource = GetComponent<AudioSource>();
    }

    public static void PlayButtonHover()
    {
        if (!SettingsManager.GetSoundsEnabled())
            return;
    }

    public static void PlayButtonClick()
    {
        if (!SettingsManager.GetSoundsEnabled())
            return;

        m_Instance.PlaySoundInternal(m_Instance.m_ButtonClick);
    }

    public void PlaySoundInternal(AudioClip clip)
    {
        // With the default offsets, volume falls in 0.8–1.0 and pitch in 0.95–1.05.
        m_sAudioSource.volume = 0.9f + UnityEngine.Random.Range(-m_fVolumeOffset, m_fVolumeOffset);
        m_sAudioSource.pitch = 1.0f + UnityEngine.Random.Range(-m_fPitchOffset, m_fPitchOffset);
        m_sAudioSource.PlayOneShot(clip);
    }
}
