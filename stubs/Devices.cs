// Stand-in for the phone's Microsoft.Devices: the vibration motor writes a console line, and the
// accelerometer reads its tilt from the arrow keys.
using System;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Devices
{
    public class VibrateController
    {
        public static VibrateController Default { get; } = new VibrateController();

        public void Start(TimeSpan duration)
        {
            Console.WriteLine("vibrate " + duration.TotalMilliseconds + " ms");
        }
    }
}

namespace Microsoft.Devices.Sensors
{
    public class AccelerometerReading
    {
        public Vector3 Acceleration { get; set; }
    }

    public class SensorReadingEventArgs<T> : EventArgs
    {
        public T SensorReading { get; set; }
    }

    /// <summary>
    /// Raises a reading every 20 ms from its own timer thread, as the phone's sensor does. At rest
    /// it reads (0, 0, -1); an arrow key tilts it by 0.25 g the way the phone would be tilted to
    /// fly that way.
    /// </summary>
    public class Accelerometer
    {
        private const float tilt = 0.25f;

        private Timer timer;

        public event EventHandler<SensorReadingEventArgs<AccelerometerReading>> CurrentValueChanged;

        public void Start()
        {
            timer = new Timer(Read, null, 0, 20);
        }

        private void Read(object state)
        {
            KeyboardState keys;

            // MonoGame fills its key list on the main thread, so a read that meets a change throws;
            // the next tick reads again.
            try
            {
                keys = Keyboard.GetState();
            }
            catch (Exception)
            {
                return;
            }

            Vector3 acceleration = new Vector3(0, 0, -1);
            if (keys.IsKeyDown(Keys.Up)) acceleration.X += tilt;
            if (keys.IsKeyDown(Keys.Down)) acceleration.X -= tilt;
            if (keys.IsKeyDown(Keys.Left)) acceleration.Y += tilt;
            if (keys.IsKeyDown(Keys.Right)) acceleration.Y -= tilt;

            CurrentValueChanged?.Invoke(this, new SensorReadingEventArgs<AccelerometerReading>
            {
                SensorReading = new AccelerometerReading { Acceleration = acceleration }
            });
        }
    }
}
