function Init()
    Scenario.SetName("Temperate World")
    Scenario.SetDescription("A mild planet with fertile soil. Repair the generator, feed the colony and hold off the local wildlife until the colony fleet arrives in a few turns. The colony is lost when no colonist is left.")
end

function StartGame()
    local nGenerator = Game.SpawnCard("Generator")
    Game.SetCardComplete(nGenerator)
    Game.AddCardCondition(nGenerator, "Damage")
    Game.SetCardComplete(Game.SpawnCard("LandingShip"))
    Game.SetCardComplete(Game.SpawnCard("Farm"))
    Game.SetCardComplete(Game.SpawnCard("WaterPump"))

    Game.SpawnCard("Engineer")
    Game.SpawnCard("Scientist")
    Game.SpawnCard("Soldier")
    Game.SpawnCard("Colonist")
    Game.SpawnCard("Geology")
    Game.SpawnCard("Hydroponics")
    Game.SpawnCard("Survey")

    Stockpile.SetMaterials(40)
    Stockpile.SetPolymers(0)
    Stockpile.SetFood(10)
    Stockpile.SetWater(10)

    Game.ShowBuildButton()
    Game.UnlockCard("Farm")
    Game.UnlockCard("WaterPump")
    Game.UnlockCard("Generator")
    Game.UnlockCard("Habitat")
    Game.UnlockCard("FoodSilo")
    Game.UnlockCard("WaterTank")
    Game.UnlockCard("Turret")

    -- First attack after 4 turns while threat stays low
    Setup.SetAttackDelay(0, 4)
    Game.SetAttacksEnabled(true)
    Game.SetAttackTimerVisible(true)

    Game.ShowTutorial(0)
end
