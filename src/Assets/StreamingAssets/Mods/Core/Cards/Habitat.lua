function Init()
    Card.SetType("Building")
    Card.SetName("Habitat")
    Card.SetDescription("Homes for the colonists. A new colonist moves in once it is built.")
    Card.SetImage("Card_Habitat")
    Card.SetHealth(3)
    Card.SetLabourCost(2)
    Card.SetMaterialCost(10)
    Card.ProduceHouses(2)
end

function Complete()
    Game.SpawnCard("Colonist")
end
