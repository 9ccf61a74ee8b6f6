using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace YAUTLFPSG.Screen
{
    /// <summary>
    /// Holds the screens in the order they were added, the last one on top. Updates them top
    /// down, gives the input to the topmost screen that is on, and draws the visible ones bottom
    /// up with one shared SpriteBatch; each screen calls Begin and End itself.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        private readonly List<GameScreen> _screens = new List<GameScreen>();
        private readonly List<GameScreen> _screensToUpdate = new List<GameScreen>();
        /// <summary>
        /// Screens waiting to be added on the game thread. AddScreen is called before the
        /// component is initialised and from a timer thread (Highscore.KillHighscoreThread).
        /// </summary>
        private readonly List<GameScreen> _pendingScreens = new List<GameScreen>();
        private readonly InputHelper _input = new InputHelper();

        public ScreenManager(Game game)
            : base(game)
        {
        }

        public SpriteBatch SpriteBatch { get; private set; }

        /// <summary>
        /// Puts the screen on top. Safe from any thread: the screen is loaded and added on the
        /// game thread, when the manager has loaded or at the start of the next Update. Adding a
        /// screen that is still on the stack (for example still transitioning off) takes it out
        /// first, so every add loads it once and every removal unloads it once.
        /// </summary>
        public void AddScreen(GameScreen screen)
        {
            lock (_pendingScreens)
            {
                _pendingScreens.Add(screen);
            }
        }

        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            AddPendingScreens();
        }

        public override void Update(GameTime gameTime)
        {
            AddPendingScreens();

            _input.Update(Keyboard.GetState(), Mouse.GetState(), GamePad.GetState(PlayerIndex.One));

            _screensToUpdate.Clear();
            _screensToUpdate.AddRange(_screens);

            bool otherScreenHasFocus = false;
            bool coveredByOtherScreen = false;

            while (_screensToUpdate.Count > 0)
            {
                GameScreen screen = _screensToUpdate[_screensToUpdate.Count - 1];
                _screensToUpdate.RemoveAt(_screensToUpdate.Count - 1);

                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active)
                {
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(_input, gameTime);
                        otherScreenHasFocus = true;
                    }
                    // A message box is a popup: the screen below stays drawn.
                    if (!(screen is MessageBoxScreen))
                        coveredByOtherScreen = true;
                }
            }

            if (_screens.Count > 0)
            {
                Game.IsMouseVisible = _screens[_screens.Count - 1].HasCursor;
                // The scrolling background takes the colour of the top screen (message boxes
                // aside).
                GameScreen top = _screens.FindLast(s => !(s is MessageBoxScreen));
                if (top != null)
                    BackgroundScreen.CurrentColor = top.oScreenBackgroundColor;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            foreach (GameScreen screen in _screens.ToArray())
            {
                if (screen.ScreenState != ScreenState.Hidden)
                    screen.Draw(gameTime);
            }
        }

        /// <summary>
        /// Unloads the screen and takes it off the stack; nothing happens if it is not on it.
        /// </summary>
        internal void RemoveScreen(GameScreen screen)
        {
            if (!_screens.Remove(screen))
                return;

            _screensToUpdate.Remove(screen);
            screen.UnloadContent();
        }

        private void AddPendingScreens()
        {
            GameScreen[] screens;
            lock (_pendingScreens)
            {
                screens = _pendingScreens.ToArray();
                _pendingScreens.Clear();
            }

            foreach (GameScreen screen in screens)
            {
                RemoveScreen(screen);

                screen.ScreenManager = this;
                screen.ResetTransition();
                screen.LoadContent();
                _screens.Add(screen);
            }
        }
    }
}
