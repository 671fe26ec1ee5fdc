/*
 * When built, the incoming target card is moved to an offset from the camera. On the first update
 * it takes the acting card's position, the acting card is deactivated and queued for immediate
 * discard, and the action completes.
 */
using ParhelionTools.Assertions;
using UnityEngine;

public class ActionReplaceCard : ActionBase
{
    public ActionReplaceCard(Card sActingCard, Card sTargetCard)
        : base(sActingCard,  sTargetCard)
    {
        Vector3 v3CameraPos = Camera.main.transform.position;
        sTargetCard.transform.position = v3CameraPos + new Vector3(0.0f, 6.0f, 10.0f);
    }

    public override void OnEnter()
    {
    }

    public override void OnUpdate()
    {
        Assert.Valid(m_ActionManager);

        m_sTargetCard.transform.position = m_sActingCard.transform.position;
        m_sActingCard.gameObject.SetActive(false);
        m_ActionManager.AddAction_DiscardImediate(m_sActingCard.gameObject);
        m_bIsComplete = true;
    }
}
