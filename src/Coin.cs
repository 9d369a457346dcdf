/*
 * Pickup that spawns at the right edge within the play height, moves left by its own speed plus
 * the scroll speed, and on contact with the player adds a coin and a score bonus that grows with
 * its speed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace HeliChase
{
    public class Coin : CollidableEntity
    {
        private static Texture2D _texture;
        private static SoundEffect sound;

        public static void LoadContent()
        {
            _texture = Content.Load<Texture2D>("coin");
            sound = Content.Load<SoundEffect>("pickup");
        }

        public static Coin Create()
        {
            // Speed is 1.0 to 5.0; the upper bound of 51 is exclusive.
            return new Coin(new Vector2(Const.WIDTH - 1, rnd.Next(0, Const.GAME_HEIGHT - _texture.Height)), rnd.Next(10, 51) * 0.1f);
        }

        private Coin(Vector2 position, float speed) : base(_texture, position, new Vector2(-speed, 0), Color.DimGray, 1, 0)
        {
        }

        public override void Update(GameTime gameTime)
        {
            position.X -= game.speed;

            base.Update(gameTime);
        }

        public override void Collide(Player p)
        {
            game.coins++;
            // movement.X is minus the speed, so a coin at speed 2.5 gives 250 + 250 = 500 points;
            // the range is 350 to 750.
            game.score += (int)(250 + -movement.X * 100);

            if (game.Sound)
                sound.Play();
        }
    }
}
