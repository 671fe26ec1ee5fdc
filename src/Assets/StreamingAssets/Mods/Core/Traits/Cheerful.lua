function Init()
    Trait.SetName("Cheerful")
    Trait.SetDescription("Stays in good spirits when others would not.")
    Trait.SetImage("Trait_Cheerful")
    Trait.SetMoraleModifier(2)
end
