using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using YAUTLFPSG.Misc;

namespace YAUTLFPSG.Screen
{
    /// <summary>
    /// A popup message over the screen below, which stays drawn but loses the input until the
    /// box is closed by select, cancel or a click.
    /// </summary>
    public class MessageBoxScreen : GameScreen
    {
        private readonly string _message;

        /// <summary>
        /// Only stores the text: it is created on a timer thread, so it touches no graphics.
        /// </summary>
        public MessageBoxScreen(string message)
        {
            _message = message;
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
            HasCursor = true;
        }

        public override void HandleInput(InputHelper input, GameTime gameTime)
        {
            // IsMenuSelect also counts a new left click.
            if (input.IsMenuSelect() || input.IsMenuCancel())
                ExitScreen();
        }

        /// <summary>
        /// Dims the screen below and shows the message centred on a dark panel.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = Textures.MenuFont;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            float alpha = 1f - TransitionPosition;

            Vector2 textSize = font.MeasureString(_message);
            Vector2 textPosition = (new Vector2(viewport.Width, viewport.Height) - textSize) / 2;
            Vector2 padding = new Vector2(32, 16);
            Rectangle panel = new Rectangle((int)(textPosition.X - padding.X), (int)(textPosition.Y - padding.Y),
                                            (int)(textSize.X + padding.X * 2), (int)(textSize.Y + padding.Y * 2));

            spriteBatch.Begin();
            spriteBatch.Draw(Textures.Black, viewport.Bounds, Color.White * (alpha * 0.5f));
            spriteBatch.Draw(Textures.Black, panel, Color.White * (alpha * 0.8f));
            spriteBatch.DrawString(font, _message, textPosition, Color.White * alpha);
            spriteBatch.End();
        }
    }
}
