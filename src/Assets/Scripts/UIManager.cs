/*
 * Scene component that coordinates the in-game HUD and is reached through a static instance set in
 * Awake. Start caches the UIHider components, and Init_UIManager must run before the first Update,
 * because Update and UpdatePlayerAccess use the game manager it fetches. The info, choice and
 * tutorial panels share one fade background: each Show turns it on and each Hide turns it off, and
 * m_bBackgroundShownPrev records the latest state so the pause menu can hide the background and
 * later restore it. Each frame, Update closes panels on right-click, steps through menu layers on
 * Escape, and enables the build and end-turn controls only during the main phase.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public GameObject m_oResourceTray;

    public BuildMenu m_sBuildMenu;
    public TooltipPanel m_TooltipPanel;
    public InfoPanel m_InfoPanel;
    public ChoicePanel m_ChoicePanel;
    public InGameMenu m_InGameMenu;
    public FadeBackground m_FadeBackground;
    public TutorialManager m_TutorialManager;
    public UnityEngine.UI.Button m_sEndTurnButton;
    public GameObject m_oLoadingScreen;

    /// <summary>
    /// Set in Awake, so the last UIManager to wake is the one returned; it is null before any
    /// Awake.
    /// </summary>
    static UIManager m_Instance;

    private GameManager m_sGameManager;
    private FloatTextManager m_FloatTextManager;
    private RectTransform m_RectTransform;
    private UIHider m_sBuildMenuHider;
    private UIHider m_sEndTurnHider;
    private UIHider m_sResourceBarHider;
    /// <summary>
    /// Last value given to SetBackgroundVisible; ShowPauseMenu bypasses that method, so this value
    /// still holds the state from before the pause.
    /// </summary>
    private bool m_bBackgroundShownPrev;



    void Awake()
    {
        // Awake runs before any Start, so other objects can call GetInstance from their own Start.
        m_Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // SetUIVisible and SetEndTurnVisible depend on these cached hiders.
        m_sBuildMenuHider = m_sBuildMenu.GetComponent<UIHider>();
        m_sEndTurnHider = m_sEndTurnButton.GetComponent<UIHider>();
        m_sResourceBarHider = m_oResourceTray.GetComponent<UIHider>();
    }

    /// <summary>
    /// Also caches the float text manager and the RectTransform that WorldToCanvasPos needs, then
    /// initialises each child panel.
    /// </summary>
    public void Init_UIManager()
    {
        m_sGameManager = GameManager.GetInstance();
        m_FloatTextManager = GetComponent<FloatTextManager>();
        m_RectTransform = GetComponent<RectTransform>();

        m_sBuildMenu.Init_CardMenus();
        m_InfoPanel.Init_InfoPanel();
        m_ChoicePanel.Init_ChoicePanel();
        m_TooltipPanel.Init_TooltipPanel();
    }

    public static UIManager GetInstance()
    {
        return m_Instance;
    }

    // Update is called once per frame
    void Update()
    {
        //Hide panels on right click
        if (m_InfoPanel.GetIsReady() && !m_sGameManager.GetGamePaused() && Input.GetMouseButtonUp((int)(MouseButton.Right)))
        {
            // Right-click closes the info panel only while it is ready and the game is not paused,
            // so clicks inside the pause menu leave it open.
            InfoPanel_Hide();
        }
        // This check is separate from the one above, so a single right-click can close both the
        // info panel and the tutorial.
        if (m_TutorialManager.GetTutorialShowing() && !m_sGameManager.GetGamePaused() && Input.GetMouseButtonUp((int)(MouseButton.Right)))
        {
            Tutorial_Hide();
        }

        //Open/close pause menu with escape key
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape closes the innermost open layer first: settings, then database, then the
            // pause menu. The pause menu opens only when none of these is showing.
            if (m_InGameMenu.GetIsSettingsShowing())
            {
                m_InGameMenu.HideSettingsMenu();
            } 
            else if (m_InGameMenu.GetIsDatabaseShowing())
            {
                m_InGameMenu.HideDatabaseMenu();
            }
            else if (m_InGameMenu.GetIsMenuShowing())
            {
                HidePauseMenu();
            }
            else
            {
                ShowPauseMenu();
            }
        }

        // Runs every frame so the controls follow phase changes without any separate notification.
        UpdatePlayerAccess();
    }

    /// <summary>
    /// Building and ending the turn are both allowed only while the game manager reports the main
    /// phase as active.
    /// </summary>
    public void UpdatePlayerAccess()
    {
        bool bPlayerCanAct = m_sGameManager.GetMainPhaseActive();
        m_sBuildMenu.SetBuildInteractive(bPlayerCanAct);
        m_sEndTurnButton.interactable = bPlayerCanAct;
    }

    /// <summary>
    /// Converts a world point into a position relative to the canvas centre. The viewport
    /// coordinates (0 to 1) are scaled by the canvas size and then shifted by half of it, and z is
    /// cleared. For example, viewport (0.75, 0.5) on a 1920x1080 canvas gives (1440, 540) and then
    /// (480, 0).
    /// </summary>
    public Vector3 WorldToCanvasPos(Vector3 v3WorldPos)
    {
        Vector3 v3Pos = Camera.main.WorldToViewportPoint(v3WorldPos);
        Vector2 v2Size = m_RectTransform.sizeDelta;

        v3Pos.x *= v2Size.x;
        v3Pos.y *= v2Size.y;

        v3Pos.x -= v2Size.x * 0.5f;
        v3Pos.y -= v2Size.y * 0.5f;
        v3Pos.z = 0;

        return v3Pos;
    }

    public void InfoPanel_ShowMessage(Card card, string szTitle, string szMsg)
    {
        SetBackgroundVisible(true);
        m_InfoPanel.ShowCardMessage(card, szTitle, szMsg);
    }

    public void InfoPanel_ShowCard(Card card)
    {
        SetBackgroundVisible(true);
        m_InfoPanel.ShowCardInfo(card);
    }

    public void InfoPanel_ShowCardInHand(CardData cardData, Vector3 v3MousePos)
    {
        SetBackgroundVisible(true);
        m_InfoPanel.ShowDummyCardInfo(cardData, v3MousePos);
    }

    public void InfoPanel_Hide()
    {
        SetBackgroundVisible(false);
        m_InfoPanel.Hide();
    }

    public void ChoicePanel_Show(Card card, string szDesc, string szChoice0, string szChoice1, string szChoice2, string szCallback)
    {
        SetBackgroundVisible(true);
        m_ChoicePanel.ShowChoice(card, szDesc, szChoice0, szChoice1, szChoice2, szCallback);
    }

    public void ChoicePanel_Hide()
    {
        SetBackgroundVisible(false);
        m_ChoicePanel.Hide();
    }

    /// <summary>
    /// The chosen option goes to the panel first; the panel and the fade background are hidden
    /// afterwards.
    /// </summary>
    public void ChoicePanel_OptionSelected(int nOptionIndex)
    {
        m_ChoicePanel.OptionSelected(nOptionIndex);
        ChoicePanel_Hide();
    }

    public void Tutorial_Show(int nScreenIndex)
    {
        SetBackgroundVisible(true);
        m_TutorialManager.ShowScreen(nScreenIndex);
    }

    public void Tutorial_Hide()
    {
        SetBackgroundVisible(false);
        m_TutorialManager.HideScreen();
    }

    /// <summary>
    /// True when any of the three panels that dim the background is open.
    /// </summary>
    public bool GetPanelsShowing()
    {
        return m_InfoPanel.IsShowing() || m_ChoicePanel.IsShowing() || m_TutorialManager.GetTutorialShowing();
    }

    public void ShowBuildButton()
    {
        m_sBuildMenu.ShowBuildButton();
    }

    public void SetNewIconVisible()
    {
        m_sBuildMenu.SetNewIconVisible(true);
    }

    public TooltipPanel GetTooltipPanel()
    {
        return m_TooltipPanel;
    }

    public FloatTextManager GetFloatTextManager()
    {
        return m_FloatTextManager;
    }

    /// <summary>
    /// Records the state so HidePauseMenu can bring it back.
    /// </summary>
    public void SetBackgroundVisible(bool bVisible)
    {
        m_FadeBackground.SetBackgroundVisible(bVisible);
        m_bBackgroundShownPrev = bVisible;
    }

    /// <summary>
    /// Hides the background directly rather than through SetBackgroundVisible, so the remembered
    /// state still reflects the view from before the pause.
    /// </summary>
    public void ShowPauseMenu()
    {
        m_FadeBackground.SetBackgroundVisible(false);
        m_InGameMenu.ShowPauseMenu();
        m_sGameManager.SetGamePaused(true);
    }

    /// <summary>
    /// Restores the background as it was before the pause and clears the paused flag.
    /// </summary>
    public void HidePauseMenu()
    {
        m_FadeBackground.SetBackgroundVisible(m_bBackgroundShownPrev);
        m_InGameMenu.HidePauseMenu();
        m_sGameManager.SetGamePaused(false);
    }

    /// <summary>
    /// The build menu, end-turn button and resource bar are always shown or hidden together.
    /// </summary>
    public void SetUIVisible(bool bVisible)
    {
        if (bVisible)
        {
            m_sBuildMenuHider.Show();
            m_sEndTurnHider.Show();
            m_sResourceBarHider.Show();
        }
        else
        {
            m_sBuildMenuHider.Hide();
            m_sEndTurnHider.Hide();
            m_sResourceBarHider.Hide();
        }
    }

    public void SetEndTurnVisible(bool bVisible)
    {
        if(bVisible)
        {
            m_sEndTurnHider.Show();
        }
        else
        {
            m_sEndTurnHider.Hide();
        }
    }

    public bool GetTutorialVisible()
    {
        return m_TutorialManager.GetTutorialShowing();
    }

    /// <summary>
    /// Cleans up assets, clears the pause flag through HidePauseMenu, and then loads the first
    /// scene in the build list.
    /// </summary>
    public void QuitButtonPressed()
    {
        // Unload content when leaving
        m_sGameManager.GetAssetManager().CleanUp();
        HidePauseMenu();
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// The loading screen is toggled by activating or deactivating its object.
    /// </summary>
    public void SetLoadingVisible(bool bLoading)
    {
        m_oLoadingScreen.SetActive(bLoading);
    }
}
