using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

// A data folder of its own: the shipped Assets copied to a temporary directory, plus the given mod files written
// under StreamingAssets/Mods (a path such as "Extra/Mod.lua" and its text); Application.dataPath points at the copy
// until Dispose puts it back and deletes the directory
public sealed class TempDataFolder : IDisposable
{
    public readonly string m_szDataPath;
    /// <summary>
    /// Taken at construction, so when one is created inside a SceneTest, Dispose returns to the
    /// shipped path that SceneTest set, and SceneTest later restores the original.
    /// </summary>
    private readonly string m_szOldDataPath = Application.dataPath;

    public TempDataFolder(params (string szModFile, string szText)[] aModFiles)
    {
        string szShipped = Path.Combine(AppContext.BaseDirectory, "Assets");
        // A fresh GUID directory per instance keeps repeated or parallel runs apart. Assets sits
        // one level below it so Dispose can delete the whole directory.
        m_szDataPath = Path.Combine(Path.GetTempPath(), "GameTests_" + Guid.NewGuid().ToString("N"), "Assets");
        foreach (string szFile in Directory.GetFiles(szShipped, "*", SearchOption.AllDirectories))
        {
            string szTo = Path.Combine(m_szDataPath, Path.GetRelativePath(szShipped, szFile));
            Directory.CreateDirectory(Path.GetDirectoryName(szTo));
            File.Copy(szFile, szTo);
        }
        foreach ((string szModFile, string szText) in aModFiles)
        {
            string szTo = Path.Combine(m_szDataPath, "StreamingAssets", "Mods", szModFile);
            Directory.CreateDirectory(Path.GetDirectoryName(szTo));
            // Written after the copy, so a mod file replaces a shipped file at the same path.
            File.WriteAllText(szTo, szText);
        }
        // Switched only after every file is in place.
        Application.dataPath = m_szDataPath;
    }

    public void Dispose()
    {
        Application.dataPath = m_szOldDataPath;
        Directory.Delete(Path.GetDirectoryName(m_szDataPath), true);
    }
}

// What the scene tests share: the start's scenes on the shipped data, errors caught, frames run until a condition holds
public abstract class SceneTest : IDisposable
{
    protected readonly List<string> m_Errors = new List<string>();
    private readonly string m_szOldDataPath = Application.dataPath;

    protected SceneTest()
    {
        // Hooked first so errors logged during the setup below are counted too.
        Application.logMessageReceived += OnLog;
        Application.dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
        StaticData.SetModConfig(null);
        StaticData.SetScenarioID("TemperateWorld");
        StaticData.ResetAnomalyList();
        Player.QuitRequested = false;
        Program.RegisterScenes();
    }

    public virtual void Dispose()
    {
        // The event is static, so without this the instance would keep collecting messages from
        // later tests.
        Application.logMessageReceived -= OnLog;
        Application.dataPath = m_szOldDataPath;
    }

    private void OnLog(string szMessage, string szStack, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
            m_Errors.Add(szMessage);
    }

    /// <summary>
    /// Checks before every frame, so a condition that is already true costs no frames. After nMax
    /// frames it returns false instead of throwing.
    /// </summary>
    protected static bool FramesUntil(Func<bool> condition, int nMax = 600)
    {
        for (int i = 0; i < nMax; i++)
        {
            if (condition())
                return true;
            Player.Frame();
        }
        // A condition met by the last frame still counts.
        return condition();
    }

    // A new game of the default scenario, in its first main phase with the first tutorial closed
    protected static GameManager StartGame()
    {
        SceneManager.LoadSceneNow(1);
        GameManager sGameManager = GameManager.GetInstance();
        FramesUntil(() => !UIManager.GetInstance().m_oLoadingScreen.activeSelf);
        Player.Frames(60);
        Player.Do("click Tutorial0/CloseTutorialButton");
        FramesUntil(() => sGameManager.GetMainPhaseActive());
        return sGameManager;
    }

    // The engineer repairs the generator and the second tutorial is closed: End Turn is shown
    protected static GameManager StartPlaying()
    {
        GameManager sGameManager = StartGame();
        Player.Do("drag \"Card (Engineer)\" \"Card (Generator)\"");
        FramesUntil(() => UIManager.GetInstance().m_TutorialManager.GetTutorialShowing());
        Player.Frames(30);
        Player.Do("click Tutorial1/CloseTutorialButton");
        FramesUntil(() => UIManager.GetInstance().m_sEndTurnButton.interactable);
        return sGameManager;
    }

    // End Turn until the next main phase or the end of the game, answering what the turn waits on on the way
    protected static void EndTurn(GameManager sGameManager)
    {
        int nTurns = ScoreManager.GetTurns();
        FramesUntil(() => UIManager.GetInstance().m_sEndTurnButton.interactable);
        Player.Do("click EndTurnButton");
        FramesUntil(() =>
        {
            Answer();
            // A destroyed GameManager counts as the end of the game. Requiring a higher turn count
            // keeps the main phase of the turn just ended from ending the wait.
            return !sGameManager || (ScoreManager.GetTurns() > nTurns && sGameManager.GetMainPhaseActive());
        }, 1200);
        FramesUntil(() => !sGameManager || UIManager.GetInstance().m_sEndTurnButton.interactable);
    }

    // A choice gets its first option, a tutorial or a message is closed
    private static void Answer()
    {
        UIManager sUI = UIManager.GetInstance();
        // A destroyed or missing UIManager leaves nothing to answer.
        if (!sUI)
        {
            return;
        }
        // One button per call, with choices before tutorials before messages. Whatever is still
        // open is answered on a later call.
        string szButton = sUI.m_ChoicePanel.IsShowing() ? "Option0"
            : sUI.m_TutorialManager.GetTutorialShowing() ? "CloseTutorialButton"
            : sUI.m_InfoPanel.GetIsReady() ? "CloseInfoButton" : null;
        if (szButton == null)
            return;
        Player.Frames(10);
        Player.Do("click " + szButton);
        Player.Frames(10);
    }
}
