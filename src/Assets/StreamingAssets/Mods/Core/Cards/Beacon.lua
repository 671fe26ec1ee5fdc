function Init()
    Card.SetType("Tech")
    Card.SetName("Beacon")
    Card.SetDescription("Call the colony fleet down to the planet. Researching the beacon wins the game.")
    Card.SetImage("Card_Beacon")
    Card.SetLabourCost(6)
end

function Complete()
    Game.Victory()
end
