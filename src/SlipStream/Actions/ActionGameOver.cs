using UnityEngine.SceneManagement;

public class ActionGameOver : ActionBase
{
    public ActionGameOver(Card sActingCard, Card sTargetCard)
        : base(sActingCard,  sTargetCard)
    {
    }

    public override void OnUpdate()
    {
        CardManager sCardManager = GameManager.GetInstance().GetCardManager();

        ScoreManager.SetVictory(false);
        ScoreManager.SetColonists(sCardManager.GetColonistCardCount());

        m_bIsComplete = true;

        SceneManager.LoadScene("EndGame");
    }
}
