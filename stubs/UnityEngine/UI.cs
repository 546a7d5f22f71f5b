// Stand-in for Unity's UI module (UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.UI) as
// the game's scripts use it. Nothing is drawn; the Player's commands press buttons, flip toggles and
// type into fields through Host.cs. A view may carry persistent click calls, as Unity's inspector
// wires them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>A call wired in a view: a method of a component (or GameObject.SetActive) with an optional argument.</summary>
    [Serializable]
    internal sealed class PersistentCall
    {
        public Object target;
        public string method;
        public string arg;

        /// <summary>Calls the method on the target, or on the first component of a target GameObject that has it.</summary>
        public void Invoke()
        {
            if (!target) return;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var owners = new List<object> { target };
            if (target is GameObject go) owners.AddRange(go.comps);
            foreach (var owner in owners)
                foreach (var m in owner.GetType().GetMethods(flags))
                {
                    if (m.Name != method || m.GetParameters().Length != (arg == null ? 0 : 1)) continue;
                    object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                    Messages.Call(() => m.Invoke(owner, args));
                    return;
                }
            Debug.LogError("Persistent call " + method + " not found on " + target.name);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> persistent = new List<PersistentCall>();
        internal readonly List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners() => listeners.Clear();

        internal void Fire(params object[] args)
        {
            foreach (var p in persistent.ToArray()) p.Invoke();
            foreach (var d in listeners.ToArray()) Messages.Call(() => d.DynamicInvoke(args));
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        /// <summary>
        /// This Invoke is internal, so game scripts cannot call it; in Unity, UnityEvent.Invoke is
        /// public and any script may raise the event.
        /// </summary>
        internal void Invoke() => Fire();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        internal void Invoke(T0 arg0) => Fire(arg0);
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => enabled && gameObject.activeInHierarchy;
    }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] internal Color m_Color = Color.white;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] internal string m_Text = string.Empty;
        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] internal Sprite m_Sprite;
        [SerializeField] internal float m_FillAmount = 1f;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp(value, 0, 1); } }
    }

    public class Selectable : UIBehaviour { }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] internal ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        /// <summary>
        /// A click fires onClick whenever IsActive() holds. Unity's Button also checks
        /// IsInteractable(), but Selectable here has no interactable flag, so a button that Unity
        /// would block still fires in this stub.
        /// </summary>
        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            if (IsActive()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] internal bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>
        /// The toggle flips whenever IsActive() holds. Unity's Toggle also checks IsInteractable()
        /// and keeps a ToggleGroup's other toggles in step, and this stub does neither.
        /// </summary>
        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            if (IsActive()) isOn = !isOn;
        }
    }

    public class Slider : Selectable { }

    public class InputField : Selectable
    {
        [SerializeField] internal string m_Text = string.Empty;
        /// <summary>
        /// Setting text here only stores the string. Unity's InputField also raises onValueChanged
        /// when the text changes.
        /// </summary>
        public string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
    }

    public interface IMeshModifier { void ModifyMesh(VertexHelper verts); }

    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class VertexHelper
    {
        readonly List<UIVertex> vertices = new List<UIVertex>();
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(vertices); }
        public void AddUIVertexTriangleStream(List<UIVertex> verts) => vertices.AddRange(verts);
        public void Clear() => vertices.Clear();
    }
}
