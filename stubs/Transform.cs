// Stand-in for Unity: Transform and RectTransform (parenting, local and world position, rotation and scale, UI rects).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_lChildren = new List<Transform>();
        private Vector3 m_v3LocalPosition = Vector3.zero;
        private Quaternion m_qLocalRotation = Quaternion.identity;
        private Vector3 m_v3LocalScale = Vector3.one;

        public Vector3 localPosition { get => m_v3LocalPosition; set => m_v3LocalPosition = value; }
        public Quaternion localRotation { get => m_qLocalRotation; set => m_qLocalRotation = value; }
        public Vector3 localScale { get => m_v3LocalScale; set => m_v3LocalScale = value; }

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public IEnumerator GetEnumerator() => new List<Transform>(m_lChildren).GetEnumerator();

        public Vector3 position
        {
            get => m_Parent == null ? m_v3LocalPosition : m_Parent.TransformPoint(m_v3LocalPosition);
            set => m_v3LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_Parent == null ? m_qLocalRotation : m_Parent.rotation * m_qLocalRotation;
            set => m_qLocalRotation = m_Parent == null ? value : m_Parent.rotation.inverse * value;
        }
        /// <summary>
        /// Multiplies the scales up the chain axis by axis; Unity's lossyScale also takes rotation
        /// into account, so the two differ under a rotated parent with unequal scale.
        /// </summary>
        public Vector3 lossyScale => m_Parent == null ? m_v3LocalScale : Vector3.Scale(m_Parent.lossyScale, m_v3LocalScale);
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, v = rotation.inverse * (p - position);
            return new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            Vector3 v3Pos = position, v3Scale = lossyScale;
            Quaternion qRot = rotation;
            bool bWasActive = gameObject.activeInHierarchy;
            m_Parent?.m_lChildren.Remove(this);
            m_Parent = p;
            p?.m_lChildren.Add(this);
            if (worldPositionStays)
            {
                position = v3Pos;
                rotation = qRot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_v3LocalScale = new Vector3(ps.x != 0 ? v3Scale.x / ps.x : 0, ps.y != 0 ? v3Scale.y / ps.y : 0, ps.z != 0 ? v3Scale.z / ps.z : 0);
            }
            if (bWasActive != gameObject.activeInHierarchy) Player.ActiveChanged(gameObject, !bWasActive);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetSiblingIndex(int i)
        {
            // A root transform keeps its place in this stub; Unity reorders root objects in the
            // scene.
            if (m_Parent == null) return;
            m_Parent.m_lChildren.Remove(this);
            m_Parent.m_lChildren.Insert(Mathf.Clamp(i, 0, m_Parent.m_lChildren.Count), this);
        }
        public Transform Find(string szPath)
        {
            Transform t = this;
            foreach (string part in szPath.Split('/'))
            {
                Transform found = null;
                foreach (Transform c in t.m_lChildren) if (c.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        internal void CopyFrom(Transform src)
        {
            m_v3LocalPosition = src.m_v3LocalPosition;
            m_qLocalRotation = src.m_qLocalRotation;
            m_v3LocalScale = src.m_v3LocalScale;
        }
    }

    // Every stand-in GameObject carries a RectTransform; anchors sit together, so the anchored position is the local position
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set { SetOffsets(value, offsetMax); }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set { SetOffsets(offsetMin, value); }
        }
        private void SetOffsets(Vector2 min, Vector2 max)
        {
            sizeDelta = max - min;
            anchoredPosition = min + Vector2.Scale(sizeDelta, pivot);
        }
        /// <summary>
        /// An array shorter than four throws here; Unity logs an error and returns.
        /// </summary>
        public void GetLocalCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin);
            corners[1] = new Vector3(r.xMin, r.yMax);
            corners[2] = new Vector3(r.xMax, r.yMax);
            corners[3] = new Vector3(r.xMax, r.yMin);
        }

        internal new void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            RectTransform r = (RectTransform)src;
            sizeDelta = r.sizeDelta; pivot = r.pivot; anchorMin = r.anchorMin; anchorMax = r.anchorMax;
        }
    }
}
