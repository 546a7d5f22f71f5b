using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;
using static Tests.Machines;

namespace Tests
{
    /// <summary>
    /// Machines Level05-Level08 played from the lobby (entered through the ad of their locked icon),
    /// each showing its own rule. Random events come from fixed seeds, checked before use.
    /// </summary>
    public class Machine05to08Tests
    {
        const string Shows = "wait 0.5\nshow\n";

        /// <summary>Boards that stood still over two shows in a row (the reels had stopped), with their show.</summary>
        static IEnumerable<(int show, string[,] board)> Settled(Run run, int level, int first = 0) =>
            from i in Enumerable.Range(first, run.Shows.Count - first - 1)
            let b = Board(run.Shows[i], level)
            where b.Cast<string>().SequenceEqual(Board(run.Shows[i + 1], level).Cast<string>())
            select (i, b);

        [Fact]
        public void J19_on_its_chance_each_wild_in_view_pays_the_bet_on_top_of_the_line_wins()
        {
            using var device = new Device { Seed = 11 };
            var run = device.Play(Enter(5) + Spin + "wait 3\nshow\nwait 15\nshow\n");
            var board = Board(run.Shows[0], 5);
            var wilds = (from g in Enumerable.Range(1, 5) from r in Enumerable.Range(1, 3) where board[g, r] == "Wild"
                         select "Level05(Clone)/Cards/Group" + g + "/Row" + r + "/Row" + r + "_SpecailAnm").ToList();
            double lines = LineBets(board);
            Assert.True(wilds.Count >= 2 && lines > 0, "seed 11 no longer gives line wins and wilds");
            // Each wild in view shows the bet it pays, and no other card does.
            Assert.Equal(wilds.Select(w => "100"), wilds.Select(w => run.At(0, w)));
            Assert.Equal(wilds.Count, run.Under(0, "Level05(Clone)").Count(p => p.EndsWith("_SpecailAnm")));
            Assert.Equal((N(100 * (lines + wilds.Count)), N(4900 + 100 * (lines + wilds.Count))), (run.Last(UI + "WinCredits"), run.Last(UI + "TotalCredits")));
        }

        [Fact]
        public void J20_winning_cards_are_replaced_and_fall_and_the_next_win_pays_double()
        {
            using var device = new Device { Seed = 3 };
            var run = device.Play(Enter(6) + Spin + "wait 3\nshow\n" + Repeat(Shows, 20) + "wait 15\nshow\n");
            var first = Board(run.Shows[0], 6);
            var won = new HashSet<(int g, int r)>();
            double firstWin = LineBets(first, won: won);
            int x2 = run.Shows.FindIndex(s => s.GetValueOrDefault("Level06(Clone)/BonusBet") == "X2");
            Assert.True(firstWin > 0 && x2 > 0, "seed 3 no longer cascades");
            // Each reel now holds its replaced cards on top and, below them, the cards that stayed, in order.
            var shown = Board(run.Shows[x2], 6);
            var next = new string[6, 4];
            for (int g = 1; g <= 5; g++)
            {
                var order = Enumerable.Range(1, 3).OrderBy(r => won.Contains((g, r)) ? 0 : 1).ToArray();
                for (int i = 0; i < 3; i++) next[g, i + 1] = shown[g, order[i]];
                foreach (int r in order.Where(r => !won.Contains((g, r)))) Assert.Equal(first[g, r], shown[g, r]);
            }
            double secondWin = LineBets(next);
            Assert.True(secondWin > 0);
            // The second win of the chain pays x2; the third board pays nothing and the chain ends.
            Assert.Equal(N(4900 + 100 * (firstWin + 2 * secondWin)), run.Last(UI + "TotalCredits"));
            Assert.Null(run.Last("Level06(Clone)/BonusBet"));
        }

        [Fact]
        public void J21_during_free_spins_reels_2_to_4_may_turn_wild_and_stay_wild_for_the_round()
        {
            using var device = new Device { Seed = 25 };
            var run = device.Play(Enter(7) + Spin + Repeat(Onward + Repeat(Shows, 8), 30) + Spin + "wait 5\nshow\n" + Shows);
            var wildReels = new List<int>();
            // Boards of free spins: the count shown is below the total.
            foreach (var (show, board) in Settled(run, 7).Where(s => int.TryParse(run.At(s.show, Tips + "CurTimes"), out int left) && left < int.Parse(run.At(s.show, Tips + "TotalTimes"))))
            {
                var wild = from g in Enumerable.Range(0, 6) from r in Enumerable.Range(0, 4) where board[g, r] == "Wild" select g;
                var full = Enumerable.Range(0, 6).Where(g => Enumerable.Range(1, 3).All(r => board[g, r] == "Wild")).ToList();
                // In free spins only reels 2-4 bring wilds, and a reel once wild stays so.
                Assert.All(wild, g => Assert.InRange(g, 2, 4));
                Assert.Subset(full.ToHashSet(), wildReels.ToHashSet());
                wildReels = full;
            }
            Assert.Equal(new[] { 2, 3, 4 }, wildReels);
            // The next paid spin has none.
            var last = Settled(run, 7, run.Shows.Count - 2).Single().board;
            Assert.DoesNotContain(Enumerable.Range(1, 5), g => Enumerable.Range(1, 3).All(r => last[g, r] == "Wild"));
        }

        [Fact]
        public void J22_the_chosen_bet_locks_and_paid_rounds_add_sticky_wild_lines_at_50_60_65_until_68()
        {
            using var device = new Device { Seed = 6 };
            const string Choose = "click UIComForms/ChooseBet/";
            var run = device.Play(Enter(8) + "show\n" + Choose + "AddBet\nshow\n" + Choose + "SubBet\n" + Choose + "ConfirmButton\nwait 1\nclick " + UI + "AddBet\nwait 1\nshow\n" +
                Repeat(Spin + "wait 7\nshow\n" + Shows + "wait 4\n" + Onward, 130));
            Assert.Equal(new[] { "100", "200", null }, run.Shows.Take(3).Select(s => s.GetValueOrDefault("UIComForms/ChooseBet/Bet")));
            // The confirmed bet is locked: the level's + leaves it.
            Assert.Equal("100", run.At(2, UI + "Bet"));
            double[] need = Table("GradeInfo", "levelUpNeedExp");
            var rounds = new List<int>();
            foreach (var (show, board) in Settled(run, 8, 3))
            {
                // Paid rounds so far, from the exp they gave (100 each).
                int level = int.Parse(run.At(show, UI + "CurLevel"));
                double exp = need.Skip(1).Take(level - 1).Sum() + double.Parse(run.At(show, UI + "CurExp").TrimEnd('%'), CultureInfo.InvariantCulture) / 100 * need[level];
                int n = (int)Math.Round(exp / 100);
                // The lines (rows of reels 2-4) that stand wild; the centre card always does.
                var lines = Enumerable.Range(1, 3).Where(r => Enumerable.Range(2, 3).All(g => board[g, r] == "Wild"));
                Assert.Equal(n < 50 || n >= 68 ? new int[0] : n < 60 ? new[] { 2 } : n < 65 ? new[] { 1, 2 } : new[] { 1, 2, 3 }, lines);
                Assert.Equal("Wild", board[3, 2]);
                rounds.Add(n);
            }
            Assert.True(rounds.Min() < 50 && rounds.Max() > 68, "seed 6 no longer plays past round 68");
        }
    }
}
