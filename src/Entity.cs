/*
 * Base class for every drawable game object: it holds a texture, position, tint, scale and
 * rotation, and shares static references to the game, the entity manager, the sprite batch and a
 * random generator. Entity.Initialize fills those statics and must run before any subclass loads
 * content or spawns, since Content and the Create methods read through them. Subclasses supply
 * Update; Draw renders the whole texture at the position with the top-left corner as origin.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace HeliChase
{
    abstract public class Entity
    {
        /// <summary>
        /// Static, so every entity sees the values from the most recent Initialize call.
        /// </summary>
        protected static HeliChase game;
        protected static EntityManager entityManager;
        protected static SpriteBatch spriteBatch;
        public static ContentManager Content => game.Content;
        protected static Random rnd;

        protected Texture2D texture;
        protected Vector2 position;
        protected Color color;
        protected float scale, rotation;
        protected bool isDestroying;
        
        public bool IsDestroying
        {
            get { return isDestroying; }
            set { isDestroying = value; }
        }

        public float X
        {
            get { return position.X; }
            set { position.X = value; }
        }

        public float Y
        {
            get { return position.Y; }
            set { position.Y = value; }
        }

        /// <summary>
        /// Hitbox shrunk by 2 pixels on each side of the scaled texture, so a 32 by 32 texture at
        /// scale 1 gives a 28 by 28 box; rotation is ignored.
        /// </summary>
        public Rectangle Rectangle
        {
            get
            {
                return new Rectangle((int)position.X + 2,
                                     (int)position.Y + 2,
                                     (int)(texture.Width * scale) - 4,
                                     (int)(texture.Height * scale) - 4);
            }
        }

        /// <summary>
        /// Called from the EntityManager constructor; each new manager replaces all these statics
        /// and creates a new Random.
        /// </summary>
        public static void Initialize(HeliChase game,EntityManager entityManager, SpriteBatch spriteBatch)
        {
            Entity.game = game;
            Entity.entityManager = entityManager;
            Entity.spriteBatch = spriteBatch;
            rnd = new Random();
        }

        
        public Entity(Texture2D texture, Vector2 position, float scale) : this(texture, position, Color.White, scale, 0)
        {

        }

        public Entity(Texture2D texture, Vector2 position, Color color, float scale, float rotation)
        {
            this.texture = texture;
            this.color = color;
            this.scale = scale;
            this.rotation = rotation;
            this.position = position;
        }

        abstract public void Update(GameTime gameTime);

        virtual public void Draw()
        {
             // A null source rectangle draws the full texture; layer depth 1.0 differs from the
             // 0.0 used by the animated sprites.
             spriteBatch.Draw(texture,
                                 position,
                                 null,
                                 color,
                                 rotation,
                                 Vector2.Zero,
                                 scale,
                                 SpriteEffects.None,
                                 1.0f);
        }
    }
}
