using UnityEngine;
using Xunit;

public class GameSceneTests : SceneTest
{
    // The scene built by the start's builder loads the Core mod and, once the scenario's first tutorial is closed,
    // reaches the main phase; End Turn runs the phases back to the next main phase
    [Fact]
    public void GameReachesMainPhaseAndEndsTurn()
    {
        GameManager sGameManager = StartGame();
        Assert.True(sGameManager.GetMainPhaseActive(), "no main phase");
        Assert.True(sGameManager.GetCardManager().GetCardsInPlayCount() > 0);
        Assert.Empty(m_Errors);

        Player.Frames(30);
        int nTurns = ScoreManager.GetTurns();
        Player.Do("click EndTurnButton");
        Assert.True(FramesUntil(() => ScoreManager.GetTurns() > nTurns && sGameManager.GetMainPhaseActive(), 600), "no next main phase");
        Assert.Empty(m_Errors);
    }
}
