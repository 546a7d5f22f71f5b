/*
 * Plays lobby scripts on a fresh device to check the VIP, player-info, rating, collection, lucky
 * star and coming-soon views. Each test reads the displayed text of each show and, where state
 * must persist, the saved prefs or a second Play on the same device. Some tests seed prefs with
 * Save before playing. One test calls VipData directly and puts its singleton state back in
 * finally, since other tests share that object. Money and N, imported from Machines, turn credit
 * strings into numbers and numbers back into strings.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Machines;

namespace Tests
{
    /// <summary>Lobby profile and extras: VIP, player info, rate us, collections, lucky stars, coming soon.</summary>
    public class ProfileTests
    {
        /// <summary>
        /// Path prefixes of the lobby credit counter and the user info form.
        /// </summary>
        const string Credits = "LobbyUIRoot/LobbyUIButton/TotalCredits", Info = "UIComForms/UIUserInfoForm/";
        const string Rate = "UIComForms/RateUsForm/", Collect = "UIComForms/CollectSysForm/";

        [Fact]
        public void J30_vip_view_shows_level_exp_still_needed_and_each_levels_benefits()
        {
            using var device = new Device();
            // Show 0 is the open VIP view. Show 1 follows CloseButton and must list nothing under
            // VipView.
            var run = device.Play("wait 5\nclick LobbyUIRoot/LobbyUIButton/VipButton\nwait 1\nshow\nclick UIComForms/VipView/CloseButton\nwait 1\nshow\n");
            Assert.Equal("1", run.At(0, "UIComForms/VipView/VipLevel"));
            Assert.Equal("100", run.At(0, "UIComForms/VipView/NeedExp")); // level 1 needs 100, none earned
            // Configs/VipInfo.json: purchase x, max bet +, hour x, daily x, level-up x (n0), exp %, piggy x.
            Assert.Equal(7, run.Under(0, "UIComForms/VipView/Benefits/").Count());
            // This is a verbatim string, so each \n is a literal backslash and n in the displayed
            // text, one per benefit.
            Assert.Equal(@"X1.0\n+0\nX1\nX1\nX1\n100%\nX1.0\n", run.At(0, "UIComForms/VipView/Benefits/Level1"));
            Assert.Equal(@"X1.6\n+6\nX2\nX2\nX2\n160%\nX1.6\n", run.At(0, "UIComForms/VipView/Benefits/Level7"));
            Assert.Empty(run.Under(1, "UIComForms/VipView/"));
        }

        [Fact]
        public void VIP_exp_carries_over_through_several_levels_and_stops_at_the_top_level()
        {
            // Points the static asset root at the project's Assets folder, so VipData can load its
            // config without a device run.
            Application.data = Path.Combine(Device.Root, "Assets");
            // VipData.Instance is shared, which is why the finally block puts the level and exp
            // back to 1 and 0 for the other tests.
            var vip = VipData.Instance;
            try
            {
                vip.vipLevel.data = 1;
                vip.curVipExp.data = 0;
                // 250 exp at level 1: 100 reach level 2 and 150 remain.
                vip.AddVipExp(250);
                Assert.Equal((2, 150), (vip.vipLevel.data, vip.curVipExp.data));
                vip.AddVipExp(2000); // 2150 - 300 - 800 = 1050, short of level 4's 2000
                Assert.Equal((4, 1050), (vip.vipLevel.data, vip.curVipExp.data));
                // At the top level the added exp is dropped, so the level stays 7 and the 1050
                // left from before is unchanged.
                vip.vipLevel.data = VipData.MaxVipLevel;
                vip.AddVipExp(100000);
                Assert.Equal((7, 1050), (vip.vipLevel.data, vip.curVipExp.data));
            }
            finally
            {
                vip.vipLevel.data = 1;
                vip.curVipExp.data = 0;
            }
        }

        [Fact]
        public void J31_player_info_shows_id_name_and_a_picked_logo_is_kept_after_a_restart()
        {
            using var device = new Device();
            // Logo is the lobby's user logo button, whose shown value names the image index in
            // use.
            const string open = "wait 5\nclick LobbyUIRoot/LobbyUIButton/UserLogoButton\nwait 1\nshow\n", Logo = "LobbyUIRoot/LobbyUIButton/UserLogoButton";
            var run = device.Play(open + $"click {Info}ChooseLogo\nwait 1\nclick {Info}ChooseLogoForm/Logos/ALogo(Clone)#3\nwait 1\nshow\n"
                + $"click {Info}ChooseLogoForm/Logos/ALogo(Clone)#7\nwait 1\nclick {Info}ChooseLogoForm/CloseButton\nwait 1\nshow\n");
            // The id is a seven-digit number in the asserted range, and the default name is player
            // followed by that id.
            string id = run.At(0, Info + "PlayerID");
            Assert.InRange(int.Parse(id), 1000000, 4999999);
            Assert.Equal("player" + id, run.At(0, Info + "PlayerName"));
            // After the choose-logo form is closed, nothing under the info form is shown.
            Assert.Empty(run.Under(2, Info));
            // A new player has logo 0; the third and then the seventh logo button pick logos 3 and 7, and the lobby logo follows.
            Assert.Equal(new[] { "image 0", "image 3", "image 7" }, Enumerable.Range(0, 3).Select(i => run.At(i, Logo)));

            // Replaying the opening on the same device acts as a restart, so the id, the name and
            // logo 7 must come back from saved state.
            run = device.Play(open);
            Assert.Equal(id, run.Last(Info + "PlayerID"));
            Assert.Equal("player" + id, run.Last(Info + "PlayerName"));
            Assert.Equal("image 7", run.Last(Logo));
        }

        [Fact]
        public void J32_rating_pays_the_local_reward_once_and_five_stars_the_store_reward_once()
        {
            using var device = new Device();
            const string rateUs = "click LobbyUIRoot/LevelIcons/RateUs\nwait 1\n";
            // Shows 0 to 4 follow: the local form opening, the three-star submit, the five-star
            // submit, the store Rate click, and a final RateUs click.
            var run = device.Play("wait 5\n" + rateUs + $"show\nclick {Rate}LocalRateForm/Stars/Star3\nclick {Rate}LocalRateForm/Submit\nwait 3\nshow\n"
                + rateUs + $"click {Rate}LocalRateForm/Stars/Star5\nclick {Rate}LocalRateForm/Submit\nwait 1\nshow\n"
                + $"click {Rate}StoreForm/Rate\nwait 3\nshow\n" + rateUs + "show\n");
            // A new player starts with 5,000 credits, so the 2,000 local reward makes the 7,000
            // asserted next.
            Assert.Equal("2,000 Credits", run.At(0, Rate + "LocalRateForm/Reward"));
            Assert.Equal(7000, Money(run.At(1, Credits)));
            Assert.Empty(run.Under(1, Rate));
            // Five stars: no second local reward, then the store prompt.
            Assert.Equal("10,000 Credits", run.At(2, Rate + "StoreForm/Reward"));
            Assert.Equal(7000, Money(run.At(2, Credits)));
            Assert.Equal(17000, Money(run.At(3, Credits)));
            // Once the store was rated, the button opens the store address without the form.
            Assert.Empty(run.Under(4, Rate));
            Assert.Equal(17000, Money(run.At(4, Credits)));
            // The two OpenURL lines come from the store form's Rate button and from the later
            // RateUs click.
            Assert.Equal(2, run.Log.Split('\n').Count(l => l.StartsWith("OpenURL: https://")));
        }

        [Fact]
        public void J33_collection_counts_saved_loot_and_a_full_theme_pays_its_loot_reward_and_resets()
        {
            using var device = new Device();
            // Seeds loot before play. Every chip of Level01 has loot: chip 4 twice on a bet of
            // 100, the others once on a bet of 50. Level02 has only chip 3, twice.
            Save(device, prefs =>
            {
                for (int i = 1; i <= 9; i++)
                {
                    prefs["float:LOOTLevel01Index" + i] = i == 4 ? 100 : 50; // the bets the loot dropped on
                    prefs["int:LOOTNUMLevel01Index" + i] = i == 4 ? 2 : 1;
                }
                prefs["float:LOOTLevel02Index3"] = 100;
                prefs["int:LOOTNUMLevel02Index3"] = 2;
            });
            // Level02's collect comes first and, being incomplete, pays nothing. Level01's collect
            // then pays and opens the loot reward form, which the last click closes.
            var run = device.Play($"wait 5\nclick LobbyUIRoot/LobbyUIButton/CollectSysButton\nwait 1\nshow\nclick {Collect}Themes/Level02/CollectButton\nwait 3\nshow\n"
                + $"click {Collect}Themes/Level01/CollectButton\nwait 3\nshow\nclick {Collect}LootRewardForm/CollectButton\nwait 1\nshow\n");
            for (int i = 1; i <= 9; i++)
            {
                Assert.Equal(i == 4 ? "2" : "1", run.At(0, $"{Collect}Themes/Level01/Chip{i}/Num"));
                Assert.Equal(i == 3 ? "2" : "0", run.At(0, $"{Collect}Themes/Level02/Chip{i}/Num"));
                // After the payout, Level01's counts are back to 0 both on screen and in prefs.
                Assert.Equal("0", run.At(2, $"{Collect}Themes/Level01/Chip{i}/Num"));
                Assert.Equal(0, (int)Prefs(device)["int:LOOTNUMLevel01Index" + i]);
            }
            // An incomplete theme pays nothing; the full one pays 2-5x the sum of its values (500).
            Assert.Equal(5000, Money(run.At(1, Credits)));
            Assert.Empty(run.Under(1, Collect + "LootRewardForm/"));
            // coins is the payout above the 5,000 starting credits. The 500 is eight chips at 50
            // plus chip 4 at 100, and 2 to 5 times that bounds the payout to 1,000 to 2,500.
            double coins = Money(run.At(2, Credits)) - 5000;
            Assert.InRange(coins, 1000, 2500);
            Assert.Equal("Credits:" + N(coins, 0), run.At(2, Collect + "LootRewardForm/Credits"));
            // Substring(9) drops the nine-character label before the diamond count, which must be
            // 0 to 50.
            Assert.InRange(int.Parse(run.At(2, Collect + "LootRewardForm/Diamonds").Substring(9)), 0, 50);
            // Level02 keeps its chip 3 count, since only the theme that paid is reset.
            Assert.Equal("2", run.At(2, $"{Collect}Themes/Level02/Chip3/Num"));
            Assert.Empty(run.Under(3, Collect + "LootRewardForm/"));
        }

        [Fact]
        public void J33_a_round_in_a_machine_drops_loot_that_the_levels_loots_button_shows_counted()
        {
            using var device = new Device { Seed = 25 };
            // Enters machine 1, spins once, waits for the round to end, then opens the loots view
            // from the machine UI.
            var run = device.Play(Enter(1) + Spin + "wait 6\nclick " + UI + "LootsButton\nwait 1\nshow\n");
            // On this seed the round's loot roll (lootProbty 0.2) hits: one chip 1-9, worth the bet of 100.
            int chip = Assert.Single(Enumerable.Range(1, 9), i => run.Last($"{Collect}Themes/Level01/Chip{i}/Num") != "0");
            Assert.Equal("1", run.Last($"{Collect}Themes/Level01/Chip{chip}/Num"));
            // The drop is saved as the bet in the float key and a count of 1 in the int key.
            Assert.Equal((100.0, 1), ((double)Prefs(device)["float:LOOTLevel01Index" + chip], (int)Prefs(device)["int:LOOTNUMLevel01Index" + chip]));
        }

        [Fact]
        public void J34_lucky_star_totals_show_and_coming_soon_opens_and_closes()
        {
            using var device = new Device();
            // Seeds 12 stars and 1234.25 points. The point counter shows whole units with a
            // thousands separator, so 1,234.
            Save(device, p => { p["int:LuckyStarData_LuckyStarNum"] = 12; p["float:LuckyStarData_LuckyPoint"] = 1234.25; });
            var run = device.Play("wait 5\nshow\nclick LobbyUIRoot/LobbyUIButton/ComingSoonButton\nwait 1\nshow\nclick UIComingSoon/CloseButton\nwait 1\nshow\n");
            Assert.Equal("12", run.At(0, "LobbyUIRoot/LobbyUIButton/LuckyStarUI/LuckyStarNum"));
            Assert.Equal("1,234", run.At(0, "LobbyUIRoot/LobbyUIButton/LuckyStarUI/LuckyPoint"));
            // Show 0 comes before the button, so the tip is absent. Show 2 follows CloseButton,
            // and the tip is gone again.
            Assert.Null(run.At(0, "UIComingSoon/Tips"));
            Assert.Equal("Coming Soon", run.At(1, "UIComingSoon/Tips"));
            Assert.Null(run.At(2, "UIComingSoon/Tips"));
        }
    }
}
