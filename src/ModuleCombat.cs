/*
 * Gives scripts control of the combat tray to show or hide turrets and change the wall image. The
 * tray is fetched once from GameManager at construction.
 */
using MoonSharp.Interpreter;
using ParhelionTools.Assertions;

public class ModuleCombat : ModuleBase 
{
    private GameManager m_sGameManager;
    private CombatTray m_sCombatTray;

    // Constructors ////////////////////////////////////////////////////////
    [MoonSharpHidden]
    public ModuleCombat()
    {
        m_sGameManager = GameManager.GetInstance();
        m_sCombatTray = m_sGameManager.GetCombatTray();

        m_szModuleName = "Combat";
    }

    public void SetTurretsVisible(bool bVisible)
    {
        m_sCombatTray.SetTurretVisible(bVisible);
    }

    public void SetWallImage(string szImageName)
    {
        m_sCombatTray.SetWall(szImageName);
    }
};
