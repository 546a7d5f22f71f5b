using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static Tests.Machines;

namespace Tests
{
    /// <summary>
    /// The rules of machines Level01-Level04, each played from the lobby on a fixed seed; each test
    /// first checks that its seed still shows the event.
    /// </summary>
    public class Machine01to04Tests
    {
        /// <summary>Level02's wild masks, named "GroupGG_RowRR" under the cards.</summary>
        static string[] Masks(Dictionary<string, string> show) =>
            show.Keys.Where(k => k.StartsWith("Level02(Clone)/Cards/Group0") && k.Contains('_')).Select(k => k.Substring(21)).ToArray();

        [Fact]
        public void J15_level01_multiplies_wild_lines_offers_free_spin_packages_and_toggles_the_music_show()
        {
            using var device = new Device { Seed = 200 };
            const string Music = "click Level01(Clone)/MusicShowButton\nwait 1\n", Shape = "Level01(Clone)/AudioSpectrue/AudioShape", Wild = "Level01(Clone)/WildBetAnm/WildBet";
            var run = device.Play(Enter(1) + Music + "show\n" + Music + Spin + "wait 3\nshow\nwait 12\nshow\nclick UIComForms/ChooseFreeSpin/Buttons/100\nwait 3\nshow\n" +
                Repeat("wait 3\n" + Collect + Collect, 12) + "wait 10\nshow\n");
            // The music show starts hidden; the button shows the spectrum bars and hides them again.
            Assert.Equal("sprite AudioShape", run.At(0, Shape));
            Assert.NotNull(run.At(0, Shape + "(Clone)"));
            Assert.Empty(run.Under(1, "Level01(Clone)/AudioSpectrue"));
            // The first spin rolled X2 on a winning line with a wild, and three free-spin symbols.
            double bets = LineBets(Board(run.Shows[1], 1), 2);
            Assert.Equal("X2", run.At(1, Wild));
            Assert.True(bets > LineBets(Board(run.Shows[1], 1)), "seed 200: no winning line holds a wild");
            Assert.Equal(3, Cards(run.Shows[1], 1).Count(s => s == "FreeSpin"));
            Assert.Equal(N(bets * 100), run.At(2, UI + "WinCredits"));
            // The "100" package: 3 free spins.
            Assert.Equal(("3", "3"), (run.At(3, Tips + "TotalTimes"), run.At(3, Tips + "CurTimes")));
            Assert.Equal("SPIN", run.Last(SpinText));
            Assert.Equal(N(4900 + Money(run.Last(UI + "WinCredits"))), run.Last(UI + "TotalCredits"));
            // The last free spin has no winning line with a wild, so no multiplier is left on screen.
            var last = Board(run.Shows[^1], 1);
            Assert.Equal(LineBets(last), LineBets(last, 2));
            Assert.Null(run.Last(Wild));
        }

        [Fact]
        public void J16_level02_sticks_wilds_during_free_spins_and_keeps_wilds_off_reel_1()
        {
            using var device = new Device { Seed = 22 };
            var run = device.Play(Enter(2) + Spin + "wait 3\nshow\n" + Repeat("wait 4\nshow\n" + Collect + Collect, 18) + Spin + "wait 3\nshow\n");
            Assert.True(Cards(run.Shows[0], 2).Count(s => s == "FreeSpin") >= 3, "seed 22: no free spins");
            var free = run.Shows.Where(s => s[SpinText] == "FREE\\nSPIN").Select(Masks).ToList();
            // A wild stays for the rest of the free spins; none is on reel 1.
            for (int i = 1; i < free.Count; i++) Assert.Empty(free[i - 1].Except(free[i]));
            Assert.True(free[^1].Length >= 5);
            Assert.DoesNotContain(free[^1], m => m.StartsWith("Group01"));
            // Seed 22: the second free spin pays only through its stuck wilds.
            string[] masks = Masks(run.Shows[5]);
            Assert.Equal(0, LineBets(Board(run.Shows[5], 2)));
            Assert.Equal(LineBets(Board(run.Shows[5], 2), wilds: masks.Select(m => (m[6] - '0', m[12] - '0'))) * 100, Money(run.At(6, UI + "WinCredits")) - Money(run.At(5, UI + "WinCredits")), 2);
            // The first paid spin after the free spins clears the masks.
            Assert.Empty(Masks(run.Shows[^1]));
            Assert.DoesNotContain(Enumerable.Range(1, 3), r => Board(run.Shows[0], 2)[1, r] == "Wild" || Board(run.Shows[^1], 2)[1, r] == "Wild");
        }

        [Fact]
        public void J17_level03_fills_an_egg_per_free_spin_trigger_and_the_fifth_gives_100_free_spins()
        {
            using var device = new Device { Seed = 10 };
            string round = Spin + "wait 3\nshow\nwait 4\n" + Collect + Collect + "click MiniGameManeger/Bonus_Baoxiang(Clone)/Box1\nwait 1\n",
                bet = "click " + UI + "AddBet\nwait 0.1\nshow\nclick " + UI + "DecBet\n";
            var run = device.Play(Enter(3) + Repeat(round, 9) + bet + Repeat(round, 135) + bet + Repeat(round, 25));
            Assert.DoesNotContain(run.Errors, e => e.StartsWith("! not interactable"));
            // Each free-spin round starts from a spin with 3+ FreeSpin symbols: the first four fill eggs and
            // pay the FreeSpin card's spins, the fifth egg pays 100; the eggs start again after it.
            var rounds = run.Shows.Select((s, i) => i > 0 && run.At(i - 1, Tips + "TotalTimes") == null ? run.At(i, Tips + "TotalTimes") : null).Where(t => t != null).ToList();
            Assert.Equal("100", rounds[4]);
            Assert.All(rounds.Take(4).Append(rounds[5]), t => Assert.Contains(t, new[] { "8", "10", "15" }));
            // Between rounds the bet stays locked from the first egg (show 9) until the 100 free spins end (show 145).
            Assert.Equal(("100", "200"), (run.At(9, UI + "Bet"), run.At(145, UI + "Bet")));
            Assert.Equal("SPIN", run.At(145, SpinText));
        }

        [Fact]
        public void J18_level04_progress_points_fill_the_bar_that_opens_the_pick_bonus_paid_on_collect()
        {
            using var device = new Device { Seed = 54 };
            const string Game = "MiniGameManeger/Level04MiniGame(Clone)/";
            var run = device.Play(Enter(4) + Spin + "wait 3\nshow\nwait 3\nclick " + Game + "One/Pick2\nwait 5\nclick " + Game + "Two/Pick1\nwait 5\nclick " + Game +
                "Three/Pick3\nwait 3\nshow\nclick " + Game + "GameOver/CollectButton\nwait 10\nshow\n" +
                Repeat(Spin + "wait 3\nshow\nwait 6\n" + Collect + Collect + "wait 1\n", 8) + "wait 3\nclick " + Game + "One/Pick1\nwait 1\nshow\n");
            Func<int, string, double> at = (i, path) => Money(run.At(i, Game + path));
            int Points(int i) => Cards(run.Shows[i], 4).Count(s => s == "ProgressPoint");
            // A new game starts the bar at 80 of 10, so the first spin opens the bonus, seeded with 40 max
            // bets (level 1: 300) plus the bet for each ProgressPoint.
            double start = 40 * 300 + 100 * Points(0), one = at(1, "OneCredits"), two = at(1, "TwoCredits"), three = at(1, "ThreeBet"), total = at(1, "GameOver/TotalWin");
            Assert.InRange(one, 0.04 * start - 0.5, 0.1 * start + 0.5);
            Assert.InRange(two, 0.01 * start - 0.5, 0.05 * start + 0.5);
            Assert.InRange(three, 3, 5);
            Assert.InRange(total - (one + two) * three, -5.5, 5.5);
            Assert.InRange(Money(run.At(2, UI + "TotalCredits")) - (4900 + total + LineBets(Board(run.Shows[0], 4)) * 100), -0.5, 0.5);
            Assert.Empty(run.Under(2, Game));
            // Then the bar fills from 0: the bonus opens after the spin that brings it to 10.
            var points = Enumerable.Range(3, 8).Select(Points).ToArray();
            Assert.True(points.Take(7).Sum() < 10 && points.Sum() >= 10, "seed 54: the bar fills on another spin");
            Assert.All(Enumerable.Range(3, 8), i => Assert.Empty(run.Under(i, Game)));
            // Its picks are 4-10 % of the points: a bet for each ProgressPoint.
            Assert.All(Enumerable.Range(1, 3), p => Assert.InRange(at(11, "One/Pick" + p + "/winText"), points.Sum() * 100 * 0.04 - 0.5, points.Sum() * 100 * 0.1 + 0.5));
        }
    }
}
