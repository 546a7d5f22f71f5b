/*
 * End-to-end tests of the lobby and Level01, run by scripting a Device and reading its shows,
 * saved prefs and log. Fixed seeds make each random event repeat, and each test first asserts the
 * event is still there so a changed seed fails plainly. Expected balances are built from the start
 * of 5,000 and the 100 bet. Paid turns a show's board into bets, counting the wild multiplier, and
 * table values come from the game's config tables and the Level01 prefab. Drive clicks through
 * whatever a round shows, so a test can run many rounds without knowing their order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.Machines;

namespace Tests
{
    /// <summary>
    /// Level select and a machine played from the lobby: Level01 on the shared reels. Random events
    /// come from fixed seeds; each test first checks that its seed still shows the event.
    /// </summary>
    public class MachineTests
    {
        /// <summary>
        /// Path prefixes end in a slash so that child names are appended directly.
        /// </summary>
        const string Icons = "LobbyUIRoot/LevelIcons/", Menu = "UIComForms/MainMenuForm/", Lobby = "UIComForms/LobbyMainMenu/", Lucky = "MiniGameManeger/LuckyCards(Clone)/";
        /// <summary>
        /// Jackpot multipliers come from Level01's prefab data: minorBet, majorBet and superBet are
        /// scaled by the bet.
        /// </summary>
        static readonly JsonNode Jackpot = Read("Resources/00Level/Level01/prefabs/Level01.prefab.json")["components"]["JackPotDate"];

        /// <summary>What Level01's board in a show pays, in bets, a line holding a wild multiplied by the "Xn" it shows.</summary>
        static double Paid(Dictionary<string, string> show) => LineBets(Board(show, 1), show.TryGetValue("Level01(Clone)/WildBetAnm/WildBet", out var x) ? int.Parse(x.Substring(1)) : 1);

        /// <summary>Goes on through whatever a round brings: big win, more free spins, chest, jackpot.</summary>
        static string Drive(int times) => Repeat("wait 5\nshow\n" + Onward + "click InGameUIRoot/JackPot/RewardForm/CollectButton\n", times);

        [Fact]
        public void J2_a_locked_icon_offers_the_ad_that_opens_its_machine_and_coming_soon_only_says_so()
        {
            using var device = new Device();
            const string Ad = "UIComForms/WatchAdOpenLevelView(Clone)/";
            // Script: Level13 then cancel, ChampionRoad (show 0), Level02 then cancel twice (show
            // 1), and Level02 with the ad watched (show 2).
            var run = device.Play("wait 5\nclick " + Icons + "Level13\nclick " + Ad + "CancelButton\nclick " + Icons + "ChampionRoad\nwait 1\nshow\n" +
                "click UIComingSoon/CloseButton\nclick " + Icons + "Level02\nwait 1\nclick " + Ad + "CancelButton\nwait 1\nclick " + Ad + "CancelButton\nshow\n" +
                "click " + Icons + "Level02\nwait 1\nclick " + Ad + "WatchButton\nwait 5\nshow\n");
            // No view after the not-in-game icon, nor after the first cancel closed it.
            Assert.Equal(new[] { "! no active object " + Ad + "CancelButton" }, run.Errors.Distinct());
            // Two cancel clicks failed: the one after Level13 and the second after Level02.
            Assert.Equal(2, run.Errors.Count());
            // Show 0 has Level02's lock tip and the coming-soon tips from both the Level13 icon
            // and the ChampionRoad form.
            Assert.Equal(new[] { "LV 2", "Coming Soon", "Coming Soon" }, new[] { Icons + "Level02/Tip", Icons + "Level13/Tip", "UIComingSoon/Tips" }.Select(p => run.At(0, p)));
            Assert.Null(run.At(1, "UIComingSoon/Tips"));
            // The level is still 1: cancelling the ad opened nothing.
            Assert.Equal("1", run.At(1, "LobbyUIRoot/LobbyUIButton/CurLevel"));
            // After the ad the lobby is gone for Level02's machine.
            Assert.Empty(run.Under(2, "LobbyUIRoot"));
            // The machine loaded is not Level01's.
            Assert.Empty(run.Under(2, "Level01(Clone)"));
        }

        [Fact]
        public void J3_the_icon_loads_the_machine_with_its_ui_and_the_lobby_button_goes_back()
        {
            using var device = new Device();
            var run = device.Play("wait 5\nclick " + Icons + "Level01\nwait 0.02\nshow\nwait 5\nshow\nclick " + UI + "LobbyButton\nwait 5\nshow\n");
            // The 0.02-second show catches the loading screen while its progress text still ends
            // in a percent sign.
            Assert.EndsWith("%", run.At(0, "UILoad/ProgressText"));
            // At entry the machine shows 5,000 credits, a bet of 100, level 1 and no exp.
            Assert.Equal(new[] { "5,000.00", "100", "1", "0.00%" }, new[] { "TotalCredits", "Bet", "CurLevel", "CurExp" }.Select(t => run.At(1, UI + t)));
            // Level01 shows 15 cards on its board.
            Assert.Equal(15, Cards(run.Shows[1], 1).Count());
            Assert.Empty(run.Under(1, "LobbyUIRoot"));
            Assert.Equal("5,000.00", run.At(2, "LobbyUIRoot/LobbyUIButton/TotalCredits"));
            // The lobby button removes the in-game UI and brings back the lobby with the same
            // balance.
            Assert.Empty(run.Under(2, "InGameUIRoot"));
        }

        [Fact]
        public void J4_a_spin_charges_the_bet_and_pays_what_the_board_shows_and_no_credits_opens_the_shop()
        {
            using (var device = new Device { Seed = 7 })
            {
                // Show 0 catches the reels turning at 0.5 s, show 1 the stopped board at 3 s, and
                // show 2 the settled round at 18 s.
                var run = device.Play(Enter(1) + Spin + "wait 0.5\nshow\nwait 2.5\nshow\nwait 15\nshow\n");
                // The reels turn, then stop on the board that is paid.
                Assert.NotEqual(Cards(run.Shows[0], 1), Cards(run.Shows[1], 1));
                // The board does not change after it stops, so show 1's board is what is paid.
                Assert.Equal(Cards(run.Shows[1], 1), Cards(run.Shows[2], 1));
                double win = Paid(run.Shows[1]) * 100;
                // The win must be positive and smaller than 800.
                Assert.InRange(win, 1, 799);
                // 5,000 − 100 + win; for example, a 3-bet win ends at 5,200.
                Assert.Equal(N(5000 - 100 + win), run.Last(UI + "TotalCredits"));
                Assert.Equal(N(win), run.Last(UI + "WinCredits"));
                // One spin at bet 100 is 10% of level 1's exp, and the spin button goes back to
                // its idle tip.
                Assert.Equal(("10.00%", "HOLD FOR AUTO SPIN"), (run.Last(UI + "CurExp"), run.Last("InGameUIRoot/Spin/AutoSpinTips")));
                // The piggy bank keeps 15 % of the bet on top of its 120,000 start.
                Assert.Equal((120015.0, 101.0), (Saved(device, "float:PiggyBackData_SavedCredits"), Saved(device, "float:GameData_TotalCostCredits")));
            }
            using (var device = new Device())
            {
                // A balance of 50 is below the bet of 100.
                File.WriteAllText(device.Prefs, "{\"float:GameData_TotalCredits\": 50}");
                var run = device.Play(Enter(1) + Spin + "wait 2\nshow\n");
                Assert.NotEmpty(run.Under(0, "UIComForms/Shop/"));
                // The spin is refused: the balance, the exp and the spin label stay as they were.
                Assert.Equal(("50.00", "0.00%", "SPIN"), (run.Last(UI + "TotalCredits"), run.Last(UI + "CurExp"), run.Last(SpinText)));
            }
        }

        [Fact]
        public void J5_plus_minus_and_max_move_the_bet_within_the_grade_bounds_and_the_jackpots_follow()
        {
            using var device = new Device();
            string[] clicks = { "DecBet", "AddBet", "AddBet", "AddBet", "DecBet", "MaxBet" };
            var run = device.Play(Enter(1) + string.Concat(clicks.Select(c => "click " + UI + c + "\nwait 3\nshow\n")));
            // Bet values are indexed by bet ID.
            double[] bets = Table("BetNum", "betValue");
            int max = (int)Table("GradeInfo", "maxBetID")[1];
            // Level 1's grade caps the bet at ID 3.
            Assert.Equal(3, max);
            // Minus at 1 stays at 1, plus goes up to the cap of 3 and stays, minus gives 2, and
            // max gives 3 again.
            var ids = new[] { 1, 2, 3, 3, 2, 3 };
            Assert.Equal(ids.Select(i => N(bets[i], 0)), run.Shows.Select(s => s[UI + "Bet"]));
            // The super jackpot follows each bet as bet × superBet.
            Assert.Equal(ids.Select(i => N(bets[i] * (double)Jackpot["superBet"], 0)), run.Shows.Select(s => s["InGameUIRoot/JackPot/Super"]));
            // Show 4 is after the minus click, so the minor reflects bet ID 2.
            Assert.Equal(N(bets[2] * (double)Jackpot["minorBet"], 0), run.At(4, "InGameUIRoot/JackPot/Minor"));
        }

        [Fact]
        public void J6_holding_spin_chains_rounds_until_a_second_tap()
        {
            using var device = new Device { Seed = 22 };
            // Holding spin for 1.2 s starts auto spin. The first tap after that leaves it running,
            // and the second tap stops it.
            var run = device.Play(Enter(1) + "hold InGameUIRoot/Spin 1.2\nwait 1\nshow\nwait 9\nshow\n" + Spin + "show\n" + Spin + "show\nwait 30\nshow\nwait 30\nshow\n");
            Assert.Equal(("AUTO SPIN", "AUTO SPIN: ON", "10.00%"), (run.At(0, SpinText), run.At(0, "InGameUIRoot/Spin/AutoSpinTips"), run.At(0, UI + "CurExp")));
            // Each paid round adds 100 of level 1's 1,000 exp: three rounds ran by themselves.
            Assert.Equal("30.00%", run.At(1, UI + "CurExp"));
            // Shows 2 to 5 read AUTO SPIN after the first tap and SPIN from the second tap on.
            Assert.Equal(new[] { "AUTO SPIN", "SPIN", "SPIN", "SPIN" }, run.Shows.Skip(2).Select(s => s[SpinText]));
            // Exp stays at 30% through the last minute, so no more rounds ran after the stop.
            Assert.Equal(new[] { "30.00%", "30.00%" }, run.Shows.Skip(4).Select(s => s[UI + "CurExp"]));
            // Three paid spins of 100 on top of the cost total's start of 1.
            Assert.Equal(3 * 100 + 1.0, Saved(device, "float:GameData_TotalCostCredits"));
        }

        [Fact]
        public void J7_three_free_spin_symbols_run_the_chosen_free_spins_unpaid_with_more_from_the_comb_form()
        {
            using var device = new Device { Seed = 15 };
            var run = device.Play(Enter(1) + Spin + "wait 3\nshow\nwait 12\nclick UIComForms/ChooseFreeSpin/Buttons/2\nwait 3\nshow\n" + Drive(60) + "wait 10\nshow\n");
            // Three or more free-spin symbols on the 15-card board start the free spins.
            Assert.InRange(Cards(run.Shows[0], 1).Count(s => s == "FreeSpin"), 3, 15);
            // The "2" package of Level01's chooser: 30 free spins.
            Assert.Equal(("30", "30", "FREE\\nSPIN"), (run.At(1, Tips + "TotalTimes"), run.At(1, Tips + "CurTimes"), run.At(1, SpinText)));
            // Finds the first show in which the comb form is open.
            var comb = run.Shows.FindIndex(s => s.ContainsKey("UIComForms/FreeSpinComb/Tips"));
            Assert.Equal("3 FREE GAMES", run.At(comb, "UIComForms/FreeSpinComb/Tips"));
            // The comb's three extra games raise the total from 30 to 33.
            Assert.Equal("33", run.At(comb + 1, Tips + "TotalTimes"));
            Assert.Equal(("SPIN", "10.00%"), (run.Last(SpinText), run.Last(UI + "CurExp")));
            // Free spins are over, so the counter is no longer shown.
            Assert.Null(run.Last(Tips + "TotalTimes"));
            // Only the first spin was charged; the free spins cost nothing.
            Assert.Equal(101.0, Saved(device, "float:GameData_TotalCostCredits"));
            Assert.Equal(N(4900 + Money(run.Last(UI + "WinCredits"))), run.Last(UI + "TotalCredits"));
        }

        [Fact]
        public void J8_a_big_win_counts_up_awards_lucky_stars_and_collects_into_the_round()
        {
            using var device = new Device { Seed = 33 };
            var run = device.Play(Enter(1) + Spin + "wait 3\nshow\nwait 25\nshow\n" + Collect + "show\n" + Collect + "wait 2\nshow\nwait 3\nshow\nwait 4\nshow\nwait 3\nshow\n");
            double bets = Paid(run.Shows[0]), win = bets * 100;
            // Guards the seed: at 20 bets or more the round reaches the super banner.
            Assert.True(bets >= 20, "seed 33 no longer gives a super win");
            Assert.Equal(N(win), run.At(1, "UIComForms/BigWinAnm/WinCredits"));
            Assert.Equal("COLLECT", run.At(2, "UIComForms/BigWinAnm/CollectButton/Text"));
            // By show 3 the big-win counter is gone after its collect.
            Assert.Empty(run.Under(3, "UIComForms/BigWinAnm"));
            Assert.Equal((N(4900 + win), N(win)), (run.Last(UI + "TotalCredits"), run.Last(UI + "WinCredits")));
            // The banners play in turn (big, mega at 10x, super at 20x) and each is gone after its show.
            Assert.Equal(new[] { "BigWin", "MegaWin", "SuperWin", null }, Enumerable.Range(3, 4).Select(i => run.Under(i, "UIWinAnm(Clone)/").SingleOrDefault()?.Substring(16)));
            // One star per 4 bets won, 3 to 20.
            Assert.Equal((double)Math.Clamp((int)(bets / 4), 3, 20), Saved(device, "int:LuckyStarData_LuckyStarNum"));
        }

        [Fact]
        public void J9_three_bonus_symbols_open_the_chest_game_whose_box_pays_8_to_20_bets()
        {
            using var device = new Device { Seed = 199 };
            const string Chest = "MiniGameManeger/Bonus_Baoxiang(Clone)/";
            // Show 1 is the bonus banner, show 2 the opened chest, show 3 after picking Box2, and
            // show 4 after the chest closes.
            var run = device.Play(Enter(1) + Spin + "wait 3\nshow\nwait 1.5\nshow\nwait 8.5\nshow\nclick " + Chest + "Box2\nwait 1\nshow\nwait 12\nshow\n");
            Assert.Equal(3, Cards(run.Shows[0], 1).Count(s => s == "Bonus"));
            // The bonus banner plays and is gone when the chest opens.
            Assert.Equal(("sprite Bonus", null, ""), (run.At(1, "UIWinAnm(Clone)/Bonus"), run.At(2, "UIWinAnm(Clone)/Bonus"), run.At(2, Chest + "WinText")));
            double box = Money(run.At(3, Chest + "WinText"));
            // At bet 100 the box pays a whole number of bets from 8 to 20.
            Assert.True(box % 100 == 0 && box >= 800 && box <= 2000, "box " + box);
            Assert.Empty(run.Under(4, Chest));
            Assert.Equal(N(4900 + Paid(run.Shows[0]) * 100 + box), run.Last(UI + "TotalCredits"));
            Assert.Equal("SPIN", run.Last(SpinText));
        }

        [Fact]
        public void J10_three_jackpot_symbols_pay_the_minor_jackpot_which_grows_with_each_bet()
        {
            using var device = new Device { Seed = 13 };
            const string Jp = "InGameUIRoot/JackPot/";
            var run = device.Play(Enter(1) + "show\n" + Spin + "wait 3\nshow\nwait 10\nshow\nclick " + Jp + "RewardForm/CollectButton\nwait 10\nshow\nclick " + UI + "AddBet\nwait 3\nshow\n");
            double minor = (double)Jackpot["minorBet"], major = (double)Jackpot["majorBet"], super = (double)Jackpot["superBet"];
            // Show 0 is taken before any bet, so each jackpot reads 100 × its multiplier.
            Assert.Equal(new[] { minor, major, super }.Select(m => N(100 * m, 0)), new[] { "Minor", "Major", "Super" }.Select(j => run.At(0, Jp + j)));
            Assert.Equal(3, Cards(run.Shows[1], 1).Count(s => s == "Jackpot"));
            // The bet placed grew the bases by 1, 3 and 5 % of it; the minor paid its total and restarted.
            Assert.Equal(N(1 + 100 * minor, 0), run.At(2, Jp + "RewardForm/Reward"));
            // Once paid, the minor starts again at its base, while the major and super keep their
            // growth of 3 and 5.
            Assert.Equal(new[] { N(100 * minor, 0), N(3 + 100 * major, 0), N(5 + 100 * super, 0) }, new[] { "Minor", "Major", "Super" }.Select(j => run.At(2, Jp + j)));
            Assert.Null(run.At(3, Jp + "RewardForm/Reward"));
            Assert.Equal(N(4900 + Paid(run.Shows[1]) * 100 + 1 + 100 * minor), run.At(3, UI + "TotalCredits"));
            // After plus raises the bet to 200, the bases double and the kept growth stays.
            Assert.Equal(new[] { N(200 * minor, 0), N(3 + 200 * major, 0), N(5 + 200 * super, 0) }, new[] { "Minor", "Major", "Super" }.Select(j => run.At(4, Jp + j)));
        }

        [Fact]
        public void J11_the_mega_bet_stakes_the_round_win_on_colour_x2_and_suit_x4_and_a_miss_loses_it()
        {
            // Red means a Heart or Diamond sprite.
            Func<string, bool> red = card => card == "sprite Heart" || card == "sprite Diamond";
            using (var device = new Device { Seed = 22 })
            {
                var run = device.Play(Enter(1) + Spin + "wait 15\nshow\nclick " + UI + "MegaBet\nwait 1\nshow\nclick " + Lucky + "RedButton\nwait 2\nshow\n" +
                    "click " + Lucky + "DiamondButton\nwait 2\nshow\nclick " + Lucky + "TakeWinButton\nclick " + Lucky + "TakeWinButton\nwait 3\nshow\n");
                Assert.Empty(run.Errors);
                // Reads the round's win and the balance after it at show 0.
                double won = Money(run.At(0, UI + "WinCredits")), credits = Money(run.At(0, UI + "TotalCredits"));
                // Opening the mega bet takes the win back out of the balance to stake it.
                Assert.Equal(("TAKE WINNINGS:" + N(won, 0), N(credits - won)), (run.At(1, Lucky + "WinCredits"), run.At(1, UI + "TotalCredits")));
                // Both cards are face down before a guess.
                Assert.Equal(new[] { "sprite Front", "sprite Front" }, new[] { "Poker1", "Poker2" }.Select(p => run.At(1, Lucky + p)));
                Assert.True(red(run.At(2, Lucky + "Poker2")), "seed 22: the first card is no longer red");
                // A correct colour doubles the stake.
                Assert.Equal("TAKE WINNINGS:" + N(2 * won, 0), run.At(2, Lucky + "WinCredits"));
                Assert.Equal("sprite Diamond", run.At(3, Lucky + "Poker1"));
                // A correct suit then quadruples it: 2 × 4 = 8 times the win.
                Assert.Equal("TAKE WINNINGS:" + N(8 * won, 0), run.At(3, Lucky + "WinCredits"));
                Assert.Empty(run.Under(4, Lucky));
                // Paid once into the balance, though take winnings was pressed twice; the level's
                // counter shows it at the next round's end.
                Assert.Equal(credits - won + 8 * won, Saved(device, "float:GameData_TotalCredits"));
            }
            using (var device = new Device { Seed = 7 })
            {
                var run = device.Play(Enter(1) + "click " + UI + "MegaBet\n" + Spin + "wait 15\nclick " + UI + "MegaBet\nwait 1\nclick " + Lucky + "RedButton\nwait 1.5\nshow\nwait 3\nshow\n");
                // Before a spin the mega bet button is inactive, so that first click only logs an
                // error.
                Assert.Equal(new[] { "! no active object " + UI + "MegaBet" }, run.Errors);
                Assert.False(red(run.At(0, Lucky + "Poker2")), "seed 7: the first card is no longer black");
                // A wrong colour leaves nothing to take.
                Assert.Equal("TAKE WINNINGS:0", run.At(0, Lucky + "WinCredits"));
                Assert.Empty(run.Under(1, Lucky));
                // The balance stays at 5,000 − 100, since the stake is lost.
                Assert.Equal("4,900.00", run.At(1, UI + "TotalCredits"));
            }
        }

        [Fact]
        public void J12_enough_bets_level_up_with_the_reward_form_and_the_unlocked_machine()
        {
            using var device = new Device { Seed = 1 };
            // The Collect clicks cover a big win if there is one. When there is none they only add
            // errors on the big-win collect button, which are tolerated below.
            string round = Spin + "wait 15\n" + Collect + Collect + "wait 2\n";
            var run = device.Play(Enter(1) + "click " + UI + "MaxBet\n" + round + round + round + Spin + "wait 8\nshow\n" +
                "click UIComForms/LevelUpForm/UnLockLevelForm/GoMachineButton\nwait 5\nshow\n");
            Assert.DoesNotContain(run.Errors, e => !e.EndsWith("BigWinAnm/CollectButton"));
            // Four bets of 300 pass level 1's 1,000 exp; 200 carry into level 2's 2,000.
            double[] need = Table("GradeInfo", "levelUpNeedExp");
            // Four bets of 300 exceed need[1]. The rest over need[2] is the shown exp percentage.
            Assert.Equal(("2", N((4 * 300 - need[1]) / need[2] * 100) + "%"), (run.At(0, UI + "CurLevel"), run.At(0, UI + "CurExp")));
            Assert.Equal(("LEVEL 2", "You get 400.00 Credits"), (run.At(0, "UIComForms/LevelUpForm/LevelForm/Level"), run.At(0, "UIComForms/LevelUpForm/LevelForm/RewardTips")));
            // The saved total win starts at 1, so it is subtracted to get what was won.
            double won = Saved(device, "float:GameData_TotalWinCredits") - 1;
            // Starting balance less four max bets, plus the wins, plus the level-up reward of 400
            // (200 × 2).
            Assert.Equal(N(5000 - 4 * 300 + won + 2 * 200), run.At(0, UI + "TotalCredits"));
            // Level 2 unlocks Level02: its go-to-machine button leaves this machine.
            Assert.Empty(run.Under(1, "Level01(Clone)"));
        }

        [Fact]
        public void J13_the_pay_table_lists_the_symbols_and_the_sound_toggles_persist()
        {
            using var device = new Device();
            var run = device.Play("wait 5\nclick LobbyUIRoot/LobbyUIButton/MenuButton\nwait 1\ntoggle " + Lobby + "SoundToggle\nclick " + Lobby + "CloseButton\n" +
                ToLevel(1) + "click " + UI + "MenuButton\nwait 1\ntoggle " + Menu + "MusicToggle\nclick " + Menu + "PayTableButton\nwait 1\nshow\n" +
                "click UIComForms/PayTable/CloseButton\nclick " + UI + "MenuButton\nwait 1\nclick " + Menu + "BuyCreditsButton\nwait 1\nshow\n");
            Assert.Empty(run.Errors);
            const string Row = "UIComForms/PayTable/Table/APayTable(Clone)/";
            // Lists the pay table rows under the row prefab's path at show 0.
            var rows = Listed(run, 0, Row);
            // One symbol row for each probability entry, in order, then a jackpot row.
            Assert.Equal(Probs.Select(p => "Symbol: sprite " + p["cardType"]).Append("Symbol: sprite Jackpot"), rows.Where(r => r.StartsWith("Symbol")));
            var values = Probs[0]["cardValues"].AsArray().Select(v => (double)v).ToArray();
            // The first info row lists the first symbol's pays for 3, 4 and 5 in a line, from
            // cardValues indexes 3 to 5.
            Assert.Equal("Info: \\n" + string.Concat(Enumerable.Range(3, 3).Select(i => i + "X = " + N(values[i]) + " BET\\n")), rows[1]);
            Assert.Equal("Info: \\n3X = 8 FREE SPINS\\n4X = 10 FREE SPINS\\n5X = 15 FREE SPINS\\n", rows[19]);
            Assert.NotEmpty(run.Under(1, "UIComForms/Shop/"));
            // Both switches were saved as off: sound from the lobby menu and music from the
            // in-game menu.
            Assert.Equal((1.0, 1.0), (Saved(device, "int:IsSoundOff"), Saved(device, "int:IsMusicOff")));

            // After a restart both menus start from the saved switches, so toggling turns them back on.
            device.Play("wait 5\nclick LobbyUIRoot/LobbyUIButton/MenuButton\nwait 1\ntoggle " + Lobby + "SoundToggle\nclick " + Lobby + "CloseButton\n" +
                ToLevel(1) + "click " + UI + "MenuButton\nwait 1\ntoggle " + Menu + "MusicToggle\n");
            // After the restart the menus start from the saved switches, so each toggle turns the
            // sound back on.
            Assert.Equal((0.0, 0.0), (Saved(device, "int:IsSoundOff"), Saved(device, "int:IsMusicOff")));
        }

        [Fact]
        public void J14_each_spin_the_odds_control_weighs_win_against_cost_for_the_level_target()
        {
            using var device = new Device { Seed = 20 };
            var run = device.Play(Enter(1) + Spin + "wait 3\nshow\nwait 25\n" + Collect + Collect + "wait 10\n" + Spin + "wait 5\n");
            // Pulls each cost and total pair the odds control logs, in log order.
            var steps = Regex.Matches(run.Log, @"cost__(\S+)\s+total__(\S+)\s+rate__(\S+)").Select(m => (cost: double.Parse(m.Groups[1].Value), win: double.Parse(m.Groups[2].Value))).ToArray();
            double won = Paid(run.Shows[0]) * 100;
            // Twice at the level's start, then once per spin with its bet already charged (both totals start at 1).
            Assert.Equal(new[] { (1.0, 1.0), (1, 1), (101, 1), (201, 1 + won) }, steps);
            // Level 1 aims at 2: below it each normal symbol's chance drops to the 0.6 floor (0.9 per symbol), above it
            // the second spin raises it 5 % per symbol (8 normal symbols).
            Assert.True((1 + won) / 201 > 2.01);
            // 0.6 × 1.05⁸ ≈ 0.886, compared to four decimals.
            Assert.Equal(0.6 * Math.Pow(1.05, 8), Saved(device, "float:ProbtyManager_CurWinRateBet"), 4);
        }
    }
}
