// Stand-in for what the Unity engine loads from its asset files: scenes and Resources prefabs are
// plain JSON views here (shared/design.md), read into GameObjects; Instantiate clones a hierarchy
// the way Unity's serializer does. View form:
//   { "name": "A", "active": false, "pos": [x,y,z],
//     "components": { "TypeName": { "field": value, ... } },
//     "children": [ view, ... ] }
// A child may instead be an instance of another view: { "view": "Resources/path", "name": ...,
// "pos": ..., "active": ..., "set": { "TypeName": { fields } }, "components": ...,
// "children": ... } (set overrides the instance's fields; components and children are added to its root).
// A field pointing at an object or component names its path ("A/B") inside the same view (in a
// scene, from a root's name); "res:path" and any Sprite, AudioClip, Texture or ScriptableObject field
// name a Resources path. A UnityEvent field is a list of { "target": path, "method": name, "arg": v }.
// Scenes are Assets/Scenes/N.json ({ "roots": [ view, ... ] }); a Resources path P is
// Assets/Resources/P.prefab.json (prefab), P.asset.json ({ "type": T, "fields": {...} }), P.json
// (text), P.png (placeholder sprite).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>Unity's serialization rules: which fields a copy or a view carries, and their JSON form.</summary>
    internal static class Fields
    {
        static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>();

        public static FieldInfo[] Serialized(Type type)
        {
            if (serialized.TryGetValue(type, out var list)) return list;
            var fields = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(flags))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized && IsSerializable(f.FieldType, true))
                        fields.Add(f);
            return serialized[type] = fields.ToArray();
        }

        static bool IsSerializable(Type t, bool allowList)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return allowList && IsSerializable(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowList && IsSerializable(t.GetGenericArguments()[0], false);
            // Every value type in the UnityEngine namespace counts as serialized here. Unity
            // itself serializes only the built-in structs it supports, such as Vector3, Color and
            // Quaternion.
            if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
            return t.IsSerializable && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericTypeDefinition
                && (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                && !(t.IsGenericType && !typeof(UnityEventBase).IsAssignableFrom(t));
        }

        /// <summary>A copy of a serialized value; references to copied objects point at the copies.</summary>
        public static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var c) ? c : o;
                case string _: return value;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map), i);
                    return arr;
                case IList l:
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (var x in l) list.Add(Copy(x, map));
                    return list;
            }
            var type = value.GetType();
            if (type.IsValueType && (type.IsPrimitive || type.IsEnum || type.Namespace == "UnityEngine")) return value;
            var copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return copy;
        }

        public static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in Serialized(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        // ---- JSON ----

        static MemberInfo Member(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = type; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, flags | BindingFlags.DeclaredOnly);
                if (f != null) return f;
                var p = t.GetProperty(name, flags | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) return p;
            }
            return null;
        }

        /// <summary>Sets the named fields (or settable properties) of target from a JSON object.</summary>
        public static void Fill(object target, JsonObject obj, Resolver res)
        {
            foreach (var kv in obj)
            {
                var m = Member(target.GetType(), kv.Key);
                if (m == null) throw new InvalidDataException("No field " + kv.Key + " on " + target.GetType().Name);
                if (m is FieldInfo f) f.SetValue(target, Read(kv.Value, f.FieldType, res, f.GetValue(target)));
                else if (m is PropertyInfo p) p.SetValue(target, Read(kv.Value, p.PropertyType, res, p.CanRead ? p.GetValue(target) : null));
            }
        }

        static float F(JsonNode n) => n.GetValue<float>();

        public static object Read(JsonNode node, Type type, Resolver res, object current = null)
        {
            if (node == null) return null;
            if (typeof(Object).IsAssignableFrom(type)) return res?.Resolve(node.GetValue<string>(), type);
            if (type == typeof(string)) return node is JsonValue sv && sv.TryGetValue<string>(out var s) ? s : node.ToJsonString();
            if (type.IsEnum)
                return node is JsonValue ev && ev.TryGetValue<string>(out var name) ? Enum.Parse(type, name) : Enum.ToObject(type, node.GetValue<long>());
            if (type == typeof(bool)) return node.GetValue<bool>();
            if (type.IsPrimitive) return Convert.ChangeType(node.GetValue<double>(), type, CultureInfo.InvariantCulture);
            if (type == typeof(Vector3)) { var a = node.AsArray(); return new Vector3(F(a[0]), F(a[1]), a.Count > 2 ? F(a[2]) : 0); }
            if (type == typeof(Vector2)) { var a = node.AsArray(); return new Vector2(F(a[0]), F(a[1])); }
            if (type == typeof(Quaternion)) { var a = node.AsArray(); return Quaternion.Euler(F(a[0]), F(a[1]), F(a[2])); }
            if (type == typeof(Color)) { var a = node.AsArray(); return new Color(F(a[0]), F(a[1]), F(a[2]), a.Count > 3 ? F(a[3]) : 1); }
            if (typeof(UnityEventBase).IsAssignableFrom(type))
            {
                var ev = (UnityEventBase)(current ?? Activator.CreateInstance(type, true));
                foreach (var call in node.AsArray())
                    ev.persistent.Add(new PersistentCall
                    {
                        target = res.Resolve((string)call["target"] ?? "", typeof(Object)),
                        method = (string)call["method"],
                        arg = call["arg"] == null ? null : (call["arg"] is JsonValue av && av.TryGetValue<string>(out var str) ? str : call["arg"].ToJsonString()),
                    });
                return ev;
            }
            if (type.IsArray)
            {
                var a = node.AsArray();
                var arr = Array.CreateInstance(type.GetElementType(), a.Count);
                for (int i = 0; i < a.Count; i++) arr.SetValue(Read(a[i], type.GetElementType(), res), i);
                return arr;
            }
            if (typeof(IList).IsAssignableFrom(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                var elem = type.GetGenericArguments()[0];
                foreach (var x in node.AsArray()) list.Add(Read(x, elem, res));
                return list;
            }
            var obj = current ?? Activator.CreateInstance(type, true);
            Fill(obj, node.AsObject(), res);
            return obj;
        }

        /// <summary>JsonUtility's form: serialized fields, enums as numbers.</summary>
        public static JsonNode ToJson(object value, Type type)
        {
            switch (value)
            {
                case null: return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case Enum e: return JsonValue.Create(Convert.ToInt64(e));
                case Object o: return new JsonObject { ["instanceID"] = o.id };
                case IList l:
                    var arr = new JsonArray();
                    foreach (var x in l) arr.Add(ToJson(x, x?.GetType()));
                    return arr;
            }
            if (type.IsPrimitive) return System.Text.Json.JsonSerializer.SerializeToNode(value, type);
            var obj = new JsonObject();
            foreach (var f in Serialized(type)) obj[f.Name] = ToJson(f.GetValue(value), f.FieldType);
            return obj;
        }
    }

    /// <summary>Turns a path written in a view into the object, component or asset it names.</summary>
    internal sealed class Resolver
    {
        public GameObject root;              // a view: paths start below it
        public List<GameObject> sceneRoots;  // a scene: paths start with a root's name

        public Object Resolve(string path, Type type)
        {
            bool asset = path.StartsWith("res:");
            if (asset) path = path.Substring(4);
            if (asset || typeof(Sprite).IsAssignableFrom(type) || typeof(AudioClip).IsAssignableFrom(type)
                || typeof(Texture).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type))
                return Views.LoadAsset(path, type) ?? throw new InvalidDataException("No asset " + path);
            GameObject go = Find(path) ?? throw new InvalidDataException("No object " + path);
            if (type == typeof(GameObject) || type == typeof(Object)) return go;
            if (type == typeof(Transform)) return go.tr;
            var c = go.comps.FirstOrDefault(x => type.IsInstanceOfType(x));
            return c ?? throw new InvalidDataException("No " + type.Name + " on " + path);
        }

        GameObject Find(string path)
        {
            if (sceneRoots == null) return path == "" ? root : root.tr.Find(path)?.go;
            var parts = path.Split(new[] { '/' }, 2);
            var r = sceneRoots.FirstOrDefault(g => g.name == parts[0]);
            return r == null || parts.Length == 1 ? r : r.tr.Find(parts[1])?.go;
        }
    }

    internal static class Views
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        static string ResourcesPath(string path) => Path.Combine(Application.dataPath, "Resources", path);

        static JsonObject ReadJson(string file) => JsonNode.Parse(File.ReadAllText(file), documentOptions: new System.Text.Json.JsonDocumentOptions { CommentHandling = System.Text.Json.JsonCommentHandling.Skip, AllowTrailingCommas = true }).AsObject();

        public static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            try { Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
            var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } });
            t = all.FirstOrDefault(x => x.FullName == name && typeof(Object).IsAssignableFrom(x))
                ?? all.FirstOrDefault(x => x.Name == name && typeof(Object).IsAssignableFrom(x))
                ?? throw new InvalidDataException("Unknown type " + name);
            return types[name] = t;
        }

        /// <summary>What Resources.Load finds: a template that never runs, or an asset; null when there is none.</summary>
        public static Object LoadAsset(string path, Type type)
        {
            string key = path + "|" + type.Name;
            if (cache.TryGetValue(key, out var hit)) return hit;
            Object found = null;
            string file = ResourcesPath(path);
            bool wantsObject = type == typeof(Object);
            if ((wantsObject || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) && File.Exists(file + ".prefab.json"))
            {
                var go = BuildView(ReadJson(file + ".prefab.json"), null);
                found = type == typeof(GameObject) || wantsObject ? go : (Object)go.comps.FirstOrDefault(c => type.IsInstanceOfType(c));
            }
            else if ((wantsObject || typeof(ScriptableObject).IsAssignableFrom(type)) && File.Exists(file + ".asset.json"))
            {
                var json = ReadJson(file + ".asset.json");
                var so = (Object)Activator.CreateInstance(FindType((string)json["type"]), true);
                so.name = Path.GetFileName(path);
                if (json["fields"] is JsonObject f) Fields.Fill(so, f, null);
                found = type.IsInstanceOfType(so) ? so : null;
            }
            else if ((wantsObject || type == typeof(Sprite) || type == typeof(Texture2D)) && File.Exists(file + ".png"))
            {
                var www = new WWW(file + ".png");
                var tex = www.texture;
                tex.name = Path.GetFileName(path);
                found = type == typeof(Texture2D) ? tex : (Object)new Sprite { name = tex.name };
            }
            else if (wantsObject && File.Exists(file + ".json"))
                found = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".json") };
            return cache[key] = found;
        }

        /// <summary>Builds a view as a template (not running); its fields are set once the whole tree exists.</summary>
        public static GameObject BuildView(JsonObject json, Transform parent)
        {
            var pending = new List<Action>();
            var res = new Resolver();
            res.root = Build(json, parent, res, pending);
            foreach (var p in pending) p();
            return res.root;
        }

        public static List<GameObject> LoadScene(int index)
        {
            var json = ReadJson(Path.Combine(Application.dataPath, "Scenes", index + ".json"));
            var pending = new List<Action>();
            var res = new Resolver { sceneRoots = new List<GameObject>() };
            foreach (var node in json["roots"].AsArray())
                res.sceneRoots.Add(Build(node.AsObject(), null, res, pending));
            foreach (var p in pending) p();
            return res.sceneRoots;
        }

        static GameObject Build(JsonObject node, Transform parent, Resolver res, List<Action> pending)
        {
            GameObject go;
            if (node["view"] != null)
            {
                var sub = new Resolver();
                go = sub.root = Build(ReadJson(ResourcesPath((string)node["view"]) + ".prefab.json"), parent, sub, pending);
                if (node["set"] is JsonObject set)
                    foreach (var kv in set)
                    {
                        var type = FindType(kv.Key);
                        var comp = go.comps.FirstOrDefault(c => c.GetType() == type) ?? throw new InvalidDataException("No " + kv.Key + " in " + go.name);
                        pending.Add(() => Fields.Fill(comp, kv.Value.AsObject(), res));
                    }
            }
            else
            {
                var comps = node["components"] as JsonObject;
                bool rect = comps != null && comps.ContainsKey("RectTransform");
                go = new GameObject((string)node["name"] ?? "GameObject", false, rect ? new RectTransform() : null);
                if (parent != null) { go.tr.parent = parent; parent.children.Add(go.tr); }
            }
            if (node["name"] != null) go.name = (string)node["name"];
            if (node["active"] != null) go.activeSelf = (bool)node["active"];
            if (node["pos"] != null) go.tr.m_LocalPosition = (Vector3)Fields.Read(node["pos"], typeof(Vector3), res);
            if (node["components"] is JsonObject cs)
                foreach (var kv in cs)
                {
                    var type = FindType(kv.Key);
                    Component comp = type == typeof(RectTransform) ? go.tr : (Component)Activator.CreateInstance(type, true);
                    if (comp != go.tr) go.Attach(comp);
                    if (kv.Value is JsonObject fields && fields.Count > 0) pending.Add(() => Fields.Fill(comp, fields, res));
                }
            if (node["children"] is JsonArray children)
                foreach (var child in children) Build(child.AsObject(), go.tr, res, pending);
            return go;
        }
    }

    /// <summary>Object.Instantiate: clones a hierarchy with every component's serialized fields.</summary>
    internal static class Cloner
    {
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            // Only a GameObject or a Component can be cloned in this stub, and anything else
            // throws. Unity's Object.Instantiate also clones other objects, such as a
            // ScriptableObject.
            var src = original as GameObject ?? (original as Component)?.go
                ?? throw new ArgumentException("The Object you want to instantiate is null or not a GameObject.");
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(src, map);
            foreach (var kv in map.ToList())
                if (kv.Key is Component c) Fields.CopyFields(c, kv.Value, map);
            copy.name = src.name + "(Clone)";
            var world = src.tr.position;
            copy.tr.m_LocalPosition = world;
            if (parent != null)
            {
                copy.tr.parent = parent;
                parent.children.Add(copy.tr);
                if (worldPositionStays) copy.tr.position = world; else copy.tr.m_LocalPosition = src.tr.m_LocalPosition;
                if (copy.Live && copy.activeInHierarchy) Loop.Activate(copy);
            }
            else Loop.MakeLive(copy);
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false, src.tr is RectTransform ? new RectTransform() : null) { activeSelf = src.activeSelf };
            map[src] = go;
            map[src.tr] = go.tr;
            foreach (var c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in src.tr.children)
            {
                if (child.go.destroyed) continue;
                var cc = CloneTree(child.go, map);
                cc.tr.parent = go.tr;
                go.tr.children.Add(cc.tr);
            }
            return go;
        }
    }
}
