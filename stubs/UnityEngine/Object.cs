// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform). Unity is the host that loads the game's scripts; it is not
// on this machine, so this plain replacement runs them headless in virtual time (see Loop.cs).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string objectName = string.Empty;

        public virtual string name
        {
            get { return this is Component c && c.go != null ? c.go.name : objectName; }
            set { if (this is Component c && c.go != null) c.go.name = value; else objectName = value; }
        }

        public static void Destroy(Object obj)
        {
            if ((object)obj != null) Loop.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            if (go == null) return;
            go.transform.root.go.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Cloner.Instantiate(original, null, true);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return Cloner.Instantiate(original, parent, worldPositionStays);
        }

        static bool IsNull(Object o) => (object)o == null || o.destroyed;

        public static implicit operator bool(Object exists) => !IsNull(exists);

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            return other is Object o && this == o;
        }

        public override int GetHashCode() => id;

        /// <summary>
        /// Gives the bare name, whereas Unity's ToString appends the type in parentheses after the
        /// name.
        /// </summary>
        public override string ToString() => name;
    }

    public class Component : Object
    {
        internal GameObject go;

        public Transform transform => go?.tr;
        public GameObject gameObject => go;

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        internal bool awoken, onEnabled, started;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (go != null && go.Live && awoken) {
                    if (value) Loop.Enable(this); else Loop.Disable(this);
                }
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Offers only progress, while Unity's AsyncOperation also has isDone, allowSceneActivation and
    /// a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal float prog;
        public float progress => prog;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Loop.StartRoutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            var m = Messages.Find(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started"); return null; }
            return Loop.StartRoutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName) => Loop.StopRoutines(this, methodName);

        public void Invoke(string methodName, float time) => Loop.AddTimer(this, methodName, time, -1);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Loop.AddTimer(this, methodName, time, repeatRate);

        public void CancelInvoke(string methodName) => Loop.RemoveTimers(this, methodName);
    }

    public sealed class GameObject : Object
    {
        internal Transform tr;
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeSelf = true;
        internal bool live;   // root only: part of the running scene (a template never runs)
        internal bool keep;   // root only: survives scene loads

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool live, Transform transform = null)
        {
            this.name = name;
            tr = transform ?? new Transform();
            Attach(tr);
            this.live = live;
            if (live) Loop.roots.Add(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
        }

        /// <summary>True when this object's root runs in the scene.</summary>
        internal bool Live => !destroyed && tr.root.go.live;

        public Transform transform => tr;
        public GameObject gameObject => this;

        public bool activeInHierarchy
        {
            get
            {
                for (var t = tr; t != null; t = t.parent)
                    if (!t.go.activeSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = Live && activeInHierarchy;
            activeSelf = value;
            bool now = Live && activeInHierarchy;
            if (!was && now) Loop.Activate(this);
            else if (was && !now) Loop.Deactivate(this);
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps)
                if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            foreach (var g in Walk(true))
            {
                var c = g.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            foreach (var g in Walk(true))
                foreach (var c in g.comps)
                    if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = tr; t != null; t = t.parent)
            {
                if (!t.go.activeInHierarchy) continue;
                var c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            if (Live && activeInHierarchy && c is MonoBehaviour mb) Loop.Wake(mb);
            return c;
        }

        /// <summary>This object and its descendants, depth first; with activeOnly, inactive branches are skipped.</summary>
        internal IEnumerable<GameObject> Walk(bool activeOnly)
        {
            if (activeOnly && !activeInHierarchy) yield break;
            var stack = new Stack<GameObject>();
            stack.Push(this);
            while (stack.Count > 0)
            {
                var g = stack.Pop();
                if (g.destroyed || (activeOnly && !g.activeSelf)) continue;
                yield return g;
                for (int i = g.tr.children.Count - 1; i >= 0; i--) stack.Push(g.tr.children[i].go);
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Vector3 m_LocalEuler;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;

        internal Transform root
        {
            get
            {
                var t = this;
                while (t.parent != null) t = t.parent;
                return t;
            }
        }

        /// <summary>
        /// World position is the sum of local offsets up the parent chain, so parent rotation and
        /// scale are ignored here, unlike Unity, which applies them.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? m_LocalPosition : parent.position + m_LocalPosition; }
            set { m_LocalPosition = parent == null ? value : value - parent.position; }
        }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localEulerAngles { get { return m_LocalEuler; } set { m_LocalEuler = value; } }
        public Quaternion localRotation { get { return new Quaternion(m_LocalEuler); } set { m_LocalEuler = value.euler; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == this.parent) return;
            bool was = go.Live && go.activeInHierarchy;
            var world = position;
            if (this.parent != null) this.parent.children.Remove(this);
            else Loop.roots.Remove(go);
            if (parent != null) parent.children.Add(this);
            else if (!go.destroyed && go.live) Loop.roots.Add(go);
            this.parent = parent;
            // Only world position is kept on reparenting here, while Unity's SetParent with
            // worldPositionStays also keeps world rotation and scale.
            if (worldPositionStays) position = world;
            bool now = go.Live && go.activeInHierarchy;
            if (!was && now) Loop.Activate(go);
            else if (was && !now) Loop.Deactivate(go);
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children)
                    if (!c.go.destroyed && c.go.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        [Obsolete("FindChild has been deprecated. Use Find instead (UnityUpgradable) -> Find([mscorlib] System.String)", false)]
        public Transform FindChild(string n) => Find(n);

        /// <summary>The direct children, as they stand when the loop starts.</summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] internal Vector2 m_SizeDelta;
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
    }
}
