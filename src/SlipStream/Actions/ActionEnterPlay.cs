/*
 * Animates a dealt card from above the camera down to its table position. Progress runs from 0 to
 * 1 at a speed shared by every instance; past 0.5 it starts the next queued action so deals
 * overlap, and at 1 it snaps to the target and clears table sprites there.
 */
using UnityEngine;
using ParhelionTools.Assertions;

public class ActionEnterPlay : ActionBase
{
    private Table m_sTable;
    private SoundManager m_sSoundManager;
    private bool m_bNextPlayed = false;
    private float m_fTime = 0.0f;
    private const float m_fInitialCardSpeed = 2.5f;
    /// <summary>
    /// Static, so each OnEnter speeds up later deals too: 2.5, 2.75, 3.025 and so on until
    /// ResetCardSpeed; at 2.75 one deal takes about 0.36 seconds.
    /// </summary>
    private static float m_fCardSpeed = m_fInitialCardSpeed;
    private Vector3 m_v3StartPos = new Vector3(0.0f, 6.0f, 0.0f);
    private Vector3 m_v3EndPos = Vector3.zero;

    public ActionEnterPlay(Card sActingCard, Card sTargetCard)
        : base(sActingCard,  sTargetCard)
    {
        GameManager gameMgr = GameManager.GetInstance();
        m_sTable = gameMgr.GetTable();
        m_sSoundManager = gameMgr.GetSoundManager();

        // Set initial position relative to the CAMERA so that we animate offscreen
        // correctly, even if moving in front of the table.
        Vector3 v3CameraPos = Camera.main.transform.position;
        sTargetCard.transform.position = v3CameraPos + m_v3StartPos;
    }

    public override void OnEnter()
    {
        // Re-evaluate the starting height just in case the camera has moved.
        Vector3 v3CameraPos = Camera.main.transform.position;
        Vector3 v3Pos = v3CameraPos + m_v3StartPos;
        m_sTargetCard.transform.position = v3Pos;
        // From here m_v3StartPos holds a world position instead of a camera offset, so this must
        // run only once per action.
        m_v3StartPos = v3Pos;

        m_fCardSpeed *= 1.1f;
        m_sSoundManager.PlaySound("CardDeal", ESoundType.Card);
    }

    public override void OnUpdate()
    {
        Assert.Valid(m_ActionManager);

        Transform sTransform = m_sTargetCard.transform;
        m_fTime += Time.deltaTime * m_fCardSpeed;

        if (!m_bNextPlayed &&
            m_fTime > 0.5f)
        {
            m_bNextPlayed = true;
            m_ActionManager.PlayNextAction();
        }

        if (m_fTime >= 1.0f)
        {
            m_fTime = 1.0f;
            sTransform.position = m_v3EndPos;
            m_sTable.ClearSpritesAtPos(m_v3EndPos);
            m_bIsComplete = true;
            return;
        }

        // Adds 1.5 times the difference between world up and the card's up, which is zero for an
        // unrotated card.
        sTransform.position = Vector3.Lerp(m_v3StartPos, m_v3EndPos, m_fTime) + (Vector3.up - sTransform.up) * 1.5f;

        // Ensure that we do not accidentally put the card behind the table
        if (sTransform.position.z > 0.0f)
        {
            Vector3 v3Pos = sTransform.position;
            v3Pos.z = 0.0f;
            sTransform.position = v3Pos;
        }
    }

    public void SetTargetPosition(Vector3 v3TargetPos)
    {
        m_v3EndPos = v3TargetPos;
    }

    public static void ResetCardSpeed()
    {
        m_fCardSpeed = m_fInitialCardSpeed;
    }
}
