// Stand-in for the part of the Unity player that a person plays through: it boots the first scene,
// runs frames, and turns the Player's typed commands into pointer events, toggles and typing
// (Unity's EventSystem sends each pointer event to the nearest object up the hierarchy that
// handles it; a CanvasGroup with interactable off, or a disabled handler, blocks it).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    internal static class Host
    {
        public static void Boot(string dataPath)
        {
            Application.data = dataPath;
            Loop.Run(() => Loop.RequestScene(0, null));
            Loop.RunFrame();
        }

        public static void Wait(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / Loop.Step));
            for (int i = 0; i < frames; i++) Loop.RunFrame();
        }

        public static void Quit() => PlayerPrefs.Flush();

        /// <summary>
        /// The active object a path of names leads to, from a root down; a part "NAME#N" is the N-th
        /// active object of that name among its siblings.
        /// </summary>
        public static GameObject Find(string path)
        {
            var parts = path.Split('/');
            IEnumerable<GameObject> level = Loop.roots.ToArray();
            GameObject found = null;
            foreach (var part in parts)
            {
                string name = part;
                int cut = part.LastIndexOf('#'), n = 1;
                if (cut > 0 && int.TryParse(part.Substring(cut + 1), out var k) && k > 0) { name = part.Substring(0, cut); n = k; }
                found = level.Where(g => g.name == name && g.activeInHierarchy && !g.destroyed).ElementAtOrDefault(n - 1);
                if (found == null) return null;
                level = found.tr.children.Select(t => t.go);
            }
            return found;
        }

        static bool Blocked(GameObject go)
        {
            for (var t = go.tr; t != null; t = t.parent)
                foreach (var c in t.go.comps)
                    if (c is CanvasGroup g && g.enabled && !g.interactable) return true;
            return false;
        }

        /// <summary>Sends one pointer event to the nearest object, from go up, whose enabled components handle it.</summary>
        static void Send<T>(GameObject go, Action<T> call) where T : class
        {
            for (var t = go.tr; t != null; t = t.parent)
            {
                var handlers = t.go.comps.Where(c => c is T && !c.destroyed && (!(c is Behaviour b) || (b.enabled && t.go.activeInHierarchy))).ToList();
                if (handlers.Count == 0) continue;
                foreach (var h in handlers) Messages.Call(() => call(h as T));
                return;
            }
        }

        static string Target(string path, out GameObject go)
        {
            go = Find(path);
            if (go == null) return "no active object " + path;
            if (Blocked(go)) return "not interactable: " + path;
            return null;
        }

        public static string Click(string path)
        {
            var err = Target(path, out var go);
            if (err != null) return err;
            var e = new PointerEventData();
            Loop.Run(() =>
            {
                Send<IPointerDownHandler>(go, h => h.OnPointerDown(e));
                Send<IPointerUpHandler>(go, h => h.OnPointerUp(e));
                Send<IPointerClickHandler>(go, h => h.OnPointerClick(e));
            });
            return null;
        }

        public static string Hold(string path, float seconds)
        {
            var err = Target(path, out var go);
            if (err != null) return err;
            var e = new PointerEventData();
            Loop.Run(() => Send<IPointerDownHandler>(go, h => h.OnPointerDown(e)));
            Wait(seconds);
            Loop.Run(() => Send<IPointerUpHandler>(go, h => h.OnPointerUp(e)));
            return null;
        }

        public static string Type(string path, string text)
        {
            var err = Target(path, out var go);
            if (err != null) return err;
            var field = go.GetComponent<InputField>();
            if (field == null) return "no input field at " + path;
            Loop.Run(() => field.text = text);
            return null;
        }

        public static string Toggle(string path)
        {
            var err = Target(path, out var go);
            if (err != null) return err;
            var toggle = go.GetComponent<Toggle>();
            if (toggle == null || !toggle.IsActive()) return "no active toggle at " + path;
            Loop.Run(() => toggle.isOn = !toggle.isOn);
            return null;
        }

        /// <summary>Every active Text as "PATH: text", SpriteRenderer as "PATH: sprite NAME" and Image with a sprite as "PATH: image NAME".</summary>
        public static List<string> Show()
        {
            var lines = new List<string>();
            foreach (var root in Loop.roots.ToArray())
                foreach (var g in root.Walk(true))
                {
                    foreach (var c in g.comps)
                    {
                        if (c is Text t && t.enabled) lines.Add(PathOf(g) + ": " + t.text.Replace("\n", "\\n"));
                        else if (c is SpriteRenderer s) lines.Add(PathOf(g) + ": sprite " + (s.sprite ? s.sprite.name : "none"));
                        else if (c is Image i && i.enabled && i.sprite) lines.Add(PathOf(g) + ": image " + i.sprite.name);
                    }
                }
            return lines;
        }

        static string PathOf(GameObject g)
        {
            var names = new List<string>();
            for (var t = g.tr; t != null; t = t.parent) names.Insert(0, t.go.name);
            return string.Join("/", names);
        }
    }
}
