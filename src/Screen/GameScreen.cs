using System;
using Microsoft.Xna.Framework;

namespace YAUTLFPSG.Screen
{
    /// <summary>
    /// One layer of the screen stack. The ScreenManager loads a screen each time it is added,
    /// updates and draws it while it is on the stack, and unloads it when it is removed, so the
    /// same instance can be added again and again.
    /// </summary>
    public abstract class GameScreen
    {
        private bool _isExiting;
        private bool _otherScreenHasFocus;

        /// <summary>
        /// How long the screen takes to come on. Zero unless a screen sets it.
        /// </summary>
        public TimeSpan TransitionOnTime { get; protected set; }

        /// <summary>
        /// How long the screen takes to go off, after ExitScreen or when covered. Zero unless a
        /// screen sets it.
        /// </summary>
        public TimeSpan TransitionOffTime { get; protected set; }

        /// <summary>
        /// 1 when fully off, 0 when fully on.
        /// </summary>
        public float TransitionPosition { get; private set; } = 1f;

        public ScreenState ScreenState { get; private set; } = ScreenState.TransitionOn;

        /// <summary>
        /// True while the screen is on (or coming on) and has the input focus.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return !_otherScreenHasFocus &&
                       (ScreenState == ScreenState.TransitionOn || ScreenState == ScreenState.Active);
            }
        }

        /// <summary>
        /// The mouse cursor is shown while this screen is on top.
        /// </summary>
        public bool HasCursor { get; set; }

        /// <summary>
        /// Tint of the scrolling background while this screen is the top one.
        /// </summary>
        public Color oScreenBackgroundColor = Color.White;

        public ScreenManager ScreenManager { get; internal set; }

        /// <summary>
        /// Starts the transition off; the manager unloads and removes the screen when it ends,
        /// at once when TransitionOffTime is zero.
        /// </summary>
        public void ExitScreen()
        {
            if (TransitionOffTime == TimeSpan.Zero)
                ScreenManager.RemoveScreen(this);
            else
                _isExiting = true;
        }

        /// <summary>
        /// Called by the manager each time the screen is added: it comes on afresh.
        /// </summary>
        internal void ResetTransition()
        {
            _isExiting = false;
            _otherScreenHasFocus = false;
            TransitionPosition = 1f;
            ScreenState = ScreenState.TransitionOn;
        }

        public virtual void LoadContent() { }

        public virtual void UnloadContent() { }

        public virtual void HandleInput(InputHelper input, GameTime gameTime) { }

        /// <summary>
        /// Advances the transition. Screens that override this must call it.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            _otherScreenHasFocus = otherScreenHasFocus;

            if (_isExiting)
            {
                ScreenState = ScreenState.TransitionOff;
                if (!UpdateTransition(gameTime, TransitionOffTime, 1))
                    ScreenManager.RemoveScreen(this);
            }
            else if (coveredByOtherScreen)
            {
                ScreenState = UpdateTransition(gameTime, TransitionOffTime, 1) ? ScreenState.TransitionOff : ScreenState.Hidden;
            }
            else
            {
                ScreenState = UpdateTransition(gameTime, TransitionOnTime, -1) ? ScreenState.TransitionOn : ScreenState.Active;
            }
        }

        public virtual void Draw(GameTime gameTime) { }

        /// <summary>
        /// Moves TransitionPosition toward 0 (direction -1) or 1 (direction 1); false once it
        /// has arrived.
        /// </summary>
        private bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            float delta = time == TimeSpan.Zero ? 1f : (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);

            TransitionPosition += delta * direction;

            if ((direction < 0 && TransitionPosition <= 0) || (direction > 0 && TransitionPosition >= 1))
            {
                TransitionPosition = MathHelper.Clamp(TransitionPosition, 0f, 1f);
                return false;
            }
            return true;
        }
    }
}
