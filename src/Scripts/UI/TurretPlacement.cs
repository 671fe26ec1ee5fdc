/*
 * After each frame's updates, it pins the left and right turrets to the combat camera's screen
 * edges, inset by the edge offset. Each edge is taken from the bottom row, one pixel in from each
 * side, at depth 8. Only the x position of each turret is changed.
 */
using UnityEngine;

public class TurretPlacement : MonoBehaviour 
{
    public Camera               m_CombatCamera;
	public GameObject			m_oLeftTurret;
	public GameObject			m_oRightTurret;

	public float				m_fEdgeOffset;

    void LateUpdate () 
	{
        Vector3 screenLeft = m_CombatCamera.ScreenToWorldPoint(new Vector3(1.0f, 0.0f, 8.0f));
        Vector3 screenRight = m_CombatCamera.ScreenToWorldPoint(new Vector3(Screen.width-1, 0.0f, 8.0f));

        var leftPos = m_oLeftTurret.transform.localPosition;
        leftPos.x = screenLeft.x + m_fEdgeOffset;
        m_oLeftTurret.transform.localPosition = leftPos;

        var rightPos = m_oRightTurret.transform.localPosition;
        rightPos.x = screenRight.x - m_fEdgeOffset;
        m_oRightTurret.transform.localPosition = rightPos;
	}
}
