// Stand-in for Unity: Object, GameObject, Component, Behaviour, MonoBehaviour and the attributes the game uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int s_nNextID = 0;
        private readonly int m_nID = ++s_nNextID;
        internal bool m_bDestroyed = false;
        internal bool m_bDestroyPending = false;
        private string m_szName = "";

        public virtual string name { get => m_szName; set => m_szName = value; }
        public int GetInstanceID() => m_nID;
        public override string ToString() => name + " (" + GetType().Name + ")";

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_bDestroyed;
        public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
        public override int GetHashCode() => m_nID;

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, Vector3.zero, Quaternion.identity);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        /// <summary>
        /// worldPositionStays is ignored: the clone is always parented keeping its local values, as
        /// if false were passed, whereas Unity with true keeps the world position.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, true, position, rotation);
        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, Vector3.zero, Quaternion.identity);

        // Destruction takes effect at the end of the frame, as in Unity
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj) || obj.m_bDestroyPending) return;
            if (t > 0f) { Player.Delay(t, () => Destroy(obj)); return; }
            obj.m_bDestroyPending = true;
            Player.s_lDestroyQueue.Add(obj);
        }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Player.DestroyNow(obj); }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_lAll = new List<GameObject>();
        internal readonly List<Component> m_lComponents = new List<Component>();
        internal bool m_bActiveSelf = true;
        internal bool m_bPrefab = false;
        private readonly RectTransform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_lComponents.Add(m_Transform);
            s_lAll.Add(this);
            foreach (Type t in components) if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
        /// defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; } = 0;
        public bool activeSelf => m_bActiveSelf;
        public bool activeInHierarchy => m_bActiveSelf && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy);
        // Prefabs are assets: not in the scene, never updated
        internal bool IsInScene => !m_Transform.root.gameObject.m_bPrefab;

        public void SetActive(bool bActive)
        {
            if (m_bActiveSelf == bActive) return;
            bool bWas = activeInHierarchy;
            m_bActiveSelf = bActive;
            if (bWas != activeInHierarchy) Player.ActiveChanged(this, !bWas);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            if (t == typeof(Transform) || t == typeof(RectTransform)) return m_Transform;
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { r.m_Type0, r.m_Type1 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            Component c = (Component)Activator.CreateInstance(t, true);
            c.m_GameObject = this;
            m_lComponents.Add(c);
            Player.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type t)
        {
            foreach (Component c in m_lComponents) if (!c.m_bDestroyed && t.IsInstanceOfType(c)) return c;
            return null;
        }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>()
        {
            List<T> l = new List<T>();
            foreach (Component c in m_lComponents) if (!c.m_bDestroyed && c is T t) l.Add(t);
            return l.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) { T[] a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default; }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> l = new List<T>();
            Collect(this, includeInactive, l);
            return l.ToArray();
        }
        private static void Collect<T>(GameObject o, bool bInactive, List<T> l)
        {
            if (!bInactive && !o.activeInHierarchy) return;
            foreach (Component c in o.m_lComponents) if (!c.m_bDestroyed && c is T t) l.Add(t);
            foreach (Transform child in o.transform.m_lChildren) Collect(child.gameObject, bInactive, l);
        }
        /// <summary>
        /// Inactive objects are searched too in this stub, whereas Unity's GetComponentInParent
        /// without includeInactive skips components on inactive objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        /// <summary>
        /// The name is matched whole, so a path with slashes such as "Parent/Child" finds nothing
        /// here, unlike Unity, which treats it as a path; among equal names the earliest created
        /// object wins.
        /// </summary>
        public static GameObject Find(string szName)
        {
            foreach (GameObject o in s_lAll) if (o && o.name == szName && o.activeInHierarchy && o.IsInScene) return o;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type t) => m_GameObject.GetComponent(t);
        public bool TryGetComponent<T>(out T component) => m_GameObject.TryGetComponent(out component);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        private bool m_bEnabled = true;
        public bool enabled
        {
            get => m_bEnabled;
            set
            {
                if (m_bEnabled == value) return;
                m_bEnabled = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy && mb.m_bAwoken) Player.Send(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => m_bEnabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_bAwoken = false;
        internal bool m_bStarted = false;

        public Coroutine StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_bDone;
        internal object m_Wait;
        internal float m_fWaitUntil;
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float m_fSeconds; public WaitForSeconds(float seconds) { m_fSeconds = seconds; } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type0, m_Type1;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t0, Type t1) { m_Type0 = t0; m_Type1 = t1; }
    }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }

    // Instantiate: clones a hierarchy with its components' serialized fields; references into the original point at the clones
    internal static class Cloner
    {
        public static Object Clone(Object original, Transform parent, bool bSetPos, Vector3 v3Pos, Quaternion qRot)
        {
            if (original is GameObject || original is Component)
            {
                GameObject oSrc = original as GameObject ?? ((Component)original).gameObject;
                Dictionary<Object, Object> map = new Dictionary<Object, Object>();
                GameObject oNew;
                using (Player.DeferAwake())
                {
                    oNew = CloneTree(oSrc, map);
                    oNew.name = oSrc.name + "(Clone)";
                    foreach (KeyValuePair<Object, Object> kv in map)
                        if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Component)kv.Value, map);
                    if (parent != null) oNew.transform.SetParent(parent, false);
                    if (bSetPos) { oNew.transform.position = v3Pos; oNew.transform.rotation = qRot; }
                }
                return original is GameObject ? oNew : map[original];
            }
            Object o = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, o, null);
            o.name = original.name + "(Clone)";
            return o;
        }

        private static GameObject CloneTree(GameObject oSrc, Dictionary<Object, Object> map)
        {
            GameObject o = new GameObject(oSrc.name) { tag = oSrc.tag, layer = oSrc.layer };
            o.m_bActiveSelf = oSrc.m_bActiveSelf;
            map[oSrc] = o;
            RectTransform src = (RectTransform)oSrc.transform, dst = (RectTransform)o.transform;
            map[src] = dst;
            dst.CopyFrom(src);
            foreach (Component c in oSrc.m_lComponents)
            {
                if (c is Transform || c.m_bDestroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = o;
                o.m_lComponents.Add(n);
                map[c] = n;
            }
            foreach (Transform child in oSrc.transform.m_lChildren)
            {
                GameObject oChild = CloneTree(child.gameObject, map);
                oChild.transform.SetParent(dst, false);
            }
            foreach (Component c in o.m_lComponents) if (!(c is Transform)) Player.ComponentAdded(c);
            return o;
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null && !(t.Namespace ?? "").StartsWith("UnityEngine") && !(t.Namespace ?? "").StartsWith("TMPro")) continue;
                    f.SetValue(dst, Map(f.GetValue(src), map));
                }
            }
        }

        private static object Map(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map != null && map.TryGetValue(o, out Object n) ? n : v;
            if (v is UnityEngine.Events.UnityEventBase ev) return ev.Clone(x => x is Object xo && map != null && map.TryGetValue(xo, out Object xn) ? xn : x);
            if (v is Array a && !(a.GetType().GetElementType().IsPrimitive))
            {
                Array b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; ++i) b.SetValue(Map(a.GetValue(i), map), i);
                return b;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                IList m = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in l) m.Add(Map(x, map));
                return m;
            }
            if (v is Array p) return p.Clone();
            // Any other reference, such as a plain class or a Dictionary, is shared between
            // original and clone here, unlike Unity, which copies serializable class fields by
            // value and does not copy types it cannot serialize, such as Dictionary.
            return v;
        }
    }
}
