/*
 * Covers start-up and first use: signing in after the preloading screen, registering a name once
 * per storage folder, and the progress shown on the home screen after the first boss. Each test
 * creates a `Game` over a temporary folder. A second `Game` on the same folder then checks what
 * the first one saved.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace BeatTheFood.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartSignsInAfterTheLoaderAndShowsHome()
        {
            Game game = new Game(signIn: false);
            // Each of the four incomplete commands logs "Bad command" once, so splitting the log
            // gives 5 pieces and the count is 5 - 1 = 4.
            Assert.Equal(4, game.Run("tap", "touch 5", "wait x", "set").Split("Bad command").Length - 1);
            Assert.True(Game.IsShown("PreloadingScreen"));
            Assert.False(Game.IsShown("HomeScreen"));
            // The language is expected to be "eng" already, before any waiting.
            Assert.Equal("eng", PlayerPrefs.GetString("language"));

            // Waiting 0.6 s lets the loader finish so that sign-in runs and the home screen
            // replaces the preloading screen.
            string log = game.Run("wait 0.6");

            Assert.Contains("User ID: user-1", log);
            Assert.False(Game.IsShown("PreloadingScreen"));
            Assert.True(Game.IsShown("HomeScreen"));
            Assert.Equal("Level 0", Game.Text("HomeLevel"));
            Assert.Equal("Version: 1.0.0", Game.Text("VersionText"));
        }

        [Fact]
        public void NewPlayerNamesThemselvesOnceAndBlankNamesAreRefused()
        {
            string folder = Game.TempFolder();
            Game game = new Game(folder);
            Assert.True(Game.IsShown("SetUserNameScreen"));

            game.Run("tap SetNameButton");
            // An empty name and a name of only spaces give different error messages.
            Assert.Equal("Name field can`t be empty!", Game.Text("NameError"));
            game.Run("set NameField    ", "tap SetNameButton");
            Assert.Equal("Name field can`t be filled with white space only!", Game.Text("NameError"));
            game.Run("set NameField Alice");
            // The error clears as soon as valid text is set, before the button is tapped again.
            Assert.Equal(string.Empty, Game.Text("NameError"));

            Assert.Contains("Name changed!", game.Run("tap SetNameButton", "wait 0.1"));
            Assert.False(Game.IsShown("SetUserNameScreen"));

            // A new `Game` on the same folder finds the saved registration and skips the name
            // screen.
            Game second = new Game(folder);
            Assert.Contains("Already registered user!", second.Log);
            Assert.False(Game.IsShown("SetUserNameScreen"));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void HomeShowsProgressAndPlayStartsLevelOneUntilTheFirstBoss()
        {
            string folder = Game.TempFolder();
            Game game = new Game(folder);
            game.Run("tap PlayButton");
            Assert.True(Game.IsShown("GameScreen"));
            Assert.Equal(1, GamePlayManager.Instance.activeLevel);
            Assert.Equal("Normal", Game.Find("Cat").GetComponent<Spine.Unity.SkeletonMecanim>().skeleton.SkinName);

            game.ReachBoss();
            game.BeatBoss();
            // This finishes level 1 and quits, so the next `Game` starts from saved progress.
            game.Run("tap NextButton", "wait 3", "tap MapBackButton", "quit");

            Game second = new Game(folder);
            // `Substring(6)` drops the six-character "Level " prefix and leaves only the number.
            Assert.Equal("1", Game.Text("HomeLevel").Substring(6));
            Assert.Equal("5", Game.Text("HomeGold"));
            // After one level, the progress bar is expected to be a quarter full.
            Assert.Equal(0.25f, Game.Find("HomeProgress").GetComponent<UnityEngine.UI.Image>().fillAmount);
            Assert.NotEqual("0", Game.Text("BestScore"));
            // Once progress exists, Play is expected to open the map rather than start a level
            // directly.
            second.Run("tap PlayButton");
            Assert.True(Game.IsShown("Map"));
            Assert.False(Game.IsShown("GameScreen"));
            Directory.Delete(folder, true);
        }
    }
}
