/*
 * Background cloud that picks one of five textures, starts at the right edge at a random height
 * that keeps it fully on screen, and drifts left at its own speed plus the game's current scroll
 * speed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace HeliChase
{
    public class Cloud : MovingEntity
    {
        private static Texture2D[] _texture;

        public static void LoadContent()
        {
            _texture = new Texture2D[5];
            _texture[0] = Content.Load<Texture2D>("cloud1");
            _texture[1] = Content.Load<Texture2D>("cloud2");
            _texture[2] = Content.Load<Texture2D>("cloud3");
            _texture[3] = Content.Load<Texture2D>("cloud4");
            _texture[4] = Content.Load<Texture2D>("cloud5");
        }

        public static Cloud Create()
        {
            // The upper bound is exclusive, so index is 0 to 4, matching the five loaded textures.
            int index = rnd.Next(0, 5);

            // Speed is 1.0 to 6.0 pixels per frame and scale 0.7 to 1.1, both picked in tenths.
            return new Cloud(index,
                             new Vector2(Const.WIDTH - 1,
                                         rnd.Next(0, Const.HEIGHT - _texture[index].Height)),
                             rnd.Next(10, 61) * 0.1f,
                             rnd.Next(7, 12) * 0.1f);
        }

        private Cloud(int index, Vector2 position, float speed, float scale) : base(_texture[index], position, new Vector2(-speed, 0), Color.White, scale, 0)
        {
        }

        public override void Update(GameTime gameTime)
        {
            // Extra shift by the scroll speed each update, not scaled by elapsed time, before the
            // base class applies the cloud's own movement.
            position.X -= game.speed;

            base.Update(gameTime);
        }
    }
}
