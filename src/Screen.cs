/*
 * Base for the game's screens: each gets the game and the shared sprite batch, may load content in
 * LoadContent, and must update and draw itself; Content is a shortcut to the game's content
 * manager.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace HeliChase
{
    public abstract class Screen
    {
        protected HeliChase game;
        protected SpriteBatch spriteBatch;

        public ContentManager Content => game.Content;

        public Screen(HeliChase game, SpriteBatch spriteBatch)
        {
            this.game = game;
            this.spriteBatch = spriteBatch;
        }

        public virtual void LoadContent()
        {
            
        }

        public abstract void Update(GameTime gameTime);
        public abstract void Draw();
    }
}
