function Init()
    Trait.SetName("Large Family")
    Trait.SetDescription("Needs an extra house.")
    Trait.SetImage("Trait_LargeFamily")
    Trait.SetHousesModifier(1)
end
