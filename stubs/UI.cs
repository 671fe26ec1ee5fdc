// Stand-in for Unity: UnityEvents, the event system's handler interfaces and event data, and the uGUI components the game uses.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> m_lListeners = new List<Delegate>();
        // A copy whose listeners on objects of a cloned hierarchy point at the clones
        internal UnityEventBase Clone(Func<object, object> map)
        {
            UnityEventBase e = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (Delegate d in m_lListeners)
            {
                object target = d.Target == null ? null : map(d.Target);
                e.m_lListeners.Add(target == d.Target ? d : Delegate.CreateDelegate(d.GetType(), target, d.Method));
            }
            return e;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => m_lListeners.Add(call);
        public void Invoke() { foreach (UnityAction a in m_lListeners.ToArray()) a(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => m_lListeners.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in m_lListeners.ToArray()) a(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public InputButton button;
        public bool dragging;
        public Vector2 position;
    }

    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine
{
    // Alpha of a UI element, as its CanvasRenderer holds it
    public class CanvasRenderer : Component
    {
        private float m_fAlpha = 1f;
        public void SetAlpha(float f) { m_fAlpha = f; }
        public float GetAlpha() => m_fAlpha;
        public Mesh mesh { get; private set; }
        public Material material { get; private set; }
        public void SetMesh(Mesh m) { mesh = m; }
        /// <summary>
        /// The texture argument is ignored in this stub; Unity uses it as the main texture of the
        /// material.
        /// </summary>
        public void SetMaterial(Material m, Texture t) { material = m; }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public float scaleFactor = 1f;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;
        private float m_fFadeFrom, m_fFadeTo, m_fFadeTime, m_fFadeDuration;
        private bool m_bFading;

        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
        public RectTransform rectTransform => (RectTransform)transform;

        // Fades the CanvasRenderer's alpha over time
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            m_fFadeFrom = canvasRenderer.GetAlpha();
            m_fFadeTo = alpha;
            m_fFadeDuration = duration;
            m_fFadeTime = 0f;
            m_bFading = true;
            if (duration <= 0f) { canvasRenderer.SetAlpha(alpha); m_bFading = false; }
        }

        protected virtual void Update()
        {
            if (!m_bFading) return;
            // Always advances by unscaled time, so the ignoreTimeScale argument has no effect
            // here, unlike Unity, which uses scaled time when it is false.
            m_fFadeTime += Time.unscaledDeltaTime;
            canvasRenderer.SetAlpha(Mathf.Lerp(m_fFadeFrom, m_fFadeTo, m_fFadeTime / m_fFadeDuration));
            if (m_fFadeTime >= m_fFadeDuration) m_bFading = false;
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        /// <summary>
        /// Checks only this component's own flags here, unlike Unity, where a parent CanvasGroup
        /// that is not interactable also makes it non-interactable.
        /// </summary>
        public bool IsInteractable() => interactable && isActiveAndEnabled;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        private bool m_bIsOn;
        public bool isOn
        {
            get => m_bIsOn;
            set
            {
                if (m_bIsOn == value) return;
                m_bIsOn = value;
                onValueChanged.Invoke(value);
            }
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsInteractable()) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0f, maxValue = 1f;
        private float m_fValue;
        public float value
        {
            get => m_fValue;
            set
            {
                float f = Mathf.Clamp(value, minValue, maxValue);
                if (f == m_fValue) return;
                m_fValue = f;
                onValueChanged.Invoke(f);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        public float size = 0.2f;
        private float m_fValue;
        public float value
        {
            get => m_fValue;
            set
            {
                float f = Mathf.Clamp01(value);
                if (f == m_fValue) return;
                m_fValue = f;
                onValueChanged.Invoke(f);
            }
        }
    }

    public class LayoutElement : UIBehaviour { }
}
