/*
 * Base for queued game actions: ActionManager calls OnEnter when an action starts, OnUpdate each
 * frame until GetComplete returns true, and OnExit when the action leaves the front of the active
 * queue.
 */
using UnityEngine;

public class ActionBase
{
    protected ActionManager m_ActionManager;
    protected UIManager m_UIManager;
    protected Card m_sActingCard;
    protected Card m_sTargetCard;
    protected bool m_bIsComplete;

    public ActionBase( Card sActingCard, Card sTargetCard)
    {
        GameManager gameMgr = GameManager.GetInstance();
        m_ActionManager = gameMgr.GetActionManager();
        m_UIManager = UIManager.GetInstance();
        m_sActingCard = sActingCard;
        m_sTargetCard = sTargetCard;
    }

    /// <summary>
    /// Lets callers use an action as a condition, so ActionManager's removal loop stops once its
    /// peeked action is null.
    /// </summary>
    public static implicit operator bool(ActionBase exists)
    {
        return exists != null;
    }

    public virtual void OnEnter()
    { }

    public virtual void OnUpdate()
    {
    }

    public virtual void OnExit()
    { }

    public bool GetComplete()
    {
        return m_bIsComplete;
    }

    public Card GetActingCard()
    {
        return m_sActingCard;
    }
}
