// Filled in with the template menu (issue 9)
public static class TemplateScene
{
    public static void Build()
    {
    }
}
