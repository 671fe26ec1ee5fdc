/*
 * Builds the Game scene's screen space UI and wires it to the UIManager: resource tray, attack
 * countdown, build menu, end turn button, info and choice panels, tutorial screens, in-game menu,
 * tooltip and loading screen. BuildUI sizes the canvas to the screen and calls the builders in
 * order, and each builder returns the component the UIManager stores. Buttons made through
 * GameButton also get sounds, and images made through TooltipImage carry a tooltip trigger. Popups
 * come from SceneKit.Popup, whose m_Panel is the parent for each popup's content.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

// The Game scene's UI canvas: the UIManager's panels and menus, the attack countdown
public static partial class GameScene
{
    /// <summary>
    /// Sibling order follows the order of creation, and later UI siblings draw on top, so the
    /// tooltip and then the loading screen, made last, cover every panel built before them.
    /// </summary>
    private static AttackCoundown BuildUI(Canvas sCanvas, UIManager sUIManager, GameManager sGameManager, AudioMixer mixer)
    {
        Transform tCanvas = sCanvas.transform;
        // A screen space canvas: its centre at the screen's, one unit a pixel
        ((RectTransform)tCanvas).sizeDelta = new Vector2(Screen.width, Screen.height);
        // On a 1920 by 1080 screen this gives a 1920 by 1080 canvas centred at (960, 540).
        tCanvas.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);

        // The float text manager lives on the canvas itself, and its prefab is built below.
        FloatTextManager sFloatText = sCanvas.gameObject.AddComponent<FloatTextManager>();
        sFloatText.m_oFloatTextPrefab = BuildFloatTextPrefab();

        sUIManager.m_oResourceTray = BuildResourceTray(tCanvas);
        AttackCoundown sCountdown = BuildAttackCountdown(tCanvas);
        sUIManager.m_sBuildMenu = BuildBuildMenu(tCanvas);

        // The button only raises the GameManager's end turn flag. The tray, build menu and this
        // button each get a UIHider whose offset points further from the screen centre than the
        // element sits: up 100, down 300 and right 300.
        sUIManager.m_sEndTurnButton = GameButton("EndTurnButton", tCanvas, "End Turn", () => sGameManager.SetEndTurnPending(true));
        sUIManager.m_sEndTurnButton.gameObject.AddComponent<UIHider>().m_v2HiddenOffset = new Vector2(300f, 0f);
        ((RectTransform)sUIManager.m_sEndTurnButton.transform).anchoredPosition = new Vector2(850f, -450f);

        sUIManager.m_FadeBackground = BuildFadeBackground("FadeBackground", tCanvas);
        sUIManager.m_InfoPanel = BuildInfoPanel(tCanvas, sUIManager);
        sUIManager.m_ChoicePanel = BuildChoicePanel(tCanvas);
        sUIManager.m_TutorialManager = BuildTutorialManager(tCanvas, sUIManager);
        sUIManager.m_InGameMenu = BuildInGameMenu(tCanvas, sUIManager, mixer);

        // The pivot at (0, 1) places the tooltip by its top left corner.
        TooltipPanel sTooltip = SceneKit.Image("TooltipPanel", tCanvas, "Panel_Tooltip").gameObject.AddComponent<TooltipPanel>();
        ((RectTransform)sTooltip.transform).pivot = new Vector2(0f, 1f);
        sTooltip.m_TooltipText = SceneKit.Text("Text", sTooltip.transform);
        sTooltip.m_TooltipText.gameObject.AddComponent<CanvasRenderer>();
        sUIManager.m_TooltipPanel = sTooltip;

        Image sLoading = SceneKit.Image("LoadingScreen", tCanvas, "LoadingScreen");
        ((RectTransform)sLoading.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        SceneKit.Text("Text", sLoading.transform, "Loading...");
        sUIManager.m_oLoadingScreen = sLoading.gameObject;

        // Set once every UI child exists.
        sCanvas.gameObject.SetLayer(LayerMask.NameToLayer("UI"));
        return sCountdown;
    }

    /// <summary>
    /// Buttons made here also get GameButtonSounds; buttons made straight from SceneKit.Button,
    /// such as the end screen's, do not.
    /// </summary>
    private static Button GameButton(string szName, Transform parent, string szLabel, UnityAction onClick)
    {
        Button sButton = SceneKit.Button(szName, parent, szLabel, onClick);
        sButton.gameObject.AddComponent<GameButtonSounds>();
        return sButton;
    }

    /// <summary>
    /// szSprite defaults to null for images built without a sprite, such as the icon bar slots.
    /// </summary>
    private static Image TooltipImage(string szName, Transform parent, string szSprite = null)
    {
        Image sImage = SceneKit.Image(szName, parent, szSprite);
        sImage.gameObject.AddComponent<TooltipTrigger2D>();
        return sImage;
    }

    private static GameObject BuildFloatTextPrefab()
    {
        GameObject oFloatText = SceneKit.Prefab("FloatText");
        oFloatText.AddComponent<UnityEngine.UI.Text>();
        oFloatText.AddComponent<CanvasRenderer>();
        oFloatText.AddComponent<FloatText>();
        oFloatText.layer = LayerMask.NameToLayer("UI");
        return oFloatText;
    }

    // The ten stat panels; each StatUI is added by the ResourceTray when it wakes
    private static GameObject BuildResourceTray(Transform tCanvas)
    {
        ResourceTray sTray = SceneKit.Make<ResourceTray>("ResourceTray", tCanvas);
        sTray.gameObject.AddComponent<UIHider>().m_v2HiddenOffset = new Vector2(0f, 100f);
        ((RectTransform)sTray.transform).anchoredPosition = new Vector2(0f, 500f);

        // Order matters because the panels are stored by index into the tray's fields below, from
        // 0 Food to 9 Threat. Each sits at x -810 + 180 i, so Food is at -810 and Threat at 810,
        // centred on the tray.
        string[] aszStats = { "Food", "Water", "Materials", "Polymers", "Power", "Colonists", "Pollution", "Morale", "Defence", "Threat" };
        GameObject[] aoPanels = new GameObject[aszStats.Length];
        for (int i = 0; i < aszStats.Length; i++)
        {
            Image sPanel = TooltipImage(aszStats[i] + "Panel", sTray.transform, "Panel_Resource");
            ((RectTransform)sPanel.transform).anchoredPosition = new Vector2(-810f + 180f * i, 0f);
            bool bMorale = aszStats[i] == "Morale";
            // Morale gets the ResourceUI_Morale subclass, held in the base-typed variable and cast
            // back below to set its three morale icons.
            ResourceUI sUI = bMorale ? sPanel.gameObject.AddComponent<ResourceUI_Morale>() : sPanel.gameObject.AddComponent<ResourceUI>();
            // The icon name follows the stat, as in Icon_Food for Food.
            sUI.m_StatIcon = SceneKit.Image("Icon", sPanel.transform, "Icon_" + aszStats[i]);
            sUI.m_StatText = SceneKit.Text("StatText", sPanel.transform, "0");
            // Only the first four, Food, Water, Materials and Polymers, get a production text.
            if (i < 4)
            {
                sUI.m_ProductionText = SceneKit.Text("ProductionText", sPanel.transform);
            }
            if (bMorale)
            {
                ResourceUI_Morale sMorale = (ResourceUI_Morale)sUI;
                sMorale.m_HighMoraleIcon = SceneKit.Sprite("Icon_MoraleHigh");
                sMorale.m_NormalMoraleIcon = SceneKit.Sprite("Icon_Morale");
                sMorale.m_LowMoraleIcon = SceneKit.Sprite("Icon_MoraleLow");
            }
            aoPanels[i] = sPanel.gameObject;
        }

        sTray.m_oFoodPanel = aoPanels[0];
        sTray.m_oWaterPanel = aoPanels[1];
        sTray.m_oMaterialPanel = aoPanels[2];
        sTray.m_oPolymerPanel = aoPanels[3];
        sTray.m_oPowerPanel = aoPanels[4];
        sTray.m_oColonistPanel = aoPanels[5];
        sTray.m_oPollutionPanel = aoPanels[6];
        sTray.m_oMoralePanel = aoPanels[7];
        sTray.m_oDefencePanel = aoPanels[8];
        sTray.m_oThreatPanel = aoPanels[9];
        return sTray.gameObject;
    }

    // Its last sprite stands for an unknown countdown
    private static AttackCoundown BuildAttackCountdown(Transform tCanvas)
    {
        // Starts with no sprite and the text "?"; the six sprites are AttackCountdown_0 to
        // AttackCountdown_5.
        Image sImage = TooltipImage("AttackCountdown", tCanvas);
        ((RectTransform)sImage.transform).anchoredPosition = new Vector2(850f, 400f);
        AttackCoundown sCountdown = sImage.gameObject.AddComponent<AttackCoundown>();
        sCountdown.m_Text = SceneKit.Text("Text", sImage.transform, "?");
        sCountdown.m_Sprites = Sprites("AttackCountdown_", 6);
        return sCountdown;
    }

    private static BuildMenu BuildBuildMenu(Transform tCanvas)
    {
        BuildMenu sBuildMenu = SceneKit.Make<BuildMenu>("BuildMenu", tCanvas);
        sBuildMenu.gameObject.AddComponent<UIHider>().m_v2HiddenOffset = new Vector2(0f, -300f);
        Transform tMenu = sBuildMenu.transform;
        ((RectTransform)tMenu).anchoredPosition = new Vector2(0f, -400f);

        // The background draws with its own BuildMenuBackground material through a bare
        // CanvasRenderer rather than an Image.
        GameObject oBackground = SceneKit.Make("BuildMenuBackground", tMenu);
        oBackground.AddComponent<CanvasRenderer>();
        oBackground.AddComponent<BuildMenuBackground>().m_Material = new Material(Shader.Find("UI/BuildMenuBackground"));
        ((RectTransform)oBackground.transform).anchoredPosition = new Vector2(0f, -20f);

        BuildPanel sPanel = SceneKit.Make<BuildPanel>("BuildPanel", tMenu);
        // The panel lists Building cards and holds the background, a discard area 100 units below
        // the menu and the card button template.
        sPanel.m_eCardType = ECardType.Building;
        sPanel.m_oBackground = oBackground;
        sPanel.m_oDiscardArea = SceneKit.Image("DiscardArea", tMenu, "BuildMenu_Discard").gameObject;
        ((RectTransform)sPanel.m_oDiscardArea.transform).anchoredPosition = new Vector2(0f, -100f);
        sPanel.m_oButtonPrefab = BuildMenuCardPrefab();

        // The build button toggles the menu and sits at the far left; its NewIcon is a child of
        // the button, so it moves with it.
        Button sBuildButton = GameButton("BuildButton", tMenu, "Build", sBuildMenu.ToggleBuildMenu);
        ((RectTransform)sBuildButton.transform).anchoredPosition = new Vector2(-850f, -50f);
        sBuildMenu.m_oBuildButton = sBuildButton.gameObject;
        sBuildMenu.m_oBuildMenu = sPanel.gameObject;
        sBuildMenu.m_oNewIcon = SceneKit.Image("NewIcon", sBuildButton.transform, "Icon_New").gameObject;
        return sBuildMenu;
    }

    // A build menu card: dragged onto the table to buy and place its card
    private static GameObject BuildMenuCardPrefab()
    {
        GameObject oCard = SceneKit.Prefab("UICard");
        Image sImage = oCard.AddComponent<Image>();
        sImage.material = new Material(Shader.Find("UI/Saturation"));
        oCard.AddComponent<CanvasRenderer>();
        ((RectTransform)oCard.transform).sizeDelta = new Vector2(100f, 151f);
        BuildMenuCard sCard = oCard.AddComponent<BuildMenuCard>();
        oCard.AddComponent<TooltipTrigger2D>();
        oCard.AddComponent<UISaturation>();
        oCard.AddComponent<DraggableUI>();
        sCard.m_Text = SceneKit.Text("Name", oCard.transform);
        sCard.m_oNewIcon = SceneKit.Image("NewIcon", oCard.transform, "Icon_New").gameObject;
        oCard.SetLayer(LayerMask.NameToLayer("UI"));
        return oCard;
    }

    private static FadeBackground BuildFadeBackground(string szName, Transform parent)
    {
        Image sImage = SceneKit.Image(szName, parent);
        // Black with zero alpha, so it starts fully clear.
        sImage.color = new Color(0f, 0f, 0f, 0f);
        ((RectTransform)sImage.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        return sImage.gameObject.AddComponent<FadeBackground>();
    }

    private static CardImage BuildCardImage(Transform parent)
    {
        // The four overlays stack in the order created, body first and hair last, so later ones
        // draw over earlier ones.
        CardImage sCardImage = SceneKit.Image("CardImage", parent).gameObject.AddComponent<CardImage>();
        sCardImage.m_BodyOverlay = SceneKit.Image("BodyOverlay", sCardImage.transform);
        sCardImage.m_HeadOverlay = SceneKit.Image("HeadOverlay", sCardImage.transform);
        sCardImage.m_FaceOverlay = SceneKit.Image("FaceOverlay", sCardImage.transform);
        sCardImage.m_HairOverlay = SceneKit.Image("HairOverlay", sCardImage.transform);
        return sCardImage;
    }

    private static IconBar BuildIconBar(string szName, Transform parent)
    {
        // Five icon slots, each with a tooltip trigger, over a background bar with a heading.
        IconBar sBar = SceneKit.Make<IconBar>(szName, parent);
        sBar.m_BackgroundBar = SceneKit.Image("Bar", sBar.transform, "IconBar_Background");
        sBar.m_HeadingText = SceneKit.Text("Heading", sBar.transform);
        sBar.m_Icons = new Image[5];
        for (int i = 0; i < sBar.m_Icons.Length; i++)
        {
            sBar.m_Icons[i] = TooltipImage("Icon" + i, sBar.transform);
        }
        return sBar;
    }

    private static InfoPanel BuildInfoPanel(Transform tCanvas, UIManager sUIManager)
    {
        PopupPanel sPopup = SceneKit.Popup("InfoPanel", tCanvas);
        InfoPanel sInfoPanel = sPopup.gameObject.AddComponent<InfoPanel>();
        Transform tPanel = sPopup.m_Panel.transform;
        sInfoPanel.m_CardImage = BuildCardImage(tPanel);

        // The info box holds one section per card kind (general, building and colonist), all built
        // as children, plus the power, destroy and upgrade buttons.
        InfoBox sBox = SceneKit.Make<InfoBox>("InfoBox", tPanel);
        Transform tBox = sBox.transform;
        sInfoPanel.m_InfoBox = sBox;
        sBox.m_TitleText = SceneKit.Text("Title", tBox);
        // The close button has no label; its Image is stored along with the blue and red close
        // sprites.
        sBox.m_CloseButton = GameButton("CloseInfoButton", tBox, null, sUIManager.InfoPanel_Hide).GetComponent<Image>();
        sBox.m_CloseBlue = SceneKit.Sprite("Button_CloseBlue");
        sBox.m_CloseRed = SceneKit.Sprite("Button_CloseRed");
        sBox.m_CardTypeIcon = TooltipImage("CardTypeIcon", tBox);

        InfoBoxGeneral sGeneral = SceneKit.Make<InfoBoxGeneral>("InfoGeneral", tBox);
        sGeneral.m_InfoText = SceneKit.Text("InfoText", sGeneral.transform);
        sGeneral.m_IconText = SceneKit.Text("IconText", sGeneral.transform);
        sGeneral.m_SkillIcon = SceneKit.Image("SkillIcon", sGeneral.transform);
        sBox.m_InfoGeneral = sGeneral;

        InfoBoxBuilding sBuilding = SceneKit.Make<InfoBoxBuilding>("InfoBuilding", tBox);
        sBuilding.m_InfoText = SceneKit.Text("InfoText", sBuilding.transform);
        sBuilding.m_IconText = SceneKit.Text("IconText", sBuilding.transform);
        sBuilding.m_DamageBar = BuildIconBar("DamageBar", sBuilding.transform);
        sBox.m_InfoBuilding = sBuilding;

        InfoBoxColonist sColonist = SceneKit.Make<InfoBoxColonist>("InfoColonist", tBox);
        sColonist.m_InfoText = SceneKit.Text("InfoText", sColonist.transform);
        sColonist.m_IconText = SceneKit.Text("IconText", sColonist.transform);
        sColonist.m_TraitBar = BuildIconBar("TraitBar", sColonist.transform);
        sColonist.m_DamageBar = BuildIconBar("DamageBar", sColonist.transform);
        sColonist.m_SkillBar = BuildIconBar("SkillBar", sColonist.transform);
        sBox.m_InfoColonist = sColonist;

        InfoPanelButtons sButtons = SceneKit.Make<InfoPanelButtons>("InfoPanelButtons", tBox);
        Transform tButtons = sButtons.transform;
        // Each button calls an InfoPanel action and has three sprites: its normal state, its off
        // or cancel state and an unavailable state. Only the upgrade button gets a tooltip
        // trigger.
        sButtons.m_oPowerButton = GameButton("PowerButton", tButtons, null, sInfoPanel.TogglePower).gameObject;
        sButtons.m_oDestroyButton = GameButton("DestroyButton", tButtons, null, sInfoPanel.DestroyCard).gameObject;
        sButtons.m_oUpgradeButton = GameButton("UpgradeButton", tButtons, null, sInfoPanel.Upgrade).gameObject;
        sButtons.m_oUpgradeButton.AddComponent<TooltipTrigger2D>();
        sButtons.m_PowerOn = SceneKit.Sprite("Button_PowerOn");
        sButtons.m_PowerOff = SceneKit.Sprite("Button_PowerOff");
        sButtons.m_PowerUnavailable = SceneKit.Sprite("Button_PowerUnavailable");
        sButtons.m_Destroy = SceneKit.Sprite("Button_Destroy");
        sButtons.m_DestroyCancel = SceneKit.Sprite("Button_DestroyCancel");
        sButtons.m_DestroyUnavailable = SceneKit.Sprite("Button_DestroyUnavailable");
        sButtons.m_Upgrade = SceneKit.Sprite("Button_Upgrade");
        sButtons.m_UpgradeCancel = SceneKit.Sprite("Button_UpgradeCancel");
        sButtons.m_UpgradeUnavailable = SceneKit.Sprite("Button_UpgradeUnavailable");
        sBox.m_InfoPanelButtons = sButtons;
        return sInfoPanel;
    }

    // The choice panel's options call back the card's Lua with their index
    private static ChoicePanel BuildChoicePanel(Transform tCanvas)
    {
        PopupPanel sPopup = SceneKit.Popup("ChoicePanel", tCanvas);
        ChoicePanel sChoice = sPopup.gameObject.AddComponent<ChoicePanel>();
        Transform tPanel = sPopup.m_Panel.transform;
        sChoice.m_CardImage = BuildCardImage(tPanel);

        OptionPanel sOptions = SceneKit.Make<OptionPanel>("OptionPanel", tPanel);
        sOptions.m_TitleText = SceneKit.Text("Title", sOptions.transform);
        sOptions.m_DescriptionText = SceneKit.Text("Description", sOptions.transform);
        sOptions.m_TypeSprite = TooltipImage("TypeIcon", sOptions.transform);
        sOptions.m_aButtons = new GameObject[3];
        for (int i = 0; i < sOptions.m_aButtons.Length; i++)
        {
            // A fresh copy is made on each pass because a C# for loop shares i across iterations.
            // Capturing i directly would make every button pass 3, its value after the loop ends;
            // with nOption the buttons pass 0, 1 and 2.
            int nOption = i;
            Button sButton = GameButton("Option" + i, sOptions.transform, "", () => sOptions.OptionSelected(nOption));
            ((RectTransform)sButton.transform).sizeDelta = new Vector2(400f, 50f);
            OptionButton sOption = sButton.gameObject.AddComponent<OptionButton>();
            // The option's text is the first TextMeshProUGUI under the button, which is the label
            // SceneKit.Button made.
            sOption.m_sText = sButton.GetComponentInChildren<TextMeshProUGUI>();
            sOptions.m_aButtons[i] = sButton.gameObject;
        }
        sChoice.m_OptionPanel = sOptions;
        return sChoice;
    }

    // Screen N is shown by index; its panel, Tutorial<N>, holds the close button
    private static TutorialManager BuildTutorialManager(Transform tCanvas, UIManager sUIManager)
    {
        TutorialManager sTutorial = SceneKit.Make<TutorialManager>("TutorialManager", tCanvas);
        sTutorial.m_aScreens = new PopupPanel[5];
        // Five screens, TutorialScreen0 to TutorialScreen4, each with its Tutorial_ sprite on the
        // panel and an OK button that calls Tutorial_Hide.
        for (int i = 0; i < sTutorial.m_aScreens.Length; i++)
        {
            PopupPanel sScreen = SceneKit.Popup("TutorialScreen" + i, sTutorial.transform, "Tutorial" + i);
            sScreen.m_Panel.GetComponent<Image>().sprite = SceneKit.Sprite("Tutorial_" + i);
            GameButton("CloseTutorialButton", sScreen.m_Panel.transform, "OK", sUIManager.Tutorial_Hide);
            sTutorial.m_aScreens[i] = sScreen;
        }
        return sTutorial;
    }

    private static InGameMenu BuildInGameMenu(Transform tCanvas, UIManager sUIManager, AudioMixer mixer)
    {
        InGameMenu sMenu = SceneKit.Make<InGameMenu>("InGameMenu", tCanvas);
        // The menu has its own fade background, separate from the UIManager's.
        sMenu.m_sFadeBackground = BuildFadeBackground("MenuFadeBackground", sMenu.transform);

        PopupPanel sPause = SceneKit.Popup("PauseMenu", sMenu.transform);
        sMenu.m_sPauseMenu = sPause.gameObject.AddComponent<PauseMenu>();
        Transform tPause = sPause.m_Panel.transform;
        // Resume and Quit to Menu go through the UIManager, while Settings and Database switch
        // popups inside this menu.
        GameButton("ResumeButton", tPause, "Resume", sUIManager.HidePauseMenu);
        GameButton("PauseSettingsButton", tPause, "Settings", sMenu.ShowSettingsMenu);
        GameButton("DatabaseButton", tPause, "Database", sMenu.ShowDatabaseMenu);
        GameButton("QuitToMenuButton", tPause, "Quit to Menu", sUIManager.QuitButtonPressed);

        PopupPanel sSettings = SceneKit.Popup("SettingsMenu", sMenu.transform);
        sMenu.m_sSettingsMenu = sSettings.gameObject.AddComponent<SettingsMenu>();
        // Each slider is bound to a named parameter on the shared mixer, either MusicVolume or
        // SoundVolume.
        SceneKit.VolumeSlider("MusicSlider", sSettings.m_Panel.transform, mixer, "MusicVolume");
        SceneKit.VolumeSlider("SoundSlider", sSettings.m_Panel.transform, mixer, "SoundVolume");
        GameButton("CloseSettingsButton", sSettings.m_Panel.transform, "Close", sMenu.HideSettingsMenu);

        PopupPanel sDatabase = SceneKit.Popup("DatabaseMenu", sMenu.transform);
        sMenu.m_sDatabaseMenu = sDatabase.gameObject.AddComponent<DatabaseMenu>();
        SceneKit.Text("Title", sDatabase.m_Panel.transform, "Database");
        GameButton("CloseDatabaseButton", sDatabase.m_Panel.transform, "Close", sMenu.HideDatabaseMenu);
        return sMenu;
    }
}
