using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameSceneTests : IDisposable
{
    readonly List<string> m_Errors = new List<string>();
    readonly string m_szOldDataPath = Application.dataPath;

    // The shipped data, the Core mod alone and its default scenario
    public GameSceneTests()
    {
        Application.logMessageReceived += OnLog;
        Application.dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
        StaticData.SetModConfig(null);
        StaticData.SetScenarioID("TemperateWorld");
        StaticData.ResetAnomalyList();
        Program.RegisterScenes();
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Application.dataPath = m_szOldDataPath;
    }

    void OnLog(string szMessage, string szStack, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
            m_Errors.Add(szMessage);
    }

    static bool FramesUntil(Func<bool> condition, int nMax)
    {
        for (int i = 0; i < nMax; i++)
        {
            if (condition())
                return true;
            Player.Frame();
        }
        return condition();
    }

    // The scene built by the start's builder loads the Core mod and, once the scenario's first tutorial is closed,
    // reaches the main phase; End Turn runs the phases back to the next main phase
    [Fact]
    public void GameReachesMainPhaseAndEndsTurn()
    {
        SceneManager.LoadSceneNow(1);
        GameManager sGameManager = GameManager.GetInstance();
        Assert.True(FramesUntil(() => !UIManager.GetInstance().m_oLoadingScreen.activeSelf, 300), "still loading");
        Player.Frames(60);
        Player.Do("click Tutorial0/CloseTutorialButton");
        Assert.True(FramesUntil(() => sGameManager.GetMainPhaseActive(), 300), "no main phase");
        Assert.True(sGameManager.GetCardManager().GetCardsInPlayCount() > 0);
        Assert.Empty(m_Errors);

        Player.Frames(30);
        int nTurns = ScoreManager.GetTurns();
        Player.Do("click EndTurnButton");
        Assert.True(FramesUntil(() => ScoreManager.GetTurns() > nTurns && sGameManager.GetMainPhaseActive(), 600), "no next main phase");
        Assert.Empty(m_Errors);
    }
}
