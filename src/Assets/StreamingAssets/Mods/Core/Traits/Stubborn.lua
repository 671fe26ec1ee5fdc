function Init()
    Trait.SetName("Stubborn")
    Trait.SetDescription("Set in their ways: can learn only two skills.")
    Trait.SetImage("Trait_Stubborn")
    Trait.SetMaxSkillModifier(-3)
end
