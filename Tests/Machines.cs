using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace Tests
{
    /// <summary>
    /// What the job tests share: command lines that enter and play a machine, its board as a show
    /// prints it, the shared pay lines and symbol values, numbers as the game prints them, the save.
    /// </summary>
    public static class Machines
    {
        public const string UI = "InGameUIRoot/LevelUIButtons/", Tips = "InGameUIRoot/Spin/FreeSpinTips/", SpinText = "InGameUIRoot/Spin/SpinText",
            Spin = "click InGameUIRoot/Spin\n", Collect = "click UIComForms/BigWinAnm/CollectButton\n";

        /// <summary>Goes on through a big win, more free spins and the chest a round may bring.</summary>
        public const string Onward = Collect + Collect + "click UIComForms/FreeSpinComb/CloseButton\nclick MiniGameManeger/Bonus_Baoxiang(Clone)/Box1\n";

        /// <summary>From the lobby into machine LevelNN: Level01 is open, the others are locked and opened by the watch-ad view.</summary>
        public static string ToLevel(int level) => "click LobbyUIRoot/LevelIcons/Level" + level.ToString("00") +
            (level == 1 ? "\nwait 5\n" : "\nwait 1\nclick UIComForms/WatchAdOpenLevelView(Clone)/WatchButton\nwait 5\n");

        /// <summary>A new game started into machine LevelNN.</summary>
        public static string Enter(int level) => "wait 5\n" + ToLevel(level);

        /// <summary>A script part n times over.</summary>
        public static string Repeat(string s, int n) => string.Concat(Enumerable.Repeat(s, n));

        /// <summary>A JSON file under Assets/.</summary>
        public static JsonNode Read(string path) => JsonNode.Parse(File.ReadAllText(Path.Combine(Device.Root, "Assets", path)).TrimStart('\uFEFF'));

        /// <summary>A column of a table in StreamingAssets/Info (the bet or grade table), by ID or level.</summary>
        public static double[] Table(string name, string field) => Read("StreamingAssets/Info/" + name + ".json").AsArray().Select(r => (double)r[field]).ToArray();

        /// <summary>The shared symbols' ACardProb, in order.</summary>
        public static readonly JsonNode[] Probs = Read("Resources/00Level/Shared/CardData.prefab.json")["children"].AsArray().Select(c => c["components"]["ACardProb"]).ToArray();
        // The row of each group on each shared pay line.
        static readonly int[][] Lines = Read("Resources/00Level/Shared/WinLines.prefab.json")["components"]["DataSaver_WinLinesOrder"]["lineOrders"].AsArray()
            .Select(l => l["alineList"].AsArray().Select(n => (int)n).ToArray()).ToArray();

        /// <summary>Whether a shared symbol pays on lines (is no special card).</summary>
        public static bool Normal(string symbol) => Probs.First(p => (string)p["cardType"] == symbol)["isSpecailCard"] == null;

        /// <summary>A number as the game prints it ("1,234.50"), and back.</summary>
        public static double Money(string text) => double.Parse(text, NumberStyles.Number, CultureInfo.InvariantCulture);
        public static string N(double value, int digits = 2) => value.ToString("n" + digits, CultureInfo.InvariantCulture);

        /// <summary>The lines of the n-th show under a prefix, in order, with the prefix cut off (rows of a list share one path, which Run keeps once).</summary>
        public static string[] Listed(Run run, int show, string prefix) =>
            run.Output.Split("--- show\n")[show + 1].Split('\n').Where(l => l.StartsWith(prefix)).Select(l => l.Substring(prefix.Length)).ToArray();

        /// <summary>Every card of machine LevelNN in a show, [group 0..5, row 0..3] (group 0 and row 0 are off the board).</summary>
        public static string[,] Board(Dictionary<string, string> show, int level)
        {
            var board = new string[6, 4];
            for (int g = 0; g < 6; g++)
                for (int r = 0; r < 4; r++)
                    board[g, r] = show["Level" + level.ToString("00") + "(Clone)/Cards/Group" + g + "/Row" + r].Substring(7);
            return board;
        }

        /// <summary>The 15 cards in play, by group then row.</summary>
        public static IEnumerable<string> Cards(Dictionary<string, string> show, int level)
        {
            var board = Board(show, level);
            return from g in Enumerable.Range(1, 5) from r in Enumerable.Range(1, 3) select board[g, r];
        }

        /// <summary>
        /// What a board pays in bets on the pay lines: each line is read from group 1, a wild (or a
        /// place in wilds) extends the run, the first other symbol fixes it, and 3 or more of a paying
        /// symbol pay its value for the count, mult times when the run holds a wild. The cards of
        /// paying runs are added to won.
        /// </summary>
        public static double LineBets(string[,] board, int mult = 1, IEnumerable<(int, int)> wilds = null, ISet<(int g, int r)> won = null)
        {
            double total = 0;
            foreach (var line in Lines)
            {
                string type = null;
                int run = 0;
                bool wild = false;
                for (int g = 1; g <= 5; g++)
                {
                    string s = wilds != null && wilds.Contains((g, line[g])) ? "Wild" : board[g, line[g]];
                    if (s == "Wild") wild = true;
                    else if (type == null || s == type) type = s;
                    else break;
                    run = g;
                }
                var prob = Probs.FirstOrDefault(p => (string)p["cardType"] == type);
                if (run < 3 || prob == null || prob["isSpecailCard"] != null) continue;
                total += (double)prob["cardValues"][run] * (wild ? mult : 1);
                for (int g = 1; g <= run; g++) won?.Add((g, line[g]));
            }
            return total;
        }

        /// <summary>The device's save (written when the game ends).</summary>
        public static JsonObject Prefs(Device d) => JsonNode.Parse(File.ReadAllText(d.Prefs)).AsObject();

        /// <summary>A number in the device's save, 0 when unset.</summary>
        public static double Saved(Device d, string key) => (double?)Prefs(d)[key] ?? 0;

        /// <summary>Changes the device's save between runs (as a player's history would have left it).</summary>
        public static void Save(Device d, Action<JsonObject> change)
        {
            var prefs = File.Exists(d.Prefs) ? Prefs(d) : new JsonObject();
            change(prefs);
            File.WriteAllText(d.Prefs, prefs.ToJsonString());
        }
    }
}
