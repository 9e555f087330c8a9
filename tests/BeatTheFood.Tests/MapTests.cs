/*
 * Checks the level map after the first boss: which level buttons unlock and take taps, how the cat
 * walks to a pressed level before that level starts, and which skin the cat wears on the map and
 * in play. Saved unlock lists are written to PlayerPrefs between two games that share one folder,
 * so the second game reads them at start.
 */
using System.IO;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BeatTheFood.Tests
{
    public class MapTests
    {
        private static string Skin(string name)
        {
            // Reads the current skin name from the Spine skeleton on the named object's
            // SkeletonMecanim.
            return BeatTheFood.Example.Scene.Find(name).GetComponent<SkeletonMecanim>().skeleton.SkinName;
        }

        [Fact]
        public void AfterABossTheNewLevelsUnlockAndAPressedLevelStartsWhenTheCatGetsThere()
        {
            Game game = new Game();
            game.ReachBoss();
            game.BeatBoss();
            string log = game.Run("tap NextButton");
            Assert.True(Game.IsShown("Map"));
            // Right after the boss screen the new levels are still locked, so the host reports the
            // tap as refused.
            Assert.Contains("can't be pressed", game.Run("tap Level4Button"));

            // Two and a half seconds let the unlock run finish: levels 1 and 2 are announced,
            // level 3 pulses, the chain on it still catches taps, and level 4 stays untappable.
            log = game.Run("wait 2.5");
            Assert.Contains("Level 1 unlocked!", log);
            Assert.Contains("Level 2 unlocked!", log);
            Assert.True(Game.Find("Level2Button").GetComponent<Image>().raycastTarget);
            Assert.Equal("MapButtonPulsing", Game.Find("Level3Button").GetComponent<Animator>().state);
            Assert.True(Game.Find("LockChain#2").GetComponent<Image>().raycastTarget);
            Assert.False(Game.Find("Level4Button").GetComponent<Image>().raycastTarget);

            game.Run("tap Level2Button");
            // The in-play cat takes the level's skin at once while the map stays up for the walk;
            // after three seconds level 2 runs with its hotdog and the map cat stands at
            // Waypoint5.
            Assert.Equal("bib", Skin("Cat"));
            Assert.True(Game.IsShown("Map"));
            game.Run("wait 3");
            Assert.False(Game.IsShown("Map"));
            Assert.True(Game.IsShown("GameScreen"));
            Assert.Equal(2, GamePlayManager.Instance.activeLevel);
            Assert.Equal("Hotdog(Clone)", GamePlayManager.Instance.food.name);
            Assert.Equal(BeatTheFood.Example.Scene.Find("Waypoint5").transform.position, BeatTheFood.Example.Scene.Find("MapCat").transform.position);
        }

        [Fact]
        public void MapCatStandsAtTheLastOpenLevelAndWalksIntoJapanInTheSumoSkin()
        {
            string folder = Game.TempFolder();
            // The first game only creates the save folder; the values set next are what the second
            // game loads.
            new Game(folder);
            PlayerPrefs.SetString("FirstLaunch", "true");
            // The list skips level 3, yet the cat is expected at level 4's waypoint and no chain
            // is shown on level 3.
            PlayerPrefs.SetString("UnlockedLevels", "{\"unlockedLevels\":[1,2,4]}");

            Game game = new Game(folder);
            game.Run("tap PlayButton", "wait 0.1");
            Assert.Equal(Game.Find("Waypoint16").transform.position, Game.Find("MapCat").transform.position);
            Assert.Equal("Sumo", Skin("MapCat"));
            Assert.False(Game.IsShown("LockChain#3"));

            game.Run("tap Level2Button", "wait 0.5");
            Assert.Equal("bib", Skin("MapCat"));
            // Level 4 is picked from the pause menu's map. The game cat changes at once, but the
            // map cat keeps the level 2 skin for about a second of its walk and wears the Sumo
            // skin by three seconds.
            game.Run("wait 3", "tap PauseButton", "tap PauseMapButton", "tap Level4Button");
            Assert.Equal("Sumo", Skin("Cat"));
            game.Run("wait 1");
            Assert.Equal("bib", Skin("MapCat"));
            game.Run("wait 2");
            Assert.Equal("Sumo", Skin("MapCat"));
            Assert.Equal(4, GamePlayManager.Instance.activeLevel);

            game.Run("tap PauseButton", "tap PauseMapButton", "tap MapBackButton");
            Assert.True(Game.IsShown("HomeScreen"));
            Assert.False(Game.IsShown("Map"));
            // Leaving through the map keeps the saved unlock list as it was.
            Assert.Equal("{\"unlockedLevels\":[1,2,4]}", PlayerPrefs.GetString("UnlockedLevels"));
            Directory.Delete(folder, true);
        }
    }
}
