// Stand-in for Unity: audio (clips, sources, mixers), animators, timelines and playables, addressable assets and JsonUtility.
// Nothing is heard or drawn; play state and time advance with the frames.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }
        // Length from a placeholder WAV's header (byte rate and data size)
        public static AudioClip FromWav(string szPath)
        {
            byte[] a = File.ReadAllBytes(szPath);
            float fLength = 0f;
            if (a.Length >= 44)
            {
                int nByteRate = BitConverter.ToInt32(a, 28);
                for (int i = 12; i + 8 <= a.Length;)
                {
                    string szID = System.Text.Encoding.ASCII.GetString(a, i, 4);
                    int nSize = BitConverter.ToInt32(a, i + 4);
                    if (szID == "data") { fLength = nByteRate > 0 ? (float)Math.Min(nSize, a.Length - i - 8) / nByteRate : 0f; break; }
                    i += 8 + nSize + (nSize & 1);
                }
            }
            return new AudioClip { name = Path.GetFileNameWithoutExtension(szPath), length = fLength };
        }
    }

    public class AudioSource : MonoBehaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public float time;
        public bool isPlaying { get; private set; }
        private readonly List<float> m_lOneShots = new List<float>();

        public void Play() { if (clip == null) return; time = 0f; isPlaying = true; }
        private void Awake() { if (playOnAwake) Play(); }
        public void Stop() { isPlaying = false; time = 0f; }
        /// <summary>
        /// The volume scale is ignored and only the clip's length is kept as a countdown that
        /// Update drains, so a one-shot affects nothing but OneShotsPlaying.
        /// </summary>
        public void PlayOneShot(AudioClip c, float fVolumeScale = 1f) { if (c != null) m_lOneShots.Add(c.length); }
        public int OneShotsPlaying => m_lOneShots.Count;

        private void Update()
        {
            float dt = Time.deltaTime * Math.Abs(pitch);
            for (int i = m_lOneShots.Count - 1; i >= 0; --i) if ((m_lOneShots[i] -= dt) <= 0f) m_lOneShots.RemoveAt(i);
            if (!isPlaying || clip == null) return;
            time += dt;
            if (time >= clip.length) { if (loop && clip.length > 0f) time %= clip.length; else { isPlaying = false; time = 0f; } }
        }
    }

    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    // Animator: Play resets the state's normalized time, which advances with time (one second a cycle)
    public class Animator : MonoBehaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        private float m_fNormalizedTime;

        /// <summary>
        /// The state name and layer are ignored here, unlike Unity, which switches to the named
        /// state; only the stored normalized time is reset.
        /// </summary>
        public void Play(string szState, int layer = -1, float normalizedTime = 0f) { m_fNormalizedTime = normalizedTime; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { normalizedTime = m_fNormalizedTime };
        private void Update() { m_fNormalizedTime += Time.deltaTime * speed; }
    }

    public static class JsonUtility
    {
        // Unity serialises public fields
        private static readonly System.Text.Json.JsonSerializerOptions s_Options = new System.Text.Json.JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// System.Text.Json also writes public properties and skips private fields, unlike Unity's
        /// JsonUtility, which writes public and SerializeField-marked fields but no properties.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint = false)
            => System.Text.Json.JsonSerializer.Serialize(obj, obj.GetType(), new System.Text.Json.JsonSerializerOptions(s_Options) { WriteIndented = prettyPrint });
        public static T FromJson<T>(string json) => System.Text.Json.JsonSerializer.Deserialize<T>(json, s_Options);
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }

    // Exposed float parameters by name
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> m_Exposed = new Dictionary<string, float>();
        public void Expose(string szName, float fValue) => m_Exposed[szName] = fValue;
        public bool SetFloat(string szName, float fValue)
        {
            if (!m_Exposed.ContainsKey(szName)) return false;
            m_Exposed[szName] = fValue;
            return true;
        }
        public bool GetFloat(string szName, out float fValue) => m_Exposed.TryGetValue(szName, out fValue);
    }
}

namespace UnityEngine.Playables
{
    public class PlayableAsset : ScriptableObject
    {
        public virtual double duration => 0;
    }

    public class PlayableDirector : Behaviour
    {
        public PlayableAsset playableAsset;
        public double time;
        public double duration => playableAsset != null ? playableAsset.duration : 0;
        public void Evaluate() { }
        /// <summary>
        /// Play and Evaluate do nothing in this stub, so time never advances on its own, unlike
        /// Unity, where a playing director moves time forward each frame.
        /// </summary>
        public void Play() { }
        public void Stop() { time = 0; }
    }
}

namespace UnityEngine.Timeline
{
    public interface IMarker
    {
        double time { get; set; }
    }

    public class Marker : ScriptableObject, IMarker
    {
        public double time { get; set; }
    }

    public class MarkerTrack : ScriptableObject
    {
        private readonly List<IMarker> m_lMarkers = new List<IMarker>();
        public IEnumerable<IMarker> GetMarkers() => m_lMarkers;
        public void AddMarker(IMarker marker) => m_lMarkers.Add(marker);
    }

    public class TimelineAsset : Playables.PlayableAsset
    {
        public double fixedDuration;
        public override double duration => fixedDuration;
        public MarkerTrack markerTrack { get; } = new MarkerTrack();
    }
}

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }
}

namespace UnityEngine.U2D { public class SpriteAtlas : Object { } }
namespace UnityEngine.Rendering { public enum ShadowCastingMode { Off, On } }
namespace UnityEngine.Networking { public class UnityWebRequest { } }

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    public struct AsyncOperationHandle<T>
    {
        public T Result { get; internal set; }
        public bool IsDone { get; internal set; }
        public AsyncOperationStatus Status { get; internal set; }
    }
}

namespace UnityEngine.AddressableAssets
{
    using UnityEngine.ResourceManagement.AsyncOperations;

    // The "LocalAssets" label: one Sprite or AudioClip per placeholder file in Assets/LocalAssets, named by file name
    public static class Addressables
    {
        public static AsyncOperationHandle<IList<T>> LoadAssetsAsync<T>(string szLabel, Action<T> callback) where T : Object
        {
            List<T> l = new List<T>();
            string szDir = Path.Combine(Application.dataPath, szLabel);
            if (Directory.Exists(szDir))
            {
                string[] aszFiles = Directory.GetFiles(szDir);
                Array.Sort(aszFiles, StringComparer.Ordinal);
                foreach (string szFile in aszFiles)
                {
                    string szExt = Path.GetExtension(szFile).ToLowerInvariant();
                    Object o = null;
                    if (typeof(T) == typeof(Sprite) && szExt == ".png")
                    {
                        Sprite s = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
                        s.name = Path.GetFileNameWithoutExtension(szFile);
                        o = s;
                    }
                    else if (typeof(T) == typeof(AudioClip) && szExt == ".wav") o = AudioClip.FromWav(szFile);
                    if (o is T t) { l.Add(t); callback?.Invoke(t); }
                }
            }
            // The handle comes back already done and succeeded, with every callback run before
            // return, unlike Unity, where loading completes on later frames.
            return new AsyncOperationHandle<IList<T>> { Result = l, IsDone = true, Status = AsyncOperationStatus.Succeeded };
        }
        public static void Release<T>(AsyncOperationHandle<T> handle) { }
    }
}
