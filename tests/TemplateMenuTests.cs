using System.Collections;
using System.IO;
using System.Reflection;
using Parhelion;
using Parhelion.Scripting;
using Parhelion.Scripting.Menu;
using UnityEngine;
using Xunit;

public class TemplateMenuTests
{
    private static string TempDir()
    {
        string szDir = Path.Combine(Path.GetTempPath(), "TemplateMenuTests", Path.GetRandomFileName());
        Directory.CreateDirectory(szDir);
        return szDir;
    }

    private static MenuManager ScenarioMenu()
    {
        MenuManager sMenu = new GameObject("MenuManager").AddComponent<MenuManager>();
        typeof(MenuManager).GetField("mGoToScenario", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sMenu, true);
        return sMenu;
    }

    private static void WriteModInfo(string szMods, string szName, bool bLoad, string szDependencies)
    {
        Directory.CreateDirectory(Path.Combine(szMods, szName));
        File.WriteAllText(Path.Combine(szMods, szName, "ModInfo.xml"),
            "<ModInfo><load>" + (bLoad ? "true" : "false") + "</load><name>" + szName + "</name><version><major>2</major><minor>1</minor></version>" +
            "<dependencies>" + szDependencies + "</dependencies><luaFolder>Menu</luaFolder><luaMenuEntryFile>MenuEntry.lua</luaMenuEntryFile></ModInfo>");
    }

    [Fact]
    public void ModInfoListsLoadingModsWithTheirDependencies()
    {
        string szDataPath = Application.dataPath;
        string szMods = Path.Combine(TempDir(), "StreamingAssets", "Mods");
        WriteModInfo(szMods, "Base", false, "");
        WriteModInfo(szMods, "Extra", true, "<dependency>Base</dependency><dependency>Missing</dependency>");
        Directory.CreateDirectory(Path.Combine(szMods, "NoInfo"));
        Application.dataPath = Path.GetDirectoryName(Path.GetDirectoryName(szMods));
        try
        {
            IEnumerator routine = ModImporter.Instance.LoadMods();
            while (routine.MoveNext())
            {
            }
        }
        finally
        {
            Application.dataPath = szDataPath;
        }

        ModInfo oMod = Assert.Single(ModImporter.Instance.EnabledModInfo);
        Assert.Equal("Extra", oMod.mName);
        Assert.Equal(Path.Combine(szMods, "Extra"), oMod.mPath);
        Assert.Equal("MenuEntry.lua", oMod.mLuaMenuEntryFile);
        ModInfo oDependency = Assert.Single(oMod.mDependencies);
        Assert.Equal("Base", oDependency.mName);
        Assert.False(oDependency.mModInfo.load);
        Assert.Equal(2, oDependency.mVersion.mMajor);
        Assert.Equal(1, oDependency.mVersion.mMinor);
    }

    [Fact]
    public void XmlScenarioBecomesALuaTable()
    {
        string szPath = Path.Combine(TempDir(), "Landing.xml");
        File.WriteAllText(szPath, "<Scenario><Name>Landing</Name><Start Food=\"10\" /><Colonist>A</Colonist><Colonist>B</Colonist></Scenario>");

        ScenarioMenu().LaunchCampaign(szPath);

        object[] aResults = Script.DoString("local t = _G[ [[" + szPath + "]] ] return t.Name, t.Start.Food, #t.Colonist, t.Colonist[2], Scenario_ScriptInformation.PartialScenarioPath");
        Assert.Equal(new object[] { "Landing", "10", 2.0, "B", szPath }, aResults);
        Assert.Equal(EMenuState.Count, StateManager.Instance.MenuState);
    }

    [Fact]
    public void LuaScenarioMainIsCalled()
    {
        string szPath = Path.Combine(TempDir(), "Landing.lua");
        File.WriteAllText(szPath, "function Helper() end\nfunction Main() Log('landing') Scenario_ScriptInformation.Started = Scenario_ScriptInformation.PartialScenarioPath end");

        ScenarioMenu().LaunchCampaign(szPath);

        Assert.Equal(new object[] { szPath }, Script.DoString("return Scenario_ScriptInformation.Started"));
        Assert.Equal(new object[] { "function" }, Script.DoString("return type(Helper)"));
    }
}
