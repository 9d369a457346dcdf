/*
 * Runs the main menu and its about page: loads saved scores and the sound and vibration settings,
 * turns touch presses and the hardware back button into actions, and draws either the menu with
 * scores and toggle icons or the about image. SetScore records a finished game's result in memory,
 * and Save writes the scores and toggles back through the game's settings store.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace HeliChase
{
    class MenuScreen : Screen
    {
        Texture2D texMenu, texAbout, texSound, texVibration, texOff;
        SpriteFont font;

        Rectangle recNewgame, recAbout, recExit, recSound, recVibration, recBack;

        /// <summary>
        /// The initial 100 is replaced by the stored value in LoadContent.
        /// </summary>
        int lastScore = 100, highScore;
        /// <summary>
        /// about selects which page is active; backDown remembers whether the back button was held
        /// on the last update.
        /// </summary>
        bool about = false, backDown;
        
        public MenuScreen(HeliChase game, SpriteBatch spriteBatch) : base(game, spriteBatch)
        {

        }

        public override void LoadContent()
        {
            texMenu = Content.Load<Texture2D>("menu");
            texAbout = Content.Load<Texture2D>("about");
            texSound = Content.Load<Texture2D>("sound");
            texVibration = Content.Load<Texture2D>("vibration");
            texOff = Content.Load<Texture2D>("off");
            font = game.Content.Load<SpriteFont>("font");

            // Defaults apply when nothing is stored: zero scores, with sound and vibration on.
            highScore = game.GetSetting<int>("highScore", 0);
            lastScore = game.GetSetting<int>("lastScore", 0);
            game.Sound = game.GetSetting<bool>("sound", true);
            game.Vibration = game.GetSetting<bool>("vibration", true);

            recNewgame = new Rectangle(40, 160, 190, 90);
            recAbout = new Rectangle(40, 270, 230, 70);
            recExit = new Rectangle(40, 350, 150, 80);
            // Hit areas are a few pixels larger than the icons they frame; both icon boxes are
            // sized from the sound icon.
            recSound = new Rectangle(550, 25, texSound.Width + 5, texSound.Height + 5);
            recVibration = new Rectangle(650, 20, texSound.Width + 15, texSound.Height + 15);
            recBack = new Rectangle(570, 340, 200, 120);
        }

        public override void Update(GameTime gameTime)
        {
            TouchCollection touchCollection = TouchPanel.GetState();
            Point p;

            foreach (TouchLocation t in touchCollection)
            {
                // Only the first frame of a touch counts, so holding a finger does not repeat an
                // action.
                if (t.State == TouchLocationState.Pressed)
                {
                    p = new Point((int)t.Position.X, (int)t.Position.Y);

                    // On the menu the checks form one else-if chain, so a press triggers at most
                    // the first matching area; on the about page only the back area responds.
                    if (!about)
                    {
                        if (recNewgame.Contains(p))
                        {
                            game.ChangeGameState(GameState.Game);
                        }
                        else if (recAbout.Contains(p))
                        {
                            about = true;
                        }
                        else if (recExit.Contains(p))
                        {
                            game.Exit();
                        }
                        else if (recSound.Contains(p))
                        {
                            // Toggles change the game's flags at once but are only persisted by
                            // Save.
                            game.Sound = !game.Sound;
                        }
                        else
                            if (recVibration.Contains(p))
                            {
                                game.Vibration = !game.Vibration;
                            }
                    }
                    else
                        if (recBack.Contains(p))
                        {
                            about = false;
                        }
                }
            }

            // The hardware back button leaves the about page first and only exits from the menu
            // itself; only the first frame of a press counts, like a touch.
            bool back = GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed;
            if (back && !backDown)
            {
                if (!about)
                {
                    game.Exit();
                }
                else
                {
                    about = false;
                }
            }
            // Stored after the check so the next update can tell a new press from a held one.
            backDown = back;
        }

        public void SetScore(int score)
        {
            // The high score only rises, while the last score is overwritten even by a lower
            // value.
            if (score > highScore)
            {
                highScore = score;
            }

            lastScore = score;
        }

        public void Save()
        {
            game.SetSetting("highScore", highScore);
            game.SetSetting("lastScore", lastScore);
            game.SetSetting("sound", game.Sound);
            game.SetSetting("vibration", game.Vibration);
            // Values set above reach storage only through this call.
            game.SaveSettings();
        }

        public override void Draw()
        {
            if (!about)
            {
                spriteBatch.Draw(texMenu, new Vector2(0, 0), Color.White);
                spriteBatch.DrawString(font, "Last Score:   " + lastScore.ToString(), new Vector2(550, 355), Color.White, 0, Vector2.Zero, 1.3f, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, "High Score:  " + highScore.ToString(), new Vector2(550, 395), Color.White, 0, Vector2.Zero, 1.3f, SpriteEffects.None, 0);

                if (game.Sound)
                {
                    // A dimmed icon while sound is on shows that the game does not have control of
                    // media playback, as when other music is already playing.
                    spriteBatch.Draw(texSound, recSound, MediaPlayer.GameHasControl ? Color.White : Color.DimGray);
                }
                else
                {
                    spriteBatch.Draw(texSound, recSound, Color.DimGray);
                    // The off marker is drawn over the dimmed icon in the same box.
                    spriteBatch.Draw(texOff, recSound, Color.White);
                }
                
                if (game.Vibration)
                {
                    spriteBatch.Draw(texVibration, recVibration, Color.White);
                }
                else
                {
                    spriteBatch.Draw(texVibration, recVibration, Color.DimGray);
                    spriteBatch.Draw(texOff, recVibration, Color.White);
                }

                spriteBatch.DrawString(font, "Heli Chase - v1.1 - http://games.example", new Vector2(250, 455), Color.White);
            }
            else
            {
                // The about page is one full-screen image; recBack is its only hit area.
                spriteBatch.Draw(texAbout, new Vector2(0, 0), Color.White);
            }
        }
    }
}
