/*
 * Adds a per-frame velocity to Entity: each update moves by that velocity scaled to elapsed time
 * and flags the entity for removal once its hitbox no longer overlaps the screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace HeliChase
{
    abstract public class MovingEntity : Entity
    {
        protected Vector2 movement;

        public MovingEntity(Texture2D texture, Vector2 position, Vector2 movement, float scale) : this(texture, position, movement, Color.White, scale, 0)
        {

        }

        public MovingEntity(Texture2D texture, Vector2 position, Vector2 movement, Color color, float scale, float rotation) : base(texture, position, color, scale, rotation)
        {
            this.movement = movement;
        }

        public override void Update(GameTime gameTime)
        {
            // movement is pixels per frame at Const.FRAMERATE: an update of 1/59 second moves
            // exactly movement, an update of 2/59 second twice as far.
            position += movement * Const.FRAMERATE * (float)gameTime.ElapsedGameTime.TotalSeconds;

            // The test runs after the move, so an entity is flagged on the same update it leaves
            // the screen.
            if (!Const.SCREEN_RECTANGLE.Intersects(Rectangle))
            {
                isDestroying = true;
            }
        }
    }
}
