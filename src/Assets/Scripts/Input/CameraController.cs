/*
 * Pans and zooms an orthographic camera after each frame's updates. Awake rescales the
 * orthographic size for the screen's aspect and width. LateUpdate turns arrow or WASD keys, and
 * optionally the mouse near a screen edge, into a target velocity, eases the camera's velocity
 * toward it and caps its speed. It then moves the camera within a fixed rectangle. The mouse wheel
 * zooms within a fixed range while the pointer is inside the window.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    Vector3 m_v3CameraVelocity = Vector3.zero;

    public bool m_bEnableMouseScroll = false;

    Camera m_sCamera;

    float m_fDefaultAspect = (16f / 9f);

    /// <summary>
    /// Edge scrolling triggers when the pointer is less than 1 pixel inside an edge or up to 10
    /// pixels beyond it.
    /// </summary>
    int m_nBorderStart = 1;
    int m_nBorderEnd = 10;

    /// <summary>
    /// Serves both as the target speed for each pressed direction and as the acceleration per
    /// second toward that target.
    /// </summary>
    float m_fMoveSpeed = 30.0f;
    float m_fMaxSpeed = 10.0f;
    float m_fMinSpeed = 0.5f;
    float m_fMaxScrollX = 15.0f;
    float m_fMaxScrollY = 7.0f;
    float m_fScrollSpeed = 0.5f;

    float m_fMinZoom = 4f;
    float m_fMaxZoom = 7.5f;

    float m_fTargetWidth = 1920.0f;
    float m_fResolutionAdjuster = 3.0f;

    void Awake()
    {
        m_sCamera = GetComponent<Camera>();

        // At a width of 1280, (1 - 1280/1920) * 3 = 1, so the size shrinks by 1. At 1920 nothing
        // changes, and wider screens give a negative value that enlarges the size.
        float fExtraZoom = (1f - (Screen.width / m_fTargetWidth)) * m_fResolutionAdjuster;
        m_sCamera.orthographicSize = (m_sCamera.orthographicSize * m_fDefaultAspect) / m_sCamera.aspect - fExtraZoom;
    }

    void LateUpdate()
    {

        int nScreenWidth = Screen.width;
        int nScreenHeight = Screen.height;
        
        Vector3 v3MousePos = Input.mousePosition;
        Vector3 v3InputDirection = new Vector3(0, 0, 0);
        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A) || (v3MousePos.x < m_nBorderStart && v3MousePos.x > -m_nBorderEnd && m_bEnableMouseScroll))
            v3InputDirection.x -= m_fMoveSpeed;
        if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D) || ((v3MousePos.x > nScreenWidth - m_nBorderStart) && (v3MousePos.x < nScreenWidth + m_nBorderEnd) && m_bEnableMouseScroll))
            v3InputDirection.x += m_fMoveSpeed;
        if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W) || ((v3MousePos.y > nScreenHeight - m_nBorderStart) && v3MousePos.y < nScreenHeight + m_nBorderEnd && m_bEnableMouseScroll))
            v3InputDirection.y += m_fMoveSpeed;
        if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S) || (v3MousePos.y < m_nBorderStart && v3MousePos.y > -m_nBorderEnd && m_bEnableMouseScroll))
            v3InputDirection.y -= m_fMoveSpeed;


        Vector3 diff = v3InputDirection - m_v3CameraVelocity;

        // The velocity steps toward the target by 30 times deltaTime along the difference; at 60
        // fps each frame adds 0.5.
        m_v3CameraVelocity += diff.normalized * m_fMoveSpeed * Time.deltaTime;
        
        // Each step has a fixed length, so once keys are released the velocity would overshoot
        // zero back and forth. It is zeroed when both it and the gap to the target are under 0.5.
        if ((diff.magnitude < m_fMinSpeed) && (m_v3CameraVelocity.magnitude < m_fMinSpeed))
            m_v3CameraVelocity = Vector3.zero;
        
        // A pressed direction targets 30, so this cap of 10 is what actually limits speed. It caps
        // the whole vector, so diagonal movement is no faster than straight movement.
        if ( m_v3CameraVelocity.magnitude > m_fMaxSpeed)
        {
            m_v3CameraVelocity.Normalize();
            m_v3CameraVelocity *= m_fMaxSpeed;
        }

        Vector3 v3NewPosition = transform.position;
        v3NewPosition += m_v3CameraVelocity * Time.deltaTime;
        // Clamps x to ±15 and y to ±7. Only the velocity component pointing outward is zeroed, so
        // movement back inward or along the edge continues.
        if (v3NewPosition.x > m_fMaxScrollX)
        {
            v3NewPosition.x = m_fMaxScrollX;
            if (m_v3CameraVelocity.x > 0)
                m_v3CameraVelocity.x = 0;
        }
        if (v3NewPosition.x < -m_fMaxScrollX)
        {
            v3NewPosition.x = -m_fMaxScrollX;
            if (m_v3CameraVelocity.x < 0)
                m_v3CameraVelocity.x = 0;
        }
        if (v3NewPosition.y > m_fMaxScrollY)
        {
            v3NewPosition.y = m_fMaxScrollY;
            if (m_v3CameraVelocity.y > 0)
                m_v3CameraVelocity.y = 0;
        }
        if (v3NewPosition.y < -m_fMaxScrollY)
        {
            v3NewPosition.y = -m_fMaxScrollY;
            if (m_v3CameraVelocity.y < 0)
                m_v3CameraVelocity.y = 0;
        }

        transform.position = v3NewPosition;

        if (GetMouseOverGameWindow())
        {
            Vector2 v2Change = Input.mouseScrollDelta;

            // Positive wheel delta lowers the size, zooming in by 0.5 per unit.
            m_sCamera.orthographicSize -= v2Change.y * m_fScrollSpeed;

            // The clamp runs on every frame the pointer is inside the window, even with no
            // scrolling, so a size from Awake outside 4 to 7.5 is pulled into range then.
            m_sCamera.orthographicSize = Mathf.Clamp(m_sCamera.orthographicSize, m_fMinZoom, m_fMaxZoom);
        }
    }

    /// <summary>
    /// Uses strict bounds, so a pointer exactly on an edge pixel counts as outside.
    /// </summary>
    bool GetMouseOverGameWindow()
    {
        return (Input.mousePosition.x > 0 && Input.mousePosition.x < Screen.width &&
            Input.mousePosition.y > 0 && Input.mousePosition.y < Screen.height);
    }
}
