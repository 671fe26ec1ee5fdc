function Init()
    Card.SetType("Event")
    Card.SetName("Acid Rain")
    Card.SetDescription("Pollution has turned the rain to acid.")
    Card.SetImage("Card_AcidRain")
    Card.SetDiscardDelay(1)
end

function EntersPlay()
    Game.ShowMessage("Acid Rain", "Pollution has turned the rain to acid. A building is damaged.")
    Game.DamageRandomBuildings(1)
end
