function Init()
    Setup.LoadDefaults()
    TextSet.LoadDefaults()

    Deck.AddCard("Pollution", "AcidRain")
    Deck.AddCard("Rebellion", "Riot")
    Deck.AddCard("EasyAttack", "Crawler")
    Deck.AddCard("MediumAttack", "Stalker")
    Deck.AddCard("HardAttack", "Behemoth")
end
