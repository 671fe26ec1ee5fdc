function Init()
    Anomaly.SetName("Supply Cache")
    Anomaly.SetDescription("The colony lands beside a cache of building materials.")
end

function StartGame()
    Stockpile.AddMaterials(30)
end
