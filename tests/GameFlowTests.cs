using Xunit;

public class GameFlowTests
{
    // A new game starts with no figures and no result from the last one
    [Fact]
    public void ScoreResetClearsLastGame()
    {
        ScoreManager.IncreaseTurns();
        ScoreManager.IncreaseConstructed();
        ScoreManager.IncreaseUpgraded();
        ScoreManager.IncreaseDemloished();
        ScoreManager.IncreaseTechnologies();
        ScoreManager.IncreaseExpeditions();
        ScoreManager.IncreaseAttacks();
        ScoreManager.IncreaseEnemiesKilled();
        ScoreManager.IncreaseColonistDeaths();
        ScoreManager.SetColonists(4);
        ScoreManager.SetVictory(true);

        ScoreManager.Reset();

        int nTotal = ScoreManager.GetTurns() + ScoreManager.GetConstructed() + ScoreManager.GetUpgraded()
            + ScoreManager.GetDemomlished() + ScoreManager.GetTechnologies() + ScoreManager.GetExpeditions()
            + ScoreManager.GetAttacks() + ScoreManager.GetEnemiesKilled() + ScoreManager.GetColonistDeaths()
            + ScoreManager.GetColonists();
        Assert.Equal(0, nTotal);
        Assert.False(ScoreManager.GetIsVictory());
    }
}
