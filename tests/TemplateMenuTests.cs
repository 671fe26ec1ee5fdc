using System.Collections;
using System.IO;
using Parhelion;
using Parhelion.Config;
using Parhelion.Scripting;
using Parhelion.Scripting.Menu;
using Parhelion.Serialize;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TemplateMenuTests : SceneTest
{
    // 20: the Template scene's menu runs the Core mod's menu entry, which launches Core's XML campaign (read into a Lua
    // table named by its path) and then its Lua campaign (its Main called with the path in Scenario_ScriptInformation)
    [Fact]
    public void TemplateSceneRunsCoreMenuEntryAndItsCampaigns()
    {
        // Both globals are cleared so the checks below can only pass on values that this run sets.
        Script.DoString("Scenario_ScriptInformation = nil _G['Mods/Core/Menu/Campaign.xml'] = nil");
        // Reset first, so the wait below cannot succeed on a Count left over from before.
        StateManager.Instance.MenuState = EMenuState.None;
        SceneManager.LoadSceneNow(3);
        Assert.True(FramesUntil(() => StateManager.Instance.MenuState == EMenuState.Count));

        object[] aResults = Script.DoString("local t = _G['Mods/Core/Menu/Campaign.xml'] local s = Scenario_ScriptInformation "
            + "return t.Name, t.Start.Materials, #t.Colonist, t.Colonist[2], s.Started, s.PartialScenarioPath");
        // The XML text comes back as a string ("20"), while the length operator gives a Lua number
        // that arrives as a double (2.0).
        Assert.Equal(new object[] { "Core Landing", "20", 2.0, "Soldier", true, "Mods/Core/Menu/Campaign.lua" }, aResults);
        // The template logs the XML campaign's path as an error
        Assert.Equal(new[] { "Direcotry: Mods/Core/Menu/Campaign.xml" }, m_Errors);

        // Read into the same table again, a repeated name still lists each of its entries once
        SerializeManager.Instance.LuaSerialize(ConfigManager.Instance.LoadConfigFile("Mods/Core/Menu/Campaign.xml").Root, "Mods/Core/Menu/Campaign.xml");
        Assert.Equal(2.0, Script.DoString("return #_G['Mods/Core/Menu/Campaign.xml'].Colonist")[0]);
    }

    /// <summary>
    /// Builds a mod's info with version 2.1, Lua folder Menu and entry file MenuEntry.lua.
    /// szDependencies goes in as raw XML, so callers pass whole dependency elements.
    /// </summary>
    private static string InfoXml(string szName, bool bLoad, string szDependencies)
    {
        return "<ModInfo><load>" + (bLoad ? "true" : "false") + "</load><name>" + szName + "</name><version><major>2</major><minor>1</minor></version>" +
            "<dependencies>" + szDependencies + "</dependencies><luaFolder>Menu</luaFolder><luaMenuEntryFile>MenuEntry.lua</luaMenuEntryFile></ModInfo>";
    }

    // Only mods whose info says load are enabled; each keeps its found dependencies, loaded or not, with their versions;
    // a missing dependency is an error and a folder without info no mod
    [Fact]
    public void ModInfoListsLoadingModsWithTheirDependencies()
    {
        using TempDataFolder data = new TempDataFolder(("Base/ModInfo.xml", InfoXml("Base", false, "")),
            ("Extra/ModInfo.xml", InfoXml("Extra", true, "<dependency>Base</dependency><dependency>Missing</dependency>")), ("NoInfo/Notes.txt", ""));
        // LoadMods is a coroutine. Stepping it to the end here runs it without any frames, and
        // whatever it yields is ignored.
        IEnumerator routine = ModImporter.Instance.LoadMods();
        while (routine.MoveNext())
        {
        }

        // Core comes from the shipped data and is listed ahead of the written mods. Base is absent
        // because its load is false, and NoInfo because it has no info.
        Assert.Equal(new[] { "Core", "Extra" }, ModImporter.Instance.EnabledModInfo.ConvertAll(m => m.mName));
        ModInfo oMod = ModImporter.Instance.EnabledModInfo[1];
        Assert.Equal(Path.Combine(Application.streamingAssetsPath, "Mods", "Extra"), oMod.mPath);
        Assert.Equal("MenuEntry.lua", oMod.mLuaMenuEntryFile);
        // Missing is not kept, so only Base remains.
        ModInfo oDependency = Assert.Single(oMod.mDependencies);
        Assert.Equal("Base", oDependency.mName);
        // Base is kept as a dependency even though it is not loaded itself.
        Assert.False(oDependency.mModInfo.load);
        Assert.Equal(2, oDependency.mVersion.mMajor);
        Assert.Equal(1, oDependency.mVersion.mMinor);
        Assert.Equal(new[] { "Mod Extra: dependency Missing not found" }, m_Errors);
    }
}
