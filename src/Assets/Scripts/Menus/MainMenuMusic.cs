/*
 * Fades the menu music in from silence to full volume over two seconds of unscaled time.
 */
using UnityEngine;


public class MainMenuMusic : MonoBehaviour
{
	AudioSource m_sAudioSouce = null;

	float m_fFadeDelay = 2.0f;
	float m_fTimer = 0.0f;
	float m_fMaxDeltaTime = 0.05f;

	private void Awake()
	{
		m_sAudioSouce = GetComponent<AudioSource>();
		m_sAudioSouce.volume = 0.0f;
	}

	void Update()
	{
		float fDeltaTime = Time.unscaledDeltaTime;
		// Capping each step at 0.05 s stops a long first frame or a hitch from skipping most of
		// the fade.
		if( fDeltaTime > m_fMaxDeltaTime )
		{
			fDeltaTime = m_fMaxDeltaTime;
		}

		m_fTimer += fDeltaTime;
        
		float fValue = m_fTimer / m_fFadeDelay;
		if( fValue > 1 )
		{
			fValue = 1;
		}

		m_sAudioSouce.volume = fValue;
	}
}
