/*
 * Checks the home, map, weapons, shop and cheat menus. Rewarded videos and purchases change gold
 * both on screen and in PlayerPrefs. A corner-touch combo opens the cheat window. Weapon pages can
 * be swiped, bought, selected and loaded again by a second game on the same save folder. Ad
 * outcomes come from Advertisement.NextResult, so setting it to Skipped checks that no gold is
 * paid.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BeatTheFood.Tests
{
    public class MenuTests
    {
        [Fact]
        public void VideosOnHomeMapAndWeaponsGiveTenSavedGold()
        {
            Game game = new Game();
            game.Run("tap HomeVideoButton", "wait 0.1");
            Assert.Equal("10", Game.Text("HomeGold"));
            Assert.Equal(10, PlayerPrefs.GetInt("gold"));

            // The map is opened through GameManager, not by a tap, before its video button is
            // pressed.
            GameManager.Instance.map.ShowMap();
            game.Run("tap MapVideoButton", "wait 0.1", "tap MapBackButton", "tap WeaponsButton", "tap WeaponsVideoButton", "wait 0.1");
            Assert.Equal("30", Game.Text("WeaponsGold"));
            // Three finished videos at ten gold each give 30.
            Assert.Equal(30, PlayerPrefs.GetInt("gold"));

            UnityEngine.Advertisements.Advertisement.NextResult = UnityEngine.Advertisements.ShowResult.Skipped;
            Assert.Contains("skipped", game.Run("tap WeaponsVideoButton", "wait 0.1"));
            // A skipped video leaves gold at 30.
            Assert.Equal(30, game.Player.gold);
        }

        [Fact]
        public void ShopShowsTheGold()
        {
            Game game = new Game();
            game.Player.gold = 12;
            game.Run("tap ShopButton");
            Assert.Equal("12", Game.Text("ShopGold"));
        }

        [Fact]
        public void CornerTapsInTheComboOrderOpenTheCheats()
        {
            Game game = new Game();
            // The centre touch inside the sequence breaks the combo and the window stays closed;
            // the same four corner touches without it open the window.
            game.Run("touch 10 1910", "touch 1070 1910", "touch 540 960", "touch 1070 10", "touch 10 10");
            Assert.False(Game.IsShown("CheatWindow"));
            game.Run("touch 10 1910", "touch 1070 1910", "touch 1070 10", "touch 10 10");
            Assert.True(Game.IsShown("CheatWindow"));

            game.Run("tap CoinsButton", "tap FPSButton", "tap VibrationWindowButton", "tap ImmortalityButton", "wait 0.2");
            // The coins cheat brings gold to 40, the FPS button shows the counter until it is
            // pressed again, and immortality keeps both lives after the knife hits the wall.
            Assert.Equal(40, game.Player.gold);
            Assert.Equal("60 fps", Game.Text("FPSText"));
            Assert.True(Game.IsShown("VibrationWindow"));
            game.Run("tap FPSButton", "tap CheatCloseButton", "tap PlayButton", "wait 1", "tap ShootPanel", "hit Wall");
            Assert.Equal(2, game.Player.lifeCount);
            Assert.False(Game.IsShown("FPSText"));
        }

        [Fact]
        public void WeaponsArePagedBoughtForGoldSelectedAndRemembered()
        {
            string folder = Game.TempFolder();
            Game game = new Game(folder);
            game.Run("tap WeaponsButton");
            Assert.Equal("KITCHEN", Game.Text("WeaponPageTitle"));
            Assert.Equal("FORTUNE", Game.Text("WeaponPageTitle#2"));
            Assert.Equal(Color.white, Game.Find("PageDot").GetComponent<Image>().color);
            // The four numbers are a drag from one point to another; this leftward drag moves the
            // slider to page 2, and the white dot moves with it.
            game.Run("touch 900 1000 100 1000", "wait 1");
            Assert.Equal(2, Game.Find("WeaponSlider").GetComponent<ImageSlider>().activeSlide);
            Assert.Equal(Color.gray, Game.Find("PageDot").GetComponent<Image>().color);
            Assert.Equal(Color.white, Game.Find("PageDot#2").GetComponent<Image>().color);

            game.Run("tap WeaponElement#5");
            // Element 5 cannot be unlocked, so its unlock button is disabled.
            Assert.False(Game.Find("UnlockButton").GetComponent<Button>().interactable);

            game.Run("tap WeaponElement#2");
            Assert.Equal("50", Game.Text("UnlockPrice"));
            Assert.Contains("Not Enough of Gold!", game.Run("tap UnlockButton"));
            game.Player.gold = 110;
            // Two taps with 110 gold charge only once, since 110 minus the price of 50 leaves 60;
            // the bought weapon becomes the active one.
            game.Run("tap UnlockButton", "tap UnlockButton");
            Assert.Equal(60, game.Player.gold);
            Assert.Equal("60", Game.Text("WeaponsGold"));
            Assert.Equal(2, Shooter.Instance.activeWeaponID);
            Assert.False(Game.Find("WeaponElement#2").transform.GetChild(0).gameObject.activeSelf);

            game.Run("tap WeaponElement#1");
            Assert.Equal(1, Shooter.Instance.activeWeaponID);
            game.Run("tap WeaponElement#2", "tap WeaponsBackButton", "tap PlayButton", "wait 1");
            Assert.Equal("Knife2(Clone)", Shooter.Instance.weapon.name);
            // quit ends this game before a second one reads the same folder.
            game.Run("quit");

            Game second = new Game(folder);
            second.Run("tap WeaponsButton");
            // The bought weapon is saved in the JSON list next to weapon 1; after reloading it is
            // still unlocked, drawn at scale 1.3 and spawned as the knife.
            Assert.Equal("{\"earnedWeaponsID\":[1,2]}", PlayerPrefs.GetString("earnedWeapons"));
            Assert.True(Game.Find("WeaponElement#2").GetComponent<WeaponShopElement>().weaponData.isUnlocked);
            Assert.Equal(1.3f, Game.Find("WeaponElement#2").transform.localScale.x);
            second.Run("tap WeaponsBackButton", "tap PlayButton", "wait 1");
            Assert.Equal("Knife2(Clone)", Shooter.Instance.weapon.name);
            Directory.Delete(folder, true);
        }
    }
}
