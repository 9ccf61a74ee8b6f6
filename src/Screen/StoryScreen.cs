/*
 * Shows four story pictures one after another, each for five seconds, then closes the screen.
 * Update counts down _duration and advances _PictureCounter when it runs out, and Draw picks the
 * picture from that counter. HandleInput skips ahead by zeroing _duration, so the next Update
 * moves on. LoadContent must run before Draw, because it computes the square area the pictures are
 * drawn into.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using YAUTLFPSG.Misc;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework.GamerServices;
using FarseerPhysics.Factories;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics.Contacts;

namespace YAUTLFPSG.Screen
{
    /// <summary>
    /// This screen shows the story pictures one after another.
    /// </summary>
    class StoryScreen : GameScreen
    {
        private static TimeSpan OnePictureTimespan = TimeSpan.FromSeconds(5);
        /// <summary>
        /// Starts true so a left button still held from the previous screen does not skip the first
        /// picture. Clicks count only after the button has been seen released once.
        /// </summary>
        private bool IgnoreMouse = true;

        ContentManager _content;
        Rectangle _destination;
        TimeSpan _duration;
        int _PictureCounter;

        public StoryScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.75);
            TransitionOffTime = TimeSpan.FromSeconds(0.75);
            _duration = OnePictureTimespan;
            oScreenBackgroundColor = Color.Yellow;
        }

        public string GetTitle()
        {
            return "Story";
        }

        public override void LoadContent()
        {
            base.LoadContent();

            if (_content == null)
                _content = new ContentManager(ScreenManager.Game.Services, "Content");

            // The pictures fill the largest centered square that fits the viewport. For example,
            // 1280×720 gives a 720×720 square at left 640 - 360 = 280, top 0.
            _PictureCounter = 0;
            Viewport viewport = this.ScreenManager.GraphicsDevice.Viewport;
            int width = Math.Min(viewport.Width, viewport.Height);
            int height = Math.Min(viewport.Width, viewport.Height);
            int left = viewport.Bounds.Center.X - width / 2;
            int top = viewport.Bounds.Center.Y - height / 2;
            _destination = new Rectangle(left, top, width, height);
        }

        public override void UnloadContent()
        {
            _content.Unload();

            base.UnloadContent();
        }

        public override void HandleInput(InputHelper input, GameTime gameTime)
        {
            if (input.MouseState.LeftButton == ButtonState.Released)
                IgnoreMouse = false;

            if (IgnoreMouse == false)
            {
                if (input.GamePadState.IsButtonDown(Buttons.A) || input.GamePadState.IsButtonDown(Buttons.Start) || input.GamePadState.IsButtonDown(Buttons.Back) || input.IsNewMouseButtonPress(MouseButtons.LeftButton))
                {
                    IgnoreMouse = true;
                    // A zero duration makes the next Update advance the picture, so a skip uses
                    // the same path as the timer running out.
                    _duration = TimeSpan.Zero;
                }
            }
            
           base.HandleInput(input, gameTime);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            _duration -= gameTime.ElapsedGameTime;

            if (_duration <= TimeSpan.Zero)
            {
                _PictureCounter++;
                _duration = OnePictureTimespan;
                // After the fourth picture (counter 0 to 3) the screen exits, and Draw's switch
                // matches no case for 4 or more.
                if (_PictureCounter >= 4)
                {
                    this.ExitScreen();
                    IgnoreMouse = true;
                }
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.SpriteBatch.Begin();

            switch (_PictureCounter)
            {
                case 0:
                    ScreenManager.SpriteBatch.Draw(Textures.StoryTexture1, _destination, Color.White);
                    break;
                case 1:
                    ScreenManager.SpriteBatch.Draw(Textures.StoryTexture2, _destination, Color.White);
                    break;
                case 2:
                    ScreenManager.SpriteBatch.Draw(Textures.StoryTexture3, _destination, Color.White);
                    break;
                case 3:
                    ScreenManager.SpriteBatch.Draw(Textures.StoryTexture4, _destination, Color.White);
                    break;
            }

            ScreenManager.SpriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
