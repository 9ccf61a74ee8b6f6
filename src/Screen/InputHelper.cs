using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace YAUTLFPSG.Screen
{
    /// <summary>
    /// Keyboard, mouse and player-one pad state of this frame and the previous one. The IsNew…
    /// tests are edges: down now and up in the previous frame.
    /// </summary>
    public class InputHelper
    {
        private KeyboardState _lastKeyboardState;
        private MouseState _lastMouseState;
        private GamePadState _lastGamePadState;

        /// <summary>
        /// The mouse position in back-buffer pixels.
        /// </summary>
        public Vector2 Cursor
        {
            get { return new Vector2(MouseState.X, MouseState.Y); }
        }

        public KeyboardState KeyboardState { get; private set; }

        public MouseState MouseState { get; private set; }

        public GamePadState GamePadState { get; private set; }

        /// <summary>
        /// How far the mouse wheel turned since the previous frame: 120 a notch, positive away
        /// from the user.
        /// </summary>
        public int ScrollWheelDelta
        {
            get { return MouseState.ScrollWheelValue - _lastMouseState.ScrollWheelValue; }
        }

        /// <summary>
        /// Takes this frame's states; the current ones become the previous ones. The
        /// ScreenManager calls it once per frame.
        /// </summary>
        public void Update(KeyboardState keyboardState, MouseState mouseState, GamePadState gamePadState)
        {
            _lastKeyboardState = KeyboardState;
            _lastMouseState = MouseState;
            _lastGamePadState = GamePadState;

            KeyboardState = keyboardState;
            MouseState = mouseState;
            GamePadState = gamePadState;
        }

        public bool IsNewKeyPress(Keys key)
        {
            return KeyboardState.IsKeyDown(key) && _lastKeyboardState.IsKeyUp(key);
        }

        public bool IsNewButtonPress(Buttons button)
        {
            return GamePadState.IsButtonDown(button) && _lastGamePadState.IsButtonUp(button);
        }

        public bool IsNewMouseButtonPress(MouseButtons button)
        {
            return GetButton(MouseState, button) == ButtonState.Pressed &&
                   GetButton(_lastMouseState, button) == ButtonState.Released;
        }

        /// <summary>
        /// A new Space, Enter, pad A or Start press, or a new left click (menus select by hover).
        /// </summary>
        public bool IsMenuSelect()
        {
            return IsNewKeyPress(Keys.Space) || IsNewKeyPress(Keys.Enter) ||
                   IsNewButtonPress(Buttons.A) || IsNewButtonPress(Buttons.Start) ||
                   IsNewMouseButtonPress(MouseButtons.LeftButton);
        }

        /// <summary>
        /// A new Escape or pad Back press.
        /// </summary>
        public bool IsMenuCancel()
        {
            return IsNewKeyPress(Keys.Escape) || IsNewButtonPress(Buttons.Back);
        }

        private static ButtonState GetButton(MouseState state, MouseButtons button)
        {
            switch (button)
            {
                case MouseButtons.LeftButton:
                    return state.LeftButton;
                case MouseButtons.MiddleButton:
                    return state.MiddleButton;
                case MouseButtons.RightButton:
                    return state.RightButton;
                case MouseButtons.ExtraButton1:
                    return state.XButton1;
                default:
                    return state.XButton2;
            }
        }
    }
}
