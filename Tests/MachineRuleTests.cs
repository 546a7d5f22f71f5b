/*
 * Unit-level tests that run LevelCTL, GameData, the bet buttons, the odds control and the lobby
 * page dots inside the test process, without a Device. The constructor snapshots the shared
 * GameData and VIP values, clears Messenger listeners, and records every LevelCTL state event in
 * order. Dispose restores those values and destroys the objects the tests created. SpinWinShown
 * feeds a three-row board into the round, so each rule test only needs to write rows of letters
 * and read back the recorded state chain or the changed data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = LevelCTL.LevelStateType;

namespace Tests
{
    /// <summary>
    /// The rules a machine's round rests on, in the test process: the round's step chain, the bet
    /// bounds, level-up carry, the odds control and the lobby's page dots.
    /// </summary>
    public class MachineRuleTests : IDisposable
    {
        /// <summary>
        /// The grid's board is set with Rows and read back with Read. It is disposed with the test.
        /// </summary>
        readonly Grid grid = new Grid(new[] { 1, 1, 1, 1, 1 });
        /// <summary>
        /// Created fresh per test on a new GameObject, and destroyed in Dispose.
        /// </summary>
        readonly LevelCTL level;
        /// <summary>
        /// Collects each LevelCTL state as it is raised, in raise order.
        /// </summary>
        readonly List<State> states = new List<State>();
        /// <summary>
        /// GameData.gameData is shared by every test in the process, which is why its fields are
        /// snapshotted and restored.
        /// </summary>
        readonly GameData data = GameData.gameData;
        /// <summary>
        /// Snapshot of the shared level, exp, bet ID, VIP level and win/cost totals. Tests write
        /// these, and Dispose puts them back.
        /// </summary>
        readonly (int level, float exp, int bet, int vip, float win, float cost) saved;

        public MachineRuleTests()
        {
            // The snapshot must be taken before any test code changes these shared values.
            saved = (data.CurLevel, data.CurExp, data.CurBetID, VipData.Instance.vipLevel.data, data.TotalWinCredits, data.TotalCostCredits);
            // Clearing Messenger first drops listeners left by earlier tests, so that only this
            // test's recorders fire.
            Messenger.Cleanup();
            // A Sound object is made only if none exists, so at most one is created.
            if (Sound.instances == null) new GameObject("Sound").AddComponent<Sound>();
            level = new GameObject("Level").AddComponent<LevelCTL>();
            // Registers one recorder per enum value, so every state raised lands in states.
            foreach (State s in Enum.GetValues(typeof(State))) LevelCTL.ListenStateType(s, () => states.Add(s));
        }

        public void Dispose()
        {
            // Listeners are cleared before the values are restored, so the restores raise nothing
            // into this test's recorders.
            Messenger.Cleanup();
            data.CurLevel = saved.level;
            data.CurExp = saved.exp;
            data.CurBetID = saved.bet;
            VipData.Instance.vipLevel.data = saved.vip;
            (data.TotalWinCredits, data.TotalCostCredits) = (saved.win, saved.cost);
            // The level object goes away immediately, so its components are not seen by the next
            // test.
            Loop.DestroyNow(level.gameObject);
            grid.Dispose();
        }

        /// <summary>Reads a board into the round as CheckSpinResult does, then ends the spin's win animation.</summary>
        void SpinWinShown(string row1, string row2, string row3)
        {
            grid.Rows(row1, row2, row3);
            // The read board becomes the level's spin result, exactly what the round works from.
            level.spinResult = grid.Read();
            level.roundResult.SetRoundData(level.spinResult);
            // Clearing just before the call leaves states holding only the chain this spin win
            // starts.
            states.Clear();
            level.OnSpinWinAnmPlayEnd();
        }

        [Fact]
        public void After_the_spin_win_the_round_steps_through_bonus_jackpot_and_free_spins_to_its_end()
        {
            // Plain A, B and C symbols trigger no special game, so the chain runs through every
            // step to the round win animation.
            SpinWinShown("ABCAB", "CABCA", "BCABC");
            Assert.Equal(new[] { State.OnSpinWinAnmPlayEnd, State.BonusGameEnd, State.JackpotGameEnd, State.ASpinEnd, State.StartFreeSpin, State.OnFreeSpinEnd, State.PlayRoundWinAnm }, states);

            // Three chests, or three jackpots, hold the chain in their game.
            SpinWinShown("XCXCX", "CABCA", "BCABC");
            // Three X on the board stop the chain at StartBonusGame.
            Assert.Equal(new[] { State.OnSpinWinAnmPlayEnd, State.StartBonusGame }, states);
            SpinWinShown("JCJCJ", "CABCA", "BXABX");
            // Three J with only two X pass the bonus step and stop at StartJackpotGame.
            Assert.Equal(new[] { State.OnSpinWinAnmPlayEnd, State.BonusGameEnd, State.StartJackpotGame }, states);

            // In running free spins the next one follows; two free-spin symbols first add the comb's spins.
            level.roundResult = new RoundResult { isFreeSpinStart = true, nextFreeSpinTimes = 4, totalFreeSpins = 8 };
            // A single F does not change the counts; the chain ends by starting the next free
            // spin.
            SpinWinShown("FCCCC", "CABCA", "BCABC");
            Assert.Equal(State.StartFreeSpin, states.Last());
            Assert.Equal((4, 8), (level.roundResult.nextFreeSpinTimes, level.roundResult.totalFreeSpins));
            SpinWinShown("FCFCC", "CABCA", "BCABC");
            // The first four recorded states are skipped; the rest must be the next free spin
            // followed by the comb step.
            Assert.Equal(new[] { State.StartFreeSpin, State.FreeSpinComb }, states.Skip(4));
            int comb = CardData.instance.combFreeSpinTimes;
            // Two F add the comb's spins to both counts. If combFreeSpinTimes is 3, the counts
            // become (7, 11).
            Assert.Equal((4 + comb, 8 + comb), (level.roundResult.nextFreeSpinTimes, level.roundResult.totalFreeSpins));
        }

        [Fact]
        public void Bet_buttons_keep_the_bet_within_one_and_the_grade_max_plus_vip_and_a_locked_bet_stays()
        {
            // Level 10, VIP 3 and bet ID 1 are the starting point of every click below.
            data.CurLevel = 10;
            VipData.Instance.vipLevel.data = 3;
            data.CurBetID = 1;
            var ui = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("01UI/UI/InGameUIRoot/InGameUIRoot"));
            // One frame is run after instantiating the UI, before reading LevelUIButtons.instance.
            Loop.RunFrame();
            var buttons = LevelUIButtons.instance;
            try
            {
                buttons.decBetButton.onClick.Invoke();
                // The minus button at bet ID 1 keeps the bet at 1.
                Assert.Equal(1, data.CurBetID);
                // Level 10's grade allows bet ID 5, VIP 3 two more.
                buttons.maxBetButton.onClick.Invoke();
                buttons.addBetButton.onClick.Invoke();
                // Max goes to 5, and plus goes up to the VIP limit of 7.
                Assert.Equal(7, data.CurBetID);
                // The label shows the current bet formatted with thousands separators and no
                // decimals.
                Assert.Equal(data.CurBet.ToString("n0"), buttons.betText.text);
                buttons.decBetButton.onClick.Invoke();
                Assert.Equal(6, data.CurBetID);

                // Once the bet is locked, none of the three buttons change it.
                buttons.LockTheBet();
                buttons.addBetButton.onClick.Invoke();
                buttons.maxBetButton.onClick.Invoke();
                buttons.decBetButton.onClick.Invoke();
                Assert.Equal(6, data.CurBetID);
                Assert.True(buttons.betLock.activeSelf);
            }
            finally
            {
                // Runs even if an assert fails, so the UI does not stay alive for the next test.
                Loop.DestroyNow(ui);
            }
        }

        [Fact]
        public void Exp_past_the_need_levels_up_for_each_need_it_passes_and_carries_the_rest()
        {
            VipData.Instance.vipLevel.data = 1;
            data.CurLevel = 1;
            data.CurExp = 0;
            // Each level's need is read by switching CurLevel, because LevelUPNeedExp depends on
            // it. The level is set back to 1 before the gain.
            float need1 = data.LevelUPNeedExp;
            data.CurLevel = 2;
            float need2 = data.LevelUPNeedExp;
            data.CurLevel = 1;
            // 2,500 past level 1's need is past level 2's need too: one gain takes both levels.
            Assert.True(need2 < 2500);
            // A gain of need1 + 2,500 passes level 1, then level 2's need, leaving 2,500 − need2.
            data.AddCurExp(need1 + 2500);
            Assert.Equal((3, 2500 - need2), (data.CurLevel, data.CurExp));

            data.CurLevel = GameData.MaxLevel;
            // At MaxLevel a gain of a million neither raises the level nor changes the exp.
            data.AddCurExp(1e6f);
            Assert.Equal((GameData.MaxLevel, 2500 - need2), (data.CurLevel, data.CurExp));
        }

        [Fact]
        public void The_odds_control_raises_the_odds_below_the_level_target_and_lowers_them_above()
        {
            // These are the live probability entries from CardData.instance, so ProbtyCTL's writes
            // show up here directly.
            var normal = CardData.instance.allNormalProb;
            // The free spin and wild entries, looked up by their Grid symbols.
            var specials = new[] { CardData.instance.allCardProbInfo[Grid.F], CardData.instance.allCardProbInfo[Grid.W] };
            // Adding LevelCTL01 gives ProbtyCTL a machine whose wildBetProbty it updates.
            var machine = level.gameObject.AddComponent<LevelCTL01>();
            ProbtyManager.Instance.CurWinRateBet = 1;
            (data.TotalWinCredits, data.TotalCostCredits) = (100, 100);

            // Level 1 aims at 2 back for 1 spent: each normal symbol's chance takes 0.9 of the one before
            // (the first stays sure), free spins and wilds get one more place in the pool.
            data.CurLevel = 1;
            ProbtyManager.ProbtyCTL();
            // Rounding to three places lets float products compare exactly.
            Assert.Equal(new[] { 1, 0.81, 0.729 }, normal.Select(p => Math.Round(p.cardChooseProbty, 3)));
            Assert.Equal(new[] { 2, 2 }, specials.Select(p => p.cardChooseNum));
            // Tolerance is to three decimals.
            Assert.Equal(0.33f, machine.wildBetProbty, 3);

            // Level 10 aims at 0.95: the same ratio now lowers the odds, 1.05 per symbol, and keeps 3 places.
            data.CurLevel = 10;
            ProbtyManager.ProbtyCTL();
            // The same ratio at level 10 produces these values, set by the level's own target.
            Assert.Equal(new[] { 1, 0.804, 0.844 }, normal.Select(p => Math.Round(p.cardChooseProbty, 3)));
            Assert.Equal(new[] { 3, 3 }, specials.Select(p => p.cardChooseNum));
            Assert.Equal(0.3f, machine.wildBetProbty, 3);
        }

        [Fact]
        public void Page_buttons_light_the_next_dot_and_wrap_at_both_ends()
        {
            // The root starts inactive, so the component's Unity startup is held back until its
            // fields are wired.
            var root = new GameObject("Icons");
            root.SetActive(false);
            GameObject Child(string name, GameObject parent)
            {
                var go = new GameObject(name);
                go.transform.SetParent(parent.transform);
                return go;
            }
            var dots = Child("Dots", root);
            // Three dots, with images on children named Dot1 to Dot3 under the dots object.
            var images = Enumerable.Range(1, 3).Select(i => Child("Dot" + i, dots).AddComponent<Image>()).ToArray();
            var icons = root.AddComponent<LobbyUILevelIcons>();
            (icons.pageDots, icons.nextPageButton, icons.beforePageButton, icons.rateUsButton) =
                (dots, Child("Next", root).AddComponent<Button>(), Child("Before", root).AddComponent<Button>(), Child("RateUs", root).AddComponent<Button>());
            // Activating only after every field is set means the component starts with all
            // references present.
            root.SetActive(true);
            // Runs a frame to let the component's start-up code run before clicking.
            Loop.RunFrame();
            try
            {
                var lit = new List<int>();
                foreach (var button in new[] { icons.nextPageButton, icons.nextPageButton, icons.nextPageButton, icons.beforePageButton })
                {
                    button.onClick.Invoke();
                    lit.Add(icons.curPageIndex);
                    // After each click, the current page's dot has alpha 1 and the others 0.4.
                    Assert.Equal(Enumerable.Range(1, 3).Select(i => i == icons.curPageIndex ? 1f : 0.4f), images.Select(d => d.color.a));
                }
                // Next moves from page 1 to 2 to 3, wraps from 3 back to 1, and before wraps from
                // 1 to 3.
                Assert.Equal(new[] { 2, 3, 1, 3 }, lit);
            }
            finally
            {
                Loop.DestroyNow(root);
            }
        }
    }
}
