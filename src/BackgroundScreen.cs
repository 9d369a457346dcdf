/*
 * Drifts a stream of clouds across the background by spawning one new cloud per second of game
 * time into its own EntityManager, which then moves, draws and removes them.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace HeliChase
{
    class BackgroundScreen : Screen
    {
        private const float delay = 1;

        private EntityManager backgroundManager;
        private TimeSpan elapsedTime = TimeSpan.Zero;

        public BackgroundScreen(HeliChase game, SpriteBatch spriteBatch) : base(game, spriteBatch)
        {

        }

        public override void LoadContent()
        {
            // Constructing an EntityManager also calls Entity.Initialize, replacing the shared
            // game, manager, sprite batch and random generator that all entities use.
            backgroundManager = new EntityManager(game, spriteBatch);
        }

        public override void Update(GameTime gameTime)
        {
            elapsedTime += gameTime.ElapsedGameTime;

            if (elapsedTime > TimeSpan.FromSeconds(delay))
            {
                // The remainder carries over; a frame longer than a second still adds only one
                // cloud, and the backlog is worked off one cloud per later update.
                elapsedTime -= TimeSpan.FromSeconds(delay);
                backgroundManager.Add(Cloud.Create());
            }

            backgroundManager.Update(gameTime);
        }

        public override void Draw()
        {
            backgroundManager.Draw();
        }

        public void Clear()
        {
            backgroundManager.Clear();
        }
    }
}
