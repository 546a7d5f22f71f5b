using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Machines Level09-Level12, each entered from its locked lobby icon through the ad and played
    /// one round on the shared reels; a fixed seed reaches the machine's own rule.
    /// </summary>
    public class Machine09to12Tests
    {
        const string UI = "InGameUIRoot/LevelUIButtons/", Spin = "click InGameUIRoot/Spin\n", Collect = "click UIComForms/BigWinAnm/CollectButton\n";

        static string Enter(string level) => "wait 5\nclick LobbyUIRoot/LevelIcons/" + level + "\nwait 1\nclick UIComForms/WatchAdOpenLevelView(Clone)/WatchButton\nwait 5\n";

        static JsonNode Shared(string view) => JsonNode.Parse(File.ReadAllText(Path.Combine(Device.Root, "Assets/Resources/00Level/Shared", view + ".prefab.json")));
        static readonly JsonArray Lines = Shared("WinLines")["components"]["DataSaver_WinLinesOrder"]["lineOrders"].AsArray();
        static readonly Dictionary<string, JsonNode> Probs = Shared("CardData")["children"].AsArray().Select(c => c["components"]["ACardProb"]).ToDictionary(p => (string)p["cardType"]);

        static double Money(string text) => double.Parse(text, NumberStyles.Number, CultureInfo.InvariantCulture);
        static string N(double value, int digits = 2) => value.ToString("n" + digits, CultureInfo.InvariantCulture);

        /// <summary>Every card of the level in a show (group 0 and row 0 are off the board), by (group, row).</summary>
        static Dictionary<(int g, int r), string> Board(Run run, int show, string level) =>
            (from g in Enumerable.Range(0, 6) from r in Enumerable.Range(0, 4) select (g, r))
            .ToDictionary(k => k, k => run.At(show, level + "(Clone)/Cards/Group" + k.g + "/Row" + k.r).Substring(7));

        static bool InPlay((int g, int r) k) => k.g > 0 && k.r > 0;
        static bool Normal(string symbol) => Probs[symbol]["isSpecailCard"] == null;

        /// <summary>
        /// What a board pays, in bets: each line is read from group 1, a wild extends the run, the first
        /// other symbol fixes it, a run of 3 or more of a normal symbol pays its value for that count;
        /// wildWin tells whether a paying line holds a wild in its run.
        /// </summary>
        static double LineBets(Dictionary<(int g, int r), string> board, out bool wildWin)
        {
            double total = 0;
            wildWin = false;
            foreach (var line in Lines)
            {
                var rows = line["alineList"].AsArray().Select(n => (int)n).ToArray();
                string type = null;
                int run = 0;
                bool wild = false;
                for (int g = 1; g <= 5; g++)
                {
                    string s = board[(g, rows[g])];
                    if (s == "Wild") wild = true;
                    else if (type == null || s == type) type = s;
                    else break;
                    run = g;
                }
                if (run < 3 || type == null || !Normal(type)) continue;
                total += (double)Probs[type]["cardValues"][run];
                wildWin |= wild;
            }
            return total;
        }

        static double LineBets(Dictionary<(int g, int r), string> board) => LineBets(board, out _);

        /// <summary>The cards whose symbol differs between two boards.</summary>
        static List<(int g, int r)> Changed(Dictionary<(int g, int r), string> before, Dictionary<(int g, int r), string> after) =>
            before.Keys.Where(k => before[k] != after[k]).ToList();

        const string Round = "wait 3\nshow\nwait 3.5\nshow\nwait 15\nshow\n";

        [Fact]
        public void J23_Level09_a_winning_line_with_a_wild_scores_a_goal_of_8_to_19_bets()
        {
            using var device = new Device { Seed = 11 };
            var run = device.Play(Enter("Level09") + Spin + Round);
            double bets = LineBets(Board(run, 0, "Level09"), out bool wildWin);
            Assert.True(wildWin, "seed 11 no longer wins with a wild");
            double goal = Money(run.At(1, "Level09(Clone)/GoalAnm/GoalText"));
            Assert.True(goal % 100 == 0 && goal >= 800 && goal <= 1900, "goal " + goal);
            Assert.Null(run.Last("Level09(Clone)/GoalAnm/GoalText"));
            Assert.Equal(N(4900 + bets * 100 + goal), run.Last(UI + "TotalCredits"));
        }

        [Fact]
        public void J24_Level10_the_attack_changes_normal_cards_in_play_and_the_board_is_paid_again()
        {
            using var device = new Device { Seed = 11 };
            var run = device.Play(Enter("Level10") + Spin + Round);
            var before = Board(run, 0, "Level10");
            var after = Board(run, 1, "Level10");
            var changed = Changed(before, after);
            Assert.NotEmpty(changed);
            Assert.All(changed, k => Assert.True(InPlay(k) && Normal(before[k]) && (Normal(after[k]) || after[k] == "Wild"), k + " " + before[k]));
            // Both readings paid: the stopped board and the attacked one.
            Assert.NotEqual(LineBets(before), LineBets(after));
            Assert.Equal(N(4900 + (LineBets(before) + LineBets(after)) * 100), run.Last(UI + "TotalCredits"));
        }

        [Fact]
        public void J25_Level11_cards_turned_wild_after_the_stop_are_what_the_spin_pays()
        {
            using var device = new Device { Seed = 54 };
            var run = device.Play(Enter("Level11") + Spin + Round);
            var before = Board(run, 0, "Level11");
            var after = Board(run, 1, "Level11");
            var changed = Changed(before, after);
            Assert.NotEmpty(changed);
            Assert.All(changed, k => Assert.True(InPlay(k) && after[k] == "Wild", k + " " + after[k]));
            Assert.NotEqual(LineBets(before), LineBets(after));
            Assert.Equal(N(4900 + LineBets(after) * 100), run.Last(UI + "TotalCredits"));
        }

        [Fact]
        public void J26_Level12_the_letter_round_adds_bets_or_multiplies_the_win_and_the_changed_win_is_paid()
        {
            using var device = new Device { Seed = 50 };
            const string Game = "UIComForms/Level12MiniGame(Clone)/";
            string[] picks = { "Letter2", "Letter4", "Letter1" };
            var run = device.Play(Enter("Level12") + Spin + "wait 3\nshow\nwait 4\nshow\nclick " + Game + "Letter2\nwait 1\nclick " + Game + "Letter4\nwait 1\n" +
                "click " + Game + "Letter4\nclick " + Game + "Letter1\nwait 1\nshow\nwait 25\n" + Collect + Collect + "wait 10\nshow\n");
            double win = LineBets(Board(run, 0, "Level12")) * 100;
            Assert.Equal(N(win, 0), run.At(1, Game + "WinCredits"));
            // Each pick shows what it did to the win: "+n" adds 1-3 bets, "Xm" multiplies by 2-5; a
            // picked letter cannot be picked again and the unpicked ones stay blank.
            foreach (var text in picks.Select(p => run.At(2, Game + p + "/Text")))
            {
                double v = Money(text.TrimStart('X'));
                if (text[0] == 'X') { Assert.InRange(v, 2, 5); win *= v; }
                else { Assert.Contains(v, new[] { 100.0, 200, 300 }); win += v; }
            }
            Assert.Contains(picks, p => run.At(2, Game + p + "/Text")[0] == 'X');
            Assert.Equal(new[] { " ", " " }, new[] { "Letter3", "Letter5" }.Select(p => run.At(2, Game + p + "/Text")));
            Assert.Equal(N(win, 0), run.At(2, Game + "WinCredits"));
            Assert.Empty(run.Under(3, Game));
            Assert.Equal((N(4900 + win), N(win)), (run.Last(UI + "TotalCredits"), run.Last(UI + "WinCredits")));
        }
    }
}
