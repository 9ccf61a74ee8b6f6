/*
 * Shows the logo texture centred on screen for a given time, then exits the screen. LoadContent
 * sizes the logo to 55% of Common.resHeight with its aspect ratio kept and centres it. Update
 * counts the duration down each frame, and a held gamepad A, Start or Back button or the left
 * mouse button sets the remaining time to zero.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;

using YAUTLFPSG.Misc;
#endregion

namespace YAUTLFPSG.Screen
{
    /// <summary>
    /// Zeigt bei Spielbeginn ein Logo an
    /// </summary>
    public class LogoScreen : GameScreen
    {
        ContentManager _content;

        private Rectangle _destination;
        private TimeSpan _duration;
        private Texture2D _gameLogoTexture;

        public LogoScreen(TimeSpan duration)
        {
            _duration = duration;
            // Two-second off-transition once ExitScreen is called.
            TransitionOffTime = TimeSpan.FromSeconds(2f);
            oScreenBackgroundColor = Color.Blue;
        }

        public override void LoadContent()
        {
            // A ContentManager of its own, created only once, so UnloadContent releases just this
            // screen's assets.
            if (_content == null)
                _content = new ContentManager(ScreenManager.Game.Services, "Content");

            _gameLogoTexture = _content.Load<Texture2D>("Textures/logo");
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            int iPicHeight = Convert.ToInt32(Common.resHeight * 0.55f);
            // Width scales by the same factor as height: at resHeight 720 the height is 396, and a
            // 600x300 texture becomes 792x396.
            int iPicWidth = Convert.ToInt32(_gameLogoTexture.Width * ((float)iPicHeight / (float)_gameLogoTexture.Height));
            // Centring example: with resWidth 1280 and width 792, x = 640 - 396 = 244.
            int iPosX = Convert.ToInt32(Common.resWidth / 2 - iPicWidth / 2);
            int iPosY = Convert.ToInt32(Common.resHeight / 2 - iPicHeight / 2);

            _destination = new Rectangle(iPosX, iPosY, iPicWidth, iPicHeight);
        }

        public override void UnloadContent()
        {
            _content.Unload();
        }

        public override void HandleInput(InputHelper input, GameTime gameTime)
        {
            if (input.GamePadState.IsButtonDown(Buttons.A) || input.GamePadState.IsButtonDown(Buttons.Start) || input.GamePadState.IsButtonDown(Buttons.Back) || input.MouseState.LeftButton == ButtonState.Pressed)
                _duration = TimeSpan.Zero;

        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Time is subtracted on every update, also after input set it to zero, so the exit
            // check fires on the next update.
            _duration -= gameTime.ElapsedGameTime;
            if (_duration <= TimeSpan.Zero)
                ExitScreen();

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(_gameLogoTexture, _destination, Color.White);
            ScreenManager.SpriteBatch.End();
        }
    }
}
