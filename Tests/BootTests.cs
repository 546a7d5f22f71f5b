/*
 * Boots a fresh device into the lobby and checks its starting credits, level and experience, then
 * edits that device's save and boots again to see the saved level.
 */
using Xunit;
using static Tests.Machines;

namespace Tests
{
    public class BootTests
    {
        [Fact]
        public void J1_new_game_boots_into_the_lobby()
        {
            using var device = new Device();
            var run = device.Play("wait 5\nshow\n");
            Assert.Equal("5,000.00", run.Last("LobbyUIRoot/LobbyUIButton/TotalCredits"));
            Assert.Equal("1", run.Last("LobbyUIRoot/LobbyUIButton/CurLevel"));
            Assert.Equal("0.00%", run.Last("LobbyUIRoot/LobbyUIButton/CurExp"));

            // A saved level up to the top level (150) is kept on the next start.
            Save(device, p => p["int:GameData_CurLevel"] = 130);
            // The same Device keeps its save file between runs, so this second Play is a restart
            // that reads the edited level.
            Assert.Equal("130", device.Play("wait 5\nshow\n").Last("LobbyUIRoot/LobbyUIButton/CurLevel"));
        }
    }
}
