using UnityEngine;

public class CombatCamera : MonoBehaviour 
{
	public float m_fTargetWidth = 19.2f;
	Camera m_Camera;

    void Awake()
    {
        m_Camera = GetComponent<Camera>();
    }
	
	// Keep the length and width consistent. This is needed because the CombatCamera
	// will scale differently than the regular camera.
	void Update () 
	{
        if (Screen.width == 0)
            return;

        float fAspect = (float)Screen.height / (float)Screen.width;

		float fOrthoSize = m_fTargetWidth * fAspect;

        if (fOrthoSize > 0)
        {
            m_Camera.orthographicSize = fOrthoSize * 0.5f;
        }
    }
}
