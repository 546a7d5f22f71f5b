// Stand-in for the Unity engine's services the game's scripts call: Time, Screen, PlayerPrefs (kept
// in the JSON file named by PLAYER_PREFS_FILE), Debug, Application, Resources, JsonUtility,
// RemoteSettings (values from the JSON file named by REMOTE_SETTINGS_FILE), SystemInfo, WWW (local
// files, and http(s) sent to the site named by TIME_SITE_URL only), SceneManager and Analytics.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Loop.Step * timeScale;
        public static float timeScale { get; set; } = 1f;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    public static class PlayerPrefs
    {
        static JsonObject store;
        static bool dirty;

        static JsonObject Store => store ?? (store = SettingFile("PLAYER_PREFS_FILE"));

        /// <summary>The JSON object in the file a setting names; empty when there is none.</summary>
        internal static JsonObject SettingFile(string variable)
        {
            var file = Environment.GetEnvironmentVariable(variable);
            return !string.IsNullOrEmpty(file) && File.Exists(file) && new FileInfo(file).Length > 0
                ? JsonNode.Parse(File.ReadAllText(file)).AsObject() : new JsonObject();
        }

        /// <summary>Writes the prefs file when something changed (once a frame, and at quit).</summary>
        internal static void Flush()
        {
            if (!dirty) return;
            dirty = false;
            var file = Environment.GetEnvironmentVariable("PLAYER_PREFS_FILE");
            if (!string.IsNullOrEmpty(file)) File.WriteAllText(file, Store.ToJsonString());
        }

        static T Get<T>(string kind, string key, T def)
        {
            var node = Store[kind + ":" + key];
            return node == null ? def : node.GetValue<T>();
        }

        static void Set(string kind, string key, JsonNode value)
        {
            Store[kind + ":" + key] = value;
            dirty = true;
        }

        public static void DeleteAll() { Store.Clear(); dirty = true; }
        public static float GetFloat(string key) => Get("float", key, 0f);
        public static float GetFloat(string key, float defaultValue) => Get("float", key, defaultValue);
        public static int GetInt(string key) => Get("int", key, 0);
        public static int GetInt(string key, int defaultValue) => Get("int", key, defaultValue);
        public static string GetString(string key) => Get("string", key, string.Empty);
        public static string GetString(string key, string defaultValue) => Get("string", key, defaultValue);
        public static void SetFloat(string key, float value) => Set("float", key, JsonValue.Create(value));
        public static void SetInt(string key, int value) => Set("int", key, JsonValue.Create(value));
        public static void SetString(string key, string value) => Set("string", key, JsonValue.Create(value));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogFormat(string format, params object[] args) => Console.Error.WriteLine(format, args);
        internal static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
    }

    public static class Application
    {
        internal static string data = "Assets";
        /// <summary>
        /// Only writes the address to standard error and opens nothing, unlike Unity, which hands
        /// it to the system browser.
        /// </summary>
        public static void OpenURL(string url) => Console.Error.WriteLine("OpenURL: " + url);
        public static string dataPath => data;
        public static string streamingAssetsPath => data + "/StreamingAssets";
    }

    public static class Resources
    {
        public static Object Load(string path) => Views.LoadAsset(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Views.LoadAsset(path, typeof(T)) as T;
    }

    /// <summary>Reads and writes an object's public (and [SerializeField]) fields as JSON.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => Fields.ToJson(obj, obj.GetType()).ToJsonString();

        public static T FromJson<T>(string json)
        {
            var obj = (T)Activator.CreateInstance(typeof(T), true);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            if (JsonNode.Parse(json) is JsonObject o) Fields.Fill(objectToOverwrite, o, null);
        }
    }

    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();
        public static event UpdatedEventHandler Updated;

        static JsonObject values;
        static bool fired;

        static JsonObject Values => values ?? (values = PlayerPrefs.SettingFile("REMOTE_SETTINGS_FILE"));

        /// <summary>Once the game listens, the values arrive on the next frame, once.</summary>
        internal static void FireOnce()
        {
            if (fired || Updated == null) return;
            fired = true;
            Updated();
        }

        static string Raw(string key) => Values[key] is JsonValue v ? (v.TryGetValue<string>(out var s) ? s : v.ToJsonString()) : null;

        public static int GetInt(string key, int defaultValue) => int.TryParse(Raw(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue) => float.TryParse(Raw(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue) => Raw(key) ?? defaultValue;
        public static bool GetBool(string key, bool defaultValue) => bool.TryParse(Raw(key), out var v) ? v : defaultValue;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                // Built only from the host's machine name, so every run on the same machine gets
                // the same 40 lowercase hex digits.
                var hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    /// <summary>
    /// Reads a local file, or sends an http(s) request to the site TIME_SITE_URL names (never to the
    /// address asked for). It finishes before the constructor returns, so virtual time never outruns it.
    /// </summary>
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        byte[] data = new byte[0];
        string err;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("http://") || url.StartsWith("https://")) Fetch(url);
                else data = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url);
            }
            catch (Exception e) { err = e.Message; }
        }

        void Fetch(string url)
        {
            var site = Environment.GetEnvironmentVariable("TIME_SITE_URL");
            if (string.IsNullOrEmpty(site)) { err = "Cannot resolve destination host"; return; }
            var target = site.TrimEnd('/') + new Uri(url).PathAndQuery;
            using (var res = http.GetAsync(target).GetAwaiter().GetResult())
            {
                foreach (var h in res.Headers.Concat(res.Content.Headers))
                    headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                data = res.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!res.IsSuccessStatusCode) err = ((int)res.StatusCode) + " " + res.ReasonPhrase;
            }
        }

        /// <summary>
        /// Never makes a coroutine wait, because the request has already finished when the
        /// constructor returns, unlike Unity's WWW, which runs in the background.
        /// </summary>
        public override bool keepWaiting => false;
        public byte[] bytes => data;
        public string error => err;
        public bool isDone => true;
        public Dictionary<string, string> responseHeaders => headers;

        /// <summary>A blank texture.</summary>
        public Texture2D texture => new Texture2D();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Loop.RequestScene(sceneBuildIndex, null);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            Loop.RequestScene(sceneBuildIndex, op);
            return op;
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        /// <summary>
        /// Sends nothing anywhere and always returns Ok. It only writes the event name and its
        /// key=value pairs to standard error.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var data = eventData == null ? "" : string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value));
            Console.Error.WriteLine("Analytics: " + customEventName + " {" + data + "}");
            return AnalyticsResult.Ok;
        }
    }
}
