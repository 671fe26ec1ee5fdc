function Init()
    Card.SetType("Building")
    Card.SetName("Landing Ship")
    Card.SetDescription("The ship that brought the colony here. Supplies arrive every few turns.")
    Card.SetImage("Card_LandingShip")
    Card.SetHealth(5)
    Card.SetLabourCost(10)
    Card.ProduceHouses(6)
    Card.ProduceFoodStorage(20)
    Card.ProduceWaterStorage(20)
    Card.SetCanDemolish(false)
    Card.AddEvent("DropSupplies", 3)
    Card.AddEvent("FleetArrives", 6)
end

function DropSupplies()
    Game.SpawnCard("SupplyDrop")
    Card.RepeatEvent("DropSupplies")
end

function FleetArrives()
    Game.Victory()
end

function EndTurn()
    if Game.GetColonistCount() == 0 then
        Game.GameOver()
    end
end
