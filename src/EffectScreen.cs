/*
 * Draws a full-screen black overlay whose opacity ramps up while the game is in the fade-out
 * effect state, switches to the menu at full black, then ramps back down and ends the effect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace HeliChase
{
    class EffectScreen : Screen
    {
        private float fadeValue;
        private float fadeIncrement = 0.015f;

        public EffectScreen(HeliChase game, SpriteBatch spriteBatch) : base(game, spriteBatch)
        {
            
        }

        public override void Update(GameTime gameTime)
        {
            if (game.EffectState == EffectState.FadeOut)
            {
                // At 0.015 per update the fade takes about 67 updates each way.
                fadeValue += fadeIncrement;

                if (fadeValue >= 1.0f)
                {
                    game.ChangeGameState(GameState.Menu);
                    // Reversing the sign turns the same branch into the fade-in; the state stays
                    // FadeOut until the value drops back to zero.
                    fadeIncrement = -fadeIncrement;
                }

                if (fadeValue <= 0)
                {
                    fadeIncrement = -fadeIncrement;
                    game.EffectState = EffectState.None;
                }
            }
        }

        public override void Draw()
        {
            spriteBatch.Draw(Const.TEX_EMPTY,
                                Const.SCREEN_RECTANGLE,
                                new Color(0, 0, 0, MathHelper.Clamp(fadeValue, 0.0f, 1.0f)));
        }
    }
}
