function Init()
    Card.SetType("Tech")
    Card.SetName("Hydroponics")
    Card.SetDescription("Grow crops without soil.")
    Card.SetImage("Card_Hydroponics")
    Card.SetLabourCost(4)
    Card.UnlocksUpgrade("Farm")
end
