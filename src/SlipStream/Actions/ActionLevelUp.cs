/*
 * Announces a newly learnt skill in a speech bubble over the acting card once no UI panels are
 * showing, and finalises the level-up in OnExit.
 */
using UnityEngine;

public class ActionLevelUp : ActionBase
{
    private bool m_bMessageShown;
    private ESkill m_eSkillAwarded = ESkill.None;

    public ActionLevelUp(Card sActingCard, Card sTargetCard)
        : base(sActingCard,  sTargetCard)
    {
    }

    public override void OnEnter()
    {
        m_bMessageShown = false;
    }

    public override void OnUpdate()
    {
        if (!m_UIManager.GetPanelsShowing())
        {
            if (!m_bMessageShown)
            {
                SpeechManager speechMgr = GameManager.GetInstance().GetSpeechManager();
                // The sprite tag is named after the ESkill value, so a reward never set through
                // SetReward gives a tag named None.
                string szSprite = "<sprite name=\"" + m_eSkillAwarded + "\">";
                speechMgr.ShowSpeech(m_sActingCard.gameObject, "I learnt " + szSprite + "!");
                m_bMessageShown = true;
            }
            else
            {
                m_bIsComplete = true;
            }
        }
    }

    public override void OnExit()
    {
        m_sActingCard.GetCardData().CompleteLevelUp();
    }

    public void SetReward(ESkill eReward)
    {
        m_eSkillAwarded = eReward;
    }
}
