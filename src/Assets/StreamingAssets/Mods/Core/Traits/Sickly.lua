function Init()
    Trait.SetName("Sickly")
    Trait.SetDescription("Falls ill soon after landing.")
    Trait.SetImage("Trait_Sickly")
    Trait.AddEvent("FallIll", 5, true)
end

function FallIll()
    Card.AddCondition("Disease")
    Card.Speak("I don't feel well...")
end
