function Init()
    Trait.SetName("Hardworking")
    Trait.SetDescription("Does an extra point of work each turn.")
    Trait.SetImage("Trait_Hardworking")
    Trait.SetLabourModifier(1)
end
