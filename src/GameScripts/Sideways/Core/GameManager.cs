/*
 * Sets up a new game when the object wakes: seeds the random numbers, resets the static game
 * state, builds the managers and starts loading assets. Update then steps through the load states:
 * it waits on assets until they are done, then handles scripts, scenarios and anomalies one per
 * frame, and finally starts the turn machine. From then on every frame updates the managers in the
 * Game state. Other code reaches the managers through the static instance set in Awake and the
 * getters below.
 */
using System.IO;
using UnityEngine;

// Hub of the Game scene: creates the managers and runs the load states, then the game.
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Scene references set in the inspector; the getters under "Scene objects" hand them out.
    /// </summary>
    public GameObject m_oCardPrefab;
    public GameObject m_oCharacterOverlay;
    public GameObject m_oSpeechBubble;
    public AttackCoundown m_sAttackCountdown;
    public MusicManager m_sMusicManager;
    public SoundManager m_sSoundManager;
    public CombatTray m_sCombatTray;
    public Table m_sTable;

    /// <summary>
    /// Static field, so GetInstance returns null until a GameManager has woken.
    /// </summary>
    static GameManager m_Instance;

    private ScriptLoader m_ScriptLoader;
    private DataManager m_DataManager;
    private LuaEventManager m_LuaEventManager;
    private AssetManager m_AssetManager;
    private RandTextManager m_RandTextManager;
    private TraitFactory m_TraitFactory;
    private CardFactory m_CardFactory;
    private DeckManager m_DeckManager;
    private ResourceManager m_ResourceManager;
    private LocationManager m_LocationManager;
    private ActionManager m_ActionManager;
    private AttackManager m_AttackManager;
    private SpeechManager m_SpeechManager;
    private CardManager m_CardManager;
    private CardInputManager m_CardInputManager;
    private SaveManager m_SaveManager;
    private TurnStateMachine m_TurnStateMachine;
    private ScenarioFactory m_ScenarioFactory;
    private UIManager m_sUIManager;

    /// <summary>
    /// Stays None only until Awake moves it to LoadAssets; Update has no case for None.
    /// </summary>
    private EGameState m_eGameState = EGameState.None;
    /// <summary>
    /// Stored for other code to read; Update does not check it.
    /// </summary>
    private bool m_bGamePaused;
    /// <summary>
    /// Like the pause flag, only stored here for other code to read and set.
    /// </summary>
    private bool m_bEndTurnPending;

    void Awake()
    {
        // Set before anything else, so code called from the constructors can use GetInstance.
        // Getters for managers not yet built still return null at that point.
        m_Instance = this;

        // New game
        Rand.Init(Random.Range(0, int.MaxValue));
        // Static state keeps its values across scenes, so each new game clears it before any
        // manager is built.
        InstanceID.Reset();
        GameRules.Reset();
        ScoreManager.Reset();
        StaticData.ResetStaticData();

        // Managers, each after those its constructor asks for
        m_ScriptLoader = new ScriptLoader();
        m_DataManager = new DataManager();
        m_LuaEventManager = new LuaEventManager();
        m_AssetManager = new AssetManager();
        m_RandTextManager = new RandTextManager();
        m_TraitFactory = new TraitFactory();
        m_CardFactory = new CardFactory(m_oCardPrefab, m_oCharacterOverlay);
        m_DeckManager = new DeckManager();
        m_ResourceManager = new ResourceManager();
        m_LocationManager = new LocationManager();
        m_ActionManager = new ActionManager();
        m_AttackManager = new AttackManager();
        m_SpeechManager = new SpeechManager();
        m_CardManager = new CardManager();
        m_CardInputManager = new CardInputManager();

        // The Init calls come after all the constructors, so any manager an Init reaches through
        // GetInstance already exists.
        m_CardManager.Init();
        m_ActionManager.Init(m_CardManager);
        m_AttackManager.Init(m_sAttackCountdown);
        m_SpeechManager.Init(m_oSpeechBubble);
        m_RandTextManager.Init();
        m_CardInputManager.Init();

        m_sUIManager = UIManager.GetInstance();
        m_sUIManager.Init_UIManager();

        m_SaveManager = new SaveManager();
        m_TurnStateMachine = new TurnStateMachine();

        // First load state
        m_sUIManager.SetLoadingVisible(true);
        // Loading starts here and then advances in Update, once per frame, while the state is
        // LoadAssets.
        m_AssetManager.StartLoad();
        m_eGameState = EGameState.LoadAssets;
    }

    void Update()
    {
        switch (m_eGameState)
        {
            // Stays in this state across frames until the asset manager reports that it is done.
            case EGameState.LoadAssets:
                {
                    m_AssetManager.Update();
                    if (m_AssetManager.GetLoadCompleted())
                    {
                        m_eGameState = EGameState.LoadScripts;
                    }
                    break;
                }
            // Each of the next three states does its work in one frame and moves on, so the
            // following state runs on the next frame.
            case EGameState.LoadScripts:
                {
                    LoadScripts();
                    m_eGameState = EGameState.LoadScenario;
                    break;
                }
            case EGameState.LoadScenario:
                {
                    LoadScenario();
                    m_eGameState = EGameState.LoadAnomaly;
                    break;
                }
            case EGameState.LoadAnomaly:
                {
                    // Needs the scenario factory built in LoadScenario, which the state order
                    // guarantees.
                    LoadAnomalies();

                    m_sUIManager.SetLoadingVisible(false);
                    // The loading screen is hidden and the game started only after every load
                    // state has finished.
                    m_TurnStateMachine.StartGame();
                    m_eGameState = EGameState.Game;
                    break;
                }
            case EGameState.Game:
                {
                    // Managers are only updated in the Game state, never while loading.
                    m_ActionManager.Update();
                    m_TurnStateMachine.Update();
                    m_AttackManager.Update();
                    m_SpeechManager.Update();
                    m_CardInputManager.Update();
                    m_SaveManager.Update();
                    break;
                }
        }
    }

    // Each enabled mod's Global.lua, traits and cards
    private void LoadScripts()
    {
        ModConfig sModConfig = StaticData.GetModConfig();
        // Indexed loop because SetModLoading is given the mod's index.
        for (int i = 0; i < sModConfig.modConfig.Length; i++)
        {
            ModStatus sModStatus = sModConfig.modConfig[i];
            if (!sModStatus.enabled)
            {
                continue;
            }

            // Records which mod is loading before any of its files are read.
            StaticData.SetModLoading(i);

            string szGlobalPath = Path.Combine(Application.streamingAssetsPath, "Mods", sModStatus.folder, "Global.lua");
            // Global.lua is optional; traits and cards are loaded whether or not it exists.
            if (File.Exists(szGlobalPath))
            {
                GlobalLua globalLua = new GlobalLua(File.ReadAllText(szGlobalPath), szGlobalPath);
                globalLua.Init();
            }

            m_TraitFactory.LoadTraits(sModStatus.folder);
            m_CardFactory.LoadCards(sModStatus.folder);
        }

        // Runs once, after every enabled mod has been loaded.
        m_RandTextManager.FinalizeInitialisation();
    }

    private void LoadScenario()
    {
        // Created only here, so the factory is null before the LoadScenario state runs.
        m_ScenarioFactory = new ScenarioFactory();
        m_ScenarioFactory.Init(m_ScriptLoader);

        ModConfig sModConfig = StaticData.GetModConfig();
        // All enabled mods' scenarios are loaded before one is started, so the chosen ID can come
        // from any of them.
        foreach (ModStatus sModStatus in sModConfig.modConfig)
        {
            if (sModStatus.enabled)
            {
                m_ScenarioFactory.LoadScenarios(sModStatus.folder);
            }
        }

        m_ScenarioFactory.StartScenario(StaticData.GetScenarioID());
    }

    private void LoadAnomalies()
    {
        ModConfig sModConfig = StaticData.GetModConfig();
        foreach (ModStatus sModStatus in sModConfig.modConfig)
        {
            if (sModStatus.enabled)
            {
                m_ScenarioFactory.LoadAnomalies(sModStatus.folder);
            }
        }

        // Anomalies start only after every mod's anomalies are loaded, in the order static data
        // lists them.
        for (int i = 0; i < StaticData.GetAnomalyCount(); i++)
        {
            m_ScenarioFactory.StartAnomaly(StaticData.GetAnomalyID(i));
        }
    }

    public static GameManager GetInstance()
    {
        return m_Instance;
    }

    // Game state
    public bool GetGamePaused()
    {
        return m_bGamePaused;
    }

    public void SetGamePaused(bool bPaused)
    {
        m_bGamePaused = bPaused;
    }

    public bool GetMainPhaseActive()
    {
        return m_TurnStateMachine.GetMainPhaseActive();
    }

    public bool GetEndTurnPending()
    {
        return m_bEndTurnPending;
    }

    public void SetEndTurnPending(bool bPending)
    {
        m_bEndTurnPending = bPending;
    }

    /// <summary>
    /// One turn counts for both the score and the attack manager.
    /// </summary>
    public void IncreaseTurnNumber()
    {
        ScoreManager.IncreaseTurns();
        m_AttackManager.IncreaseTurnNumber();
    }

    // Managers
    public ScriptLoader GetScriptLoader()
    {
        return m_ScriptLoader;
    }

    public DataManager GetDataManager()
    {
        return m_DataManager;
    }

    public LuaEventManager GetLuaEventManager()
    {
        return m_LuaEventManager;
    }

    public AssetManager GetAssetManager()
    {
        return m_AssetManager;
    }

    public RandTextManager GetRandTextManager()
    {
        return m_RandTextManager;
    }

    public TraitFactory GetTraitFactory()
    {
        return m_TraitFactory;
    }

    public CardFactory GetCardFactory()
    {
        return m_CardFactory;
    }

    public DeckManager GetDeckManager()
    {
        return m_DeckManager;
    }

    public ResourceManager GetResourceManager()
    {
        return m_ResourceManager;
    }

    public LocationManager GetLocationManager()
    {
        return m_LocationManager;
    }

    public ActionManager GetActionManager()
    {
        return m_ActionManager;
    }

    public AttackManager GetAttackManager()
    {
        return m_AttackManager;
    }

    public SpeechManager GetSpeechManager()
    {
        return m_SpeechManager;
    }

    public CardManager GetCardManager()
    {
        return m_CardManager;
    }

    public CardInputManager GetCardInputManager()
    {
        return m_CardInputManager;
    }

    // Scene objects
    public MusicManager GetMusicManager()
    {
        return m_sMusicManager;
    }

    public SoundManager GetSoundManager()
    {
        return m_sSoundManager;
    }

    public CombatTray GetCombatTray()
    {
        return m_sCombatTray;
    }

    public Table GetTable()
    {
        return m_sTable;
    }
}
