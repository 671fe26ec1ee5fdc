function Init()
    Trait.SetName("Veteran")
    Trait.SetDescription("Has survived worse. Takes an extra wound before falling.")
    Trait.SetImage("Trait_Veteran")
    Trait.SetCanAssign(false)
    Trait.SetHealthModifier(1)
end
