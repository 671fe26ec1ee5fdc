using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Lua events and script errors, in a game of the Core scenario with a small "Test" mod beside the Core mod
public class LuaEventTests : SceneTest
{
    readonly TempDataFolder m_Data;

    public LuaEventTests()
    {
        // Pinger adds 100 polymers each time its Ping event fires and asks for Ping again. Unlock
        // unlocks Pinger at game start. Broken tries a message and a choice from a script with no
        // card before it unlocks Pinger.
        m_Data = new TempDataFolder(("Test/Cards/Pinger.lua", "function Init()\n Card.SetType('Building')\n Card.SetName('Pinger')\n"
            + " Card.SetImage('Card_Farm')\n Card.AddEvent('Ping', 1)\nend\nfunction Ping()\n Stockpile.AddPolymers(100)\n Card.RepeatEvent('Ping')\nend\n"),
            ("Test/Anomalies/Unlock.lua", "function StartGame()\n Game.UnlockCard('Pinger')\nend\n"),
            ("Test/Anomalies/Broken.lua", "function StartGame()\n Game.ShowMessage('A', 'B')\n Game.ShowChoice('Q', 'Yes', '', '', 'Picked')\n"
                + " Game.UnlockCard('Pinger')\nend\n"));
        ModConfig config = new ModConfig();
        config.modConfig = new[] { new ModStatus { folder = "Core", enabled = true }, new ModStatus { folder = "Test", enabled = true } };
        // Core comes first and both mods are enabled. Dispose sets the config back to null, so the
        // next test starts without it.
        StaticData.SetModConfig(config);
    }

    public override void Dispose()
    {
        StaticData.SetModConfig(null);
        m_Data.Dispose();
        base.Dispose();
    }

    // A build menu card dropped on the discard area never entered play: its event does not fire
    [Fact]
    public void EventsOfCardsNotInPlayDoNotFire()
    {
        StaticData.AddAnomalyID("Unlock");
        GameManager sGameManager = StartPlaying();
        Player.Do("click BuildButton");
        Player.Frames(5);
        // Dropping the card here discards it, so it never enters play.
        Player.Do("drag UICardPinger 0,-5.9");
        EndTurn(sGameManager);
        EndTurn(sGameManager);
        // Ping has a delay of 1, so two turns would have added polymers if Pinger were in play.
        Assert.Equal(0, sGameManager.GetResourceManager().GetStockpile(EResource.Polymers));
        Assert.Empty(m_Errors);
    }

    // A script without a card shows no message or choice: each is its error, the script goes on and the game starts
    [Fact]
    public void MessagesAndChoicesNeedACardScript()
    {
        StaticData.AddAnomalyID("Broken");
        GameManager sGameManager = StartGame();
        Assert.True(sGameManager.GetMainPhaseActive());
        Assert.True(sGameManager.GetCardFactory().GetCardData("Pinger").GetUnlocked());
        // The errors come in call order, and the game still starts with Pinger unlocked.
        Assert.Equal(new[] { "ShowMessage() must be called from a card's script.", "ShowChoice() must be called from a card's script." }, m_Errors);
    }
}
