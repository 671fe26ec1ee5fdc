function Init()
    Card.SetType("Event")
    Card.SetName("Riot")
    Card.SetDescription("Unhappy colonists have taken to the streets.")
    Card.SetImage("Card_Riot")
    Card.SetDiscardDelay(1)
end

function EntersPlay()
    Game.ShowMessage("Riot", "Unhappy colonists riot. A colonist is hurt and a building is damaged.")
    Game.DamageRandomColonists(1, "Damage")
    Game.DamageRandomBuildings(1)
end
