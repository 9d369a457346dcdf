using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Xunit;

// The entity classes share static fields, so one game runs at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HeliChase.Tests
{
    /// <summary>
    /// Runs the game as Program does and, between its frames, works the X display's mouse and
    /// keyboard through xdotool as a player would. Each step is followed by some frames, so the
    /// game reads the change; after the last step the script ends the run itself.
    /// </summary>
    class Script : GameComponent
    {
        private static readonly string dataHome = Directory.CreateTempSubdirectory().FullName;

        /// <summary>
        /// MonoGame keeps the GL entry points of the first game for the next ones, while SDL unloads
        /// the GL library when a game ends; over EGL, with libGL held loaded, those entry points stay
        /// good, so many games can run one after another in this process. The test's own thread
        /// runs the game loop, so the pool gets threads to spare for the accelerometer's timer.
        /// </summary>
        static Script()
        {
            setenv("SDL_VIDEO_X11_FORCE_EGL", "1", 1);
            NativeLibrary.Load("libGL.so.1");
            ThreadPool.SetMinThreads(8, 8);
        }

        [DllImport("libc")]
        private static extern int setenv(string name, string value, int overwrite);

        private readonly Queue<(Action action, int frames)> steps = new Queue<(Action, int)>();
        // Lets the window come up before the first step.
        private int wait = 30;

        /// <summary>
        /// True when the game did not exit by itself, so the script had to end the run.
        /// </summary>
        public bool Ended { get; private set; }

        /// <summary>
        /// A new game with no settings, kept apart from the user's own.
        /// </summary>
        public static HeliChase NewGame()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            if (Directory.Exists(Path.Combine(dataHome, "HeliChase")))
            {
                Directory.Delete(Path.Combine(dataHome, "HeliChase"), true);
            }

            return new HeliChase();
        }

        public Script(Game game) : base(game)
        {
            game.Components.Add(this);
        }

        public Script Click(int x, int y)
        {
            return Then(() => Xdotool("mousemove", X(x), Y(y), "mousedown", "1"), 5).Then(() => Xdotool("mouseup", "1"), 5);
        }

        /// <summary>
        /// Holds a key for some frames, with the pointer over the window so that it has the focus.
        /// </summary>
        public Script Hold(string key, int frames = 5)
        {
            return Then(() => Xdotool("mousemove", X(Const.WIDTH / 2), Y(Const.HEIGHT / 2), "keydown", key), frames).Then(() => Xdotool("keyup", key), 5);
        }

        public Script Wait(int frames)
        {
            return Then(() => { }, frames);
        }

        public Script Then(Action action, int frames = 1)
        {
            steps.Enqueue((action, frames));
            return this;
        }

        public Script Run()
        {
            Game.Run();
            return this;
        }

        public override void Update(GameTime gameTime)
        {
            if (--wait > 0)
            {
                return;
            }

            if (steps.Count == 0)
            {
                Ended = true;
                Game.Exit();
                return;
            }

            var step = steps.Dequeue();
            step.action();
            wait = step.frames;
        }

        private string X(int x)
        {
            return (Game.Window.ClientBounds.X + x).ToString();
        }

        private string Y(int y)
        {
            return (Game.Window.ClientBounds.Y + y).ToString();
        }

        private static void Xdotool(params string[] args)
        {
            using (Process process = Process.Start("xdotool", args))
            {
                process.WaitForExit();
            }
        }
    }
}
