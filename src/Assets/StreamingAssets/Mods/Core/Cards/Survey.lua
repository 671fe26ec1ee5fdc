function Init()
    Card.SetType("Expedition")
    Card.SetName("Survey")
    Card.SetDescription("Send a party to explore the surrounding land.")
    Card.SetImage("Card_Survey")
    Card.SetLabourCost(3)
end

function Complete()
    Game.SpawnCard("AlienRuins")
end
