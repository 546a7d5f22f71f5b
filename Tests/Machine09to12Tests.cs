/*
 * Plays Level09 to Level12 from the lobby with fixed seeds and reads their boards from the shows.
 * Each test checks that the machine's own rule changed the board or the win as expected, and that
 * the final credits add it up. Boards come from Board as a 6-by-4 array of symbol names. Changed
 * lists the cells that differ between two reads, and LineBets turns a board into bets won.
 * Balances are checked as 4,900 (the 5,000 start less the 100 bet) plus line wins times 100 plus
 * any extra the rule paid.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static Tests.Machines;

namespace Tests
{
    /// <summary>
    /// Machines Level09-Level12, each entered from its locked lobby icon through the ad and played
    /// one round on the shared reels; a fixed seed reaches the machine's own rule.
    /// </summary>
    public class Machine09to12Tests
    {
        /// <summary>
        /// Cells in column 0 or row 0 do not count as in play; only indices above zero in both
        /// coordinates do.
        /// </summary>
        static bool InPlay((int g, int r) k) => k.g > 0 && k.r > 0;

        /// <summary>The cards whose symbol differs between two boards.</summary>
        static List<(int g, int r)> Changed(string[,] before, string[,] after) =>
            (from g in Enumerable.Range(0, 6) from r in Enumerable.Range(0, 4) where before[g, r] != after[g, r] select (g, r)).ToList();

        /// <summary>
        /// The three shows are the stopped board at 3 s, the board after the machine's rule at 6.5
        /// s, and the settled round at 21.5 s.
        /// </summary>
        const string Round = "wait 3\nshow\nwait 3.5\nshow\nwait 15\nshow\n";

        [Fact]
        public void J23_Level09_a_winning_line_with_a_wild_scores_a_goal_of_8_to_19_bets()
        {
            using var device = new Device { Seed = 3 };
            var run = device.Play(Enter(9) + Spin + Round);
            var board = Board(run.Shows[0], 9);
            var won = new HashSet<(int g, int r)>();
            // LineBets also fills won with the cells of the winning lines, which is needed for the
            // wild check below.
            double bets = LineBets(board, won: won);
            // This guards the seed: if seed 3 stops producing a wild in a winning line, the test
            // fails here with a clear message.
            Assert.True(won.Any(k => board[k.g, k.r] == "Wild"), "seed 3 no longer wins with a wild");
            double goal = Money(run.At(1, "Level09(Clone)/GoalAnm/GoalText"));
            // At a bet of 100, the goal must be a whole number of bets from 8 to 19, for example
            // 1,200.
            Assert.True(goal % 100 == 0 && goal >= 800 && goal <= 1900, "goal " + goal);
            // The goal animation is gone by the final show.
            Assert.Null(run.Last("Level09(Clone)/GoalAnm/GoalText"));
            Assert.Equal(N(4900 + bets * 100 + goal), run.Last(UI + "TotalCredits"));
        }

        [Fact]
        public void J24_Level10_the_attack_changes_normal_cards_in_play_and_the_board_is_paid_again()
        {
            using var device = new Device { Seed = 3 };
            var run = device.Play(Enter(10) + Spin + Round);
            var before = Board(run.Shows[0], 10);
            var after = Board(run.Shows[1], 10);
            var changed = Changed(before, after);
            Assert.NotEmpty(changed);
            // Every changed cell must be in play, must have held a normal symbol before, and must
            // hold a normal symbol or a wild after.
            Assert.All(changed, k => Assert.True(InPlay(k) && Normal(before[k.g, k.r]) && (Normal(after[k.g, k.r]) || after[k.g, k.r] == "Wild"), k + " " + before[k.g, k.r]));
            // Both readings paid: the stopped board and the attacked one.
            Assert.NotEqual(LineBets(before), LineBets(after));
            // Both boards are paid, so the balance adds the line bets of the stopped board and of
            // the attacked board.
            Assert.Equal(N(4900 + (LineBets(before) + LineBets(after)) * 100), run.Last(UI + "TotalCredits"));
        }

        [Fact]
        public void J25_Level11_cards_turned_wild_after_the_stop_are_what_the_spin_pays()
        {
            using var device = new Device { Seed = 13 };
            var run = device.Play(Enter(11) + Spin + Round);
            var before = Board(run.Shows[0], 11);
            var after = Board(run.Shows[1], 11);
            var changed = Changed(before, after);
            Assert.NotEmpty(changed);
            // On Level11, only in-play cells change, and each of them becomes Wild.
            Assert.All(changed, k => Assert.True(InPlay(k) && after[k.g, k.r] == "Wild", k + " " + after[k.g, k.r]));
            Assert.NotEqual(LineBets(before), LineBets(after));
            // Only the board after the change is paid, unlike Level10.
            Assert.Equal(N(4900 + LineBets(after) * 100), run.Last(UI + "TotalCredits"));
        }

        [Fact]
        public void J26_Level12_the_letter_round_adds_bets_or_multiplies_the_win_and_the_changed_win_is_paid()
        {
            using var device = new Device { Seed = 50 };
            // The mini game's root path, to which the letter names are appended.
            const string Game = "UIComForms/Level12MiniGame(Clone)/";
            string[] picks = { "Letter2", "Letter4", "Letter1" };
            // Letter4 is clicked twice, and the second click must have no effect. Show 1 is the
            // opening win, and show 2 follows the three distinct picks.
            var run = device.Play(Enter(12) + Spin + "wait 3\nshow\nwait 4\nshow\nclick " + Game + "Letter2\nwait 1\nclick " + Game + "Letter4\nwait 1\n" +
                "click " + Game + "Letter4\nclick " + Game + "Letter1\nwait 1\nshow\nwait 25\n" + Collect + Collect + "wait 10\nshow\n");
            // The opening win of the round is the stopped board's line bets times the bet of 100.
            double win = LineBets(Board(run.Shows[0], 12)) * 100;
            Assert.Equal(N(win, 0), run.At(1, Game + "WinCredits"));
            // Each pick shows what it did to the win: "+n" adds 1-3 bets, "Xm" multiplies by 2-5; a
            // picked letter cannot be picked again and the unpicked ones stay blank.
            foreach (var text in picks.Select(p => run.At(2, Game + p + "/Text")))
            {
                // "Xm" texts lose their leading X before parsing. Add texts are parsed as money,
                // so "+200" gives 200.
                double v = Money(text.TrimStart('X'));
                // Picks are applied in click order. For example, 1,000 then +200 then X3 gives
                // 3,600.
                if (text[0] == 'X') { Assert.InRange(v, 2, 5); win *= v; }
                else { Assert.Contains(v, new[] { 100.0, 200, 300 }); win += v; }
            }
            // This guards the seed: at least one pick must be a multiplier, so both kinds are
            // exercised.
            Assert.Contains(picks, p => run.At(2, Game + p + "/Text")[0] == 'X');
            Assert.Equal(new[] { " ", " " }, new[] { "Letter3", "Letter5" }.Select(p => run.At(2, Game + p + "/Text")));
            Assert.Equal(N(win, 0), run.At(2, Game + "WinCredits"));
            // The mini game is gone by show 3, after the collects.
            Assert.Empty(run.Under(3, Game));
            // Both the balance and the win counter include the changed win.
            Assert.Equal((N(4900 + win), N(win)), (run.Last(UI + "TotalCredits"), run.Last(UI + "WinCredits")));
        }
    }
}
