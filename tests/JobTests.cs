using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Jobs 8 to 18 of the plan, each played through the Game scene the way the player does
public class JobTests : SceneTest
{
    /// <summary>
    /// Resolve takes the names the player commands use, so a card is found as "Card (Farm)".
    /// </summary>
    static CardData Data(string szCard) => Player.Resolve(szCard).GetComponent<Card>().GetCardData();
    static int Materials(GameManager g) => g.GetResourceManager().GetStockpile(EResource.Materials);
    /// <summary>
    /// The shader saturation tells affordable build cards (1) from greyed-out ones (0).
    /// </summary>
    static float Saturation(string szCard) => Player.Resolve(szCard).GetComponent<UnityEngine.UI.Image>().material.GetFloat("_Saturation");
    static string Scene() => SceneManager.GetActiveScene().name;

    // 8: the build menu lists the unlocked cards, only affordable ones drag; the discard area cancels, the table buys
    [Fact]
    public void BuildMenuBuysAndPlacesCards()
    {
        GameManager g = StartGame();
        Player.Frames(1);
        CardManager sCards = g.GetCardManager();
        Assert.Contains("BuildButton/NewIcon", Player.Do("show"));
        // 12 materials afford the farm but not the turret; the farm then costs 10, as 12 falls to
        // 2.
        g.GetResourceManager().SetStockpile(EResource.Materials, 12);
        Player.Do("click BuildButton");
        Player.Frames(5);
        string szShow = Player.Do("show");
        Assert.Contains("UICardHabitat/NewIcon", szShow);
        Assert.DoesNotContain("UICardMine", szShow);
        Assert.DoesNotContain("BuildButton/NewIcon", szShow);
        Assert.Equal(1f, Saturation("UICardFarm"));
        Assert.Equal(0f, Saturation("UICardTurret"));

        int nCards = sCards.GetCardsInPlayCount();
        // The turret is unaffordable and the farm goes to the discard area, so neither buys: the
        // count and the 12 materials stay.
        Player.Do("drag UICardTurret 3,-3");
        Player.Do("drag UICardFarm 0,-5.9");
        Player.Frames(30);
        Assert.Equal(nCards, sCards.GetCardsInPlayCount());
        Assert.Equal(12, Materials(g));

        Player.Do("drag UICardFarm 3,-3");
        Assert.True(FramesUntil(() => sCards.GetCardsInPlayCount() == nCards + 1));
        Assert.Equal(2, Materials(g));
        Assert.Empty(m_Errors);
    }

    // 9: a scientist put to work on a tech researches it over the turns; its completion unlocks its building. Dropped
    // in the gap beside the tech, off its collider, the worker still fills the slot the tech shows
    [Fact]
    public void WorkersCompleteProjects()
    {
        GameManager g = StartPlaying();
        // 0.53 to the right of the tech's centre falls in the gap beside it, off its collider.
        Vector3 v3Gap = Player.Resolve("Card (Geology)").transform.position + new Vector3(0.53f, 0f, 0f);
        // Invariant formatting keeps a decimal point; a culture's decimal comma would clash with
        // the x,y separator.
        Player.Do(System.FormattableString.Invariant($"drag \"Card (Scientist)\" {v3Gap.x},{v3Gap.y}"));
        Assert.Equal(1, Player.Resolve("Card (Geology)").GetComponent<CardJob>().GetWorkerCount());
        Assert.Contains("Card (Geology)/WorkerSlot0 at", Player.Do("show"));
        // At most four turns; stops as soon as the Mine unlocks.
        for (int i = 0; i < 4 && !g.GetCardFactory().GetCardData("Mine").GetUnlocked(); i++)
            EndTurn(g);
        Player.Do("click BuildButton");
        Player.Frames(5);
        Assert.Contains("UICardMine", Player.Do("show"));
        Assert.Equal(1, ScoreManager.GetTechnologies());
        Assert.Empty(m_Errors);
    }

    // 10: the card info panel toggles a turret's power, pays and refunds a farm's upgrade, demolishes it with a refund
    [Fact]
    public void InfoPanelPowerUpgradeDemolish()
    {
        GameManager g = StartPlaying();
        ModuleGame sGame = new ModuleGame(null);
        // Completed at once so the turret is powered and counted in the defence surplus.
        sGame.SetCardComplete(sGame.SpawnCard("Turret"));
        g.GetCardManager().UnlockUpgrade("Farm");
        Player.Frames(60);
        Player.Do("rclick \"Card (Turret)\"");
        Assert.True(FramesUntil(() => UIManager.GetInstance().m_InfoPanel.GetIsReady()));
        int nDefence = g.GetResourceManager().GetSurplus(EResource.Defence);
        Player.Do("click PowerButton");
        Assert.False(Data("Card (Turret)").GetPowerEnabled());
        // Switching the turret off takes 2 from the defence surplus.
        Assert.Equal(nDefence - 2, g.GetResourceManager().GetSurplus(EResource.Defence));
        Player.Do("click CloseInfoButton");
        Player.Frames(10);

        CardData sFarm = Data("Card (Farm)");
        Player.Do("rclick \"Card (Farm)\"");
        Assert.True(FramesUntil(() => UIManager.GetInstance().m_InfoPanel.GetIsReady()));
        Player.Do("click UpgradeButton");
        // From 40, the upgrade costs 15 (25 left); the second click cancels it and refunds the 15.
        Assert.Equal(25, Materials(g));
        Player.Do("click UpgradeButton");
        Assert.Equal(40, Materials(g));
        Player.Do("click DestroyButton");
        Assert.True(sFarm.GetDemolishing());
        Player.Do("click CloseInfoButton");
        // Demolishing only marks the farm; it leaves and refunds 10 (40 to 50) when the turn ends.
        EndTurn(g);
        Assert.DoesNotContain("Card (Farm)", Player.Do("show"));
        Assert.Equal(50, Materials(g));
        Assert.Equal(1, ScoreManager.GetDemolished());
        Assert.Empty(m_Errors);
    }

    // 11: the landing ship's delayed Lua event spawns a supply drop whose choice calls back its Lua, which discards it
    [Fact]
    public void LuaEventOffersChoice()
    {
        GameManager g = StartPlaying();
        // Two turns by hand, the third through the button, so the landing ship's delayed event has
        // come due.
        EndTurn(g);
        EndTurn(g);
        int nMaterials = Materials(g);
        Player.Frames(1);
        Player.Do("click EndTurnButton");
        // Up to 1200 frames for the choice panel to appear.
        Assert.True(FramesUntil(() => UIManager.GetInstance().m_ChoicePanel.IsShowing(), 1200), "no choice");
        Player.Frames(30);
        Assert.Contains("Option0/Text: \"Materials\"", Player.Do("show"));
        Player.Do("click Option0");
        Assert.True(FramesUntil(() => g.GetMainPhaseActive()));
        // The "Materials" option adds 15.
        Assert.Equal(nMaterials + 15, Materials(g));
        Assert.DoesNotContain("Card (Supply Drop)", Player.Do("show"));
        Assert.Empty(m_Errors);
    }

    // 12: the pollution table draws acid rain; low morale puts a colonist on strike
    [Fact]
    public void RandomEventsDrawnByRules()
    {
        GameManager g = StartPlaying();
        // GameRules is static and shared by every test, so the table bounds are saved here and put
        // back in the finally block.
        int nMin = GameRules.m_anPollutionMin[1], nMax = GameRules.m_anPollutionMax[1];
        // Equal bounds of 1 fix the count the table draws.
        GameRules.m_anPollutionMin[1] = GameRules.m_anPollutionMax[1] = 1;
        GameRules.m_nStrikesStart = 0;
        try
        {
            EndTurn(g);
            EndTurn(g);
        }
        finally
        {
            GameRules.m_anPollutionMin[1] = nMin;
            GameRules.m_anPollutionMax[1] = nMax;
        }
        Assert.True(ScoreManager.GetTurns() >= 2);
        Assert.Contains("Acid Rain", Player.Do("show"));
        CardManager sCards = g.GetCardManager();
        // At least one colonist is on strike, not a given one.
        Assert.Contains(Enumerable.Range(0, sCards.GetColonistCardCount()), i => sCards.GetIsCardOnStrike(sCards.GetColonistCard(i)));
        Assert.Empty(m_Errors);
    }

    // 13: the countdown runs down to an attack; the soldier sent against it kills it in the combat tray
    [Fact]
    public void AttackCountdownLeadsToCombat()
    {
        GameManager g = StartPlaying();
        CardManager sCards = g.GetCardManager();
        Assert.Contains("AttackCountdown/Text: \"4\"", Player.Do("show"));
        // The countdown starts at 4; up to six turns, stopping once an attack card is in play.
        for (int i = 0; i < 6 && sCards.GetAttackCardCount() == 0; i++)
            EndTurn(g);
        Assert.Equal(1, ScoreManager.GetAttacks());
        Player.Do("drag \"Card (Soldier)\" \"Card (Crawler)\"");
        EndTurn(g);
        Assert.Equal(1, ScoreManager.GetEnemiesKilled());
        Assert.Equal(0, sCards.GetAttackCardCount());
        Assert.DoesNotContain("Card (Crawler)", Player.Do("show"));
        Assert.Empty(m_Errors);
    }

    // 14: Escape opens the pause menu; settings close on Escape; resume; quit goes back to the main menu
    [Fact]
    public void PauseMenu()
    {
        StartGame();
        UIManager sUI = UIManager.GetInstance();
        Player.Do("key Escape");
        Assert.True(sUI.m_InGameMenu.GetIsMenuShowing());
        Player.Do("click PauseSettingsButton");
        Assert.True(sUI.m_InGameMenu.GetIsSettingsShowing());
        Player.Do("key Escape");
        Assert.False(sUI.m_InGameMenu.GetIsSettingsShowing());
        Player.Do("click ResumeButton");
        Assert.False(sUI.m_InGameMenu.GetIsMenuShowing());
        Player.Do("key Escape");
        Player.Frames(30);
        Player.Do("click QuitToMenuButton");
        Assert.True(FramesUntil(() => Scene() == "Menu"));
        Assert.Empty(m_Errors);
    }

    // 15: turns end until the colony fleet arrives, which wins: the end screen shows the game's figures and goes back to
    // the menu; a colony with no colonist left is lost
    [Fact]
    public void VictoryShowsEndScreen()
    {
        GameManager g = StartPlaying();
        int nColonists = g.GetCardManager().GetColonistCardCount();
        int nTurns = 0;
        // Capped at 10 turns so a game that never ends still finishes the test; winning leaves the
        // Game scene.
        while (Scene() == "Game" && nTurns < 10)
        {
            EndTurn(g);
            nTurns++;
        }
        Assert.True(FramesUntil(() => Scene() == "EndGame"));
        Player.Frames(2);
        Assert.Contains("Title: \"Victory\"", Player.Do("show"));
        // The turn the game ends in is not counted: it ends before the next turn begins
        string szScore = Player.Resolve("Score").GetComponent<TMPro.TextMeshProUGUI>().text + "\n";
        Assert.Contains("Turns: " + (nTurns - 1) + "\n", szScore);
        // The label is joined by a non-breaking space.
        Assert.Contains("Colonists\u00A0Saved: " + nColonists + "\n", szScore);
        Player.Do("click MainMenuButton");
        Assert.True(FramesUntil(() => Scene() == "Menu"));

        g = StartPlaying();
        CardManager sCards = g.GetCardManager();
        // The IDs are taken before any kill, since each kill shrinks the colonist list the indices
        // read.
        foreach (int nID in Enumerable.Range(0, nColonists).Select(i => sCards.GetCardInstanceID(sCards.GetColonistCard(i))).ToList())
        {
            new ModuleGame(null).KillCard(nID, "Damage");
        }
        // The colonists go over frames, not at once.
        Assert.True(FramesUntil(() => sCards.GetColonistCardCount() == 0));
        EndTurn(g);
        Assert.True(FramesUntil(() => Scene() == "EndGame"));
        Player.Frames(2);
        Assert.Contains("Title: \"Defeat\"", Player.Do("show"));
        Assert.Empty(m_Errors);
    }

    // 16: keypad minus writes the cards in play to DebugSave.sav, keypad plus puts them back
    [Fact]
    public void DebugSaveAndLoad()
    {
        GameManager g = StartGame();
        CardManager sCards = g.GetCardManager();
        int nCards = sCards.GetCardsInPlayCount();
        Player.Frames(1);
        try
        {
            // The file is written to the working directory; the finally block deletes it so no
            // later test loads it.
            Player.Do("key KeypadMinus");
            Assert.Contains("Generator", File.ReadAllText("DebugSave.sav"));
            Player.Do("click BuildButton");
            Player.Frames(5);
            Player.Do("drag UICardFarm 3,-3");
            Assert.True(FramesUntil(() => sCards.GetCardsInPlayCount() == nCards + 1));
            Player.Do("key KeypadPlus");
            // Loading removes the farm bought after the save.
            Assert.True(FramesUntil(() => sCards.GetCardsInPlayCount() == nCards));
        }
        finally
        {
            File.Delete("DebugSave.sav");
        }
        // Three hundred frames later the game must still be in the Game scene with the saved
        // cards.
        Player.Frames(300);
        Assert.Equal("Game", Scene());
        Assert.Contains("Card (Generator)", Player.Do("show"));
        Assert.Empty(m_Errors);
    }

    // 17: a hovered card glows, a hovered figure shows its tooltip, the arrow keys move the camera
    [Fact]
    public void PresentationResponds()
    {
        StartGame();
        Player.Do("hover \"Card (Farm)\"");
        Player.Frames(20);
        Assert.True(Player.Resolve("Card (Farm)/Glow").GetComponent<SpriteRenderer>().material.GetColor("_GlowColor").r > 0.1f);
        Player.Do("hover FoodPanel");
        Player.Frames(60);
        Assert.Contains("TooltipPanel/Text: \"", Player.Do("show"));
        float fX = Camera.main.transform.position.x;
        Player.Do("key RightArrow");
        Player.Frames(5);
        Assert.True(Camera.main.transform.position.x > fX);
        Assert.Empty(m_Errors);
    }

    // 18: the music cross-fades from a track to a texture on the Music mixer group; a button plays its click on the UI group
    [Fact]
    public void MusicAndSounds()
    {
        GameManager g = StartGame();
        AudioSource[] aMusic = g.m_sMusicManager.GetComponents<AudioSource>();
        Assert.Equal(2, aMusic.Length);
        Assert.All(aMusic, s => Assert.Equal("Music", s.outputAudioMixerGroup.name));
        Assert.Contains(aMusic, s => s.isPlaying && s.clip.name.StartsWith("Music_Track"));
        Assert.True(FramesUntil(() => aMusic.Any(s => s.isPlaying && s.clip.name.StartsWith("Music_Texture"))));
        Player.Frames(60);
        AudioSource sTexture = aMusic.Single(s => s.clip.name.StartsWith("Music_Texture"));
        AudioSource sTrack = aMusic.Single(s => s != sTexture);
        // Caught mid cross-fade: the track still plays below full volume while the texture has
        // risen above zero.
        Assert.True(sTrack.isPlaying && sTrack.volume < 1f && sTexture.volume > 0f);

        Player.Do("click BuildButton");
        AudioSource sUI = g.m_sSoundManager.GetComponents<AudioSource>().Single(s => s.outputAudioMixerGroup.name == "UI");
        Assert.True(sUI.OneShotsPlaying > 0);
        Assert.Empty(m_Errors);
    }
}
