/*
 * Sets the orthographic size on wake so the visible width equals what a 16:9 view shows.
 */
using UnityEngine;

public class CameraScaler : MonoBehaviour
{
    float m_fDefaultAspect = (16f / 9f);
    void Awake()
    {
        Camera sCamera = GetComponent<Camera>();

        sCamera.orthographicSize = (sCamera.orthographicSize * m_fDefaultAspect) / sCamera.aspect;

    }

    
}
