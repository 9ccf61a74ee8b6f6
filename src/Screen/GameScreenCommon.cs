/*
 * Draws the full-screen overlays a game screen shows between rounds: the game-over image, the
 * retry and highscore countdowns, the win message and a yes/no choice. The text methods take their
 * scale from StatusBar.Scaling, so StatusBar.Initialize must already have run or the text is drawn
 * at zero size; each places its text relative to the screen centre.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
#endregion

using YAUTLFPSG.Misc;
using YAUTLFPSG.Tetrominoes;

namespace YAUTLFPSG.Screen
{
    /// <summary>
    /// Contains common draw-logic used on all GameScreens.
    /// 
    /// Basically saves some typing in the subclasses and adds consistency.
    /// 
    /// </summary>
    static public class GameScreenCommon
    {
        static int iX = Common.OffShiftX + 20;

        static int iY = Common.OffShiftY + 20;

        /// <summary>
        /// Scales the image to 40 percent of the shorter screen side, keeps its aspect ratio,
        /// centres it horizontally and starts it a tenth of the way down.
        /// </summary>
        static public void DrawGameOver()
        {
            int iShortestSide = Math.Min(Common.resHeight, Common.resWidth);

            Rectangle rSource = new Rectangle();
            // On an 800 by 480 screen the height is 480 / 2.5 = 192, the top is 48, and the width
            // follows the image's own ratio before centring.
            rSource.Height = System.Convert.ToInt32(iShortestSide / 2.5f);
            rSource.Width = System.Convert.ToInt32(Textures.GameOver.Width * (rSource.Height / (float)Textures.GameOver.Height));

            rSource.X = System.Convert.ToInt32((Common.resWidth - rSource.Width) / 2f);
            rSource.Y = System.Convert.ToInt32(Common.resHeight / 10f);

            Common.SpriteBatch.Draw(Textures.GameOver, rSource, Color.White);

        }

        static public void DrawContinue(int RestartTimer)
        {
            // The countdown value is appended so the caller can redraw each tick with the
            // remaining time.
            string sText = "Retry? " + RestartTimer;
            Vector2 oSize = Textures.GameFont.MeasureString(sText) * StatusBar.Scaling * 2;
            Common.SpriteBatch.DrawString(Textures.GameFont, sText, new Vector2(Common.resWidth / 2, Common.resHeight / 2), Color.White, 0f,
                    new Vector2(oSize.X / 2, oSize.Y / 2), StatusBar.Scaling, SpriteEffects.None, 0f);
        }

        static public void DrawWinScreen(GameTime oGameTime)
        {
            String text = "Level complete!"; // Level complete! is default.

            // Tilt-cat mode replaces the default message with a two-line one; the leading spaces
            // roughly centre the first line over the second.
            if (GameModeScreen.CurrentlyActiveScreen is TiltCatModeScreen)
            {
                text = "       Oh no ! \nHe's running away!";
            }
            Vector2 oSize = Textures.GameFont.MeasureString(text) * StatusBar.Scaling * 2;
            Common.SpriteBatch.DrawString(Textures.GameFont, text, new Vector2(Common.resWidth / 2, Common.resHeight / 2), Color.White, 0f,
                new Vector2(oSize.X / 2, oSize.Y / 2), StatusBar.Scaling, SpriteEffects.None, 0f);
        }

        static public void DrawYesNo(Color YesColor, Color NoColor)
        {
            // Yes is shifted left of centre and No right of it by a tenth of the screen width, and
            // both are lowered below centre by the height of Yes; each colour comes from the
            // caller to mark the selection.
            Vector2 oSizeYes = Textures.GameFont.MeasureString("Yes") * StatusBar.Scaling * 2;
            Common.SpriteBatch.DrawString(Textures.GameFont, "Yes", new Vector2(Common.resWidth / 2, Common.resHeight / 2), YesColor, 0f,
                new Vector2(oSizeYes.X + Common.resWidth / 10, -oSizeYes.Y), StatusBar.Scaling, SpriteEffects.None, 0f);

            Vector2 oSizeNo = Textures.GameFont.MeasureString("No") * StatusBar.Scaling * 2;
            Common.SpriteBatch.DrawString(Textures.GameFont, "No", new Vector2(Common.resWidth / 2, Common.resHeight / 2), NoColor, 0f,
                new Vector2(-Common.resWidth / 10, -oSizeYes.Y), StatusBar.Scaling, SpriteEffects.None, 0f);

        }

        static public void DrawHighscore(int RestartTimer)
        {
            string sText = "Submit highscore " + RestartTimer;
            Vector2 oSize = Textures.GameFont.MeasureString(sText) * StatusBar.Scaling * 2;
            Common.SpriteBatch.DrawString(Textures.GameFont, sText, new Vector2(Common.resWidth / 2, Common.resHeight / 2), Color.White, 0f,
                    new Vector2(oSize.X / 2, oSize.Y / 2), StatusBar.Scaling, SpriteEffects.None, 0f);
        }
    }
}
