/*
 * Runs the game loop: each update advances the background, then either the menu or one play step,
 * then the effect screen, and drawing stacks the same layers inside one sprite batch.
 * ChangeGameState is the switch between the two states. Entering play resets the counters and
 * places a new player. Leaving play hands the score to the menu and saves it. Both directions
 * clear the entities. During play, missiles and coins spawn on fixed timers, the score grows with
 * the speed, and zero health ends the run once with a burst and a fade. Settings are read once in
 * the constructor and written back only by SaveSettings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace HeliChase
{
    public enum GameState
    {
        Menu,
        Game
    }

    public enum EffectState
    {
        None,
        FadeOut
    }

    /// <summary>
    /// Joins the screens and the game's entity manager, runs a game from the menu to game over and
    /// keeps the settings.
    /// </summary>
    public class HeliChase : Game
    {
        /// <summary>
        /// Seconds between spawns: one missile each second and one coin every two seconds.
        /// </summary>
        private const float missleDelay = 1,
                            coinDelay = 2;

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        BackgroundScreen backgroundScreen;
        MenuScreen menuScreen;
        InterfaceScreen interfaceScreen;
        EffectScreen effectScreen;
        EntityManager entityManager;

        /// <summary>
        /// Starting in Menu leaves Player null until the first ChangeGameState(GameState.Game).
        /// </summary>
        GameState gameState = GameState.Menu;
        TimeSpan missleTime = TimeSpan.Zero,
                 coinTime = TimeSpan.Zero;
        /// <summary>
        /// Set on the first update that finds zero health, and cleared only by starting a new game;
        /// while set, the player is neither updated nor drawn.
        /// </summary>
        bool gameOver;

        /// <summary>
        /// Kept as text, one "key=value" line each, in the user's local application data folder.
        /// </summary>
        Dictionary<string, string> settings = new Dictionary<string, string>();
        string settingsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "HeliChase", "settings.txt");

        /// <summary>
        /// speed grows by ACCELERATION each play update up to MAX_SPEED; score is the distance
        /// flown, truncated to an int when handed to the menu.
        /// </summary>
        public float speed, score;
        public int coins;

        public bool Sound { get; set; }
        public bool Vibration { get; set; }
        public Player Player { get; private set; }
        public EffectState EffectState { get; set; }

        public HeliChase()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = Const.WIDTH;
            graphics.PreferredBackBufferHeight = Const.HEIGHT;
            Content.RootDirectory = "Content";

            // With no file the dictionary stays empty, so every GetSetting returns its default. A
            // key that appears twice keeps its last value.
            if (File.Exists(settingsPath))
            {
                foreach (string line in File.ReadAllLines(settingsPath))
                {
                    string[] pair = line.Split('=');
                    settings[pair[0]] = pair[1];
                }
            }
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Must be created here rather than in the constructor, because GraphicsDevice exists
            // only once content loading starts.
            Const.TEX_EMPTY = new Texture2D(GraphicsDevice, 1, 1);
            Const.TEX_EMPTY.SetData(new[] { Color.White });

            backgroundScreen = new BackgroundScreen(this, spriteBatch);
            backgroundScreen.LoadContent();
            // Built after the background's manager, so it becomes the shared manager that Missle
            // adds its explosions to.
            entityManager = new EntityManager(this, spriteBatch);

            // These static loads run after the entity manager exists and before the menu,
            // interface and effect screens are built.
            Animation.LoadContent();
            Cloud.LoadContent();
            Coin.LoadContent();
            Missle.LoadContent();
            Player.LoadContent();

            menuScreen = new MenuScreen(this, spriteBatch);
            menuScreen.LoadContent();
            interfaceScreen = new InterfaceScreen(this, spriteBatch);
            interfaceScreen.LoadContent();
            effectScreen = new EffectScreen(this, spriteBatch);
            effectScreen.LoadContent();
        }

        /// <summary>
        /// Entering play needs LoadContent to have run, since it clears the entity manager and the
        /// background screen.
        /// </summary>
        public void ChangeGameState(GameState state)
        {
            if (state == GameState.Game)
            {
                speed = 0;
                score = 0;
                coins = 0;
                gameOver = false;

                Player = new Player(Vector2.Zero);
                Player.X = Const.OFFSET;
                // Starts OFFSET from the left edge and centred vertically in the play area.
                Player.Y = (Const.GAME_HEIGHT - Player.Rectangle.Height) / 2;
            }
            else
            {
                // A score of 1234.9 is passed as 1234, and the menu saves it at once.
                menuScreen.SetScore((int)score);
                menuScreen.Save();
            }

            entityManager.Clear();
            backgroundScreen.Clear();
            gameState = state;
        }

        protected override void Update(GameTime gameTime)
        {
            // The background moves in both states. The effect screen updates last, so a fade
            // started by this frame's play step is already advanced.
            backgroundScreen.Update(gameTime);

            if (gameState == GameState.Menu)
            {
                menuScreen.Update(gameTime);
            }
            else
            {
                UpdateGame(gameTime);
            }

            effectScreen.Update(gameTime);

            base.Update(gameTime);
        }

        private void UpdateGame(GameTime gameTime)
        {
            // Grows per update rather than per second; the clamp makes the value land exactly on
            // MAX_SPEED.
            speed = Math.Min(speed + Const.ACCELERATION, Const.MAX_SPEED);

            // Keeps the remainder like BackgroundScreen, so the rates do not drift.
            missleTime += gameTime.ElapsedGameTime;
            // Strictly greater, with the surplus kept. With 1/60 s frames the count reaches 61/60
            // s, a missile spawns, and 1/60 s carries into the next second.
            if (missleTime > TimeSpan.FromSeconds(missleDelay))
            {
                missleTime -= TimeSpan.FromSeconds(missleDelay);
                entityManager.Add(Missle.Create());
            }

            coinTime += gameTime.ElapsedGameTime;
            if (coinTime > TimeSpan.FromSeconds(coinDelay))
            {
                coinTime -= TimeSpan.FromSeconds(coinDelay);
                entityManager.Add(Coin.Create());
            }

            // Runs before the game-over check, so missiles, coins and the burst keep moving after
            // the player is gone.
            entityManager.Update(gameTime);

            if (gameOver)
            {
                return;
            }

            // The else branch runs only once, on the first update with health at or below zero,
            // because it sets gameOver.
            if (Player.Health > 0)
            {
                Player.Update(gameTime);
                // The score is the distance flown, scaled like MovingEntity's movement.
                score += speed * Const.FRAMERATE * (float)gameTime.ElapsedGameTime.TotalSeconds;
            }
            else
            {
                // The helicopter bursts once; the entities keep moving while the screen fades to
                // the menu.
                gameOver = true;
                entityManager.Add(new Animation(new Vector2(Player.X, Player.Y), 1));
                for (int i = 0; i < 50; i++)
                {
                    // Fifty particles spread from the player's last rectangle.
                    entityManager.Add(Particle.Create(Player.Rectangle));
                }

                EffectState = EffectState.FadeOut;
            }
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            spriteBatch.Begin();

            // Later draws cover earlier ones: background, then the menu or the entities, player
            // and interface, and the effect screen over all.
            backgroundScreen.Draw();

            if (gameState == GameState.Menu)
            {
                menuScreen.Draw();
            }
            else
            {
                entityManager.Draw();
                if (!gameOver)
                {
                    Player.Draw();
                }
                interfaceScreen.Draw();
            }

            effectScreen.Draw();

            spriteBatch.End();

            base.Draw(gameTime);
        }

        protected override void OnExiting(object sender, ExitingEventArgs args)
        {
            // Keeps the switches even when no game was played.
            menuScreen.Save();

            base.OnExiting(sender, args);
        }

        #region Settings
        /// <summary>
        /// A missing file or key gives the default.
        /// </summary>
        public T GetSetting<T>(string key, T defaultValue)
        {
            string value;
            if (settings.TryGetValue(key, out value))
            {
                // Parsed with the invariant culture. For example, stored "1234" read as int gives
                // 1234, and "False" read as bool gives false.
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }

            return defaultValue;
        }

        public void SetSetting<T>(string key, T value)
        {
            // Changes only the in-memory dictionary; nothing reaches disk until SaveSettings. For
            // example, true is stored as "True".
            settings[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public void SaveSettings()
        {
            // Creates the HeliChase folder on first save. The write then replaces the whole file
            // with every key.
            Directory.CreateDirectory(Path.GetDirectoryName(settingsPath));
            File.WriteAllLines(settingsPath, settings.Select(s => s.Key + "=" + s.Value));
        }
        #endregion
    }
}
