using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

// What the scene builders share: objects made as the Unity editor would make them
public static class SceneKit
{
    // The audio mixer asset, one for every scene
    public static readonly AudioMixer Mixer = MakeMixer();

    private static AudioMixer MakeMixer()
    {
        AudioMixer mixer = new AudioMixer { name = "MainMixer" };
        mixer.Expose("MusicVolume", 0f);
        mixer.Expose("SoundVolume", 0f);
        return mixer;
    }

    public static GameObject Make(string szName, Transform parent = null, int nLayer = 0)
    {
        GameObject o = new GameObject(szName);
        o.layer = nLayer;
        if (parent != null)
            o.transform.SetParent(parent, false);
        return o;
    }

    public static T Make<T>(string szName, Transform parent = null) where T : Component
    {
        return Make(szName, parent).AddComponent<T>();
    }

    // A prefab asset: built like any object, kept out of the scene, woken only in its clones
    public static GameObject Prefab(string szName)
    {
        return Player.MakePrefab(new GameObject(szName));
    }

    public static TextMeshProUGUI Text(string szName, Transform parent, string szText = "")
    {
        TextMeshProUGUI sText = Make<TextMeshProUGUI>(szName, parent);
        sText.text = szText;
        return sText;
    }

    public static Image Image(string szName, Transform parent, string szSprite = null)
    {
        Image sImage = Make<Image>(szName, parent);
        sImage.gameObject.AddComponent<CanvasRenderer>();
        if (szSprite != null)
            sImage.sprite = Sprite(szSprite);
        return sImage;
    }

    // A button with its image and label; onClick points at the method the scene's class offers for it
    public static Button Button(string szName, Transform parent, string szLabel, UnityAction onClick = null)
    {
        Image sImage = Image(szName, parent);
        Button sButton = sImage.gameObject.AddComponent<Button>();
        sButton.targetGraphic = sImage;
        if (szLabel != null)
            Text("Text", sButton.transform, szLabel);
        if (onClick != null)
            sButton.onClick.AddListener(onClick);
        return sButton;
    }

    public static Toggle Toggle(string szName, Transform parent, string szLabel)
    {
        Image sImage = Image(szName, parent);
        Toggle sToggle = sImage.gameObject.AddComponent<Toggle>();
        sToggle.targetGraphic = sImage;
        sToggle.graphic = Image("Checkmark", sToggle.transform);
        if (szLabel != null)
            Text("Label", sToggle.transform, szLabel);
        return sToggle;
    }

    // A popup: the PopupPanel on the holder, the panel it shows and hides as its child
    public static PopupPanel Popup(string szName, Transform parent, string szPanelName = "Panel", string szSprite = "Panel_Popup")
    {
        PopupPanel sPopup = Make<PopupPanel>(szName, parent);
        sPopup.m_Panel = Image(szPanelName, sPopup.transform, szSprite).gameObject;
        return sPopup;
    }

    // A slider on one of the mixer's exposed volumes
    public static void VolumeSlider(string szName, Transform parent, AudioMixer mixer, string szVolumeName, float fY = 0f)
    {
        Slider sSlider = Make<Slider>(szName, parent);
        sSlider.transform.localPosition = new Vector3(0, fY, 0);
        sSlider.minValue = -80f;
        sSlider.maxValue = 0f;
        VolumeSlider sVolume = sSlider.gameObject.AddComponent<VolumeSlider>();
        sVolume.m_szVolumeName = szVolumeName;
        sVolume.m_Slider = sSlider;
        sVolume.m_Text = Make<Text>("Value", sSlider.transform);
        sVolume.m_AudioMixer = mixer;
    }

    public static Canvas Canvas(string szName, Transform parent = null)
    {
        Canvas sCanvas = Make<Canvas>(szName, parent);
        sCanvas.gameObject.layer = LayerMask.NameToLayer("UI");
        return sCanvas;
    }

    public static SpriteRenderer SpriteRenderer(string szName, Transform parent, string szSprite = null)
    {
        SpriteRenderer sRenderer = Make<SpriteRenderer>(szName, parent);
        if (szSprite != null)
            sRenderer.sprite = Sprite(szSprite);
        return sRenderer;
    }

    // Missing art: a blank placeholder of that name
    public static Sprite Sprite(string szName)
    {
        Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        sprite.name = szName;
        return sprite;
    }

    // A sound asset: its placeholder file in LocalAssets
    public static AudioClip Clip(string szName)
    {
        return AudioClip.FromWav(Path.Combine(Application.dataPath, "LocalAssets", szName + ".wav"));
    }
}
