/*
 * Base for entities that react to touching the player: each update tests the hitbox against the
 * player's, runs the subclass's Collide, and flags the entity for removal before moving it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace HeliChase
{
    abstract public class CollidableEntity : MovingEntity
    {
        public CollidableEntity(Texture2D texture, Vector2 position, Vector2 movement, float scale) : this(texture, position, movement, Color.White, scale, 0)
        {

        }

        public CollidableEntity(Texture2D texture, Vector2 position, Vector2 movement, Color color, float scale, float rotation) : base(texture, position, movement, color, scale, rotation)
        {
        }

        public override void Update(GameTime gameTime)
        {
            if (Rectangle.Intersects(game.Player.Rectangle))
            {
                Collide(game.Player);
                // Flagging right after Collide means the entity is removed at the end of this
                // pass, so the same contact is not handled again on a later update.
                isDestroying = true;
            }

            base.Update(gameTime);
        }

        abstract public void Collide(Player p);
    }
}
