/*
 * Checks the screens around losing and winning. These are continue by gold, video or countdown,
 * and game over with its rewards and loss counter. The boss-defeated screen sells health and leads
 * to the fortune wheel, and pause and settings are covered too. Ad outcomes are steered through
 * the static Advertisement.NextResult, Reset and Initialize and through
 * Application.internetReachability, so tests set them just before the tap that plays a video. Two
 * games sharing one temp folder check that settings survive a restart.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

namespace BeatTheFood.Tests
{
    public class ScreensTests
    {
        /// <summary>
        /// Gold is set before lives run out, so the continue screen opens with that amount on hand.
        /// </summary>
        private static Game PlayUntilContinue(int gold)
        {
            Game game = new Game();
            game.Run("tap PlayButton", "wait 1");
            game.Player.gold = gold;
            game.LoseAllLives();
            return game;
        }

        [Fact]
        public void ContinueForGoldRestoresHealthOnlyWithEnoughGold()
        {
            Game game = PlayUntilContinue(29);
            Assert.True(Game.IsShown("ContinueScreen"));
            // With 29 gold the host refuses the tap; calling SpendGold directly only logs the
            // shortage and leaves gold at 29.
            Assert.Contains("can't be pressed", game.Run("tap ContinueGoldButton"));
            ScreenManager.Instance.continueScreen.SpendGold();
            // Carriage returns are dropped so the check passes with either line ending.
            Assert.EndsWith("Not enough count of gold!\n", game.Log.Replace("\r", ""));
            Assert.Equal(29, game.Player.gold);
            Assert.True(Game.IsShown("ContinueScreen"));

            game.Player.gold = 35;
            // UpdateUI is called so the button reflects the new gold before the tap.
            ScreenManager.Instance.continueScreen.UpdateUI();
            game.Run("tap ContinueGoldButton");
            // Continuing costs 30, taking 35 down to 5, and brings lives back to two.
            Assert.Equal(5, game.Player.gold);
            Assert.Equal(2, game.Player.lifeCount);
            Assert.False(Game.IsShown("ContinueScreen"));
            game.Run("tap ShootPanel", "hit Piece", "hit Wall");
            Assert.Equal(1, game.Player.score);

            // Losing all lives again in the same run ends on the game-over screen.
            game.LoseAllLives();
            Assert.True(Game.IsShown("GameOverScreen"));
        }

        [Fact]
        public void ContinueByVideoOrCountdownToGameOver()
        {
            Game game = PlayUntilContinue(0);
            // With no gold only the video path is open, and a finished video brings back two
            // lives.
            Assert.False(Game.Find("ContinueGoldButton").GetComponent<Button>().interactable);
            game.Run("tap ContinueVideoButton", "wait 0.1");
            Assert.Equal(2, game.Player.lifeCount);
            Assert.False(Game.IsShown("ContinueScreen"));

            game = PlayUntilContinue(0);
            // A skipped video brings back nothing and the countdown keeps running: the screen is
            // still up at 4.5 seconds and has turned into game over a second later.
            Advertisement.NextResult = ShowResult.Skipped;
            game.Run("tap ContinueVideoButton", "wait 4.5");
            Assert.True(Game.IsShown("ContinueScreen"));
            game.Run("wait 1");
            Assert.True(Game.IsShown("GameOverScreen"));

            game = PlayUntilContinue(0);
            // Left alone, the continue screen is still up at 4 seconds and has been replaced by
            // game over at 5.1.
            game.Run("wait 4");
            Assert.True(Game.IsShown("ContinueScreen"));
            game.Run("wait 1.1");
            Assert.False(Game.IsShown("ContinueScreen"));
            Assert.True(Game.IsShown("GameOverScreen"));
        }

        [Fact]
        public void GameOverSavesBestsRewardsOnceAndGoesBackHomeBeforeTheFirstBoss()
        {
            Game game = new Game();
            game.Run("tap PlayButton", "wait 1");
            // One knife through two burger pieces scores 1 + 2 = 3.
            game.ThrowThrough(2);
            game.LoseAllLives();
            // By 5.1 seconds the score upload has logged success and game over shows score 3, best
            // 3 and level 1, saved the same way. The map button stays disabled in this run, which
            // never reached a boss.
            Assert.Contains("Upload score success!", game.Run("wait 5.1"));
            Assert.True(Game.IsShown("GameOverScreen"));
            Assert.Equal("3", Game.Text("GameOverScore"));
            Assert.Equal("3", Game.Text("Highscore"));
            Assert.Equal("1", Game.Text("LevelNumber"));
            Assert.Equal(3, PlayerPrefs.GetInt("score"));
            Assert.Equal(1, PlayerPrefs.GetInt("level"));
            Assert.False(Game.Find("GameOverMapButton").GetComponent<Button>().interactable);

            // The reward video pays 10 gold and can be claimed once per game over.
            game.Run("tap RewardButton", "wait 0.1");
            Assert.Equal(10, game.Player.gold);
            Assert.Contains("can't be pressed", game.Run("tap RewardButton"));
            game.Run("tap ShareButton");
            Assert.True(Game.IsShown("ComingSoonPopup"));

            // Playing again sets the score back to 0 and restarts level 1.
            game.Run("tap PlayAgainButton", "wait 1");
            Assert.True(Game.IsShown("GameScreen"));
            Assert.Equal(0, game.Player.score);
            Assert.Equal(1, GamePlayManager.Instance.activeLevel);

            game.LoseAllLives();
            // After a second game over the back button leads home, where the best score of 3 is
            // kept.
            game.Run("wait 5.1", "tap GameOverBackButton");
            Assert.True(Game.IsShown("HomeScreen"));
            Assert.Equal("3", Game.Text("BestScore"));
        }

        [Fact]
        public void EveryThirdLossPlaysAVideoFirst()
        {
            Game game = new Game();
            game.Run("tap PlayButton", "wait 1");
            // Only the third loss logs the rewarded video, and after it currentCountOfLosing is
            // back to 0.
            for (int loss = 1; loss <= 3; loss++)
            {
                game.LoseAllLives();
                string log = game.Run("wait 5.1");
                Assert.Equal(loss == 3, log.Contains("Ad 'rewardedVideo' is playing"));
                game.Run("wait 0.1", "tap PlayAgainButton", "wait 1");
            }
            Assert.Equal(0, ScreenManager.Instance.gameOverScreen.currentCountOfLosing);
        }

        [Fact]
        public void ASkippedOrMissingVideoNeitherBlocksGameOverNorPaysOutLater()
        {
            Game game = new Game();
            game.Run("tap PlayButton", "wait 1");
            // Setting the counter to 2 makes the next loss the third, so it plays a video, here a
            // skipped one.
            ScreenManager.Instance.gameOverScreen.currentCountOfLosing = 2;
            Advertisement.NextResult = ShowResult.Skipped;
            game.LoseAllLives();
            game.Run("wait 5.1", "tap RewardButton", "wait 0.1");
            // Neither the skipped video nor the reward tap leaves BlockScreen up, and the skipped
            // reward pays nothing; a finished one then pays 10.
            Assert.False(Game.IsShown("BlockScreen"));
            Assert.Equal(0, game.Player.gold);
            Advertisement.NextResult = ShowResult.Finished;
            game.Run("tap RewardButton", "wait 0.1");
            Assert.Equal(10, game.Player.gold);

            game.Run("tap PlayAgainButton", "wait 1");
            // After Reset the reward tap must still not block; once Initialize runs again the next
            // reward adds 10, making 20, so the earlier tap paid nothing.
            Advertisement.Reset();
            game.LoseAllLives();
            game.Run("wait 5.1", "tap RewardButton", "wait 0.1");
            Assert.False(Game.IsShown("BlockScreen"));
            Advertisement.Initialize("", false);
            game.Run("tap RewardButton", "wait 0.1");
            Assert.Equal(20, game.Player.gold);
        }

        [Fact]
        public void TheFortuneWheelOpensAfterItsVideoWhateverItsEndAndGivesNoHealth()
        {
            Game game = new Game();
            game.ReachBoss();
            game.BeatBoss();
            // With killedBosses at 3, Next opens the fortune wheel whether its video was skipped
            // or finished, with no block screen and the two lives unchanged.
            foreach (ShowResult result in new[] { ShowResult.Skipped, ShowResult.Finished })
            {
                GameManager.Instance.killedBosses = 3;
                ScreenManager.Instance.bossDefeatedScreen.Show();
                Advertisement.NextResult = result;
                game.Run("tap NextButton", "wait 0.1");
                Assert.True(Game.IsShown("FortuneWheel"));
                Assert.False(Game.IsShown("BlockScreen"));
                Assert.Equal(2, game.Player.lifeCount);
                game.Run("tap FortuneWheelCloseButton");
            }

            ScreenManager.Instance.bossDefeatedScreen.Show();
            // A failed max-health video leaves the wheel closed.
            Advertisement.NextResult = ShowResult.Failed;
            game.Run("tap MaxHealthPlusOneVideoButton", "wait 0.1");
            Assert.False(Game.IsShown("FortuneWheel"));

            GameManager.Instance.killedBosses = 3;
            // After Reset, Next still opens the wheel with no block screen.
            Advertisement.Reset();
            game.Run("tap NextButton", "wait 0.1");
            Assert.True(Game.IsShown("FortuneWheel"));
            Assert.False(Game.IsShown("BlockScreen"));
        }

        [Fact]
        public void BossDefeatedSellsHealthAndLeadsToTheMapOrTheFortuneWheel()
        {
            Game game = new Game();
            game.ReachBoss();
            game.BeatBoss();
            // With the 3 gold from the boss the gold health purchase is disabled, the fortune
            // wheel bar is about a third full after one kill, and the second life icon is red.
            Assert.False(Game.Find("MaxHealthGoldButton").GetComponent<Button>().interactable);
            Assert.InRange(Game.Find("BossesToFortuneWheel").GetComponent<Image>().fillAmount, 0.3f, 0.34f);
            Assert.Equal(Color.red, Game.Find("BossScreenLife2").GetComponent<Image>().color);

            game.Player.gold = 45;
            ScreenManager.Instance.bossDefeatedScreen.UpdateUI();
            // With 45 gold the extra life costs 40, leaving 5 gold and three lives, and the video
            // button for the same reward is then disabled.
            game.Run("tap MaxHealthPlusOneGoldButton");
            Assert.Equal(3, game.Player.lifeCount);
            Assert.Equal(5, game.Player.gold);
            Assert.False(Game.Find("MaxHealthPlusOneVideoButton").GetComponent<Button>().interactable);

            game.Run("tap NextButton", "wait 0.1");
            Assert.True(Game.IsShown("Map"));

            GameManager.Instance.killedBosses = 3;
            ScreenManager.Instance.bossDefeatedScreen.Show();
            // Three killed bosses open the wheel even when the video fails, and the kill counter
            // goes back to 0.
            Advertisement.NextResult = ShowResult.Failed;
            game.Run("tap NextButton", "wait 0.1");
            Assert.True(Game.IsShown("FortuneWheel"));
            Assert.Equal(0, GameManager.Instance.killedBosses);
        }

        [Fact]
        public void WithoutInternetNoVideoPlaysAndTheFortuneWheelOpensAtOnce()
        {
            Game game = PlayUntilContinue(0);
            // With no internet reported no ad output is logged, the continue video gives no lives,
            // and on the boss screen Next opens the wheel at once.
            Application.internetReachability = NetworkReachability.NotReachable;
            Assert.DoesNotContain("Ad ", game.Run("tap ContinueVideoButton", "wait 0.1"));
            Assert.Equal(0, game.Player.lifeCount);
            Assert.True(Game.IsShown("ContinueScreen"));

            game = new Game();
            game.ReachBoss();
            game.BeatBoss();
            GameManager.Instance.killedBosses = 3;
            Application.internetReachability = NetworkReachability.NotReachable;
            Assert.DoesNotContain("Ad ", game.Run("tap NextButton"));
            Assert.True(Game.IsShown("FortuneWheel"));
        }

        [Fact]
        public void MaxHealthByVideoGivesOneMoreLife()
        {
            Game game = new Game();
            game.ReachBoss();
            game.BeatBoss();
            // The video path gives the same extra life as the gold path, for three lives in all.
            game.Run("tap MaxHealthPlusOneVideoButton", "wait 0.1");
            Assert.Equal(3, game.Player.lifeCount);
        }

        [Fact]
        public void PauseOpensFromItsButtonOrLeavingTheAppAndItsSwitchesShowTheirSigns()
        {
            Game game = new Game();
            // Leaving the app on the home screen opens no pause screen; during play it does, and
            // so does the pause button after resume.
            game.Run("pause");
            Assert.False(Game.IsShown("PauseScreen"));
            game.Run("tap PlayButton", "wait 1", "pause");
            Assert.True(Game.IsShown("PauseScreen"));
            game.Run("tap ResumeButton", "tap PauseButton");
            Assert.True(Game.IsShown("PauseScreen"));
            // In this level 1 run the pause menu's map button is disabled.
            Assert.False(Game.Find("PauseMapButton").GetComponent<Button>().interactable);

            game.Run("tap PauseSoundButton", "tap PauseVibrationButton");
            Assert.True(Game.IsShown("SoundOffSign"));
            Assert.True(Game.IsShown("VibrationOffSign"));
            Assert.Equal("off", PlayerPrefs.GetString("sound"));
            // With vibration off, hitting a piece logs no vibration; sound off is saved in
            // PlayerPrefs.
            Assert.DoesNotContain("Vibration:", game.Run("tap ResumeButton", "tap ShootPanel", "hit Piece"));
            game.Run("tap PauseButton", "tap PauseSoundButton");
            // Tapping sound again hides the sign and turns sound back on.
            Assert.False(Game.IsShown("SoundOffSign"));
            Assert.True(SettingsManager.Instance.isSoundTurnedOn);
        }

        [Fact]
        public void PauseToTheMapClosesAnOpenFortuneWheel()
        {
            Game game = new Game();
            game.ReachBoss();
            game.BeatBoss();
            GameManager.Instance.killedBosses = 3;
            game.Run("tap NextButton", "wait 0.1");
            Assert.True(Game.IsShown("FortuneWheel"));
            // Going to the map from pause closes both the fortune wheel and the pause screen.
            game.Run("tap PauseButton", "tap PauseMapButton");
            Assert.False(Game.IsShown("FortuneWheel"));
            Assert.True(Game.IsShown("Map"));
            Assert.False(Game.IsShown("PauseScreen"));
        }

        [Fact]
        public void SettingsSwitchLanguageEverywhereAndRememberIt()
        {
            string folder = Game.TempFolder();
            Game game = new Game(folder);
            // Dropdown index 1 switches the texts and saves rus; index 3 switches the settings
            // title and the home screen's level label as well.
            game.Run("tap SettingsButton", "set LanguageDropdown 1");
            Assert.Equal("Настройки", Game.Text("SettingsTitle"));
            Assert.Equal("rus", PlayerPrefs.GetString("language"));
            game.Run("set LanguageDropdown 3");
            Assert.Equal("設定", Game.Text("SettingsTitle"));
            Assert.StartsWith("レベル", Game.Text("HomeLevel"));

            game.Run("tap SettingsSoundButton", "tap SettingsVibrationButton", "tap InstagramButton");
            // Sound off empties its fill bar and vibration off clears its setting; the social
            // button shows the coming-soon popup in the chosen language.
            Assert.Equal(0, Game.Find("SoundFill").GetComponent<Image>().fillAmount);
            Assert.False(SettingsManager.Instance.isVibrationTurnedOn);
            Assert.True(Game.IsShown("ComingSoonPopup"));
            Assert.Equal("近日公開", Game.Text("ComingSoonPopupText"));

            // A second game on the same folder starts with the saved language already applied,
            // then shows dropdown index 3 with sound still off.
            Game second = new Game(folder);
            Assert.StartsWith("レベル", Game.Text("HomeLevel"));
            second.Run("tap SettingsButton");
            Assert.Equal(3, Game.Find("LanguageDropdown").GetComponent<Dropdown>().value);
            Assert.False(SettingsManager.Instance.isSoundTurnedOn);
            System.IO.Directory.Delete(folder, true);
        }
    }
}
