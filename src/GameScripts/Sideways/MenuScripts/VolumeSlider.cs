/*
 * Binds a UI slider to the AudioMixer parameter named by m_szVolumeName. Start loads the mixer's
 * current value into the slider, and each frame writes the slider value back and shows it as text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class VolumeSlider : MonoBehaviour 
{ 
    public string m_szVolumeName = "";

    public Slider m_Slider;
    public Text m_Text;
    public AudioMixer m_AudioMixer;

    private void Start()
    {
        float fVolume = 0.0f;
        if (m_AudioMixer.GetFloat(m_szVolumeName, out fVolume))
            m_Slider.value = fVolume;
    }

    private void Update()
    {
        m_Text.text = m_Slider.value.ToString();
        m_AudioMixer.SetFloat(m_szVolumeName, m_Slider.value);
    }
}
