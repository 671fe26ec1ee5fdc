function Init()
    Card.SetType("Event")
    Card.SetName("Supply Drop")
    Card.SetDescription("A supply pod from orbit has landed.")
    Card.SetImage("Card_SupplyDrop")
end

function EntersPlay()
    Game.ShowChoice("A supply pod from orbit has landed. What should we unpack first?", "Materials", "Food and water", "", "OnSupplyChoice")
end

function OnSupplyChoice(nOption)
    if nOption == 0 then
        Stockpile.AddMaterials(15)
    else
        Stockpile.AddFood(5)
        Stockpile.AddWater(5)
    end
    Card.Discard()
end
