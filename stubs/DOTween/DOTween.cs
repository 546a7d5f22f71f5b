// Stand-in for the DOTween animation library (DG.Tweening), as far as the game's scripts use it. A
// tween moves its target from the value it has when the tween starts to the end value over its
// duration in the engine stand-in's virtual time (linearly, whatever the ease), honours SetLoops
// (Yoyo, Incremental, -1 for ever), then sets the final value and calls OnComplete. Kill and DOKill
// stop it without completing; a tween whose target is destroyed stops too.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear, OutBack, InBack, InOutBack, OutBounce }
    public enum LoopType { Yoyo, Incremental }
    public enum PathType { Linear }
    public enum PathMode { Full3D }
    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal bool killed, started;
        internal Func<float[]> get;
        internal Action<float[]> set;
        internal float[] from, to;
        /// <summary>Where the value sits at a point t (0..1) of a cycle; a straight line unless set.</summary>
        internal Func<float[], float[], float, float[]> at = Lerp;

        internal static float[] Lerp(float[] a, float[] b, float t)
        {
            var r = new float[a.Length];
            for (int i = 0; i < a.Length; i++) r[i] = a[i] + (b[i] - a[i]) * t;
            return r;
        }

        static readonly List<Tween> running = new List<Tween>();
        static bool hooked;

        internal static T Start<T>(T tween, object target, float duration, Func<float[]> get, Action<float[]> set, float[] to) where T : Tween
        {
            tween.target = target; tween.duration = duration; tween.get = get; tween.set = set; tween.to = to;
            if (duration <= 0) set(to);
            running.Add(tween);
            if (!hooked) { hooked = true; Loop.Frame += UpdateAll; }
            return tween;
        }

        static void UpdateAll()
        {
            foreach (var t in running.ToArray())
            {
                if (t.killed) continue;
                if (t.target is UnityEngine.Object o && !o) { t.killed = true; continue; }
                t.Advance(Time.deltaTime);
            }
            running.RemoveAll(t => t.killed);
        }

        void Advance(float dt)
        {
            if (!started) { started = true; from = get(); }
            elapsed += dt;
            int cycle = duration <= 0 ? 0 : (int)(elapsed / duration);
            bool done = loops >= 0 && (duration <= 0 || elapsed >= duration * loops);
            if (done) { cycle = Math.Max(loops, 1) - 1; }
            float t = done ? 1f : (elapsed - cycle * duration) / duration;
            var a = from; var b = to;
            if (loopType == LoopType.Incremental)
            {
                var step = Subtract(to, from);
                a = Add(from, step, cycle); b = Add(to, step, cycle);
            }
            else if (cycle % 2 == 1) { a = to; b = from; }
            set(at(a, b, t));
            if (done) Complete();
        }

        static float[] Subtract(float[] x, float[] y) { var r = new float[x.Length]; for (int i = 0; i < x.Length; i++) r[i] = x[i] - y[i]; return r; }
        static float[] Add(float[] x, float[] d, int times) { var r = new float[x.Length]; for (int i = 0; i < x.Length; i++) r[i] = x[i] + d[i] * times; return r; }

        internal void Complete()
        {
            killed = true;
            onComplete?.Invoke();
        }

        internal static int KillTarget(object target, bool complete)
        {
            int n = 0;
            foreach (var t in running.ToArray())
                if (!t.killed && ReferenceEquals(t.target, target)) { t.Kill(complete); n++; }
            return n;
        }
    }

    public abstract class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops; t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete)
            {
                if (t.from == null) t.from = t.get();
                t.set(t.loops > 0 && t.loopType == LoopType.Yoyo && t.loops % 2 == 0 ? t.from : t.to);
                t.Complete();
            }
            else t.killed = true;
        }
    }

    public static class ShortcutExtensions
    {
        static float[] V(Vector3 v) => new[] { v.x, v.y, v.z };
        static Vector3 V(float[] a) => new Vector3(a[0], a[1], a[2]);
        static float[] C(Color c) => new[] { c.r, c.g, c.b, c.a };
        static Color C(float[] a) => new Color(a[0], a[1], a[2], a[3]);

        static TweenerCore<Vector3, Vector3, VectorOptions> Vec(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
            => Tween.Start(new TweenerCore<Vector3, Vector3, VectorOptions>(), t, duration, () => V(get()), a => set(V(a)), V(end));

        /// <summary>
        /// snapping is ignored in every shortcut here. DOTween rounds the values to whole numbers
        /// when it is true.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Vec(target, () => target.position, v => target.position = v, endValue, duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            var p = target.position;
            return Vec(target, () => target.position, v => target.position = new Vector3(target.position.x, v.y, target.position.z), new Vector3(p.x, endValue, p.z), duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Vec(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            var p = target.localPosition;
            return Vec(target, () => target.localPosition, v => target.localPosition = new Vector3(v.x, target.localPosition.y, target.localPosition.z), new Vector3(endValue, p.y, p.z), duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            var p = target.localPosition;
            return Vec(target, () => target.localPosition, v => target.localPosition = new Vector3(target.localPosition.x, v.y, target.localPosition.z), new Vector3(p.x, endValue, p.z), duration);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Tween.Start(new TweenerCore<Quaternion, Vector3, QuaternionOptions>(), target, duration, () => V(target.localEulerAngles), a => target.localEulerAngles = V(a), V(endValue));

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => target.DORotate(endValue, duration, mode);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
            => Vec(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
        {
            var s = target.localScale;
            return Vec(target, () => target.localScale, v => target.localScale = new Vector3(target.localScale.x, v.y, target.localScale.z), new Vector3(s.x, endValue, s.z), duration);
        }

        /// <summary>Random offsets around the start position, fading out, back at the start when done.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            // vibrato and randomness are ignored, and a new offset is drawn every frame. The shake
            // rate therefore follows the frame rate, not a set number of vibrations, and z never
            // moves.
            var t = Vec(target, () => target.localPosition, v => target.localPosition = v, target.localPosition, duration);
            t.at = (a, b, k) =>
            {
                if (k >= 1) return b;
                float s = strength * (fadeOut ? 1 - k : 1);
                return new[] { b[0] + UnityEngine.Random.Range(-s, s), b[1] + UnityEngine.Random.Range(-s, s), b[2] };
            };
            return t;
        }

        /// <summary>Moves from the start through the points one after another, in equal shares of the duration.</summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            var end = path.Length > 0 ? path[path.Length - 1] : target.position;
            // DOTween keeps a constant speed along the whole path. Here a short segment and a long
            // one take the same time, and resolution, pathType and gizmoColor have no effect.
            var t = Tween.Start(new TweenerCore<Vector3, Path, PathOptions>(), target, duration, () => V(target.position), a => target.position = V(a), V(end));
            t.at = (a, b, k) =>
            {
                var points = new List<float[]> { t.from };
                foreach (var p in path) points.Add(V(p));
                if (ReferenceEquals(a, t.to)) k = 1 - k;
                float pos = k * (points.Count - 1);
                int i = Math.Min((int)pos, points.Count - 2);
                return i < 0 ? points[0] : Tween.Lerp(points[i], points[i + 1], pos - i);
            };
            return t;
        }

        public static int DOKill(this Component target, bool complete = false) => Tween.KillTarget(target, complete);

        public static TweenerCore<float, float, FloatOptions> DOFade(this AudioSource target, float endValue, float duration)
            => Tween.Start(new TweenerCore<float, float, FloatOptions>(), target, duration, () => new[] { target.volume }, a => target.volume = a[0], new[] { endValue });

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this SpriteRenderer target, Color endValue, float duration)
            => Tween.Start(new TweenerCore<Color, Color, ColorOptions>(), target, duration, () => C(target.color), a => target.color = C(a), C(endValue));

        static TweenerCore<Color, Color, ColorOptions> Fade(object target, Func<Color> get, Action<Color> set, float alpha, float duration)
        {
            var c = get();
            return Tween.Start(new TweenerCore<Color, Color, ColorOptions>(), target, duration, () => C(get()), a => set(C(a)), C(new Color(c.r, c.g, c.b, alpha)));
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this SpriteRenderer target, float endValue, float duration)
            => Fade(target, () => target.color, c => target.color = c, endValue, duration);

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
            => Fade(target, () => target.color, c => target.color = c, endValue, duration);

        public static TweenerCore<float, float, FloatOptions> DOFillAmount(this Image target, float endValue, float duration)
            => Tween.Start(new TweenerCore<float, float, FloatOptions>(), target, duration, () => new[] { target.fillAmount }, a => target.fillAmount = a[0], new[] { endValue });

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Text target, float endValue, float duration)
            => Fade(target, () => target.color, c => target.color = c, endValue, duration);
    }
}

namespace DG.Tweening.Core
{
    /// <summary>
    /// This class has none of DOTween's members such as startValue, endValue or ChangeEndValue. It
    /// only gives the shortcuts their return type.
    /// </summary>
    public class TweenerCore<T1, T2, TPlugOptions> : DG.Tweening.Tweener where TPlugOptions : struct { }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    public class Path { }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }
    public struct FloatOptions { }
    public struct ColorOptions { }
    public struct QuaternionOptions { }
    public struct PathOptions { }
}
