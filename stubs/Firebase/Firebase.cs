// Stand-in for Firebase Auth and the Firebase Realtime Database, with only the members the game's
// scripts use (shared/outside-api.md, "Firebase"). It is a plain local replacement: nothing is sent
// anywhere.
//
// - The database is one JSON tree kept in the file named by FIREBASE_DB_FILE (an empty tree when the
//   file is absent or the variable is unset); the file is rewritten after every change when the
//   variable is set. Nulls and empty objects are dropped and arrays become objects keyed "0", "1",
//   ..., as the real database stores them. Children are listed in the real database's key order
//   (keys that are 32-bit integers first, by value, then the others ordinally).
// - Auth users live in the same file, under the reserved top-level key "__local_auth_users__"
//   (id -> { email, password }); the database API never sees that key. A user's id is
//   derived from the e-mail address, so it is the same in every run.
// - Every returned Task is already completed (failures are faulted tasks), so a ContinueWith made
//   in game code runs on the game's own frame scheduler. No threads are started.
// - ChildAdded handlers are kept in the database by path, so a child written through one reference
//   reaches handlers added on any other reference to the same path. They are called synchronously on
//   the caller's thread: for every existing child when a handler is added and for each new child
//   later. Calls are queued and run one after another, so a handler that writes does not nest them;
//   an exception a handler throws is written to standard error and the others still run. The game
//   listens for nothing else: the other events are declared only and never fire.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Firebase
{
    public sealed class FirebaseApp
    {
        static FirebaseApp instance;

        FirebaseApp() { }

        public static FirebaseApp DefaultInstance => instance ?? (instance = new FirebaseApp());
    }

    /// <summary>The JSON tree and the auth users, loaded from and saved to FIREBASE_DB_FILE.</summary>
    internal static class LocalStore
    {
        internal const string AuthKey = "__local_auth_users__";
        static readonly string file = Environment.GetEnvironmentVariable("FIREBASE_DB_FILE");
        static readonly JsonSerializerOptions compact = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static readonly JsonSerializerOptions indented = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = true };

        internal static JsonNode root;
        internal static JsonObject users = new JsonObject();

        static LocalStore()
        {
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) return;
            var text = File.ReadAllText(file);
            if (string.IsNullOrWhiteSpace(text)) return;
            JsonNode all = Normalize(JsonNode.Parse(text));
            if (all is JsonObject o && o[AuthKey] is JsonObject u)
            {
                o.Remove(AuthKey);
                users = u;
                if (o.Count == 0) all = null;
            }
            root = all;
        }

        internal static void Save()
        {
            if (string.IsNullOrEmpty(file)) return;
            var all = Sorted(root);
            if (users.Count > 0)
            {
                if (!(all is JsonObject)) all = new JsonObject();
                ((JsonObject)all)[AuthKey] = Sorted(users);
            }
            File.WriteAllText(file, all == null ? "{}" : all.ToJsonString(indented));
        }

        internal static string[] Segments(string path) => path.Split('/', StringSplitOptions.RemoveEmptyEntries);

        internal static JsonNode Get(string path)
        {
            var node = root;
            foreach (var s in Segments(path))
                node = node is JsonObject o ? o[s] : null;
            return node;
        }

        /// <summary>Puts a value (null removes) under a node, creating or replacing parents and pruning empty ones.</summary>
        internal static JsonNode SetAt(JsonNode node, string[] segs, int i, JsonNode value)
        {
            if (i == segs.Length) return value;
            var obj = node as JsonObject ?? new JsonObject();
            var child = obj[segs[i]];
            if (child != null) obj.Remove(segs[i]);
            var next = SetAt(child, segs, i + 1, value);
            if (next != null) obj[segs[i]] = next;
            return obj.Count == 0 ? null : obj;
        }

        /// <summary>A detached copy as the database stores it: no nulls, no empty objects, no arrays.</summary>
        internal static JsonNode Normalize(JsonNode n)
        {
            IEnumerable<KeyValuePair<string, JsonNode>> items;
            if (n is JsonObject o) items = o;
            else if (n is JsonArray a) items = a.Select((x, i) => new KeyValuePair<string, JsonNode>(i.ToString(CultureInfo.InvariantCulture), x));
            else if (n is JsonValue v) return v.GetValueKind() == JsonValueKind.Null ? null : v.DeepClone();
            else return null;
            var r = new JsonObject();
            foreach (var kv in items)
            {
                var c = Normalize(kv.Value);
                if (c != null) r[kv.Key] = c;
            }
            return r.Count == 0 ? null : r;
        }

        internal static JsonNode Sorted(JsonNode n)
        {
            if (!(n is JsonObject o)) return n?.DeepClone();
            var r = new JsonObject();
            foreach (var kv in o.OrderBy(kv => kv.Key, KeyOrder.Instance)) r[kv.Key] = Sorted(kv.Value);
            return r;
        }

        internal static string Json(JsonNode n) => n == null ? null : Sorted(n).ToJsonString(compact);

        /// <summary>Direct children as JSON text, in key order (none for a leaf or an absent node).</summary>
        internal static List<KeyValuePair<string, string>> Children(JsonNode n)
            => n is JsonObject o
                ? o.OrderBy(kv => kv.Key, KeyOrder.Instance).Select(kv => new KeyValuePair<string, string>(kv.Key, Json(kv.Value))).ToList()
                : new List<KeyValuePair<string, string>>();

        internal static string Hash(string text)
            => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text ?? ""))).ToLowerInvariant();
    }

    internal sealed class KeyOrder : IComparer<string>
    {
        internal static readonly KeyOrder Instance = new KeyOrder();

        static bool IsInt(string s, out int v)
            => int.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out v) && v.ToString(CultureInfo.InvariantCulture) == s;

        public int Compare(string a, string b)
        {
            bool ia = IsInt(a, out var va), ib = IsInt(b, out var vb);
            if (ia && ib) return va.CompareTo(vb);
            if (ia != ib) return ia ? -1 : 1;
            return string.CompareOrdinal(a, b);
        }
    }
}

namespace Firebase.Unity.Editor
{
    /// <summary>The settings are ignored; nothing connects anywhere.</summary>
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string databaseUrl) { }
        public static void SetEditorP12FileName(this FirebaseApp app, string p12Filename) { }
        public static void SetEditorServiceAccountEmail(this FirebaseApp app, string email) { }
        public static void SetEditorP12Password(this FirebaseApp app, string password) { }
    }
}

namespace Firebase.Auth
{
    public class FirebaseUser
    {
        internal FirebaseUser(string userId, string displayName)
        {
            UserId = userId;
            DisplayName = displayName;
        }

        public string DisplayName { get; }
        public string UserId { get; }
    }

    public sealed class FirebaseAuth
    {
        static FirebaseAuth instance;

        FirebaseAuth() { }

        public static FirebaseAuth DefaultInstance => instance ?? (instance = new FirebaseAuth());

        public FirebaseUser CurrentUser { get; private set; }

        /// <summary>The id a user with this e-mail gets: stable across runs.</summary>
        static string IdFor(string email) => LocalStore.Hash((email ?? "").Trim().ToLowerInvariant()).Substring(0, 28);

        static Task<FirebaseUser> Fail(string message) => Task.FromException<FirebaseUser>(new InvalidOperationException(message));

        public Task<FirebaseUser> SignInWithEmailAndPasswordAsync(string email, string password)
        {
            var id = IdFor(email);
            if (!(LocalStore.users[id] is JsonObject user)) return Fail("There is no user record corresponding to this identifier.");
            if ((string)user["password"] != password) return Fail("The password is invalid.");
            CurrentUser = new FirebaseUser(id, "");
            return Task.FromResult(CurrentUser);
        }

        public Task<FirebaseUser> CreateUserWithEmailAndPasswordAsync(string email, string password)
        {
            var id = IdFor(email);
            if (LocalStore.users[id] != null) return Fail("The email address is already in use by another account.");
            LocalStore.users[id] = new JsonObject { ["email"] = email, ["password"] = password };
            LocalStore.Save();
            CurrentUser = new FirebaseUser(id, "");
            return Task.FromResult(CurrentUser);
        }

        public void SignOut() => CurrentUser = null;
    }
}

namespace Firebase.Database
{
    public sealed class DataSnapshot
    {
        readonly string json;

        internal DataSnapshot(string json) { this.json = json; }

        /// <summary>The subtree as JSON text, or null when nothing is there.</summary>
        public string GetRawJsonValue() => json;
    }

    public sealed class ValueChangedEventArgs : EventArgs
    {
        ValueChangedEventArgs() { }
    }

    public sealed class ChildChangedEventArgs : EventArgs
    {
        internal ChildChangedEventArgs(DataSnapshot snapshot) { Snapshot = snapshot; }
        public DataSnapshot Snapshot { get; }
    }

    public class Query
    {
        internal readonly FirebaseDatabase db;
        internal readonly string path;

        internal Query(FirebaseDatabase db, string path)
        {
            this.db = db;
            this.path = path;
        }

        public event EventHandler<ValueChangedEventArgs> ValueChanged { add { } remove { } }

        public event EventHandler<ChildChangedEventArgs> ChildAdded { add => db.Listen(this, value); remove { } }

        public event EventHandler<ChildChangedEventArgs> ChildChanged { add { } remove { } }

        public event EventHandler<ChildChangedEventArgs> ChildRemoved { add { } remove { } }

        public event EventHandler<ChildChangedEventArgs> ChildMoved { add { } remove { } }

        public Task<DataSnapshot> GetValueAsync() => Task.FromResult(new DataSnapshot(LocalStore.Json(LocalStore.Get(path))));
    }

    public sealed class DatabaseReference : Query
    {
        internal DatabaseReference(FirebaseDatabase db, string path) : base(db, path) { }

        /// <summary>A reference below this one; the path may hold several keys joined with '/'.</summary>
        public DatabaseReference Child(string pathString)
        {
            return new DatabaseReference(db, string.Join("/", LocalStore.Segments(path).Concat(LocalStore.Segments(pathString))));
        }

        public Task SetRawJsonValueAsync(string jsonValue)
        {
            return db.Write(path, () => jsonValue == null ? null : JsonNode.Parse(jsonValue));
        }

        /// <summary>Stores a string, number or bool (anything else as System.Text.Json serializes it); null removes.</summary>
        public Task SetValueAsync(object value)
        {
            return db.Write(path, () => value == null ? null : value as JsonNode ?? JsonSerializer.SerializeToNode(value, value.GetType()));
        }

        public Task RemoveValueAsync() => db.Write(path, () => null);
    }

    public sealed class FirebaseDatabase
    {
        static FirebaseDatabase instance;
        readonly Dictionary<string, List<(Query sender, EventHandler<ChildChangedEventArgs> handler)>> listeners = new Dictionary<string, List<(Query, EventHandler<ChildChangedEventArgs>)>>();
        readonly Queue<Action> pending = new Queue<Action>();
        bool draining;

        FirebaseDatabase() { }

        public static FirebaseDatabase DefaultInstance => instance ?? (instance = new FirebaseDatabase());

        public DatabaseReference RootReference => new DatabaseReference(this, "");

        internal void Listen(Query sender, EventHandler<ChildChangedEventArgs> handler)
        {
            if (handler == null) return;
            if (!listeners.TryGetValue(sender.path, out var list)) listeners[sender.path] = list = new List<(Query, EventHandler<ChildChangedEventArgs>)>();
            list.Add((sender, handler));
            Enqueue(new[] { (sender, handler) }, LocalStore.Children(LocalStore.Get(sender.path)).Select(c => c.Value));
            Drain();
        }

        static bool Related(string a, string b)
            => a == b || a.Length == 0 || b.Length == 0 || a.StartsWith(b + "/", StringComparison.Ordinal) || b.StartsWith(a + "/", StringComparison.Ordinal);

        /// <summary>Sets (or with null removes) the value at a path, saves, and calls the handlers of the children it adds.</summary>
        internal Task Write(string path, Func<JsonNode> makeValue)
        {
            List<string> watched;
            Dictionary<string, JsonNode> before;
            try
            {
                var value = LocalStore.Normalize(makeValue());
                watched = listeners.Keys.Where(p => Related(p, path)).ToList();
                before = watched.ToDictionary(p => p, p => LocalStore.Get(p)?.DeepClone());
                LocalStore.root = LocalStore.SetAt(LocalStore.root, LocalStore.Segments(path), 0, value);
                LocalStore.Save();
            }
            catch (Exception e) { return Task.FromException(e); }
            foreach (var p in watched)
            {
                var oldKeys = new HashSet<string>(LocalStore.Children(before[p]).Select(kv => kv.Key));
                Enqueue(listeners[p].ToArray(), LocalStore.Children(LocalStore.Get(p)).Where(kv => !oldKeys.Contains(kv.Key)).Select(kv => kv.Value));
            }
            Drain();
            return Task.CompletedTask;
        }

        void Enqueue(IEnumerable<(Query sender, EventHandler<ChildChangedEventArgs> handler)> targets, IEnumerable<string> children)
        {
            foreach (var json in children.ToList())
                foreach (var (sender, handler) in targets)
                    pending.Enqueue(() => handler(sender, new ChildChangedEventArgs(new DataSnapshot(json))));
        }

        void Drain()
        {
            if (draining) return;
            draining = true;
            try
            {
                while (pending.Count > 0)
                {
                    var call = pending.Dequeue();
                    try { call(); }
                    catch (Exception e) { Console.Error.WriteLine("Exception in a database event handler: " + e); }
                }
            }
            finally { draining = false; }
        }
    }
}
