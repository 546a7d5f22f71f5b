/*
 * Plays scripted sessions on a fresh Device and checks the lobby's time-based rewards: the daily
 * bonus, the hourly collect with its lamps and wheel, and the per-minute second reward. Prefs are
 * seeded with Save before a Play, and the script's "wait", "click" and "show" steps drive the
 * game. Each "show" records a snapshot that run.At reads by index, and run.Last reads the final
 * one. Credits and saved prefs are then compared with values derived from the VIP multipliers. A
 * second Play on the same device keeps its prefs, which is how the once-a-day rule is checked.
 * DailyStreakTests drives DaliyBonusData directly by setting the internet time on
 * ConnectInternet.instance.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Machines;

namespace Tests
{
    /// <summary>Lobby bonuses on internet time (the TimeSite): daily bonus, hourly collect and wheel, second reward.</summary>
    public class LobbyBonusTests
    {
        /// <summary>
        /// Daily and Second end in a slash so that child names can be appended directly, as in
        /// Daily + "CurDay".
        /// </summary>
        const string Credits = "LobbyUIRoot/LobbyUIButton/TotalCredits", Daily = "UIComForms/DailyBonusForm/";
        const string Hourly = "LobbyUIRoot/UICollectBonus/CollectButton", Second = "LobbyUIRoot/UISecondRewardForm/Form/";
        /// <summary>
        /// At VIP 3 the daily 1,000 becomes 1,400, so a balance starting at 5,000 ends at 6,400.
        /// </summary>
        const float Vip3Daily = 1.4f, Vip3Hour = 1.4f; // Configs/VipInfo.json, level 3 (no slot x 1.4 is another slot)
        /// <summary>
        /// Only membership is tested: the balance after the wheel must equal 5,000 plus one of
        /// these times Vip3Hour. Their order does not matter.
        /// </summary>
        static readonly float[] Wheel = { 660, 20000, 1800, 1300, 1100, 3000, 1500, 4000, 7777, 1300, 3100, 1500 };

        [Fact]
        public void J27_daily_bonus_shows_the_week_pays_today_times_vip_and_once_a_day()
        {
            using var device = new Device();
            // Prefs are written before Play so that the session starts at VIP level 3.
            Save(device, p => p["int:VipData_VipLevel"] = 3);
            // Show 0 is the open form before collecting, and show 1 is taken four seconds after
            // the collect click.
            var run = device.Play("wait 5\nclick LobbyUIRoot/ShowDailyBonusButton\nwait 2\nshow\n"
                + $"click {Daily}CollectButton\nwait 4\nshow\n");
            // Day n of the week is expected to read n thousand credits. The expected text holds a
            // backslash and an n where the label breaks.
            for (int day = 1; day <= 7; day++)
                Assert.Equal(N(day, 0) + ",000\\ncredits", run.At(0, Daily + "Bonuses/" + day));
            Assert.Equal("DAY 1:", run.At(0, Daily + "CurDay"));
            Assert.Equal("1,000.00", run.At(0, Daily + "CurRewardValue"));
            Assert.Equal("+500.00  Lucky Points", run.At(0, Daily + "LuckyPoints"));
            // A null read means the path was absent from the show, so "check tomorrow" is hidden
            // before the collect.
            Assert.Null(run.At(0, Daily + "CheckTomorrow"));
            // 5,000 + 1,000 × 1.4 = 6,400, compared to two decimals.
            Assert.Equal(5000 + 1000 * Vip3Daily, Money(run.Last(Credits)), 2);
            Assert.NotNull(run.Last(Daily + "CheckTomorrow"));

            // The same day, after a restart: 500 lucky points kept, the form offers no collect.
            run = device.Play($"wait 5\nshow\nclick LobbyUIRoot/ShowDailyBonusButton\nwait 2\nshow\nclick {Daily}CollectButton\nwait 4\nshow\n");
            // The lucky point counter is read at the first show of the second session, before the
            // form opens.
            Assert.Equal("500", run.At(0, "LobbyUIRoot/LobbyUIButton/LuckyStarUI/LuckyPoint"));
            Assert.NotNull(run.At(1, Daily + "CheckTomorrow"));
            // Clicking an inactive object does not throw; the run records it as an error line,
            // which proves there is no collect button.
            Assert.Contains("! no active object " + Daily + "CollectButton", run.Errors);
            // The balance is still 6,400, so the second day-one collect paid nothing.
            Assert.Equal(5000 + 1000 * Vip3Daily, Money(run.Last(Credits)), 2);

            // The lucky points paid are the day's shown on the form (here set remotely to 300).
            using var other = new Device();
            // Remote settings are written before the session starts, so the form reads the 300
            // from its first show.
            File.WriteAllText(other.RemoteSettings, "{\"dailyBonusBaseLuckyPoints\": 300}");
            run = other.Play($"wait 5\nclick LobbyUIRoot/ShowDailyBonusButton\nwait 2\nshow\nclick {Daily}CollectButton\nwait 4\n");
            Assert.Equal("+300.00  Lucky Points", run.At(0, Daily + "LuckyPoints"));
            // The saved lucky points equal the 300 shown on the form rather than the default 500.
            Assert.Equal(300, Saved(other, "float:LuckyStarData_LuckyPoint"));
        }

        [Fact]
        public void J27_with_the_time_site_down_the_daily_bonus_ends_in_the_time_out_form()
        {
            // With the time site unreachable, no internet day is known.
            using var device = new Device { TimeSiteUp = false };
            // The six-second wait gives the time request long enough to fail before the show.
            var run = device.Play("wait 5\nclick LobbyUIRoot/ShowDailyBonusButton\nwait 6\nshow\n"
                + "click GameManager/TimeOutForm/CloseButton\nwait 1\nshow\n");
            Assert.NotNull(run.At(0, "GameManager/TimeOutForm/Tips"));
            // No element under the daily form is present, so the form never opened.
            Assert.Empty(run.Under(0, Daily));
            // After the close button, the tips path is gone from the final show.
            Assert.Null(run.Last("GameManager/TimeOutForm/Tips"));
        }

        [Fact]
        public void J28_hourly_collect_pays_by_level_and_vip_lights_lamps_and_all_lit_spins_the_wheel()
        {
            using var device = new Device();
            // Level 4 and VIP 3 together set the hourly pay checked below.
            Save(device, p => { p["int:VipData_VipLevel"] = 3; p["int:GameData_CurLevel"] = 4; });
            // (4 × 50 + 100) × 1.4 = 420 per hourly collect.
            float hour = (4 * 50 + 100) * Vip3Hour;

            // A new save starts with every lamp lit: SPIN opens the wheel, which pays its slot; the
            // hourly collect is then due (nothing collected yet), pays and lights the first lamp.
            var run = device.Play($"wait 5\nshow\nclick {Hourly}\nwait 1\nclick UIComForms/Turntable/spinButton\nwait 12\nshow\n"
                + $"click {Hourly}\nwait 5\nshow\n");
            // Show 0 precedes any click, so the button reads SPIN because every lamp is lit.
            Assert.Equal("SPIN", run.At(0, Hourly + "/Text"));
            double afterWheel = Money(run.At(1, Credits));
            // A 0.01 tolerance absorbs float rounding. For example, slot 660 gives 5,000 + 924 =
            // 5,924.
            Assert.Contains(Wheel, v => Math.Abs(5000 + v * Vip3Hour - afterWheel) < 0.01);
            Assert.Empty(run.Under(1, "UIComForms/Turntable"));
            Assert.Equal("COLLECT", run.At(1, Hourly + "/Text"));
            // The hourly collect adds exactly 420 on top of the wheel's pay.
            Assert.Equal(afterWheel + hour, Money(run.Last(Credits)), 2);
            var left = run.Last(Hourly + "/Text").Split(':').Select(int.Parse).ToArray();
            // The countdown text is split into hours, minutes and seconds. It must be within ten
            // seconds of a full hour after the five-second wait.
            Assert.InRange(left[0] * 3600 + left[1] * 60 + left[2], 3590, 3600);
            var prefs = Prefs(device);
            // One lamp is now lit.
            Assert.Equal(1, (int)prefs["int:UICollectBonus_CollectTime"]);

            // An hour later with four lamps lit: the collect is due, pays, lights the fifth and arms the wheel.
            Save(device, p => { p["int:UICollectBonus_CollectTime"] = 4; p["int:UICollectBonus_LastCollectTime"] = (int)p["int:UICollectBonus_LastCollectTime"] - 3601; });
            run = device.Play($"wait 5\nshow\nclick {Hourly}\nwait 5\nshow\n");
            Assert.Equal("COLLECT", run.At(0, Hourly + "/Text"));
            // Two hourly collects, 840 in all, are now on top of the wheel's pay.
            Assert.Equal(afterWheel + 2 * hour, Money(run.Last(Credits)), 2);
            // The collect lit the fifth lamp, so the button turns back to SPIN.
            Assert.Equal("SPIN", run.Last(Hourly + "/Text"));
        }

        [Fact]
        public void J29_second_reward_grows_60_a_minute_in_the_lobby_and_collect_pays_it()
        {
            using var device = new Device();
            // The first 65 seconds in the lobby accrue one minute. Another 60 seconds with the
            // form closed accrue a second minute.
            var run = device.Play($"wait 65\nclick LobbyUIRoot/SecondRewardButton\nwait 1\nshow\nclick {Second}CloseButton\nwait 60\n"
                + $"click LobbyUIRoot/SecondRewardButton\nwait 1\nshow\nclick {Second}CollectButton\nwait 4\nshow\n");
            Assert.Equal("60", run.At(0, Second + "CurReward"));
            Assert.Equal("120", run.At(1, Second + "CurReward"));
            Assert.Equal("120", run.At(1, Second + "TotalReward"));
            // Collecting resets the current reward to zero.
            Assert.Equal("0", run.Last(Second + "CurReward"));
            // 5,000 + 120 collected.
            Assert.Equal("5,120.00", run.Last(Credits));
        }
    }

    /// <summary>The daily streak (DaliyBonusData) on the day the internet time gives.</summary>
    public class DailyStreakTests
    {
        [Fact]
        public void Next_day_continues_the_streak_past_day_7_back_to_1_and_a_missed_day_restarts_it()
        {
            // A new ConnectInternet component replaces the static instance so that connectTime can
            // be set by hand for each check.
            ConnectInternet.instance = new GameObject("Time").AddComponent<ConnectInternet>();
            var data = DaliyBonusData.GetInstance();
            // Day(n) is the n-th day of a fixed year, so day-of-year arithmetic stays simple.
            DateTime Day(int dayOfYear) => new DateTime(2019, 1, 1).AddDays(dayOfYear - 1);
            data.LastCollectBonusDay = 100;
            data.LastCollectBonusIndex = 3;

            ConnectInternet.instance.connectTime = Day(100);
            Assert.False(data.CanCollectBonus());
            // On the day already collected, the current index is 0.
            Assert.Equal(0, data.GetCurBonusIndex());

            ConnectInternet.instance.connectTime = Day(101);
            Assert.True(data.CanCollectBonus());
            // The day after day 100 continues the streak from index 3 to index 4, which pays
            // 4,000.
            Assert.Equal(4000, data.CollectDailyBonus());
            Assert.Equal((101, 4), (data.LastCollectBonusDay, data.LastCollectBonusIndex));

            data.LastCollectBonusIndex = 7;
            ConnectInternet.instance.connectTime = Day(102);
            // After index 7, the next day wraps back to 1.
            Assert.Equal(1, data.GetCurBonusIndex());

            ConnectInternet.instance.connectTime = Day(103);
            data.LastCollectBonusIndex = 2;
            // Day 103 skips day 102 after the collect on day 101, so the streak restarts at 1
            // whatever the stored index.
            Assert.Equal(1, data.GetCurBonusIndex());
        }
    }
}
