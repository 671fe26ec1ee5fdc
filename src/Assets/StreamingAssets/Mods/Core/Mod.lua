function Init()
    Mod.SetName("Core")
    Mod.SetDescription("The base game: the Temperate World scenario and its cards.")
    Mod.SetPriority(0)
    Mod.SetVersion(1, 0)
end
