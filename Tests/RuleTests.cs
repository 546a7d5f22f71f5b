/*
 * Checks the pay-line rules on hand-built grids, and the PowerCube prize tiers, directly and
 * without playing a device. Grid sets the lines to read and the symbol rows, Read evaluates them
 * into a spin result, and RoundResult takes that result round by round. Symbols and tables such as
 * A, F, AValues and FreeSpins come from Grid. Bet is read live from the game data, so wins are
 * expected as a table value times whatever bet is current.
 */
using System.Linq;
using Xunit;
using static Tests.Grid;

namespace Tests
{
    /// <summary>How a spin's grid is read on the pay lines (SpinResult), and what the round takes from it.</summary>
    public class SpinRuleTests
    {
        /// <summary>
        /// Each line gives one 1-based row per reel: Top is row 1 throughout, Middle is row 2, and
        /// Zigzag runs 1, 2, 3, 2, 1.
        /// </summary>
        static readonly int[] Top = { 1, 1, 1, 1, 1 }, Middle = { 2, 2, 2, 2, 2 }, Zigzag = { 1, 2, 3, 2, 1 };
        static float Bet => GameData.gameData.CurBet;

        [Fact]
        public void A_run_of_three_pays_its_value_times_the_bet_and_a_shorter_run_pays_nothing()
        {
            using var grid = new Grid(Top, Middle);
            // Top reads A A A B C, a run of three A. Middle reads B B C A A, whose runs stop short
            // of three and pay nothing.
            grid.Rows("AAABC", "BBCAA", "CCCCC");
            var spin = grid.Read();
            Assert.True(spin.isWin);
            var line = Assert.Single(spin.winningLines);
            Assert.Equal((A, 3), (line.lineType, line.lineWinNum));
            Assert.Equal(AValues[3] * Bet, spin.normalWinCredits);
            // Cards are addressed by reel and then row. Reel 3 of row 1 is the last A of the run
            // and is marked a win, while reel 2 of row 2 is not.
            Assert.False(Cards.GetCard(2, 2).IsWin);
            Assert.True(Cards.GetCard(3, 1).IsWin);
        }

        [Fact]
        public void A_wild_extends_a_run_from_either_side_and_an_all_wild_line_pays_nothing()
        {
            using var grid = new Grid(Top, Zigzag);
            grid.Rows("WAWAB", "CWCCC", "CCACC");
            var spin = grid.Read();
            // Top reads W A W A B: the leading wild and the inner wild join the A run for four.
            // Zigzag reads W W A C B: two leading wilds plus A make three.
            Assert.Equal(new[] { (A, 4), (A, 3) }, spin.winningLines.Select(l => (l.lineType, l.lineWinNum)));
            Assert.Equal((AValues[4] + AValues[3]) * Bet, spin.normalWinCredits);

            // A line of only wilds has no symbol to pay for, so Top wins nothing.
            grid.Rows("WWWWW", "ABCAB", "BCABC");
            Assert.Empty(grid.Read().winningLines);
        }

        [Fact]
        public void Special_symbols_never_pay_on_a_line_and_count_only_on_the_board()
        {
            using var grid = new Grid(Top);
            grid.Rows("FFFFF", "CACXC", "XCCCX");
            grid[0, 1] = F;
            grid[2, 0] = F;
            var spin = grid.Read();
            // F filling the Top line is not a paying symbol, so there are no lines and no credits.
            Assert.Empty(spin.winningLines);
            Assert.Equal(0, spin.normalWinCredits);
            Assert.Equal(5, spin.FreeSpinCardNum);
            Assert.Equal(3, spin.BonusCardNum);
            Assert.Equal(0, spin.JackpotCardNum);
        }

        [Fact]
        public void Three_free_spin_symbols_award_their_spins_once_per_round()
        {
            using var grid = new Grid(Top);
            grid.Rows("FCFCF", "CCCCC", "CBCBC");
            var round = new RoundResult();
            // FCFCF has three F, which sets both the next and the total free spins to
            // FreeSpins[3].
            round.SetRoundData(grid.Read());
            Assert.Equal((int)FreeSpins[3], round.nextFreeSpinTimes);
            Assert.Equal((int)FreeSpins[3], round.totalFreeSpins);

            grid.Rows("FFFCF", "CCFCF", "CBCBC");
            // The second grid on the same round object still leaves FreeSpins[3], because the
            // award is not taken again within a round.
            round.SetRoundData(grid.Read());
            Assert.Equal((int)FreeSpins[3], round.nextFreeSpinTimes);

            var fresh = new RoundResult();
            // A fresh round reading that same grid is awarded FreeSpins[5], so only the earlier
            // award in the same round held it back.
            fresh.SetRoundData(grid.Read());
            Assert.Equal((int)FreeSpins[5], fresh.nextFreeSpinTimes);
        }

        [Fact]
        public void A_card_value_past_the_table_reads_its_last_entry()
        {
            using var grid = new Grid(Top);
            Assert.Equal(AValues[4], CardData.GetCardValue(A, 4));
            Assert.Equal(AValues[5], CardData.GetCardValue(A, 9));
        }
    }

    public class PowerCubeTests
    {
        [Fact]
        public void J42_a_ticket_pays_the_pool_prize_of_its_matches_with_todays_ticket()
        {
            // Today's winning ticket is the reference, and CopyTo gives a ticket that matches it
            // exactly.
            var today = PowerCubeData.Instance.GetTodayWinningTicket();

            var ticket = new APowerCubeTicket();
            today.CopyTo(ticket);
            Assert.Equal(7777777777f, ticket.CheckWin());

            // Clearing ball 1 loses one match and drops the prize to the next tier.
            ticket.balls[1] = 0;
            Assert.Equal(77777777f, ticket.CheckWin());

            ticket = new APowerCubeTicket();
            ticket.balls[0] = today.balls[0];
            // Matching only ball 0 still pays, and winIds lists that matching index, 0.
            Assert.Equal(177777f, ticket.CheckWin());
            Assert.Equal(new[] { 0 }, ticket.winIds);

            // Balls 1 to 3 matching without ball 0 pay a different tier from ball 0 alone.
            for (int i = 1; i <= 3; i++) ticket.balls[i] = today.balls[i];
            ticket.balls[0] = 0;
            Assert.Equal(777777f, ticket.CheckWin());
        }
    }
}
