/*
 * The player's helicopter: an endlessly looping four-frame sprite steered by tilting the device. A
 * sensor callback on another thread stores the latest accelerometer reading under a lock; each
 * Update copies it, compares it with a calibration captured from the first nonzero reading, and
 * moves the sprite by the difference while keeping it inside the screen width and the play height.
 * Update also tracks whether the device is being moved, allowing the phone's idle lock only after
 * ten seconds of stillness. If the sensor fails to start, tilt steering and idle tracking are
 * skipped but the animation still runs.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Devices.Sensors;


namespace HeliChase
{
    public class Player : Entity
    {
        private const int frames = 4;
        private const float delay = 0.08f;

        private static Texture2D _texture;

        private Microsoft.Devices.Sensors.Accelerometer accelerometer;
        private Vector3 accCalibration = Vector3.Zero,
                        accLast = Vector3.Zero,
                        accCurrent = Vector3.Zero,
                        accReading = Vector3.Zero;
        /// <summary>
        /// Guards accReading, which the sensor thread writes and Update reads.
        /// </summary>
        private object accLock = new object();
        /// <summary>
        /// Stays false if Start throws, which turns off all accelerometer handling in Update.
        /// </summary>
        private bool accelActive;
        /// <summary>
        /// Milliseconds without a noticeable change in acceleration magnitude.
        /// </summary>
        private float idleTime;
        private int width;
        private int frameIndex;
        private float timeElapsed;
        private int health;

        public int Health
        {
            set { health = value; }
            get { return health; }
        }

        /// <summary>
        /// Hides Entity.Rectangle, so it applies only through a Player-typed reference; it uses one
        /// frame's width instead of the whole strip, insets 2 pixels per side, and does not apply
        /// scale.
        /// </summary>
        public new Rectangle Rectangle
        {
            get { return new Rectangle((int)position.X + 2, (int)position.Y + 2, width - 4, texture.Height - 4); }
        }
    

        public static void LoadContent()
        {
            _texture = Content.Load<Texture2D>("heli");
        }

        public Player(Vector2 position) : base(_texture, position, 1)
        {
            health = Const.PLAYER_HEALTH;
            // Four frames side by side, so each is a quarter of the texture width.
            width = _texture.Width / frames;
            accelerometer = new Microsoft.Devices.Sensors.Accelerometer();
            accelerometer.CurrentValueChanged += new EventHandler<SensorReadingEventArgs<AccelerometerReading>>(Accelerometer_CurrentValueChanged);

            try
            {
                // A start failure is swallowed, and the player then cannot be steered by tilt.
                accelerometer.Start();
                accelActive = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs on the sensor's thread; device X and Y are swapped to match the landscape screen.
        /// Update takes the whole reading under the same lock.
        /// </summary>
        public void Accelerometer_CurrentValueChanged(object sender, SensorReadingEventArgs<AccelerometerReading> e)
        {
            lock (accLock)
            {
                accReading.X = e.SensorReading.Acceleration.Y;
                accReading.Y = e.SensorReading.Acceleration.X;
                accReading.Z = e.SensorReading.Acceleration.Z;
            }
        }

        public override void Update(GameTime gameTime)
        {
            #region Accelerometer
            if (accelActive)
            {
                lock (accLock)
                {
                    // Copying under the lock gives one consistent reading for the rest of the
                    // update.
                    accCurrent = accReading;
                }

                // The first value becomes the neutral tilt; while no reading has arrived it is
                // still zero, so calibration is retried on the next update.
                if (accCalibration == Vector3.Zero)
                {
                    accCalibration = accCurrent;
                    accLast = accCurrent;
                }

                int speed = Const.PLAYER_SPEED * 4;
                // Tilt away from neutral times 20: a reading 0.1 below neutral on X gives +2,
                // moving right 2 pixels per frame at 59 frames per second.
                Vector3 movement = (accCalibration - accCurrent) * speed;
                
                // The bound test uses the per-frame step, and the sprite moves only if that step
                // keeps it inside, so it stops short of an edge rather than being clamped to it.
                if ((movement.X > 0 && position.X + width + movement.X < Const.WIDTH) || (movement.X < 0 && position.X + movement.X > 0))
                {
                    position.X += movement.X * Const.FRAMERATE * (float)gameTime.ElapsedGameTime.TotalSeconds;
                }

                // The vertical limit is GAME_HEIGHT, keeping the helicopter out of the bottom
                // strip of the screen.
                if ((movement.Y > 0 && position.Y + texture.Height + movement.Y < Const.GAME_HEIGHT) || (movement.Y < 0 && position.Y + movement.Y > 0))
                {
                    position.Y += movement.Y * Const.FRAMERATE * (float)gameTime.ElapsedGameTime.TotalSeconds;
                }

                float threshold = 0.05f;
                // Compares the magnitudes of consecutive readings, so a tilt that keeps the
                // overall length nearly the same still counts as idle.
                if (Math.Abs(accCurrent.Length() - accLast.Length()) < threshold)
                {
                    idleTime += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    if (idleTime > 10000)
                    {
                        // After 10 seconds of stillness the phone may lock the screen again; the
                        // setting is reapplied on every update while stillness continues.
                        Microsoft.Phone.Shell.PhoneApplicationService.Current.UserIdleDetectionMode = Microsoft.Phone.Shell.IdleDetectionMode.Enabled;
                    }
                }
                else
                {
                    idleTime = 0;
                    // Any movement resets the timer and blocks the idle lock during play.
                    Microsoft.Phone.Shell.PhoneApplicationService.Current.UserIdleDetectionMode = Microsoft.Phone.Shell.IdleDetectionMode.Disabled;
                }

                accLast = accCurrent;
            }
            #endregion

            timeElapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Keeps the overshoot; each frame shows for about 0.08 seconds, so a full cycle takes
            // about 0.32.
            if (timeElapsed > delay)
            {
                timeElapsed -= delay;

                // Loops through frames 0 to 3.
                if (frameIndex < (frames - 1))
                {
                    frameIndex++;
                }
                else
                {
                    frameIndex = 0;
                }
            }
        }

        public override void Draw()
        {
            // texture and _texture hold the same loaded strip; the source rectangle picks the
            // current frame.
            spriteBatch.Draw(_texture,
                             position,
                             new Rectangle(frameIndex * width, 0, width, texture.Height),
                             Color.White,
                             rotation,
                             Vector2.Zero,
                             scale,
                             SpriteEffects.None,
                             0.0f);
        }
    }
}
