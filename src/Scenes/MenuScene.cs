/*
 * Builds the main menu scene in code: a camera, a ship sprite, the menu music and the button sound
 * source, then three canvases whose parts are handed to one MainMenuManager. Build makes each
 * object through SceneKit and sets the finished pieces straight into the fields of the manager and
 * the canvas components, so every reference is in place when Build returns. The helpers below give
 * each button made through MenuButton its sound component and a vertical position, and put each
 * popup's component on the same GameObject as its PopupPanel. They also build the toggle and mod
 * entry prefabs that the menus are given.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

// The "Menu" scene: the main menu and its popup menus
public static class MenuScene
{
    public static void Build()
    {
        GameObject oCamera = SceneKit.Make("Main Camera");
        // Camera.main finds the camera by the MainCamera tag, and the host's ScreenPos and Drag
        // use Camera.main to place objects that are not under a canvas.
        oCamera.tag = "MainCamera";
        oCamera.transform.position = new Vector3(0, 0, -10);
        oCamera.AddComponent<Camera>().orthographic = true;

        SceneKit.SpriteRenderer("Ship", null, "Ship").gameObject.AddComponent<ShipShake>();

        AudioMixer mixer = SceneKit.Mixer;
        // Both groups name SceneKit's one shared Mixer, which is also the mixer the settings
        // sliders below are given.
        AudioMixerGroup musicGroup = new AudioMixerGroup { name = "Music", audioMixer = mixer };
        AudioMixerGroup soundGroup = new AudioMixerGroup { name = "Sound", audioMixer = mixer };

        AudioSource sMusic = SceneKit.Make<AudioSource>("MenuMusic");
        sMusic.clip = SceneKit.Clip("Music_Menu");
        sMusic.loop = true;
        sMusic.outputAudioMixerGroup = musicGroup;
        sMusic.gameObject.AddComponent<MainMenuMusic>();

        AudioSource sSounds = SceneKit.Make<AudioSource>("MenuSoundManager");
        // This source does not start by itself; the hover and click clips are set on
        // MenuSoundManager next, while the music source keeps its default.
        sSounds.playOnAwake = false;
        sSounds.outputAudioMixerGroup = soundGroup;
        MenuSoundManager sSoundManager = sSounds.gameObject.AddComponent<MenuSoundManager>();
        sSoundManager.m_ButtonHover = SceneKit.Clip("ButtonHover");
        sSoundManager.m_ButtonClick = SceneKit.Clip("ButtonClick1");

        MainMenuManager sManager = SceneKit.Make<MainMenuManager>("MainMenuManager");

        // Splash screen
        Canvas sSplashCanvas = SceneKit.Canvas("SplashScreenCanvas");
        // With a sorting order of 10, the splash draws over the foreground canvas (order 1) and
        // over the middle canvas, which keeps its default order.
        sSplashCanvas.sortingOrder = 10;
        SplashScreenCanvas sSplash = sSplashCanvas.gameObject.AddComponent<SplashScreenCanvas>();
        sSplash.m_Background = SceneKit.Image("Background", sSplashCanvas.transform);
        sSplash.m_Background.color = Color.black;
        SplashScreen sScreen = SceneKit.Make<SplashScreen>("SplashScreen", sSplashCanvas.transform);
        SceneKit.Image("Logo", sScreen.transform, "Splash_Logo");
        sSplash.m_aScreenList = new SplashScreen[] { sScreen };
        sManager.m_sSplashScreenCanvas = sSplash;

        // Middle canvas: the main buttons
        Canvas sMiddleCanvas = SceneKit.Canvas("MiddleCanvas");
        MiddleCanvas sMiddle = sMiddleCanvas.gameObject.AddComponent<MiddleCanvas>();
        Transform tMiddle = sMiddleCanvas.transform;
        // The buttons are 60 units apart, from 150 down to -150. New Game calls the manager
        // directly, while the other five call MiddleCanvas.
        MenuButton("NewGameButton", tMiddle, "New Game", sManager.ShowNewGameMenu, 150);
        MenuButton("PlayButton", tMiddle, "Play", sMiddle.PlayClicked, 90);
        MenuButton("SettingsButton", tMiddle, "Settings", sMiddle.SettingsClicked, 30);
        MenuButton("ModsButton", tMiddle, "Mods", sMiddle.ModsClicked, -30);
        MenuButton("CreditsButton", tMiddle, "Credits", sMiddle.CreditsClicked, -90);
        MenuButton("QuitButton", tMiddle, "Quit", sMiddle.QuitClicked, -150);
        // The blocker is made after the six buttons, so it is their last sibling. In Unity UI a
        // later sibling draws over earlier ones and is hit first, so while it is active this
        // clear, screen-sized image takes clicks meant for the buttons. Its size is read from
        // Screen only once, when Build runs.
        Image sBlocker = SceneKit.Image("InputBlocker", tMiddle);
        ((RectTransform)sBlocker.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        sBlocker.color = Color.clear;
        sMiddle.m_oInputBlocker = sBlocker.gameObject;
        sManager.m_sMiddleCanvas = sMiddle;

        // Foreground canvas: the popup menus
        Canvas sForegroundCanvas = SceneKit.Canvas("ForegroundCanvas");
        sForegroundCanvas.sortingOrder = 1;
        ForegroundCanvas sForeground = sForegroundCanvas.gameObject.AddComponent<ForegroundCanvas>();
        Transform tForeground = sForegroundCanvas.transform;
        sManager.m_sForegroundCanvas = sForeground;

        // New game menu
        NewGameMenu sNewGame = Popup<NewGameMenu>("NewGameMenu", tForeground, out Transform tNewGame);
        // One toggle prefab is shared by both the scenario menu and the anomaly menu.
        GameObject oToggle = TogglePrefab();
        // On the new game panel, ScenarioMenu sits at y 120 and AnomalyMenu at y -80. Start goes
        // below them at -250 and Close above them at 250.
        sNewGame.m_sScenarioButtonMenu = ButtonMenu("ScenarioMenu", tNewGame, oToggle, 120);
        sNewGame.m_sAnomalyButtonMenu = ButtonMenu("AnomalyMenu", tNewGame, oToggle, -80);
        sNewGame.m_sPlayButton = MenuButton("StartGameButton", tNewGame, "Start", sForeground.PlayButtonClicked, -250);
        MenuButton("CloseNewGameButton", tNewGame, "Close", sForeground.CloseNewGameMenu, 250);
        sManager.m_sNewGameMenu = sNewGame;

        // Settings menu
        SettingsMenu sSettings = Popup<SettingsMenu>("SettingsMenu", tForeground, out Transform tSettings);
        // The volume names have to match the parameters SceneKit.MakeMixer exposes, MusicVolume
        // and SoundVolume. SceneKit sets each slider's range to -80 to 0.
        SceneKit.VolumeSlider("MusicSlider", tSettings, mixer, "MusicVolume", 60);
        SceneKit.VolumeSlider("SoundSlider", tSettings, mixer, "SoundVolume", -20);
        MenuButton("CloseSettingsButton", tSettings, "Close", sForeground.CloseSettingsMenu, -150);
        sManager.m_sSettingsMenu = sSettings;

        // Mod menu
        ModMenu sMods = Popup<ModMenu>("ModMenu", tForeground, out Transform tMods);
        sMods.m_oModEntryPrefab = ModEntryPrefab();
        UIScrollView sScrollView = SceneKit.Make<UIScrollView>("ScrollView", tMods);
        // The panel is 420 by 310, and the scrollbar is placed 220 right of the scroll view's
        // centre, just past the panel's half width of 210.
        sScrollView.m_sScrollPanel = (RectTransform)SceneKit.Make("ScrollPanel", sScrollView.transform).transform;
        sScrollView.m_sScrollPanel.sizeDelta = new Vector2(420, 310);
        sScrollView.m_sScrollBar = SceneKit.Make<Scrollbar>("Scrollbar", sScrollView.transform);
        sScrollView.m_sScrollBar.transform.localPosition = new Vector3(220, 0, 0);
        sMods.m_sScrollView = sScrollView;
        // MenuButton places all three at (0, -200). Up and Close are then moved to x -120 and x
        // 120, which leaves Down in the middle of the row.
        MenuButton("ModUpButton", tMods, "Up", sMods.MoveEntryUp, -200).transform.localPosition = new Vector3(-120, -200, 0);
        MenuButton("ModDownButton", tMods, "Down", sMods.MoveEntryDown, -200);
        MenuButton("CloseModsButton", tMods, "Close", sForeground.CloseModMenu, -200).transform.localPosition = new Vector3(120, -200, 0);
        sManager.m_sModMenu = sMods;

        // Credits menu
        CreditsMenu sCredits = Popup<CreditsMenu>("CreditsMenu", tForeground, out Transform tCredits);
        SceneKit.Text("CreditsText", tCredits, "Credits");
        MenuButton("CloseCreditsButton", tCredits, "Close", sForeground.CloseCreditsMenu, -150);
        sManager.m_sCreditsMenu = sCredits;
    }

    // A menu button with its sounds
    static Button MenuButton(string szName, Transform parent, string szLabel, UnityAction onClick, float fY)
    {
        // The position is local, so fY counts from the parent's origin. A caller that needs an x
        // other than 0 sets localPosition again after this returns.
        Button sButton = SceneKit.Button(szName, parent, szLabel, onClick);
        sButton.transform.localPosition = new Vector3(0, fY, 0);
        sButton.gameObject.AddComponent<MenuButtonSounds>();
        return sButton;
    }

    // A popup menu: its PopupPanel shows and hides the panel the menu's contents sit on
    static T Popup<T>(string szName, Transform parent, out Transform tPanel) where T : MonoBehaviour
    {
        // A null sprite name leaves the panel image without a sprite, instead of SceneKit.Popup's
        // default Panel_Popup.
        PopupPanel sPopup = SceneKit.Popup(szName, parent, "Panel", null);
        tPanel = sPopup.m_Panel.transform;
        // T shares the GameObject of the PopupPanel, while the menu's contents are parented to the
        // panel child that tPanel returns.
        return sPopup.gameObject.AddComponent<T>();
    }

    static GameObject TogglePrefab()
    {
        // Prefab returns a bare GameObject, so the Image and CanvasRenderer that SceneKit.Image
        // would add are added here by hand.
        GameObject oPrefab = SceneKit.Prefab("ScenarioToggle");
        Image sImage = oPrefab.AddComponent<Image>();
        oPrefab.AddComponent<CanvasRenderer>();
        ((RectTransform)oPrefab.transform).sizeDelta = new Vector2(75, 75);
        Toggle sToggle = oPrefab.AddComponent<Toggle>();
        sToggle.targetGraphic = sImage;
        // The checkmark is the toggle's graphic, which a Unity Toggle shows only while isOn.
        sToggle.graphic = SceneKit.Image("Checkmark", oPrefab.transform);
        ScenarioToggle sScenarioToggle = oPrefab.AddComponent<ScenarioToggle>();
        // The label is a legacy UI Text, not the TextMeshPro text that SceneKit.Text makes.
        sScenarioToggle.m_Text = SceneKit.Make<Text>("Label", oPrefab.transform);
        return oPrefab;
    }

    static ButtonMenu ButtonMenu(string szName, Transform parent, GameObject oPrefab, float fY)
    {
        ButtonMenu sMenu = SceneKit.Make<ButtonMenu>(szName, parent);
        sMenu.transform.localPosition = new Vector3(0, fY, 0);
        sMenu.m_oButtonPrefab = oPrefab;
        sMenu.m_TitleText = SceneKit.Text("Title", sMenu.transform);
        UIScroll sScroll = SceneKit.Make<UIScroll>("Scroll", sMenu.transform);
        sScroll.m_ScrollPanel = SceneKit.Make("ScrollPanel", sScroll.transform);
        // The arrows sit 320 units either side of the scroll's centre and call its ScrollLeft and
        // ScrollRight.
        MenuButton("ScrollLeftButton", sScroll.transform, "<", sScroll.ScrollLeft, 0).transform.localPosition = new Vector3(-320, 0, 0);
        MenuButton("ScrollRightButton", sScroll.transform, ">", sScroll.ScrollRight, 0).transform.localPosition = new Vector3(320, 0, 0);
        sMenu.m_sUIScroll = sScroll;
        return sMenu;
    }

    static GameObject ModEntryPrefab()
    {
        GameObject oPrefab = SceneKit.Prefab("ModEntry");
        Image sImage = oPrefab.AddComponent<Image>();
        oPrefab.AddComponent<CanvasRenderer>();
        ((RectTransform)oPrefab.transform).sizeDelta = new Vector2(400, 57);
        oPrefab.AddComponent<Button>().targetGraphic = sImage;
        ModEntry sEntry = oPrefab.AddComponent<ModEntry>();
        sEntry.m_sHighlight = SceneKit.Image("Highlight", oPrefab.transform);
        sEntry.m_sImage = SceneKit.Image("Image", oPrefab.transform);
        sEntry.m_sText = SceneKit.Text("Text", oPrefab.transform);
        sEntry.m_sToggle = SceneKit.Toggle("EnabledToggle", oPrefab.transform, null);
        return oPrefab;
    }
}
