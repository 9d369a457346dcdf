/*
 * Plays through the real window for New Game, steering and game over. It also calls entity Update
 * directly with a fixed GameTime to check coins, missile hits, the speed cap, fade timing and
 * explosion length. Coin.Create and Missle.Create take no game, yet their updates change the game
 * returned by Playing, so each test works on that game alone.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Xunit;

namespace HeliChase.Tests
{
    /// <summary>
    /// A game from New Game to game over, and the rules of its entities.
    /// </summary>
    public class PlayTests
    {
        /// <summary>
        /// One update of 1/60 s at total time zero.
        /// </summary>
        private static readonly GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0));

        /// <summary>
        /// A game with its content loaded and a new game started, as the New Game area does.
        /// </summary>
        private static HeliChase Playing()
        {
            var game = Script.NewGame();
            // Loads content first, because ChangeGameState clears the entity manager and
            // background screen built in LoadContent.
            game.RunOneFrame();
            game.ChangeGameState(GameState.Game);
            return game;
        }

        [Fact]
        public void NewGameStartsPlayWithFullHealthAndRisingSpeed()
        {
            using (var game = Script.NewGame())
            {
                // About twenty updates after New Game, the speed has left 0 but is still far from
                // any cap, and some distance has been scored.
                new Script(game).Click(135, 205).Wait(20).Run();

                Assert.NotNull(game.Player);
                Assert.Equal(Const.PLAYER_HEALTH, game.Player.Health);
                Assert.InRange(game.speed, 0.05f, 0.5f);
                Assert.True(game.score > 0);
            }
        }

        [Fact]
        public void ArrowKeysSteerTheHelicopterShortOfTheEdge()
        {
            using (var game = Script.NewGame())
            {
                float x = 0, y = 0;
                // The position is recorded just after New Game. Holding Right for 20 frames moves
                // the helicopter over 50 to the right; holding Down for 60 frames reaches the
                // bottom, where it stops within 20 of GAME_HEIGHT.
                new Script(game).Click(135, 205)
                                .Then(() => { x = game.Player.X; y = game.Player.Y; })
                                .Hold("Right", 20)
                                .Hold("Down", 60)
                                .Run();

                Assert.True(game.Player.X > x + 50);
                Assert.True(game.Player.Y > y);
                Assert.InRange(game.Player.Rectangle.Bottom, Const.GAME_HEIGHT - 20, Const.GAME_HEIGHT);
            }
        }

        [Fact]
        public void CoinCountsOnlyWhenItMeetsTheHelicopter()
        {
            using (var game = Playing())
            {
                var coin = Coin.Create();
                // At its spawn point the coin does not meet the helicopter, so nothing is counted.
                coin.Update(frame);
                Assert.Equal(0, game.coins);

                coin.X = game.Player.X;
                coin.Y = game.Player.Y;
                coin.Update(frame);

                // One pickup counts one coin and adds between 350 and 750 to the score, and the
                // coin starts destroying itself.
                Assert.Equal(1, game.coins);
                Assert.InRange(game.score, 350, 750);
                Assert.True(coin.IsDestroying);
            }
        }

        [Fact]
        public void MissileCostsHealthAndSpeedAndVibratesOnlyWhenSwitchedOn()
        {
            using (var game = Playing())
            {
                var console = Console.Out;
                var output = new StringWriter();
                // Captures the line that VibrateController.Start writes, so the vibration can be
                // checked as text.
                Console.SetOut(output);
                try
                {
                    // Starting at 3, a hit drives the speed to 0, showing it does not go below
                    // zero.
                    game.speed = 3;
                    Hit(game);

                    // Every missile slows by at least 4, but the speed stops at 0.
                    Assert.InRange(game.Player.Health, Const.PLAYER_HEALTH - 15, Const.PLAYER_HEALTH - 9);
                    Assert.Equal(0, game.speed);
                    Assert.Equal("vibrate 100 ms", output.ToString().Trim());

                    game.Vibration = false;
                    Hit(game);
                    // With Vibration off, the second hit writes nothing, so the captured text
                    // still holds one line.
                    Assert.Equal("vibrate 100 ms", output.ToString().Trim());
                }
                finally
                {
                    Console.SetOut(console);
                }
            }
        }

        private static void Hit(HeliChase game)
        {
            // Placed on the player, one update is enough for the hit; the assert ensures each call
            // really hits.
            var missle = Missle.Create();
            missle.X = game.Player.X;
            missle.Y = game.Player.Y;
            missle.Update(frame);
            Assert.True(missle.IsDestroying);
        }

        [Fact]
        public void GameOverFadesToTheMenuAndKeepsTheScores()
        {
            int score;
            using (var game = Script.NewGame())
            {
                // Escape closes the window only from the menu.
                var script = new Script(game).Click(135, 205)
                                             .Wait(20)
                                             .Then(() => game.Player.Health = 0, 200)
                                             .Hold("Escape")
                                             .Wait(30)
                                             .Run();

                // Read after the window closed. On the fresh folder, the first saved score is both
                // lastScore and highScore.
                score = (int)game.score;
                Assert.False(script.Ended);
                // None shows the fade ran to its end and was switched off.
                Assert.Equal(EffectState.None, game.EffectState);
                Assert.True(score > 0);
            }

            using (var restarted = new HeliChase())
            {
                Assert.Equal(score, restarted.GetSetting("lastScore", -1));
                Assert.Equal(score, restarted.GetSetting("highScore", -1));
            }
        }

        [Fact]
        public void SpeedStopsAtTheMaximum()
        {
            using (var game = Playing())
            {
                // One update from just under the cap: the Math.Min clamp gives exactly MAX_SPEED,
                // provided ACCELERATION exceeds 0.001.
                game.speed = Const.MAX_SPEED - 0.001f;
                game.RunOneFrame();

                Assert.Equal(Const.MAX_SPEED, game.speed);
            }
        }

        [Fact]
        public void FadeTurnsToTheMenuAtFullBlackAndEndsClear()
        {
            using (var game = Playing())
            {
                game.score = 42;
                game.EffectState = EffectState.FadeOut;
                // Only Update is called, so no sprite batch is needed.
                var effect = new EffectScreen(game, null);

                int updates = 0, turn = 0;
                while (game.EffectState == EffectState.FadeOut && updates < 1000)
                {
                    effect.Update(frame);
                    updates++;
                    // The first update that finds lastScore saved as 42 marks the turn to the
                    // menu, since leaving play saves the score.
                    if (turn == 0 && game.GetSetting("lastScore", -1) == 42)
                    {
                        turn = updates;
                    }
                }

                // About 67 updates each way at 0.015 a step.
                Assert.InRange(turn, 60, 70);
                // The fade back in takes about as many updates as the fade out.
                Assert.InRange(updates, 2 * turn - 3, 2 * turn + 3);
            }
        }

        [Fact]
        public void ExplosionEndsAfter24Frames()
        {
            using (var game = Playing())
            {
                var explosion = new Animation(Vector2.Zero, 1);
                var step = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.031));
                // 23 steps of 0.031 s, about 0.713 s, leave the explosion running; the 24th, at
                // about 0.744 s, ends it.
                for (int i = 0; i < 23; i++)
                {
                    explosion.Update(step);
                }
                Assert.False(explosion.IsDestroying);

                explosion.Update(step);
                Assert.True(explosion.IsDestroying);
            }
        }
    }
}
