-- Core's menu entry: the template menu runs it with the table of its loaded dependencies
local tDepends = ...
local nCount = 0
for szKey, tMod in pairs(tDepends) do
	print("Core menu: depends on " .. tMod.Name .. " " .. tMod.Version.Major .. "." .. tMod.Version.Minor)
	nCount = nCount + 1
end
print("Core menu: " .. nCount .. " dependencies")

local MenuFunctions = luanet.import_type("MenuFunctions")
local oMenu = MenuFunctions.__new()
oMenu:LaunchCampaign("Mods/Core/Menu/Campaign.xml")
oMenu:LaunchCampaign("Mods/Core/Menu/Campaign.lua")
