/*
 * Fades an Image's alpha up to 0.75 while visible and down to 0 while hidden, at 5 alpha per
 * second of unscaled time, so the fade still runs when the time scale is zero.
 * SetBackgroundVisible sets the fade direction and whether the image blocks raycasts.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeBackground : MonoBehaviour
{
	/// <summary>
	/// Cap on alpha, so the background never becomes fully opaque.
	/// </summary>
	private readonly float m_fMaxBackgroundAlpha = 0.75f;
	private readonly float m_fFadeSpeed = 5.0f;

	//----------------------------------------------------------------------------------------------------
	private Image m_Image;

	//----------------------------------------------------------------------------------------------------
	private bool  m_bBackgroundVisible;
	private float m_fBackgroundFade;

	//==================================================================================================================
	private void Awake()
	{
		m_Image = GetComponent<Image>();
	}

	//------------------------------------------------------------------------------------------------------------------
	private void Update()
	{
		if ( m_bBackgroundVisible ) {
			// From 0, reaching 0.75 takes 0.15 s.
			m_fBackgroundFade += Time.unscaledDeltaTime * m_fFadeSpeed;
		}
		else {
			m_fBackgroundFade -= Time.unscaledDeltaTime * m_fFadeSpeed;
		}

		if (m_fBackgroundFade < 0.0f)
		{
			m_fBackgroundFade = 0.0f;
		}

		if (m_fBackgroundFade > m_fMaxBackgroundAlpha)
		{
			m_fBackgroundFade = m_fMaxBackgroundAlpha;
		}

		Color bgColour = m_Image.color;
		bgColour.a = m_fBackgroundFade;
		m_Image.color = bgColour;
	}

	//------------------------------------------------------------------------------------------------------------------
	public void SetBackgroundVisible( bool bVisible )
	{
		m_bBackgroundVisible = bVisible;
		// Raycast blocking changes immediately while the alpha is still fading, so a background
		// fading out stops catching clicks at once.
		m_Image.raycastTarget = bVisible;
	}
}
