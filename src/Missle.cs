/*
 * Missile hazard that enters from the left edge at a random height, flies right at its own speed
 * plus the scroll speed, and on hitting the player spawns an explosion, costs health, cuts the
 * scroll speed, and plays sound and vibration when enabled.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Devices;

namespace HeliChase
{
    public class Missle : CollidableEntity
    {
        private static Texture2D _texture;
        private static SoundEffect sound;

        public static void LoadContent()
        {
            _texture = Content.Load<Texture2D>("rocket");
            sound = Content.Load<SoundEffect>("impact");
        }

        public static Missle Create()
        {
            // Starts just left of the screen with speed 1.0 to 5.0 and scale 1.9 to 3.0; the
            // height range uses the unscaled texture.
            return new Missle(new Vector2(-_texture.Width + 1, rnd.Next(0, Const.GAME_HEIGHT - _texture.Height)), rnd.Next(10, 51) * 0.1f, rnd.Next(19, 31) * 0.1f);
            
        }

        private Missle(Vector2 position, float speed, float scale) : base(_texture, position, new Vector2(speed, 0), Color.White, scale, 0)
        {

        }

        public override void Update(GameTime gameTime)
        {
            position.X += game.speed;

            base.Update(gameTime);
        }

        public override void Collide(Player p)
        {
            entityManager.Add(new Animation(position, 0.6f));

            // Damage follows size: scale 1.9 to 3.0 gives 9 to 15 health.
            game.Player.Health -= (int)(5 * scale);
            
            // movement has no Y part, so its length is the speed: scale 2.0 at speed 3.0 gives
            // (int)(1.5 * 5.0) = 7.
            int slowdown = (int)(1.5 * (scale + movement.Length()));
            // Clamped so the scroll speed never goes below zero.
            game.speed = Math.Max(0, game.speed - slowdown);

            if (game.Sound)
                sound.Play();

            if (game.Vibration)
                VibrateController.Default.Start(TimeSpan.FromMilliseconds(100));
        }
    }
}
