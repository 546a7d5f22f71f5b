// Stand-in for the Unity engine's player loop: script messages, Invoke timers, coroutines, Destroy
// and scene loading, run frame by frame in virtual time. Unity itself is not rebuilt; this only does
// what the game's scripts rely on (shared/design.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Finds Unity messages (Awake, Update, ...) and Invoke targets by name, public or private.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        public static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var m)) return m;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(flags).FirstOrDefault(x => x.Name == name && !x.IsGenericMethod);
            return cache[(type, name)] = m;
        }

        public static void Send(Component target, string name, params object[] args)
        {
            var m = Find(target.GetType(), name);
            if (m == null) return;
            // A message declared to return IEnumerator, such as IEnumerator Start, only builds its
            // enumerator here, so none of its body runs. Unity runs such a Start as a coroutine.
            Call(() => m.Invoke(target, m.GetParameters().Length == 0 ? null : args));
        }

        /// <summary>Runs game code; an exception is logged and the loop goes on, as in Unity.</summary>
        public static void Call(Action act)
        {
            try { act(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    /// <summary>Runs each frame's work, and the continuations of tasks started there, on the game's thread.</summary>
    internal sealed class FrameScheduler : TaskScheduler
    {
        readonly Queue<Task> queue = new Queue<Task>();
        readonly Thread thread = Thread.CurrentThread;

        protected override void QueueTask(Task task) { lock (queue) queue.Enqueue(task); }

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
            => Thread.CurrentThread == thread && TryExecuteTask(task);

        protected override IEnumerable<Task> GetScheduledTasks() { lock (queue) return queue.ToArray(); }

        public void Run(Action act)
        {
            var task = new Task(() => { Drain(); Messages.Call(act); Drain(); });
            task.RunSynchronously(this);
        }

        void Drain()
        {
            while (true)
            {
                Task t;
                lock (queue) { if (queue.Count == 0) return; t = queue.Dequeue(); }
                TryExecuteTask(t);
            }
        }
    }

    internal static class Loop
    {
        public const float Step = 0.02f;
        public static readonly List<GameObject> roots = new List<GameObject>();
        public static float time;
        public static int frame;
        /// <summary>Called once a frame after the scripts' Update (tweens hang on it).</summary>
        public static event Action Frame;

        static FrameScheduler scheduler;
        static readonly List<Object> destroyQueue = new List<Object>();
        static int pendingScene = -1;
        static AsyncOperation pendingOp;

        sealed class Timer { public MonoBehaviour owner; public string method; public float due, rate; }
        sealed class Routine
        {
            public MonoBehaviour owner; public string name; public IEnumerator body;
            public int readyFrame; public float until; public Func<bool> waiting;
        }
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Routine> routines = new List<Routine>();

        /// <summary>Runs an action on the game's thread, inside the frame scheduler.</summary>
        public static void Run(Action act)
        {
            if (scheduler == null) scheduler = new FrameScheduler();
            scheduler.Run(act);
        }

        public static void RunFrame() => Run(FrameBody);

        static void FrameBody()
        {
            frame++;
            time += Time.deltaTime;
            RemoteSettings.FireOnce();
            StartPending();
            var running = Running();
            // FixedUpdate is sent exactly once per frame. Unity sends it as many times as fixed
            // steps fit into the elapsed time, which may be none.
            foreach (var b in running) if (b.onEnabled) Messages.Send(b, "FixedUpdate");
            // LateUpdate is never sent, unlike Unity, which calls it after every Update.
            foreach (var b in running) if (b.onEnabled) Messages.Send(b, "Update");
            PumpTimers();
            PumpRoutines();
            Messages.Call(() => Frame?.Invoke());
            EndOfFrame();
        }

        /// <summary>Live, active, enabled behaviours, in hierarchy order.</summary>
        static List<MonoBehaviour> Running()
        {
            var list = new List<MonoBehaviour>();
            foreach (var root in roots.ToArray())
                foreach (var g in root.Walk(true))
                    foreach (var c in g.comps)
                        if (c is MonoBehaviour mb && mb.onEnabled && mb.started) list.Add(mb);
            return list;
        }

        static void StartPending()
        {
            while (true)
            {
                var list = new List<MonoBehaviour>();
                foreach (var root in roots.ToArray())
                    foreach (var g in root.Walk(true))
                        foreach (var c in g.comps)
                            if (c is MonoBehaviour mb && mb.onEnabled && !mb.started) list.Add(mb);
                if (list.Count == 0) return;
                foreach (var mb in list)
                {
                    if (mb.started || !mb.onEnabled) continue;
                    mb.started = true;
                    Messages.Send(mb, "Start");
                }
            }
        }

        // ---- lifecycle ----

        public static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Send(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.onEnabled && mb.go.activeInHierarchy && !mb.destroyed) Enable(mb);
        }

        public static void Enable(Behaviour b)
        {
            if (b.onEnabled || !(b is MonoBehaviour)) { b.onEnabled = true; return; }
            b.onEnabled = true;
            Messages.Send(b, "OnEnable");
        }

        public static void Disable(Behaviour b)
        {
            if (!b.onEnabled) return;
            b.onEnabled = false;
            if (b is MonoBehaviour) Messages.Send(b, "OnDisable");
        }

        /// <summary>Awake and OnEnable for every component of a branch that has just become active.</summary>
        public static void Activate(GameObject go)
        {
            foreach (var g in go.Walk(true).ToList())
            {
                if (!g.Live || !g.activeInHierarchy) continue;
                foreach (var c in g.comps.ToArray())
                {
                    if (c.destroyed || !(c is Behaviour b)) continue;
                    if (b is MonoBehaviour mb) Wake(mb);
                    else if (b.m_Enabled) { b.awoken = true; b.onEnabled = true; }
                    if (!g.activeInHierarchy) break;
                }
            }
        }

        /// <summary>OnDisable for a branch that has just become inactive; its coroutines stop.</summary>
        public static void Deactivate(GameObject go)
        {
            foreach (var g in Branch(go))
                foreach (var c in g.comps.ToArray())
                    if (c is Behaviour b && b.onEnabled)
                    {
                        Disable(b);
                        if (b is MonoBehaviour mb) routines.RemoveAll(r => r.owner == mb);
                    }
        }

        /// <summary>go and the descendants under active children (they shared go's state).</summary>
        static List<GameObject> Branch(GameObject go)
        {
            var list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++)
                foreach (var t in list[i].tr.children)
                    if (t.go.activeSelf && !t.go.destroyed) list.Add(t.go);
            return list;
        }

        // ---- destroy ----

        public static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        public static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject> { go };
                for (int i = 0; i < all.Count; i++)
                    foreach (var t in all[i].tr.children) all.Add(t.go);
                foreach (var g in all)
                    foreach (var c in g.comps.ToArray()) EndComponent(c);
                foreach (var g in all) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
                if (go.tr.parent != null) go.tr.parent.children.Remove(go.tr);
                roots.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                EndComponent(c);
                c.destroyed = true;
                c.go?.comps.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void EndComponent(Component c)
        {
            if (c is Behaviour b && b.onEnabled) Disable(b);
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken && !mb.destroyed) Messages.Send(mb, "OnDestroy");
                routines.RemoveAll(r => r.owner == mb);
                timers.RemoveAll(t => t.owner == mb);
            }
        }

        // ---- scenes ----

        public static void RequestScene(int index, AsyncOperation op)
        {
            pendingScene = index;
            pendingOp = op;
        }

        static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            if (pendingScene >= 0)
            {
                var op = pendingOp;
                // An async load shows its progress for a frame before the scene is swapped in.
                if (op != null && op.prog < 0.9f) { op.prog = 0.9f; }
                else
                {
                    int index = pendingScene;
                    pendingScene = -1; pendingOp = null;
                    LoadScene(index);
                    if (op != null) op.prog = 1f;
                }
            }
            PlayerPrefs.Flush();
        }

        static void LoadScene(int index)
        {
            foreach (var root in roots.ToArray())
                if (!root.keep) DestroyNow(root);
            var loaded = Views.LoadScene(index);
            foreach (var root in loaded) MakeLive(root);
            foreach (var root in roots.ToArray())
                foreach (var g in root.Walk(true).ToList())
                    foreach (var c in g.comps.ToArray())
                        if (c is MonoBehaviour mb && mb.onEnabled) Messages.Send(mb, "OnLevelWasLoaded", index);
        }

        /// <summary>Puts a built root into the running scene and wakes it.</summary>
        public static void MakeLive(GameObject root)
        {
            root.live = true;
            if (!roots.Contains(root)) roots.Add(root);
            if (root.activeSelf) Activate(root);
        }

        // ---- Invoke ----

        public static void AddTimer(MonoBehaviour owner, string method, float delay, float rate)
        {
            timers.Add(new Timer { owner = owner, method = method, due = time + delay, rate = rate });
        }

        public static void RemoveTimers(MonoBehaviour owner, string method) => timers.RemoveAll(t => t.owner == owner && t.method == method);

        static void PumpTimers()
        {
            foreach (var t in timers.ToArray())
            {
                if (t.due > time + 1e-4f || !timers.Contains(t)) continue;
                if (t.owner.destroyed) { timers.Remove(t); continue; }
                if (t.rate > 0) t.due += t.rate; else timers.Remove(t);
                var m = Messages.Find(t.owner.GetType(), t.method);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called."); continue; }
                Messages.Call(() => m.Invoke(t.owner, null));
            }
        }

        // ---- coroutines ----

        public static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.go.Live || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = owner, name = name, body = routine };
            routines.Add(r);
            Advance(r);
            return new Coroutine();
        }

        public static void StopRoutines(MonoBehaviour owner, string name)
        {
            routines.RemoveAll(r => r.owner == owner && r.name == name);
        }

        static void PumpRoutines()
        {
            foreach (var r in routines.ToArray())
            {
                if (!routines.Contains(r)) continue;
                if (r.owner.destroyed) { routines.Remove(r); continue; }
                if (frame < r.readyFrame || time + 1e-4f < r.until) continue;
                if (r.waiting != null && r.waiting()) continue;
                Advance(r);
            }
        }

        static void Advance(Routine r)
        {
            r.waiting = null; r.until = 0; r.readyFrame = 0;
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); routines.Remove(r); return; }
            if (!routines.Contains(r)) return;
            if (!more) { routines.Remove(r); return; }
            r.readyFrame = frame + 1;
            // Only WaitForSeconds and CustomYieldInstruction are waited on. Any other yielded
            // value, a nested Coroutine included, resumes the next frame. Unity waits for a nested
            // coroutine to finish, and resumes WaitForEndOfFrame later in the same frame.
            switch (r.body.Current)
            {
                case WaitForSeconds w: r.until = time + w.seconds; break;
                case CustomYieldInstruction c: r.waiting = () => c.keepWaiting; break;
            }
        }
    }
}
