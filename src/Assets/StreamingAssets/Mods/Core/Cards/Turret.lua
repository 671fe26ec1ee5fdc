function Init()
    Card.SetType("Building")
    Card.SetName("Turret")
    Card.SetDescription("Defends the colony. Power it down to save power.")
    Card.SetImage("Card_Turret")
    Card.SetHealth(4)
    Card.SetLabourCost(3)
    Card.SetMaterialCost(15)
    Card.ProduceDefence(2)
    Card.SetPowerUpkeep(1)
    Card.SetCanTogglePower(true)
end

function Complete()
    Combat.SetTurretsVisible(true)
end
