using UnityEngine.SceneManagement;

public class ActionVictory : ActionBase
{
    public ActionVictory(Card sActingCard, Card sTargetCard)
        : base(sActingCard,  sTargetCard)
    {
    }

    public override void OnUpdate()
    {
        CardManager sCardManager = GameManager.GetInstance().GetCardManager();

        ScoreManager.SetVictory(true);
        ScoreManager.SetColonists(sCardManager.GetColonistCardCount());

        m_bIsComplete = true;

        SceneManager.LoadScene("EndGame");
    }
}
