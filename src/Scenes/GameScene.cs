/*
 * Builds the Game scene's objects in code, assigning each component's fields the children, prefabs
 * and assets it needs. Build makes the UI canvas and its UIManager, then the GameManager, and
 * hands the GameManager what the private builders return: the card, character overlay and speech
 * bubble templates, the table, the combat tray, the music and sound managers and the attack
 * countdown. All the builders share one audio mixer. They rely on Icon and Sprites for positioned
 * child sprites and numbered sprite sequences.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Playables;
using UnityEngine.Timeline;

// The Game scene: the GameManager and its scene objects, the camera and the UI (GameSceneUI.cs)
public static partial class GameScene
{
    public static void Build()
    {
        // The UIManager wakes first: the GameManager asks for it on waking
        Canvas sCanvas = SceneKit.Canvas("UICanvas");
        UIManager sUIManager = sCanvas.gameObject.AddComponent<UIManager>();
        GameManager sGameManager = SceneKit.Make<GameManager>("GameManager");

        // One mixer is shared by the music group, the six sound groups and the settings sliders
        // built in BuildUI, so all of them act on the same volumes.
        AudioMixer mixer = SceneKit.Mixer;

        // The card and overlay come from SceneKit.Prefab, while the speech bubble, table, tray and
        // managers come from SceneKit.Make.
        sGameManager.m_oCardPrefab = BuildCardPrefab();
        sGameManager.m_oCharacterOverlay = BuildCharacterOverlay();
        sGameManager.m_oSpeechBubble = BuildSpeechBubble();
        sGameManager.m_sTable = BuildTable();
        sGameManager.m_sCombatTray = BuildCombatTray();
        sGameManager.m_sMusicManager = BuildMusicManager(mixer);
        sGameManager.m_sSoundManager = BuildSoundManager(mixer);
        BuildMainCamera();
        // Built last because BuildUI needs the canvas, UIManager, GameManager and mixer already
        // made; the attack countdown it returns goes on the GameManager.
        sGameManager.m_sAttackCountdown = BuildUI(sCanvas, sUIManager, sGameManager, mixer);
    }

    /// <summary>
    /// Positions are local, so v3Pos is relative to parent. Several callers pass a null sprite name
    /// for renderers with no fixed sprite here, such as the card art and status image.
    /// </summary>
    private static SpriteRenderer Icon(string szName, Transform parent, string szSprite, Vector3 v3Pos)
    {
        SpriteRenderer sRenderer = SceneKit.SpriteRenderer(szName, parent, szSprite);
        sRenderer.transform.localPosition = v3Pos;
        return sRenderer;
    }

    /// <summary>
    /// Loads szPrefix followed by each index from 0 to nCount - 1, so Sprites("ProgressBar_", 11)
    /// gives ProgressBar_0 to ProgressBar_10; a count of 0 gives an empty array.
    /// </summary>
    private static Sprite[] Sprites(string szPrefix, int nCount)
    {
        Sprite[] aSprites = new Sprite[nCount];
        for (int i = 0; i < nCount; i++)
        {
            aSprites[i] = SceneKit.Sprite(szPrefix + i);
        }
        return aSprites;
    }

    // The card: its scripts on the root, its art, texts and icons as children
    private static GameObject BuildCardPrefab()
    {
        GameObject oCard = SceneKit.Prefab("Card");
        Transform tCard = oCard.transform;
        BoxCollider sCollider = oCard.AddComponent<BoxCollider>();
        // The collider matches the card face size from GameRules and is 0.05 deep.
        sCollider.size = new Vector3(GameRules.m_fCardWidth, GameRules.m_fCardHeight, 0.05f);
        oCard.AddComponent<Card>();
        CardUI sCardUI = oCard.AddComponent<CardUI>();
        oCard.AddComponent<CardJob>();
        oCard.AddComponent<CardDraggable>();
        GlowObject sGlow = oCard.AddComponent<GlowObject>();
        oCard.AddComponent<TooltipTrigger3D>();

        // Depth order by local z: the glow at +0.01 sits behind the art at 0, and the name, icons
        // and fade icon at -0.01, -0.03 and -0.04 sit in front of it, nearer the main camera at z
        // -10.
        sGlow.m_GlowRenderer = Icon("Glow", tCard, "Card_Glow", new Vector3(0f, 0f, 0.01f));

        sCardUI.m_CardArt = Icon("Art", tCard, null, Vector3.zero);
        sCardUI.m_CardArt.gameObject.AddComponent<SpriteMipMap>();

        sCardUI.m_NameText = SceneKit.Make<TextMeshPro>("Name", tCard);
        sCardUI.m_NameText.transform.localPosition = new Vector3(0f, 0.6f, -0.01f);
        sCardUI.m_NameText.fontSize = 0.25f;
        sCardUI.m_NameText.alignment = TextAlignmentOptions.Center;

        sCardUI.m_StatusImage = Icon("Status", tCard, null, new Vector3(0f, 0f, -0.03f));

        // The bar starts on ProgressBar_0, the first of the 11 frames given to CardProgressBar
        // below.
        sCardUI.m_ProgressBar = Icon("ProgressBar", tCard, "ProgressBar_0", new Vector3(0f, -0.55f, -0.03f));
        CardProgressBar sProgress = sCardUI.m_ProgressBar.gameObject.AddComponent<CardProgressBar>();
        sProgress.m_ProgressBar = Sprites("ProgressBar_", 11);
        sProgress.m_ProgressCounter = SceneKit.Make<TextMeshPro>("Counter", sProgress.transform);
        sProgress.m_ProgressCounter.fontSize = 0.2f;

        // The fade icon, with the attack animations of the cards' attack names
        SpriteRenderer sFade = Icon("FadeIcon", tCard, null, new Vector3(0f, 0f, -0.04f));
        sCardUI.m_FadeIcon = sFade.gameObject.AddComponent<FadeIcon>();
        sCardUI.m_FadeIcon.m_HighMorale = SceneKit.Sprite("FX_HighMorale");
        sCardUI.m_FadeIcon.m_LowMorale = SceneKit.Sprite("FX_LowMorale");
        sCardUI.m_FadeIcon.m_DeathIcon = SceneKit.Sprite("FX_Death");
        SpriteRenderer sAnim = Icon("AttackAnimation", sFade.transform, null, Vector3.zero);
        sCardUI.m_FadeIcon.m_AttackAnimation = sAnim.gameObject.AddComponent<Animation2DManager>();
        // Each name adds its own Animation2D to the same object. The two are told apart by
        // m_szAnimationName, and each has four frames, such as FX_AttackGun_0 to FX_AttackGun_3.
        foreach (string szAnim in new[] { "AttackGun", "AttackClaw" })
        {
            Animation2D sAnimation = sAnim.gameObject.AddComponent<Animation2D>();
            sAnimation.m_szAnimationName = szAnim;
            sAnimation.m_Frames = Sprites("FX_" + szAnim + "_", 4);
        }

        sCardUI.m_oWorkerIcon = Icon("WorkerIcon", tCard, "Card_WorkerIcon", new Vector3(0f, 0.3f, -0.03f)).gameObject;
        sCardUI.m_oUpgradeIcon = Icon("UpgradeIcon", tCard, "Card_UpgradeIcon", new Vector3(0.35f, 0.6f, -0.03f)).gameObject;

        // Skill and condition icons: hovered through their colliders, which stand for the card
        sCardUI.m_SkillIcon = new SpriteRenderer[5];
        sCardUI.m_ConditionIcon = new SpriteRenderer[5];
        // Skills run down the left edge at x -0.4 and conditions down the right edge at x 0.4,
        // starting at y 0.4 in steps of 0.2, so index 4 lands at y -0.4.
        for (int i = 0; i < 5; i++)
        {
            sCardUI.m_SkillIcon[i] = CardIcon("Skill" + i, tCard, new Vector3(-0.4f, 0.4f - 0.2f * i, -0.03f));
            sCardUI.m_ConditionIcon[i] = CardIcon("Condition" + i, tCard, new Vector3(0.4f, 0.4f - 0.2f * i, -0.03f));
        }

        // One slot per GameRules.m_nMaxWorkers, all created at the same local point below the
        // card.
        sCardUI.m_WorkerSlots = new SpriteRenderer[GameRules.m_nMaxWorkers];
        for (int i = 0; i < GameRules.m_nMaxWorkers; i++)
        {
            sCardUI.m_WorkerSlots[i] = Icon("WorkerSlot" + i, tCard, null, new Vector3(0f, -0.85f, -0.03f));
        }

        // Called after every child has been added, once the hierarchy is complete.
        oCard.SetLayer(LayerMask.NameToLayer("Card"));
        return oCard;
    }

    /// <summary>
    /// Tags the icon CardIcon and gives it its own tooltip trigger and a 0.18 square collider; with
    /// icons 0.2 apart, neighbouring colliders leave a 0.02 gap.
    /// </summary>
    private static SpriteRenderer CardIcon(string szName, Transform tCard, Vector3 v3Pos)
    {
        SpriteRenderer sIcon = Icon(szName, tCard, null, v3Pos);
        sIcon.tag = "CardIcon";
        sIcon.gameObject.AddComponent<TooltipTrigger3D>();
        BoxCollider sCollider = sIcon.gameObject.AddComponent<BoxCollider>();
        sCollider.size = new Vector3(0.18f, 0.18f, 0.01f);
        return sIcon;
    }

    private static GameObject BuildCharacterOverlay()
    {
        GameObject oOverlay = SceneKit.Prefab("CharacterOverlay");
        oOverlay.AddComponent<SpriteRenderer>();
        oOverlay.AddComponent<SpriteMipMap>();
        // Only the root gets the Card layer; the overlay has no children.
        oOverlay.layer = LayerMask.NameToLayer("Card");
        return oOverlay;
    }

    private static GameObject BuildSpeechBubble()
    {
        // Made with SceneKit.Make rather than Prefab, unlike the card and overlay; its text is
        // black at size 0.2, over the background and tail sprites.
        SpeechBubble sBubble = SceneKit.Make<SpeechBubble>("SpeechBubble");
        sBubble.gameObject.AddComponent<BoxCollider2D>();
        sBubble.m_oBackground = SceneKit.SpriteRenderer("Background", sBubble.transform, "Speech_Background").gameObject;
        sBubble.m_oTail = SceneKit.SpriteRenderer("Tail", sBubble.transform, "Speech_Tail").gameObject;
        sBubble.m_sText = SceneKit.Make<TextMeshPro>("Text", sBubble.transform);
        sBubble.m_sText.fontSize = 0.2f;
        sBubble.m_sText.color = Color.black;
        return sBubble.gameObject;
    }

    // The table covers the card grid; the decorations are scattered over it when it starts
    private static Table BuildTable()
    {
        Table sTable = SceneKit.Make<Table>("Table");
        // At z 0.1 the table lies behind cards at z 0, and its 46 by 28 collider spans the play
        // area.
        sTable.transform.position = new Vector3(0f, 0f, 0.1f);
        BoxCollider sCollider = sTable.gameObject.AddComponent<BoxCollider>();
        sCollider.size = new Vector3(46f, 28f, 0.1f);

        // The decoration template keeps its sprite on a child, while the four choices,
        // Decoration_0 to Decoration_3, are held on the table.
        GameObject oDecoration = SceneKit.Prefab("Decoration");
        Decoration sDecoration = oDecoration.AddComponent<Decoration>();
        sDecoration.m_oSprite = SceneKit.SpriteRenderer("Sprite", oDecoration.transform).gameObject;
        sDecoration.m_oSprite.AddComponent<SpriteMipMap>();
        oDecoration.SetLayer(LayerMask.NameToLayer("Table"));

        sTable.m_oDecorationPrefab = oDecoration;
        sTable.m_aDecorationSprites = Sprites("Decoration_", 4);
        sTable.gameObject.layer = LayerMask.NameToLayer("Table");
        return sTable;
    }

    // The combat tray, seen by its own camera on the Combat layer
    private static CombatTray BuildCombatTray()
    {
        // Looked up once for the separate prefabs below, which are not children of the tray and so
        // have their layers set directly.
        int nCombat = LayerMask.NameToLayer("Combat");
        CombatTray sTray = SceneKit.Make<CombatTray>("CombatTray");
        sTray.gameObject.AddComponent<PlayableDirector>();
        Transform tTray = sTray.transform;

        // The tray's own orthographic camera, 10 units in front of it along z.
        Camera sCamera = SceneKit.Make<Camera>("CombatCamera", tTray);
        sCamera.transform.localPosition = new Vector3(0f, 0f, -10f);
        sCamera.orthographic = true;
        sCamera.gameObject.AddComponent<CombatCamera>();
        sTray.m_oCombatCamera = sCamera.gameObject;

        sTray.m_oWall = Icon("Wall", tTray, "Combat_Wall", new Vector3(0f, 0f, 0.5f)).gameObject;

        // The turrets mirror each other at x -8 and 8 with y 3, and share the combat camera;
        // m_fEdgeOffset is 1 unit.
        TurretPlacement sTurrets = SceneKit.Make<TurretPlacement>("Turrets", tTray);
        sTurrets.m_CombatCamera = sCamera;
        sTurrets.m_oLeftTurret = Icon("LeftTurret", sTurrets.transform, "Combat_Turret", new Vector3(-8f, 3f, 0.2f)).gameObject;
        sTurrets.m_oRightTurret = Icon("RightTurret", sTurrets.transform, "Combat_Turret", new Vector3(8f, 3f, 0.2f)).gameObject;
        sTurrets.m_fEdgeOffset = 1.0f;
        sTray.m_oTurret = sTurrets.gameObject;

        sTray.m_tAnimationMarker = SceneKit.Make("AnimationMarker", tTray).transform;

        // Defence sits lower left at (-7, -4) and threat upper right at (7, 4), each a text bound
        // to its resource.
        CombatStat(tTray, "DefenceStat", EResource.Defence, new Vector3(-7f, -4f, 0f));
        CombatStat(tTray, "ThreatStat", EResource.Threat, new Vector3(7f, 4f, 0f));

        GameObject oAttackAnim = SceneKit.Prefab("AttackAnim");
        oAttackAnim.AddComponent<SpriteRenderer>();
        oAttackAnim.AddComponent<Animator>();
        oAttackAnim.layer = nCombat;
        sTray.m_oAttackAnimPrefab = oAttackAnim;

        GameObject oShadow = SceneKit.Prefab("DropShadow");
        oShadow.AddComponent<SpriteRenderer>().sprite = SceneKit.Sprite("Combat_DropShadow");
        oShadow.transform.localPosition = new Vector3(0.1f, -0.1f, 0.02f);
        oShadow.layer = nCombat;
        sTray.m_oDropShadowPrefab = oShadow;

        // Both timelines land the blow halfway through: at 1.0 of 2.0 seconds for the shot and at
        // 0.75 of 1.5 for the claw.
        sTray.m_TimelineShoot = Timeline("AttackShoot", 2.0, 1.0);
        sTray.m_TimelineClaw = Timeline("AttackClaw", 1.5, 0.75);
        sTray.m_ShootAnimation = new RuntimeAnimatorController { name = "AttackShoot" };
        sTray.m_ClawAnimation = new RuntimeAnimatorController { name = "AttackClaw" };

        sTray.gameObject.SetLayer(nCombat);
        return sTray;
    }

    private static void CombatStat(Transform tTray, string szName, EResource eResource, Vector3 v3Pos)
    {
        // The stat is the text object itself with a CombatStat added, given both the text and the
        // resource it shows.
        TextMeshPro sText = SceneKit.Make<TextMeshPro>(szName, tTray);
        sText.transform.localPosition = v3Pos;
        CombatStat sStat = sText.gameObject.AddComponent<CombatStat>();
        sStat.m_Text = sText;
        sStat.m_eResource = eResource;
    }

    // An attack's timeline: its length and the marker where the blow lands
    private static TimelineAsset Timeline(string szName, double dDuration, double dAttackTime)
    {
        // Created in memory with CreateInstance; fixedDuration sets the length, and the single
        // AttackMarker on the marker track sits at dAttackTime.
        TimelineAsset timeline = ScriptableObject.CreateInstance<TimelineAsset>();
        timeline.name = szName;
        timeline.fixedDuration = dDuration;
        AttackMarker marker = ScriptableObject.CreateInstance<AttackMarker>();
        marker.time = dAttackTime;
        timeline.markerTrack.AddMarker(marker);
        return timeline;
    }

    // The music's two sources, on the Music group, cross-faded by the DoubleAudioSource
    private static MusicManager BuildMusicManager(AudioMixer mixer)
    {
        GameObject oMusic = SceneKit.Make("MusicManager");
        // A single group named Music is shared by both sources.
        AudioMixerGroup musicGroup = new AudioMixerGroup { name = "Music", audioMixer = mixer };
        for (int i = 0; i < 2; i++)
        {
            oMusic.AddComponent<AudioSource>().outputAudioMixerGroup = musicGroup;
        }
        // Added after the two AudioSources, so they already exist on the object.
        oMusic.AddComponent<DoubleAudioSource>();
        MusicManager sMusic = oMusic.AddComponent<MusicManager>();
        // Two tracks and two texture clips, each loaded by name.
        sMusic.m_aMusicList = new[] { SceneKit.Clip("Music_Track1"), SceneKit.Clip("Music_Track2") };
        sMusic.m_aMusicTextures = new[] { SceneKit.Clip("Music_Texture1"), SceneKit.Clip("Music_Texture2") };
        return sMusic;
    }

    // One mixer group a sound type (ESoundType)
    private static SoundManager BuildSoundManager(AudioMixer mixer)
    {
        SoundManager sSound = SceneKit.Make<SoundManager>("SoundManager");
        // The group names and the one-shot flags are parallel arrays of six, so both must change
        // together: UI, Card and Combat play as one-shots, while Event, Environment and Sting do
        // not.
        string[] aszGroups = { "UI", "Event", "Card", "Environment", "Sting", "Combat" };
        sSound.m_Mixer = new AudioMixerGroup[aszGroups.Length];
        for (int i = 0; i < aszGroups.Length; i++)
        {
            sSound.m_Mixer[i] = new AudioMixerGroup { name = aszGroups[i], audioMixer = mixer };
        }
        sSound.m_aPlayOneShot = new[] { true, false, true, false, false, true };
        return sSound;
    }

    private static void BuildMainCamera()
    {
        Camera sCamera = SceneKit.Make<Camera>("Main Camera");
        // The MainCamera tag lets Camera.main find it; orthographicSize 6 is half the view height,
        // so 12 units show from top to bottom.
        sCamera.tag = "MainCamera";
        sCamera.transform.position = new Vector3(0f, 0f, -10f);
        sCamera.orthographic = true;
        sCamera.orthographicSize = 6f;
        sCamera.gameObject.AddComponent<CameraController>();
        sCamera.gameObject.AddComponent<CameraScaler>();
    }
}
