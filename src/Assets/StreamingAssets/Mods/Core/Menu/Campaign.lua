-- Core's Lua campaign: the template menu calls Main when it launches it
function Main()
	Scenario_ScriptInformation.Started = true
	Log("Campaign " .. Scenario_ScriptInformation.PartialScenarioPath .. " started")
	return Scenario_ScriptInformation.PartialScenarioPath
end
