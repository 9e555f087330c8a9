/*
 * Checks leaderboards, request failures before sign-in and the debug level sender by driving
 * `Game` instances with scripted commands. The players share one storage folder and differ only by
 * `GS.DeviceId`, so each new `Game` acts as a separate player. `Board` turns the leaderboard rows
 * on screen into strings that the tests compare. Because `GS.DeviceId` is static, the first test
 * restores it in `finally`.
 */
using System.IO;
using System.Linq;
using GameSparks.Core;
using Xunit;

namespace BeatTheFood.Tests
{
    public class ServerTests
    {
        [Fact]
        public void LeaderboardsRankNamedPlayersByTheirBestSentValueAndClosingClearsThem()
        {
            string folder = Game.TempFolder();
            try
            {
                Game alice = new Game(folder);
                // Alice sends 30 and then 20, and the expected board keeps 30, so only her best
                // value counts.
                alice.Run("set NameField Alice", "tap SetNameButton", "set DebugData 30", "tap SendScoreButton", "set DebugData 20", "tap SendScoreButton", "quit");
                // The device is switched before `new Game` so that Bob is registered as a
                // different player in the same folder.
                GS.DeviceId = "second-device";
                Game bob = new Game(folder);
                bob.Run("set NameField Bob", "tap SetNameButton", "set DebugData 50", "tap SendScoreButton", "set DebugData 7", "tap SendBossButton", "quit");
                GS.DeviceId = "third-device";
                Game nameless = new Game(folder);
                // The nameless player sends 99 but never sets a name.
                nameless.Run("set DebugData 99", "tap SendScoreButton");

                nameless.Run("tap LeaderboardButton", "tap TopScoreButton", "wait 0.1");
                // The ranks start at 2 while only two rows appear, so the nameless 99 is expected
                // to hold rank 1 without a row of its own.
                Assert.Equal(new[] { "2 Bob 50", "3 Alice 30" }, Board());

                nameless.Run("tap CloseTopScoreButton", "tap BossFightButton", "wait 0.1");
                // Alice never sent a boss value, yet she is expected with 0.
                Assert.Equal(new[] { "1 Bob 7", "2 Alice 0" }, Board());
                nameless.Run("tap CloseBossFightButton", "tap TopLevelButton", "wait 0.1");
                Assert.Equal(2, Board().Length);
                nameless.Run("tap CloseTopLevelButton");
                // After closing, the content object must have no children, so old rows are not
                // left behind.
                Assert.Equal(0, BeatTheFood.Example.Scene.Find("TopLevelContent").transform.childCount);
            }
            finally
            {
                // Restores the default device ID even if an assertion fails, so later tests are
                // not affected by this change.
                GS.DeviceId = "this-device";
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Builds "rank name points" strings from each `LeaderboardItem` row, in the order
        /// `Host.Named` returns them.
        /// </summary>
        private static string[] Board()
        {
            return BeatTheFood.Example.Host.Named("LeaderboardItem").Select(item => item.GetComponent<LeaderBoardItem>())
                .Select(item => item.rankText.text + " " + item.playerNameText.text + " " + item.pointsText.text).ToArray();
        }

        [Fact]
        public void RequestsBeforeSignInFailWithTheServersError()
        {
            // With `signIn: false`, every request is expected to return the server's NOTAUTHORIZED
            // error and never to report success.
            Game game = new Game(signIn: false);
            string log = game.Run("set DebugData 5", "tap SendScoreButton", "tap SendBossButton");
            Assert.Contains("ERROR: {\"authentication\":\"NOTAUTHORIZED\"}", log);
            Assert.DoesNotContain("success", log);
        }

        [Fact]
        public void DebugSenderSendsTheTypedLevelToTheServer()
        {
            Game game = new Game();
            // The short waits give the send and the leaderboard load time to finish before the
            // board is read.
            game.Run("set NameField Carol", "tap SetNameButton", "set DebugData 42", "tap SendLevelButton", "wait 0.1");
            game.Run("tap LeaderboardButton", "tap TopLevelButton", "wait 0.1");
            Assert.Equal(new[] { "1 Carol 42" }, Board());
        }
    }
}
