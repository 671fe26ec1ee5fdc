using System.Reflection;

// The mod template's menu scene: the MenuManager with its serialized mGoToScenario set, as the template's inspector has it
public static class TemplateScene
{
    public static void Build()
    {
        MenuManager sMenu = SceneKit.Make<MenuManager>("MenuManager");
        typeof(MenuManager).GetField("mGoToScenario", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sMenu, true);
    }
}
