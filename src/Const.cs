/*
 * Shared game constants: an 800 by 480 screen whose bottom 50 pixels are left out of the play
 * area, giving GAME_HEIGHT 430 as the lower limit for spawns and player movement.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace HeliChase
{
    public static class Const
    {
        /// <summary>
        /// Movement vectors are in pixels per frame at this rate and are scaled by elapsed time in
        /// MovingEntity and Player.
        /// </summary>
        public const float FRAMERATE = 59;

        public const int WIDTH = 800,
                         HEIGHT = 480,
                         OFFSET = 50,
                         PLAYER_HEALTH = 100,
                         PLAYER_SPEED = 5;
        public const float ACCELERATION = 0.005f,
                           MAX_SPEED = 15;
        
        public const int GAME_HEIGHT = HEIGHT - OFFSET;

        public static Texture2D TEX_EMPTY;
        public static Rectangle SCREEN_RECTANGLE = new Rectangle(0, 0, WIDTH, HEIGHT);
    }
}
