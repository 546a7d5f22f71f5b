/*
 * Buys through the lobby shop, the sale form, the piggy bank and the video ad on a scripted
 * device. It checks what each form shows, the credit counter and the saved prefs. A plain Device
 * makes store purchases fail, while PaidStore = true lets them complete, so tests whose outcome
 * depends on this run both ways. Remote settings and prefs files are written before Play to switch
 * on the sale or to seed the bank. PiggyBankRuleTests calls PiggyBankData directly to check the
 * saving rate and the cap.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.Machines;

namespace Tests
{
    /// <summary>The shop, the sale form, the piggy bank and the video ad, played from the lobby.</summary>
    public class ShopTests
    {
        /// <summary>
        /// Path prefixes for the lobby buttons, the shop items, the purchase result form and the
        /// piggy bank. Start waits out the lobby's startup before any click.
        /// </summary>
        const string Lobby = "LobbyUIRoot/LobbyUIButton/", Shop = "UIComForms/Shop/Items/", Result = "UIComForms/BuyResultForm/",
            Piggy = "UIComForms/UIPiggyBank/", Start = "wait 5\n";

        [Fact]
        public void J35_the_shop_lists_the_store_products_and_only_a_paid_buy_pays()
        {
            using (var device = new Device())
            {
                // Shows 0, 3, 4, 5 and 6 are the shop opened from the lobby buy button, the lobby
                // credits, the lobby menu, the machine's buy button and the machine's credits.
                // Show 1 follows the buy and show 2 follows closing.
                var run = device.Play(Start + "click " + Lobby + "BuyCreditsButton\nwait 1\nshow\nclick " + Shop + "dollor2p99/BuyButton\nwait 3\nshow\n" +
                    "click " + Result + "OkButton\nclick UIComForms/Shop/CloseButton\nwait 1\nshow\nclick " + Lobby + "TotalCredits\nwait 1\nshow\n" +
                    "click UIComForms/Shop/CloseButton\nwait 1\nclick " + Lobby + "MenuButton\nwait 1\nclick UIComForms/LobbyMainMenu/BuyCreditsButton\nwait 1\nshow\n" +
                    // In a machine: its buy button and its credit counter (the in-game menu's buy is J13's, no credits J4's).
                    "click UIComForms/Shop/CloseButton\n" + ToLevel(1) + "click " + UI + "BuyCreditsButton\nwait 1\nshow\n" +
                    "click UIComForms/Shop/CloseButton\nwait 1\nclick " + UI + "TotalCredits\nwait 1\nshow\n");
                Assert.Empty(run.Errors);
                // Every way into the shop must list exactly these six products, in this order,
                // among the items that have a price.
                string[] products = { "dollor1p99", "dollor2p99", "dollor4p99", "dollor9p99", "dollor19p99_12m", "dollor49p99" };
                foreach (int show in new[] { 0, 3, 4, 5, 6 })
                    Assert.Equal(products.Select(p => Shop + p + "/Price"), run.Under(show, Shop).Where(k => k.EndsWith("/Price")));
                Assert.Equal(new[] { "$2.99", "250,000", "+6,000  Lucky Points", "+600 VIP-Points" },
                    new[] { "Price", "Credits", "LuckyPoints", "VipPoints" }.Select(t => run.At(0, Shop + "dollor2p99/" + t)));
                // Without enableOnsale, the sale form does not open.
                Assert.Empty(run.Under(0, "UIComForms/SpecailOffer"));
                Assert.Equal("Purchase failed", run.At(1, Result + "FailedTips"));
                Assert.Null(run.At(1, Result + "SuccessTips/Text"));
                Assert.Equal("5,000.00", run.At(1, Lobby + "TotalCredits"));
                Assert.Empty(run.Under(2, "UIComForms/Shop"));
                // The failed buy leaves credits at the starting 5,000 and saves no lucky points.
                Assert.Equal(0, Saved(device, "float:LuckyStarData_LuckyPoint"));
            }
            using (var device = new Device { PaidStore = true })
            {
                var run = device.Play(Start + "click " + Lobby + "BuyCreditsButton\nwait 1\nclick " + Shop + "dollor2p99/BuyButton\nwait 3\nshow\n");
                // 600 VIP points: 100 take VIP 1 to 2, 300 take 2 to 3, 200 are left; VIP 3 buys credits at x1.2.
                Assert.Equal("You get 300,000 credits!", run.Last(Result + "SuccessTips/Text"));
                Assert.Null(run.Last(Result + "FailedTips"));
                // The 300,000 credits are added to the starting 5,000.
                Assert.Equal("305,000.00", run.Last(Lobby + "TotalCredits"));
                // Saved afterwards: VIP level 3, 200 leftover exp, and the product's 6,000 lucky
                // points.
                Assert.Equal(new double[] { 3, 200, 6000 },
                    new[] { "int:VipData_VipLevel", "int:VipData_CurVipExp", "float:LuckyStarData_LuckyPoint" }.Select(k => Saved(device, k)));
            }
        }

        [Fact]
        public void J36_with_enableOnsale_the_sale_form_opens_in_the_lobby_and_sells()
        {
            using var device = new Device { PaidStore = true };
            // With enableOnsale in the remote settings, the sale form is already open at the first
            // show, without any button being clicked.
            File.WriteAllText(device.RemoteSettings, "{\"enableOnsale\": true}");
            const string Sale = "UIComForms/SpecailOffer/Items/";
            var run = device.Play("wait 3\nshow\nclick " + Sale + "sale0p99/BuyButton\nwait 3\nshow\n");
            // The sale form lists exactly these five offers, in this order.
            Assert.Equal(new[] { "sale0p99", "onsale0p99test", "onsale0p991000k", "sale1p99", "onsale4p99test" }.Select(p => Sale + p + "/Credits"),
                run.Under(0, Sale).Where(k => k.EndsWith("/Credits")));
            Assert.Equal("500,000", run.At(0, Sale + "sale0p99/Credits"));
            Assert.Equal("You get 500,000 credits!", run.Last(Result + "SuccessTips/Text"));
            Assert.Equal("505,000.00", run.Last(Lobby + "TotalCredits"));
        }

        [Fact]
        public void J37_the_piggy_bank_shows_its_credits_and_breaks_only_when_paid()
        {
            // Opens the bank, shows it, presses break, then shows the purchase result.
            const string Open = Start + "click " + Lobby + "PiggyBankButton\nwait 2\nshow\nclick " + Piggy + "BreakButton\nwait 3\nshow\n";
            using (var device = new Device())
            {
                var run = device.Play(Open);
                // A new bank holds 120,000 of a level-1 cap of 1 x 10,000 + 120,000; its value is credits / 50,000 dollars.
                Assert.Equal(new[] { "120,000", "92.31%", "$2.40" }, new[] { "Credits", "MaxSave", "Value" }.Select(t => run.At(0, Piggy + t)));
                Assert.Equal("Purchase failed", run.Last(Result + "FailedTips"));
                Assert.Equal("5,000.00", run.Last(Lobby + "TotalCredits"));
                Assert.Equal("120,000", run.Last(Piggy + "Credits"));
            }
            using (var device = new Device { PaidStore = true })
            {
                // Seeds the bank with 125,000, so a paid break can be told apart from a new bank.
                File.WriteAllText(device.Prefs, "{\"float:PiggyBackData_SavedCredits\": 125000}");
                var run = device.Play(Open);
                Assert.Equal("125,000", run.At(0, Piggy + "Credits"));
                Assert.Equal("You get 125,000 credits!", run.Last(Result + "SuccessTips/Text"));
                Assert.Equal("130,000.00", run.Last(Lobby + "TotalCredits"));
                // After breaking, the bank refills to the new-bank 120,000 and saves that value.
                Assert.Equal("120,000", run.Last(Piggy + "Credits"));
                Assert.Equal(120000, Saved(device, "float:PiggyBackData_SavedCredits"));
            }
        }

        [Fact]
        public void J38_the_ad_button_plays_a_video_ad_that_pays_credits_lucky_points_and_a_bonus()
        {
            using var device = new Device();
            // Show 0 is the ad form with its reward. Show 1 comes after watching and a five-second
            // wait, when the form has closed.
            var run = device.Play(Start + "click " + Lobby + "AdButton\nwait 1\nshow\nclick UIComForms/VedioAdForm/WatchButton\nwait 5\nshow\n");
            Assert.Equal("1,000.00 Credits", run.At(0, "UIComForms/VedioAdForm/Reward"));
            Assert.Equal("+50.00 Lucky Points", run.At(0, "UIComForms/VedioAdForm/RewardLuckyPoints"));
            Assert.Empty(run.Under(1, "UIComForms/VedioAdForm"));
            // The tip text holds literal backslash-n pairs, and the group captures the bonus
            // amount.
            var tips = Regex.Match(run.Last("UIComForms/UIAdBonusForm/Tips"), @"^1,000\\n\+([\d,]+) BONUS\\nCREDITS$");
            Assert.True(tips.Success);
            double bonus = Money(tips.Groups[1].Value);
            Assert.Contains(bonus, new double[] { 500, 5000, 50000, 500000, 10000000 });
            // Expected credits are the 5,000 start plus the 1,000 reward plus whichever bonus was
            // drawn.
            Assert.Equal(N(5000 + 1000 + bonus), run.Last(Lobby + "TotalCredits"));
            Assert.Equal(50, Saved(device, "float:LuckyStarData_LuckyPoint"));
        }
    }

    public class PiggyBankRuleTests
    {
        [Fact]
        public void A_bet_saves_15_percent_into_the_bank_up_to_the_levels_cap()
        {
            // Loads the asset config so the bank singleton can read its cap without a device.
            UnityEngine.Application.data = Path.Combine(Device.Root, "Assets");
            var bank = PiggyBankData.GetInstance();
            bank.ResetPiggyBank();
            Assert.Equal(120000, bank.SavedCredits);
            // A bet of 20,000 saves 15%, which is 3,000.
            PiggyBankData.AddCredits(20000);
            Assert.Equal(123000, bank.SavedCredits);
            PiggyBankData.AddCredits(1000000);
            // A bet of 1,000,000 would save 150,000, past the cap, so the total stops at the
            // current level's cap.
            Assert.Equal(GameData.gameData.CurLevel * 10000 + 120000, bank.SavedCredits);
        }
    }
}
