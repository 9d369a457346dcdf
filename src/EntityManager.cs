/*
 * Owns a list of entities and runs them once per frame: pending additions are merged in, every
 * entity updates, then flagged ones are removed; Draw renders only unflagged ones.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace HeliChase
{
    public class EntityManager
    {
        private SpriteBatch spriteBatch;
        private List<Entity> entities;
        /// <summary>
        /// Entities added during an update wait here, because changing entities inside its foreach
        /// would throw; Missle.Collide adds an explosion this way.
        /// </summary>
        private List<Entity> newEntities;

        public EntityManager(HeliChase game, SpriteBatch spriteBatch)
        {
            // Points the shared Entity statics at this manager, so entities spawned afterwards add
            // to it.
            Entity.Initialize(game, this, spriteBatch);
            this.spriteBatch = spriteBatch;
            entities = new List<Entity>();
            newEntities = new List<Entity>();
        }

        public void Update(GameTime gameTime)
        {
            foreach (Entity e in newEntities)
            {
                entities.Add(e);
            }
            newEntities.Clear();

            foreach (Entity e in entities)
            {
                e.Update(gameTime);
            }

            // Walking backwards keeps the indexes of unvisited entries valid after RemoveAt.
            for (int i = entities.Count - 1; i >= 0; i--)
            {
                if (entities[i].IsDestroying)
                {
                    entities.RemoveAt(i);
                }
            }
        }

        public void Draw()
        {
            foreach (Entity e in entities)
            {
                if (!e.IsDestroying)
                {
                    e.Draw();
                }
            }
        }

        public void Add(Entity e)
        {
            // The entity joins at the start of the next Update, so it is neither updated nor drawn
            // before then.
            newEntities.Add(e);
        }

        public void Clear()
        {
            entities.Clear();
            newEntities.Clear();
        }
    }
}
