/*
 * Debris particle spawned at a random point inside a given rectangle and flung in a random
 * direction; about 15 percent are tail particles that keep a short history of past positions and
 * draw it as a fading trail instead of a single sprite. Like other moving entities, each is
 * removed once it leaves the screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace HeliChase
{
    public class Particle : MovingEntity
    {
        bool tail;
        Vector2[] pos;

        /// <summary>
        /// Magnitude from lower to upper inclusive with a random sign, so (20, 250) yields -250 to
        /// -20 or 20 to 250, never a value in between.
        /// </summary>
        public static int RandomBetween(int lower, int upper)
        {
            return (rnd.Next(lower, upper + 1)) * (rnd.Next(2) == 0 ? 1 : -1);
        }

        public static Particle Create(Rectangle rec)
        {
            // NextDouble above 0.85 makes a tail; scale is 1.0 to 2.4; velocity is 2.0 to 25.0
            // horizontally and 1.5 to 20.0 vertically, each with a random sign.
            return new Particle(rnd.NextDouble() > 0.85,
                                rnd.Next(10, 25) * 0.1f,
                                new Vector2(rnd.Next(rec.Left, rec.Right),
                                            rnd.Next(rec.Top, rec.Bottom)),
                                new Vector2(RandomBetween(20, 250) * 0.1f,
                                            RandomBetween(15, 200)* 0.1f));
        }

        private Particle(bool tail, float scale, Vector2 position, Vector2 movement) : base(Const.TEX_EMPTY, position, movement, scale)
        {
            this.tail = tail;
            if (tail)
            {
                // A tail holds 10 to 30 past positions; every slot starts at the spawn point.
                pos = new Vector2[rnd.Next(10, 31)];
                Array.Fill(pos, position);
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (tail)
            {
                // Shifts the history one slot older, dropping the oldest entry, before recording
                // where the particle is ahead of this update's move.
                for (int i = pos.Length - 1; i > 0; i--)
                {
                    pos[i] = pos[i - 1];
                }

                pos[0] = position;
            }

            base.Update(gameTime);
        }

        public override void Draw()
        {
            if (tail)
            {
                for (int i = 0; i < pos.Length; i++)
                {
                    // Alpha falls linearly with age: with 10 slots pos[0] is fully opaque and
                    // pos[9] is at 0.1.
                    Color col = new Color(1, 1, 1, (float)(pos.Length - i) / pos.Length);
                    spriteBatch.Draw(Const.TEX_EMPTY, pos[i], null, col, rotation, Vector2.Zero, scale, SpriteEffects.None, 1.0f);
                }
            }
            else
            {
                base.Draw();
            }
        }
    }
}
