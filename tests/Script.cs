using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

// The entity classes share static fields, so one game runs at a time. MonoGame starts SDL, OpenGL
// and OpenAL well only once in a process, so test.sh runs each test in a process of its own.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HeliChase.Tests
{
    /// <summary>
    /// Runs the game as Program does and, between its frames, works the X display's mouse and
    /// keyboard through xdotool as a player would. Each step is followed by some frames, so the
    /// game reads the change; after the last step the script ends the run itself. Frames are
    /// counted as they are drawn, since a slow frame can run several updates on one read of the
    /// input.
    /// </summary>
    class Script : DrawableGameComponent
    {
        private static readonly string dataHome = Directory.CreateTempSubdirectory().FullName;

        /// <summary>
        /// The test's own thread runs the game loop, so the pool gets threads to spare for the
        /// accelerometer's timer.
        /// </summary>
        static Script()
        {
            ThreadPool.SetMinThreads(8, 8);
        }

        private readonly Queue<(Action action, Func<bool> seen, int frames)> steps = new Queue<(Action, Func<bool>, int)>();
        private Func<bool> seen = () => true;
        // Lets the window come up before the first step.
        private int wait = 30, late;

        /// <summary>
        /// True when the game did not exit by itself, so the script had to end the run.
        /// </summary>
        public bool Ended { get; private set; }

        /// <summary>
        /// A new game whose settings go to this process's own empty folder, apart from the user's.
        /// </summary>
        public static HeliChase NewGame()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            return new HeliChase();
        }

        public Script(Game game) : base(game)
        {
            game.Components.Add(this);
        }

        /// <summary>
        /// SDL reads the pointer's buttons anew only after the pointer moves, so the pointer is put
        /// in place again after the press and after the release.
        /// </summary>
        public Script Click(int x, int y)
        {
            return Then(() => Press(x, y, "mousedown", "1"), () => Mouse.GetState().LeftButton == ButtonState.Pressed, 3)
                  .Then(() => Press(x, y, "mouseup", "1"), () => Mouse.GetState().LeftButton == ButtonState.Released, 3);
        }

        /// <summary>
        /// Holds a key for some frames, with the pointer over the window so that it has the focus.
        /// </summary>
        public Script Hold(string key, int frames = 3)
        {
            Keys k = Enum.Parse<Keys>(key);
            return Then(() => Press(Const.WIDTH / 2, Const.HEIGHT / 2, "keydown", key), () => Keyboard.GetState().IsKeyDown(k), frames)
                  .Then(() => Xdotool("keyup", key), () => Keyboard.GetState().IsKeyUp(k), 3);
        }

        public Script Wait(int frames)
        {
            return Then(() => { }, frames);
        }

        public Script Then(Action action, int frames = 1)
        {
            return Then(action, () => true, frames);
        }

        /// <summary>
        /// The frames are counted from the first frame that sees the step's input; a slow display
        /// gets up to 600 frames to deliver it.
        /// </summary>
        private Script Then(Action action, Func<bool> seen, int frames)
        {
            steps.Enqueue((action, seen, frames));
            return this;
        }

        public Script Run()
        {
            Game.Run();
            return this;
        }

        public override void Draw(GameTime gameTime)
        {
            if ((!seen() && ++late < 600) || --wait > 0)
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
            seen = step.seen;
            wait = step.frames;
            late = 0;
        }

        /// <summary>
        /// Puts the pointer at x, y in the window and runs xdotool with the arguments.
        /// </summary>
        private static void Press(int x, int y, params string[] args)
        {
            Mouse.SetPosition(x, y);
            Xdotool(args);
            Mouse.SetPosition(x, y);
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
