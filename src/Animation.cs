/*
 * Plays a one-shot explosion from a horizontal strip of 24 equal frames in one shared texture,
 * advancing one frame every 0.03 seconds and then flagging itself for removal, so a full run lasts
 * about 0.72 seconds.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace HeliChase
{
    class Animation : Entity
    {
        const int frames = 24;
        const float delay = 0.03f;

        private static Texture2D _texture;

        private int width,
                    frameIndex;

        private float timeElapsed;

        /// <summary>
        /// Entity.Content reads through the shared game reference, so this must run after
        /// Entity.Initialize and before any Animation is constructed, since the constructor reads
        /// the texture width.
        /// </summary>
        public static void LoadContent()
        {
            _texture = Content.Load<Texture2D>("explosion");
        }

        public Animation(Vector2 position, float scale) : base(_texture, position, Color.White, scale, 0)
        {
            // Width of one frame in pixels; a 2400-pixel strip gives 100-pixel frames.
            width = _texture.Width / frames;

        }

        public override void Update(GameTime gameTime)
        {
            timeElapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (timeElapsed > delay)
            {
                // Subtracting keeps the overshoot so timing does not drift; at most one frame is
                // advanced per update.
                timeElapsed -= delay;

                if (frameIndex < frames)
                {
                    frameIndex++;
                }
            }

            // Past the last frame the source rectangle would fall beyond the strip, but
            // EntityManager skips drawing flagged entities and removes them at the end of this
            // update pass.
            if (frameIndex == frames)
            {
                isDestroying = true;
            }
        }

        public override void Draw()
        {
            spriteBatch.Draw(_texture,
                             position,
                             new Rectangle(frameIndex * width, 0, width, texture.Height),
                             Color.White,
                             rotation,
                             Vector2.Zero,
                             scale,
                             SpriteEffects.None,
                             0.0f);
        }
    }
}
