function Init()
    Card.SetType("Tech")
    Card.SetName("Geology")
    Card.SetDescription("Survey the rock beneath the colony.")
    Card.SetImage("Card_Geology")
    Card.SetLabourCost(3)
    Card.UnlocksBuilding("Mine")
end
