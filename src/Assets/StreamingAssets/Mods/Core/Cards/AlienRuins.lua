function Init()
    Card.SetType("Discovery")
    Card.SetName("Alien Ruins")
    Card.SetDescription("Ancient ruins full of salvage.")
    Card.SetImage("Card_AlienRuins")
    Card.SetDiscardDelay(2)
end

function Complete()
    Stockpile.AddMaterials(20)
    Stockpile.AddPolymers(5)
end
