/*
 * Loads every sprite and then every audio clip labelled LocalAssets through Addressables, indexing
 * them by asset name, and keeps pools of portrait texture names and colours for random picks.
 * Loading is polled: StartLoad begins the sprite load, and Update, called every frame, starts the
 * sounds once sprites finish and marks completion once sounds finish. Lookups refuse to answer
 * until then, and CleanUp releases both load handles.
 */
using ParhelionTools.Assertions;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.U2D;

public class AssetManager
{
    public enum ERandTextureType
    {
        Body,
        SoldierBody,
        Head,
        Face,
        Hair,
        SoldierHair,
        EngineerHair,
        Count
    }

    AsyncOperationHandle<IList<Sprite>> m_LoadSpriteResult;
    AsyncOperationHandle<IList<AudioClip>> m_LoadSoundResult;
    Dictionary<string, Sprite> m_SpriteList = new Dictionary<string, Sprite>();
    Dictionary<string, AudioClip> m_SoundList = new Dictionary<string, AudioClip>();

    /// <summary>
    /// One DataSet per ERandTextureType, sized by the Count entry so the enum's values index the
    /// array directly.
    /// </summary>
    DataSet<string>[] m_TextureRandomiser = new DataSet<string>[(int)ERandTextureType.Count];
    DataSet<Color> m_HeadColours = new DataSet<Color>();
    DataSet<Color> m_HairColours = new DataSet<Color>();

    ELoadState m_eLoadState = ELoadState.Sprites;

    private bool m_bDefaultsLoaded = false;

    public AssetManager()
    {
        for ( int nIndex = 0; nIndex < (int)ERandTextureType.Count; ++nIndex )
        {
            m_TextureRandomiser[nIndex] = new DataSet<string>();
            m_TextureRandomiser[nIndex].EndInitialisation();
        }

        // A fixed palette of eight head colours; the hair palette below has nine.
        m_HeadColours.AddData(new Color(0.8f,  0.67f, 0.48f));
        m_HeadColours.AddData(new Color(0.3f,  0.23f, 0.08f));
        m_HeadColours.AddData(new Color(0.48f, 0.37f, 0.14f));
        m_HeadColours.AddData(new Color(0.67f, 0.62f, 0.39f));
        m_HeadColours.AddData(new Color(0.44f, 0.37f, 0.26f));
        m_HeadColours.AddData(new Color(0.57f, 0.44f, 0.23f));
        m_HeadColours.AddData(new Color(0.71f, 0.68f, 0.62f));
        m_HeadColours.AddData(new Color(0.52f, 0.39f, 0.16f));
        m_HeadColours.EndInitialisation();

        m_HairColours.AddData(new Color(0.95f, 0.42f, 0.03f));
        m_HairColours.AddData(new Color(0.58f, 0.38f, 0.1f));
        m_HairColours.AddData(new Color(1.0f,  0.9f,  0.54f));
        m_HairColours.AddData(new Color(0.33f, 0.32f, 0.26f));
        m_HairColours.AddData(new Color(0.32f, 0.4f,  0.86f));
        m_HairColours.AddData(new Color(0.17f, 0.73f, 0.19f));
        m_HairColours.AddData(new Color(0.8f,  0.38f, 0.69f));
        m_HairColours.AddData(new Color(0.22f, 0.42f, 0.45f));
        m_HairColours.AddData(new Color(0.2f,  0.89f, 0.6f));
        m_HairColours.EndInitialisation();
    }

    public void StartLoad()
    {
        // The callback fires once for each loaded sprite, filling m_SpriteList before the handle
        // reports done.
        m_LoadSpriteResult = Addressables.LoadAssetsAsync<Sprite>("LocalAssets", LoadSpriteComplete);
    }

    public void CleanUp()
    {
        Addressables.Release(m_LoadSoundResult);
        Addressables.Release(m_LoadSpriteResult);
    }
    public void Update()
    {
        switch ( m_eLoadState )
        {
            case ELoadState.Sprites:
                {
                    // Sounds start only after every sprite is in, so the two loads never run
                    // together.
                    if ( !m_LoadSpriteResult.IsDone )
                    {
                        return;
                    }

                    // Start loading sounds
                    m_LoadSoundResult = Addressables.LoadAssetsAsync<AudioClip>("LocalAssets", LoadSoundComplete);

                    m_eLoadState = ELoadState.Sounds;

                    break;
                }
            case ELoadState.Sounds:
                {
                    // Complete is final; Update does nothing once it is reached.
                    if (m_LoadSoundResult.IsDone)
                    {
                        m_eLoadState = ELoadState.Complete;
                    }
                    break;
                }
        }
    }

    private void LoadSpriteComplete(Sprite obj)
    {
        // Dictionary.Add throws if two sprites share a name, so asset names under the label must
        // be unique per type.
        m_SpriteList.Add(obj.name, obj);
    }

    private void LoadSoundComplete(AudioClip obj)
    {
        m_SoundList.Add(obj.name, obj);
    }

    public void LoadDefaults()
    {
        // Makes the additions below happen only once per AssetManager.
        if ( m_bDefaultsLoaded )
        {
            return;
        }

        // Counts per pool: four body, four head, five face and eight hair names, with one name
        // each for the soldier body, soldier hair and engineer hair pools.
        AddRandTexture( ERandTextureType.Body, "Portrait_Body_1");
        AddRandTexture( ERandTextureType.Body, "Portrait_Body_2");
        AddRandTexture( ERandTextureType.Body, "Portrait_Body_3");
        AddRandTexture( ERandTextureType.Body, "Portrait_Body_4");

        AddRandTexture( ERandTextureType.Head, "Portrait_Head_1");
        AddRandTexture( ERandTextureType.Head, "Portrait_Head_2");
        AddRandTexture( ERandTextureType.Head, "Portrait_Head_3");
        AddRandTexture( ERandTextureType.Head, "Portrait_Head_4");

        AddRandTexture( ERandTextureType.Face, "Portrait_Face_1");
        AddRandTexture( ERandTextureType.Face, "Portrait_Face_2");
        AddRandTexture( ERandTextureType.Face, "Portrait_Face_3");
        AddRandTexture( ERandTextureType.Face, "Portrait_Face_4");
        AddRandTexture( ERandTextureType.Face, "Portrait_Face_5");

        AddRandTexture( ERandTextureType.Hair, "Portrait_Hair_1");
        AddRandTexture( ERandTextureType.Hair, "Portrait_Hair_2");
        AddRandTexture( ERandTextureType.Hair, "Portrait_Hair_3");
        AddRandTexture( ERandTextureType.Hair, "Portrait_Hair_4");
        AddRandTexture( ERandTextureType.Hair, "Portrait_Hair_5");
        AddRandTexture( ERandTextureType.Hair, "Portrait_Hair_6");
        AddRandTexture( ERandTextureType.Hair, "Portrait_Hair_7");
        AddRandTexture( ERandTextureType.Hair, "Portrait_Hair_8");

        AddRandTexture( ERandTextureType.SoldierBody, "Portrait_Body_5");

        AddRandTexture( ERandTextureType.SoldierHair, "Portrait_Hair_9");

        AddRandTexture( ERandTextureType.EngineerHair, "Portrait_Hair_10");

        m_bDefaultsLoaded = true;
    }

    public Sprite GetSprite( string szName)
    {
        // Before loading completes, this fails the assertion and returns null rather than
        // searching a half-filled list.
        if (!Assert.True(GetLoadCompleted(), "Assets not loaded"))
        {
            return null;
        }

        if ( m_SpriteList.ContainsKey( szName))
        {
            return m_SpriteList[szName];
        }

        Debug.LogError("Sprite not found: " + szName);

        return null;
    }

    public AudioClip GetSound(string szName)
    {
        if (!Assert.True(GetLoadCompleted(), "Assets not loaded"))
        {
            return null;
        }

        // An empty name returns null without logging an error, unlike a name that is not found.
        if (szName.Length == 0)
        {
            return null;
        }

        if (m_SoundList.ContainsKey(szName))
        {
            return m_SoundList[szName];
        }

        Debug.LogError("Sound not found: " + szName);

        return null;
    }

    public bool GetLoadCompleted()
    {
        return m_eLoadState == ELoadState.Complete;
    }

    /// <summary>
    /// Adds to the pool for the given type, so callers can extend the pools beyond LoadDefaults.
    /// </summary>
    public void AddRandTexture( ERandTextureType eRandType, string szTextureName )
    {
        m_TextureRandomiser[(int)eRandType].AddData(szTextureName);
    }

    public Color GetRandomHeadColour()
    {
        return m_HeadColours.GetRandom();
    }

    public Color GetRandomHairColour()
    {
        return m_HairColours.GetRandom();
    }

    /// <summary>
    /// Returns a texture name from the pool, not a sprite.
    /// </summary>
    public string GetRandomTextureName( ERandTextureType eRandType)
    {
        return m_TextureRandomiser[(int)eRandType].GetRandom();
    }

    enum ELoadState
    {
        Sprites,
        Sounds,

        Complete
    }
}
