/*
 * Checks the core play loop: knives and stages, scoring, gold and lives, the bomb, the boss fight
 * and its rewards, the polygon overlap that decides whether a knife sticks, and scene objects that
 * spin or hold still. Most tests start a fresh Game and reach a state through tap, hit and wait
 * commands. They then read the GamePlayManager, GameManager and ScreenManager singletons and
 * objects found by name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace BeatTheFood.Tests
{
    public class PlayTests
    {
        [Fact]
        public void KnifeScoresTheTriangleOfItsPiecesAndClearedFoodGivesGoldAndTheNextStage()
        {
            Game game = new Game();
            game.Run("tap PlayButton", "wait 1");
            Assert.Equal("Burger(Clone)", GamePlayManager.Instance.food.name);
            // The first food spins one way, and the second stage is checked below to spin the
            // other way.
            Assert.True(GamePlayManager.Instance.foodTweener.rotationSpeed > 0);

            string log = game.Run("tap ShootPanel", "hit Piece", "hit Piece", "hit Piece");
            // Pieces hit by one knife are held until it lands, and the third piece shows +3 on its
            // floating text.
            Assert.Equal(3, GamePlayManager.Instance.beatenPieces.Count(p => p != null));
            Assert.Equal("OpenMouth", GamePlayManager.Instance.catAnimator.state);
            Assert.Equal("+3", BeatTheFood.Example.Host.Named("FloatingText").Last().GetComponent<UnityEngine.UI.Text>().text);
            game.Run("hit Wall");
            // Score grows as a triangle: the three pieces give 1 + 2 + 3 = 6 once the knife
            // reaches the wall.
            Assert.Equal(6, game.Player.score);
            Assert.Equal("6", Game.Text("Score"));

            game.Run("wait 0.6");
            Assert.Equal("CloseMouth", GamePlayManager.Instance.catAnimator.state);
            Assert.True(Game.Find("Cat").GetComponent<Cat>().chawingSource.isPlaying);

            // The burger's fourth piece adds 1 and makes 7. Clearing the food pays 1 gold, and the
            // donut arrives as stage 2 of 2, so progress is 0.5 and the spin turns the other way.
            game.ThrowThrough(1);
            Assert.Equal(7, game.Player.score);
            Assert.Equal(1, game.Player.gold);
            Assert.Equal("Donut(Clone)", GamePlayManager.Instance.food.name);
            Assert.Equal(2, GamePlayManager.Instance.activeStage);
            Assert.True(GamePlayManager.Instance.foodTweener.rotationSpeed < 0);
            Assert.Equal(0.5f, GamePlayManager.Instance.progressPercent, 3);
            Assert.Equal("Level 1", Game.Text("LevelText"));
        }

        [Fact]
        public void EmptyThrowCostsALife()
        {
            Game game = new Game();
            game.Run("tap PlayButton", "wait 1", "tap ShootPanel", "hit Wall");
            // A knife reaching the wall with no piece takes one of the two starting lives and
            // scores nothing.
            Assert.Equal(1, game.Player.lifeCount);
            Assert.Equal(0, game.Player.score);
        }

        [Fact]
        public void EachStageReplacesItsBombCountOfPiecesAndAKnifeIntoABombCostsAllLives()
        {
            Game game = new Game();
            game.Run("tap PlayButton", "wait 1");
            game.ThrowThrough(4);
            Food donut = GamePlayManager.Instance.food.GetComponent<Food>();
            // The second food carries one bomb among its five pieces.
            Assert.Equal(1, donut.foodsPieces.Count(p => p.name == "Bomb"));
            Assert.Equal(5, donut.pieceCount);

            // Hitting the bomb vibrates the device and plays the explosion and the charred cat;
            // after 1.6 seconds all lives are gone and the continue screen shows.
            string log = game.Run("tap ShootPanel", "hit Bomb");
            Assert.Contains("Vibration: handheld", log);
            Assert.True(Game.Find("SettingsManager").GetComponent<SettingsManager>().bombExplosion.isPlaying);
            Assert.Equal("IdleToCharred", GamePlayManager.Instance.catAnimator.state);
            Assert.True(Game.IsShown("CatBomb"));
            game.Run("wait 1.6");
            Assert.Equal(0, game.Player.lifeCount);
            Assert.True(Game.IsShown("ContinueScreen"));
        }

        [Fact]
        public void KnifeStuckInTheBossTakesHealthAndTheNextKnifeOnItsBladeRicochets()
        {
            Game game = new Game();
            game.ReachBoss();
            Assert.True(Game.IsShown("Boss1"));
            Boss boss = Game.Find("Boss1").GetComponent<Boss>();

            game.Run("tap ShootPanel", "hit Boss1");
            Assert.Equal(100, boss.health);
            // A knife that hits the boss sticks: its state becomes inBoss, it is parented to the
            // boss, and health reads 100.
            Assert.Equal(Shooter.WeaponState.inBoss, Game.Find("Knife1").GetComponent<Weapon>().state);
            Assert.Equal(boss.transform, Game.Find("Knife1").transform.parent);

            // Half a second later a second knife hits the first one's blade, which costs a life
            // and leaves boss health unchanged.
            game.Run("wait 0.5", "tap ShootPanel", "hit Blade", "wait 0.6");
            Assert.Equal(1, game.Player.lifeCount);
            Assert.Equal(100, boss.health);
        }

        [Fact]
        public void BossBrokenGivesGoldUnlocksLevelsAndShowsTheDefeatedScreen()
        {
            Game game = new Game();
            game.ReachBoss();
            int gold = game.Player.gold;
            game.BeatBoss();

            // Breaking the boss pays 3 gold and saves levels 1 to 3 as JSON. It counts one killed
            // boss and one boss fight, and the defeated screen replaces the game screen.
            Assert.False(Game.IsShown("Boss1"));
            Assert.Equal(gold + 3, game.Player.gold);
            Assert.Equal(new[] { 1, 2, 3 }, GameManager.Instance.map.unlockedLevels);
            Assert.Equal("{\"unlockedLevels\":[1,2,3]}", PlayerPrefs.GetString("UnlockedLevels"));
            Assert.Equal(1, GameManager.Instance.killedBosses);
            Assert.Equal(1, game.Player.bossFight);
            Assert.True(PlayerPrefs.HasKey("FirstLaunch"));
            Assert.True(Game.IsShown("BossDefeatedScreen"));
            Assert.False(Game.IsShown("GameScreen"));

            // Replaying level 1 and breaking its boss again adds no duplicate unlock but counts a
            // second kill.
            game.Run("tap NextButton", "wait 3", "tap Level1Button", "wait 3");
            game.ThrowThrough(4);
            game.ThrowThrough(5);
            game.Run("wait 1");
            game.BeatBoss();
            Assert.Equal(new[] { 1, 2, 3 }, GameManager.Instance.map.unlockedLevels);
            Assert.Equal(2, GameManager.Instance.killedBosses);
        }

        [Fact]
        public void KnifeThatBarelyEntersTheBossDoesNotStick()
        {
            GeometryHelper geometry = new GeometryHelper();
            // The boss outline is the 4 by 4 square from the origin.
            ConvexPolygon2D boss = new ConvexPolygon2D(new[] { new Vector2(0, 0), new Vector2(4, 0), new Vector2(4, 4), new Vector2(0, 4) });
            ConvexPolygon2D deep = new ConvexPolygon2D(new[] { new Vector2(1, -1), new Vector2(2, -1), new Vector2(2, 1), new Vector2(1, 1) });
            ConvexPolygon2D tip = new ConvexPolygon2D(new[] { new Vector2(1, -1.9f), new Vector2(2, -1.9f), new Vector2(2, 0.1f), new Vector2(1, 0.1f) });

            // deep spans y from -1 to 1 over x from 1 to 2, so it overlaps the square by 1 by 1;
            // tip spans y from -1.9 to 0.1 and overlaps only by 1 by 0.1.
            Assert.Equal(1f, geometry.GetIntersectionOfPolygons(deep, boss).PolygonArea(), 3);
            Assert.Equal(0.1f, geometry.GetIntersectionOfPolygons(tip, boss).PolygonArea(), 3);
            // 0.1 of tip's area of 2 is 5 percent, below 7.
            Assert.True(geometry.GetIntersectionOfPolygons(tip, boss).PolygonArea() * 100 / tip.PolygonArea() < 7);
            Vector2 crossing;
            // Parallel segments give no crossing. The line through (0,0) and (1,0) meets the
            // vertical segment at (2,0), but that point lies past the first segment's end, so this
            // also returns false.
            Assert.False(geometry.GetIntersectionPoint(new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1), out crossing));
            Assert.False(geometry.GetIntersectionPoint(new Vector2(0, 0), new Vector2(1, 0), new Vector2(2, -1), new Vector2(2, 1), out crossing));
        }

        [Fact]
        public void SceneBehavioursFillTheScreenKeepUprightAndSpinUpBeforeShooting()
        {
            // Without signIn the host has not run yet, so the scene is checked as first built: the
            // full-screen sprite is scaled to 1080 by 1920 and the shoot panel is inactive.
            Game game = new Game(signIn: false);
            Assert.Equal(new Vector3(1080, 1920, 0), Game.Find("FullScreenSprite").transform.localScale);
            Assert.False(BeatTheFood.Example.Scene.Find("ShootPanel").activeSelf);
            game.Run("wait 0.5");
            Assert.True(Game.Find("Tweener").GetComponent<Tweener>().rotationSpeed > 0);
            Assert.NotEqual(0f, Game.Find("Rotator").transform.eulerAngles.z);
            float angle = Game.Find("Tweener").transform.eulerAngles.z;
            Assert.False(float.IsNaN(angle));
            // By 1.1 seconds in all, the shoot panel is active and the tweener has kept turning.
            game.Run("wait 0.6");
            Assert.True(BeatTheFood.Example.Scene.Find("ShootPanel").activeSelf);
            Assert.NotEqual(angle, Game.Find("Tweener").transform.eulerAngles.z);

            game.Run("tap PlayButton", "wait 1");
            Assert.NotEqual(0f, Game.Find("Wheel").transform.eulerAngles.z);
            // In play the wheel turns while RotationFreezer keeps a world angle of zero to three
            // decimals.
            Assert.Equal(0f, Game.Find("RotationFreezer").transform.eulerAngles.z, 3);
        }
    }
}
