// Job-test helpers: play the built Player as a child process on a command script, with fresh
// PlayerPrefs, database and remote-settings files, a fixed seed and the TimeSite beside it, and read
// what `show` printed.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>One device: its own save files, kept across runs (restarts) of the game.</summary>
    public sealed class Device : IDisposable
    {
        public static readonly string Root = RepoRoot();
        static string RepoRoot([CallerFilePath] string file = "") => Path.GetDirectoryName(Path.GetDirectoryName(file));

        public readonly string Dir = Directory.CreateTempSubdirectory("game-").FullName;
        public string Prefs => Path.Combine(Dir, "prefs.json");
        public string Database => Path.Combine(Dir, "db.json");
        public string RemoteSettings => Path.Combine(Dir, "remote.json");
        public int Seed = 1;
        /// <summary>When set, the game runs in a host whose store answers paid (PaidStoreHost).</summary>
        public bool PaidStore;
        public bool TimeSiteUp = true;

        /// <summary>Plays the script from the start to its end and returns what the Player printed.</summary>
        public Run Play(string script)
        {
            string bin = AppContext.BaseDirectory;
            var psi = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
                WorkingDirectory = Root,
            };
            psi.ArgumentList.Add(Path.Combine(bin, PaidStore ? "Tests.dll" : "Player.dll"));
            if (PaidStore) psi.ArgumentList.Add("--paid-store");
            psi.ArgumentList.Add(Path.Combine(Root, "Assets"));
            psi.Environment["PLAYER_PREFS_FILE"] = Prefs;
            psi.Environment["FIREBASE_DB_FILE"] = Database;
            psi.Environment["REMOTE_SETTINGS_FILE"] = RemoteSettings;
            psi.Environment["RANDOM_SEED"] = Seed.ToString();
            psi.Environment["TIME_SITE_URL"] = TimeSiteUp ? TimeSite.Url : "http://127.0.0.1:" + TimeSite.FreePort() + "/";
            using var p = Process.Start(psi);
            var err = p.StandardError.ReadToEndAsync();
            var output = new System.Text.StringBuilder();
            var parts = script.Replace("\r", "").Split("sleep\n");
            for (int i = 0; i < parts.Length; i++)
            {
                p.StandardInput.Write(parts[i]);
                p.StandardInput.Flush();
                if (i == parts.Length - 1) break;
                // A "sleep" line: once the game has reached the shows before it, 11 real seconds
                // pass (for rules timed on the device clock, not in game time).
                for (int shows = parts[i].Split('\n').Count(l => l == "show"); shows > 0;)
                {
                    string line = p.StandardOutput.ReadLine();
                    output.Append(line).Append('\n');
                    if (line == null || line == "--- show") shows--;
                }
                System.Threading.Thread.Sleep(11000);
            }
            p.StandardInput.Close();
            output.Append(p.StandardOutput.ReadToEnd());
            Assert.True(p.WaitForExit(300000), "the game did not end");
            return new Run(output.ToString(), err.Result);
        }

        public void Dispose() { try { Directory.Delete(Dir, true); } catch (IOException) { } }
    }

    /// <summary>What one run printed: the `show` listings in order, and the command errors.</summary>
    public sealed class Run
    {
        public readonly string Output, Log;
        public readonly List<Dictionary<string, string>> Shows = new List<Dictionary<string, string>>();

        public Run(string output, string log)
        {
            Output = output; Log = log;
            foreach (var line in output.Split('\n').Select(l => l.TrimEnd('\r')))
            {
                if (line == "--- show") Shows.Add(new Dictionary<string, string>());
                else if (Shows.Count > 0 && line.Contains(": ") && !line.StartsWith("! "))
                {
                    int cut = line.IndexOf(": ");
                    Shows[^1].TryAdd(line.Substring(0, cut), line.Substring(cut + 2));
                }
            }
        }

        /// <summary>The text at a path in the n-th show (from the end when n is negative), or null.</summary>
        public string At(int show, string path)
        {
            var s = Shows[show < 0 ? Shows.Count + show : show];
            return s.TryGetValue(path, out var v) ? v : null;
        }

        public string Last(string path) => At(-1, path);

        /// <summary>Paths in the n-th show that start with a prefix.</summary>
        public IEnumerable<string> Under(int show, string prefix) => Shows[show < 0 ? Shows.Count + show : show].Keys.Where(k => k.StartsWith(prefix));

        public IEnumerable<string> Errors => Output.Split('\n').Where(l => l.StartsWith("! "));
    }

    /// <summary>The TimeSite stand-in, started once for the test run.</summary>
    public static class TimeSite
    {
        static Process site;
        static string url;

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public static string Url
        {
            get
            {
                if (url != null) return url;
                url = "http://127.0.0.1:" + FreePort() + "/";
                var psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
                psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "TimeSite.dll"));
                psi.ArgumentList.Add(url);
                site = Process.Start(psi);
                site.StandardOutput.ReadLine();
                AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { site.Kill(); } catch (InvalidOperationException) { } };
                return url;
            }
        }
    }

    /// <summary>
    /// The game process of a paid-store test: the test's own call switches the store stand-in to
    /// paid, then the Player runs as usual.
    /// </summary>
    public static class PaidStoreHost
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0 || args[0] != "--paid-store") return 1;
            UnityEngine.Purchasing.Store.paid = true;
            return Player.Program.Main(args.Skip(1).ToArray());
        }
    }
}
