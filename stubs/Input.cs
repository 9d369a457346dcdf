// Stand-ins for the phone's touch screen and Back key, under MonoGame's own names: MonoGame's
// DesktopGL raises no touches and reads Back only from a real gamepad. The left mouse button is
// the one finger, and Escape is the Back key.
namespace Microsoft.Xna.Framework.Input.Touch
{
    public static class TouchPanel
    {
        private static bool wasDown;

        /// <summary>
        /// Pressed in the first call after the button goes down, Moved while it is held, Released
        /// in the first call after it comes up, and no touch otherwise.
        /// </summary>
        public static TouchCollection GetState()
        {
            MouseState mouse = Mouse.GetState();
            bool down = mouse.LeftButton == ButtonState.Pressed;
            bool was = wasDown;
            wasDown = down;

            if (!down && !was)
            {
                return new TouchCollection(new TouchLocation[0]);
            }

            TouchLocationState state = down ? (was ? TouchLocationState.Moved : TouchLocationState.Pressed) : TouchLocationState.Released;
            return new TouchCollection(new[] { new TouchLocation(1, state, new Vector2(mouse.X, mouse.Y)) });
        }
    }
}

namespace Microsoft.Xna.Framework.Input
{
    public static class GamePad
    {
        /// <summary>
        /// Like the phone's Back key, Back shows as pressed in every call while Escape is held.
        /// </summary>
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            bool down = Keyboard.GetState().IsKeyDown(Keys.Escape);

            return new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, down ? Buttons.Back : 0);
        }
    }
}
