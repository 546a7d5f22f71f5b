/*
 * Drives a fresh device through lobby scripts of clicks, waits, typing and shows. It then checks
 * what each show displays and what the device's database file holds under the Root key. Db
 * reparses that file on every call, so each read sees what the most recent Play wrote, and Uid
 * needs exactly one user to exist. The chat and mail tests post through the UI, read the stored
 * record back, and rebuild the expected on-screen line from it. A second Play on the same device
 * checks what survives a restart.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;
using static Tests.Machines;

namespace Tests
{
    public class OnlineTests
    {
        /// <summary>
        /// Root is the top-level key of the database document. Form and Mail are path prefixes of
        /// the chat form and the mail views, joined to element names in the scripts.
        /// </summary>
        const string Root = "gKkiPGzFW9XnPufu9VNPpkheg0P2", Form = "LobbyUIRoot/ChartForm/", Mail = "LobbyUIRoot/EmailViews/";

        /// <summary>
        /// Rereads and parses the whole database file on each call instead of caching it, so a test
        /// can call it after any Play and never read an older snapshot.
        /// </summary>
        static JsonObject Db(Device d) => (JsonObject)JsonNode.Parse(File.ReadAllText(d.Database))[Root];

        /// <summary>
        /// Assert.Single fails the test unless the users object has exactly one entry, so this both
        /// finds the signed-in user's id and checks that no second account was made.
        /// </summary>
        static string Uid(Device d) => Assert.Single(Db(d)["users"].AsObject()).Key;

        /// <summary>The mail titles listed in the n-th show.</summary>
        static string[] Titles(Run run, int show) => Listed(run, show, Mail + "List/Mail(Clone)/title: ");

        [Fact]
        public void J39_lobby_signs_in_with_the_device_and_posts_the_user_and_mail_folder()
        {
            using var device = new Device();
            // The first click comes before any wait, so the chart button is not active yet and
            // gives the one error asserted below. The second click, after the five-second wait,
            // opens the form.
            var run = device.Play("click LobbyUIRoot/ChartButton\nwait 5\nclick LobbyUIRoot/ChartButton\nshow\n");
            Assert.Equal(new[] { "! no active object LobbyUIRoot/ChartButton" }, run.Errors);
            // An empty content string means the chat form opened with no messages in it.
            Assert.Equal("", run.Last(Form + "Content"));
            var uid = Uid(device);
            var user = Db(device)["users"][uid];
            Assert.Equal(1, (int)user["curLevel"]);
            Assert.Equal(5000, (int)user["curCoins"]);
            Assert.StartsWith("Player", (string)user["userName"]);
            Assert.Equal(10000, (long)Db(device)["UserEmail"][uid]["SystemEmail"]["senderTime"]);
            // The account's password is not the device identifier that names it.
            var password = (string)JsonNode.Parse(File.ReadAllText(device.Database))["__local_auth_users__"][uid]["password"];
            Assert.NotEqual(UnityEngine.SystemInfo.deviceUniqueIdentifier, password);

            // A second Play on the same device acts as a restart. Sign-in must reuse the stored
            // account, with the same uid and no sign-in error logged, and the mail folder flag is
            // then 1.
            var again = device.Play("wait 5\nclick LobbyUIRoot/ChartButton\nshow\n");
            Assert.Empty(again.Errors);
            Assert.DoesNotContain("SignInWithEmailAndPasswordAsync encountered an error", again.Log);
            Assert.Equal(uid, Uid(device));
            Assert.Equal(1, (int)Db(device)["users"][uid]["isCreateEmailData"]);
        }

        [Fact]
        public void J40_lobby_chat_posts_a_message_with_name_level_and_time_and_keeps_it()
        {
            using var device = new Device();
            // The first send has an empty input and the 201-character one is too long, so neither
            // is stored. hello is posted, and again, sent one second later, is not stored either,
            // as the single stored message below confirms.
            var run = device.Play("wait 5\nclick LobbyUIRoot/ChartButton\nclick " + Form + "SendButton\n"
                + "type " + Form + "Input " + new string('x', 201) + "\nclick " + Form + "SendButton\n"
                + "type " + Form + "Input hello\nclick " + Form + "SendButton\nwait 1\n"
                + "type " + Form + "Input again\nclick " + Form + "SendButton\nwait 1\nshow\n"
                + "click " + Form + "CloseButton\nshow\n");
            var sent = Assert.Single(Db(device)["ChartRooms"]["CommonChartMessage"].AsObject()).Value;
            // The stored time is a file-time tick count kept as a JSON double. It is turned into
            // the local short time string that the chat line shows.
            var time = DateTime.FromFileTimeUtc((long)(double)sent["time"]).ToLocalTime().ToShortTimeString();
            // The expected line starts with a literal backslash and n, not a newline, followed by
            // the name, the level tag, the time and the text.
            var line = "\\n" + (string)Db(device)["users"][Uid(device)]["userName"] + "(LV1)(" + time + ")hello";
            // At(-2, ...) reads the next-to-last show, taken before CloseButton. The last show
            // comes after closing and has no content element at all, hence null.
            Assert.Equal(line, run.At(-2, Form + "Content"));
            Assert.Null(run.Last(Form + "Content"));

            // After the restart, the same message is read back from the database into the form.
            var again = device.Play("wait 5\nclick LobbyUIRoot/ChartButton\nshow\n");
            Assert.Equal(line, again.Last(Form + "Content"));
        }

        [Fact]
        public void J40_machine_chat_refuses_early_and_long_messages_with_its_tip_and_keeps_a_sent_one()
        {
            using var device = new Device();
            // Send clicks the send button and waits one second, so every send is followed by a
            // pause before the next step.
            const string Chat = "InGameUIRoot/ChartUI/", Type = "type " + Chat + "Input ", Send = "click " + Chat + "SendButton\nwait 1\n";
            // Shows 0 to 4 follow: the early hi, the 300-character message after the sleep, hello
            // and then again, closing the panel, and reopening it.
            var run = device.Play(Enter(1) + "click InGameUIRoot/ChartButton\nwait 1\n" + Type + "hi\n" + Send
                + "show\nsleep\n" + Type + new string('x', 300) + "\n" + Send + "show\n" + Type + "hello\n" + Send + Type + "again\n" + Send + "show\n"
                + "click " + Chat + "CloseButton\nwait 1\nshow\nclick InGameUIRoot/ChartButton\nwait 1\nshow\n");
            // Sends are refused for 10 s after the panel opens and after a post; 300 characters are too many.
            Assert.Equal(new[] { "Waitting...", "Message content length should less then 300", "Waitting..." }, new[] { 0, 1, 2 }.Select(i => run.At(i, Chat + "Tips")));
            var sent = Assert.Single(Db(device)["ChartRooms"]["CommonChartMessage"].AsObject()).Value;
            // Only hello was stored, tagged with the player's level 1.
            Assert.Equal(("hello", 1), ((string)sent["content"], (int)sent["userLv"]));
            var time = DateTime.FromFileTimeUtc((long)(double)sent["time"]).ToLocalTime().ToShortTimeString();
            // Unlike the lobby line, the in-machine chat line has no level tag.
            var line = "\\n" + (string)Db(device)["users"][Uid(device)]["userName"] + "(" + time + ")hello";
            // Shows 0 and 1 have no posts and show 2 has hello. Show 3 comes after the panel
            // closed, so it has no content element, and show 4, after reopening, lists hello
            // again.
            Assert.Equal(new[] { "", "", line, null, line }, new[] { 0, 1, 2, 3, 4 }.Select(i => run.At(i, Chat + "Content")));
        }

        [Fact]
        public void J41_mail_check_lists_system_and_personal_mail_and_a_read_one_stays_hidden()
        {
            using var device = new Device();
            // A first Play creates the account and the database, so mail can be injected by
            // editing the file before the next Play.
            device.Play("wait 5\n");
            var all = (JsonObject)JsonNode.Parse(File.ReadAllText(device.Database));
            // Replaces the global system mail with two entries, and the next line adds one
            // personal mail to this user's folder.
            all[Root]["SystemEmail"] = JsonNode.Parse("{\"1001\": {\"senderTime\": 1001, \"title\": \"Welcome\"}, \"1002\": {\"senderTime\": 1002, \"title\": \"Update\"}}");
            all[Root]["UserEmail"][Uid(device)]["2001"] = JsonNode.Parse("{\"senderTime\": 2001, \"title\": \"Gift\"}");
            File.WriteAllText(device.Database, all.ToJsonString());
            // check signs in, opens the mail view, presses its check button and shows the list.
            const string check = "wait 5\nclick LobbyUIRoot/EmailButton\nwait 1\nclick " + Mail + "CheckButton\nwait 1\nshow\n";

            // The first checkButton belongs to the first listed row, Welcome. #2 is the second row
            // once the list has refreshed, which by then is Gift.
            var run = device.Play(check + "click " + Mail + "List/Mail(Clone)/checkButton\nwait 1\nshow\nclick " + Mail + "List/Mail(Clone)#2/checkButton\nwait 1\nshow\n");
            Assert.Equal(new[] { "Welcome", "Update", "Gift" }, Titles(run, 0));
            Assert.Equal(new[] { "Update", "Gift" }, Titles(run, 1));
            // The read state of system mail is stored as id_flag pairs, each ended by a bar: 1001
            // carries -1 after its row was clicked, and 1002 keeps 0.
            Assert.Equal("1001_-1|1002_0|", (string)Db(device)["UserEmail"][Uid(device)]["SystemEmail"]["content"]);
            // The personal mail's row deletes it from the user's mail folder.
            Assert.Equal(new[] { "Update" }, Titles(run, 2));
            Assert.Null(Db(device)["UserEmail"][Uid(device)]["2001"]);

            // A second check lists each mail once.
            run = device.Play(check + "click " + Mail + "CheckButton\nwait 1\nshow\n");
            // Both the first check and the repeated one list Update alone, so the read Welcome
            // stays hidden and no row is listed twice.
            Assert.Equal(new[] { "Update" }, Titles(run, 0));
            Assert.Equal(new[] { "Update" }, Titles(run, 1));
        }
    }
}
