/*
 * Draws the in-game overlay: a health bar cropped in proportion to the player's health, and the
 * score in white with a black drop shadow near the bottom-right corner.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace HeliChase
{
    class InterfaceScreen : Screen
    {
        Texture2D healthBar;
        SpriteFont font;

        public InterfaceScreen(HeliChase game, SpriteBatch spriteBatch) : base(game, spriteBatch)
        {
            
        }

        public override void LoadContent()
        {
            healthBar = Content.Load<Texture2D>("health");
            font = Content.Load<SpriteFont>("font");
        }

        public override void Update(GameTime gameTime)
        {
        }

        public override void Draw()
        {
            // Multiplying before dividing keeps integer precision: a 200-pixel bar at health 45
            // shows 200 * 45 / 100 = 90 pixels.
            spriteBatch.Draw(healthBar, new Vector2(50, 450), new Rectangle(0, 0, healthBar.Width * game.Player.Health / Const.PLAYER_HEALTH, healthBar.Height), Color.White);
            int score = (int)game.score;
            // The shadow copy is drawn 2 pixels down and right first so the white text lands on
            // top of it.
            spriteBatch.DrawString(font, score.ToString(), new Vector2(Const.WIDTH - 110 + 2, Const.HEIGHT - 40 + 2), Color.Black, 0, Vector2.Zero, 1.4f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, score.ToString(), new Vector2(Const.WIDTH - 110, Const.HEIGHT - 40), Color.White, 0, Vector2.Zero, 1.4f, SpriteEffects.None, 0);
        }
    }
}
