/*
 * Full-screen animated backdrop: a tiled background texture, tinted by the static CurrentColor,
 * scrolls diagonally one pixel per Draw call. LoadContent caches the viewport bounds used for the
 * tiling and computes a logo rectangle in the bottom-right corner.
 */
using System;
using Microsoft.Xna.Framework;
using YAUTLFPSG.Misc;

namespace YAUTLFPSG.Screen
{
    public class BackgroundScreen : GameScreen
    {
        public static Color CurrentColor = Color.White;
        private const float LogoScreenHeightRatio = 0.25f;
        private const float LogoScreenBorderRatio = 0.0375f;
        private const float LogoWidthHeightRatio = 1.4f;
        private Vector2 position = new();
        private Rectangle _logoDestination;

        private Rectangle _viewport;

        public BackgroundScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            oScreenBackgroundColor = new Color(255, 64, 255);
        }

        public override void LoadContent()
        {
            var bg = Textures.ConstantBackground;

            var viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 logoSize;
            logoSize = new Vector2();
            // The logo is 25% of the viewport height tall and 1.4 times that wide, inset from the
            // right and bottom by 3.75% of the height; e.g. 1280×720 gives 252×180 at (1001, 513).
            logoSize.Y = viewport.Height * LogoScreenHeightRatio;
            logoSize.X = logoSize.Y * LogoWidthHeightRatio;

            var screenBorder = viewport.Height * LogoScreenBorderRatio;
            var logoPosition = new Vector2(viewport.Width - screenBorder - logoSize.X,
                viewport.Height - screenBorder - logoSize.Y);
            _logoDestination = new Rectangle((int) logoPosition.X, (int) logoPosition.Y, (int) logoSize.X,
                (int) logoSize.Y);

            _viewport = viewport.Bounds;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Passes false for coveredByOtherScreen, whatever the caller passes in.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.SpriteBatch.Begin();

            var tex = Textures.ConstantBackground;
            position.X += 1;
            position.Y += 1;

            // Wrapping at the texture size keeps the offset within one tile, so the pattern looks
            // continuous.
            if (position.X >= tex.Width)
                position.X = 0;
            if (position.Y >= tex.Height)
                position.Y = 0;
            // Tiling starts one tile before the origin so the shifted grid still covers the top
            // and left edges.
            for (var x = -tex.Width; x < _viewport.Width; x += tex.Width)
                for (var y = -tex.Height; y < _viewport.Height; y += tex.Height)
                    ScreenManager.SpriteBatch.Draw(tex, new Vector2(position.X + x, position.Y + y),
                        CurrentColor);
            ScreenManager.SpriteBatch.End();
        }
    }
}
