/*
 * Checks the axe weapon through the example host. A touch throws the axe toward the touched point,
 * and each piece it passes through scores. A throw that cuts nothing costs a life, and a bomb
 * costs both. An axe stuck in the boss stops turning. Playing starts from the home screen and
 * waits one second, so each throw meets the first food with both starting lives.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace BeatTheFood.Tests
{
    public class AxeTests
    {
        private static Game Playing()
        {
            Game game = new Game();
            game.Run("tap PlayButton", "wait 1");
            return game;
        }

        [Fact]
        public void TouchThrowsAnAxeToThatPointAndPiecesItPassesScore()
        {
            Game game = Playing();
            game.Run("touch 540 1500", "wait 0.3");
            // Single expects the thrower to hold exactly one weapon, and the axe body is that
            // weapon's first child.
            GameObject axe = Thrower.Instance.weapons.Single().transform.GetChild(0).gameObject;
            Assert.True(Vector3.Distance(new Vector3(0, 2.8125f, 0), axe.transform.position) < 0.3f);

            string log = game.Run("hit Piece", "wait 0.2");
            Assert.DoesNotContain("EXCEPTION", log);
            Assert.Equal(1, game.Player.score);
            // The first food starts with four pieces, so one cut leaves three active, and a throw
            // that cuts a piece keeps both lives.
            Assert.Equal(3, GamePlayManager.Instance.food.GetComponent<Food>().foodsPieces.Count(p => p.activeInHierarchy));
            Assert.Equal("+1", BeatTheFood.Example.Host.Named("FloatingText").Last().GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal(2, game.Player.lifeCount);
        }

        [Fact]
        public void EmptyAxeThrowCostsALifeAndABombTwo()
        {
            Game game = Playing();
            game.Run("touch 540 1500", "wait 0.5");
            // The axe landing with nothing cut takes one of the two starting lives, as a knife
            // into the wall does.
            Assert.Equal(1, game.Player.lifeCount);

            game = Playing();
            // Clearing the four-piece first food brings the food with a bomb; the axe hitting it
            // adds no score and takes both lives.
            game.ThrowThrough(4);
            int score = game.Player.score;
            Assert.DoesNotContain("EXCEPTION", game.Run("touch 540 1500", "hit Bomb"));
            Assert.Equal(score, game.Player.score);
            Assert.Equal(0, game.Player.lifeCount);
            Assert.True(Game.IsShown("ContinueScreen"));
        }

        [Fact]
        public void AxeInTheBossStopsSpinningAndCostsNoLife()
        {
            Game game = new Game();
            game.ReachBoss();
            game.Run("touch 540 1500", "hit Boss1");
            Boss boss = Game.Find("Boss1").GetComponent<Boss>();
            // After one axe the boss health reads 100, and the rotation taken right after the hit
            // must still match half a second later.
            Assert.Equal(100, boss.health);
            GameObject axe = Game.Find("AxeHead");
            Quaternion rotation = axe.transform.rotation;
            game.Run("wait 0.5");
            Assert.Equal(2, game.Player.lifeCount);
            Assert.Equal(rotation, axe.transform.rotation);
        }
    }
}
