/*
 * Lays out and draws the heads-up strip for a game round: score, time, each player's lives and the
 * upcoming tetromino. Initialize reads the configured bar position and the screen resolution,
 * computes one shared scale factor and the anchor positions, and keeps them in static fields and a
 * single PlayerStatusData entry. Draw renders score and time around one anchor, then has each
 * stored entry draw lives and the next-piece preview. Initialize must run before Draw, because the
 * scale starts at zero and the entry list starts empty.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using YAUTLFPSG.Tetrominoes;
using YAUTLFPSG.Screen;
#endregion

namespace YAUTLFPSG.Misc
{
    /// <summary>
    /// Represents a status-bar-data-saving instance.
    /// </summary>
    public static class StatusBar
    {
        #region Status data storage subclass

        /// <summary>
        /// Represents the player-specific status data.
        /// </summary>
        private class PlayerStatusData
        {
            /// <summary>
            /// The player's head.
            /// </summary>
            private Vector2 _oLivesPicturePosition = new Vector2();

            /// <summary>
            /// The position of the lives text.
            /// </summary>
            private Vector2 _oLivesTextPosition = new Vector2();

            /// <summary>
            /// The player's next-shape indicator.
            /// </summary>
            public Vector2 _oNextTetrominoPosition = new Vector2();

            /// <summary>
            /// Creates a new player-status data object.
            /// </summary>
            /// <param name="LivesPicturePosition">The position of the lives picture.</param>
            /// <param name="LivesTextPosition">The position of the lives text.</param>
            /// <param name="NextTetrominoPosition">The position of the next-shape indicator.</param>
            public PlayerStatusData(Vector2 LivesPicturePosition, Vector2 LivesTextPosition, Vector2 NextTetrominoPosition)
            {
                _oLivesPicturePosition = LivesPicturePosition;
                _oLivesTextPosition = LivesTextPosition;
                _oNextTetrominoPosition = NextTetrominoPosition;
            }

            /// <summary>
            /// Draws every player's lives row, then one next-piece preview, using the positions
            /// captured at construction and the shared static scale.
            /// </summary>
            public void Draw()
            {
                // Each row is offset by (j - 1) scaled picture heights, so with a picture 32 high
                // at scale 0.5 player 0 sits 16 pixels above the stored Y and player 1 sits
                // exactly on it.
                for (int j = 0; j < Common.Players.Count; j++)
                {
                    // Draw the Lives Picture.
                    Color LocalColor = Color.White;
                    // Adventure mode tints the head and the count in the player's own colour;
                    // other modes keep them white.
                    if (GameModeScreen.CurrentlyActiveScreen is AdventureModeScreen)
                    {
                        LocalColor = Common.Players[j].Color;
                    }
                    Common.SpriteBatch.Draw(Textures.LivesPicture, new Vector2(_oLivesPicturePosition.X, _oLivesPicturePosition.Y + (j - 1) * (Textures.LivesPicture.Height * _fScaling)), null, LocalColor, 0f, new Vector2(), _fScaling, SpriteEffects.None, 0);

                    // The same text is drawn three times, gray two pixels down-right, silver one
                    // pixel down-right, then in the main colour, giving a stepped shadow; the text
                    // uses twice the picture's scale.
                    Common.SpriteBatch.DrawString(Textures.GameFont, "x" + Common.Players[j].Lives.ToString(), new Vector2(_oLivesTextPosition.X, _oLivesTextPosition.Y + (j - 1) * (Textures.LivesPicture.Height * _fScaling)) + new Vector2(2,2), Color.Gray, 0f, new Vector2(), _fScaling * 2, SpriteEffects.None, 0);
                    Common.SpriteBatch.DrawString(Textures.GameFont, "x" + Common.Players[j].Lives.ToString(), new Vector2(_oLivesTextPosition.X, _oLivesTextPosition.Y + (j - 1) * (Textures.LivesPicture.Height * _fScaling)) + new Vector2(1, 1), Color.Silver, 0f, new Vector2(), _fScaling * 2, SpriteEffects.None, 0);
                    Common.SpriteBatch.DrawString(Textures.GameFont, "x" + Common.Players[j].Lives.ToString(), new Vector2(_oLivesTextPosition.X, _oLivesTextPosition.Y + (j - 1) * (Textures.LivesPicture.Height * _fScaling)), LocalColor, 0f, new Vector2(), _fScaling * 2, SpriteEffects.None, 0);
                }

                
                // Tilt-cat mode previews in the generator's next colour, turned to player 0's
                // current rotation, and falls back to Right when that player has no falling piece;
                // every other mode previews in white at Right.
                if (GameModeScreen.CurrentlyActiveScreen is TiltCatModeScreen)
                {
                    if (Common.Players[0].CurrentTetromino != null)
                    {
                        // Y is multiplied by 1.5, so the Above layout (Y = 0) stays on the top
                        // edge, while the Left layout (Y = 2 scaled picture widths) ends up at 3.
                        Common.DrawTetromino(Common.CurrentLevel.TetrominoGenerator.NextTetromino, _oNextTetrominoPosition.X,
                            _oNextTetrominoPosition.Y * 1.5f, _fScaling, Common.CurrentLevel.TetrominoGenerator.NextColor, Common.Players[0].CurrentTetromino.CurrentRotation);
                    }
                    else
                    {
                        Common.DrawTetromino(Common.CurrentLevel.TetrominoGenerator.NextTetromino, _oNextTetrominoPosition.X,
                            _oNextTetrominoPosition.Y * 1.5f, _fScaling, Common.CurrentLevel.TetrominoGenerator.NextColor, Tetromino.Rotation.Right);
                    }
                }
                else
                {
                    Common.DrawTetromino(Common.CurrentLevel.TetrominoGenerator.NextTetromino, _oNextTetrominoPosition.X,
                            _oNextTetrominoPosition.Y * 1.5f, _fScaling, Color.White, Tetromino.Rotation.Right);
                }
            }
        }

        #endregion

        #region Variables

        /// <summary>
        /// The score text's position.
        /// </summary>
        private static Vector2 _oTimeTextPosition = new Vector2();

        /// <summary>
        /// The player-specific status data.
        /// </summary>
        static private List<PlayerStatusData> oPlayers = new List<PlayerStatusData>();

        /// <summary>
        /// The scaling of the status elements.
        /// </summary>
        private static float _fScaling = 0;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the scaling.
        /// </summary>
        public static float Scaling
        {
            get
            {
                return _fScaling;
            }
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Initializes the Statusbar-class by generating all elements and their accompanying instances.
        /// </summary>
        static public void Initialize()
        {
            // Clearing first lets Initialize be called again on a layout change without stacking
            // entries, each of which would draw every player's row again.
            oPlayers.Clear();

            // There is no default branch: any other position leaves the list empty and keeps the
            // previous scale, so only score and time are drawn.
            switch (Common.CurrentStatusBarPosition)
            {
                case (Common.StatusBarPosition.Above):
                    #region Above
                    {
                        float _fSBarHeight = Common.resHeight * Common.StatusBarSize;
                        // Three block heights are fitted into the bar, then shrunk to 45 percent;
                        // for a 480-pixel screen with a bar size of 0.1 and 32-pixel blocks, 48 /
                        // 96 * 0.45 gives 0.225.
                        _fScaling = _fSBarHeight / (Textures.PlayerBlock.Height * 3) * 0.9f * 0.5f;

                        // The lives row is pinned to the bottom of the bar, one scaled picture
                        // width above its lower edge, and the text starts right after the picture.
                        Vector2 oLivesPicturePosition = new Vector2(0, _fSBarHeight - Textures.LivesPicture.Width * _fScaling);

                        Vector2 oLivesTextPosition = new Vector2(Textures.LivesPicture.Width * _fScaling, _fSBarHeight - Textures.LivesPicture.Width * _fScaling);

                        Vector2 oNextTetrominoPosition = new Vector2(Textures.LivesPicture.Width * _fScaling * 4, 0);

                        oPlayers.Add(new PlayerStatusData(oLivesPicturePosition, oLivesTextPosition, oNextTetrominoPosition));

                        // Score and time are centred horizontally and halfway down the bar.
                        _oTimeTextPosition = new Vector2(Common.resWidth / 2f, _fSBarHeight / 2);


                        #endregion
                    }
                    break;
                case (Common.StatusBarPosition.Left):
                    #region Left
                    {
                        float _fSBarWidth = Common.resWidth * Common.StatusBarSize;
                        // Same fit as the Above case, but measured across the bar's width against
                        // block widths.
                        _fScaling = _fSBarWidth / (Textures.PlayerBlock.Width * 3) * 0.9f * 0.5f;

                        Vector2 oLivesPicturePosition = new Vector2(0, Textures.LivesPicture.Width / 8);

                        Vector2 oLivesTextPosition = new Vector2(Textures.LivesPicture.Width * _fScaling, 0);

                        // The preview sits two scaled picture widths down the left column, below
                        // the lives row.
                        Vector2 oNextTetrominoPosition = new Vector2(0, Textures.LivesPicture.Width * _fScaling * 2);

                        oPlayers.Add(new PlayerStatusData(oLivesPicturePosition, oLivesTextPosition, oNextTetrominoPosition));

                        // Score and time share one anchor in the bar's horizontal middle at 60
                        // percent of screen height.
                        _oTimeTextPosition = new Vector2(_fSBarWidth / 2, Common.resHeight * 0.6f);

                        #endregion
                        break;
                    }
            }
        }

        /// <summary>
        /// Called to Draw the Status Bar
        /// </summary>
        static public void Draw(GameTime oGameTime)
        {
            // Score and time come first, so lives and preview are painted over them where they
            // overlap.
            DrawScore();

            DrawTime();

            foreach (PlayerStatusData oStatusData in oPlayers)
            {
                oStatusData.Draw();
            }
        }

        /// <summary>
        /// Set from outside; only read here when the bar is drawn.
        /// </summary>
        static public int Score = 0;

        /// <summary>
        /// Shown exactly as given, with no formatting applied here.
        /// </summary>
        static public string Time = "";

        static public void DrawTime()
        {
            string SBText = "";
            // Adventure mode adds a leading line break and breaks label and value onto separate
            // lines, matching the two-line score.
            if (GameModeScreen.CurrentlyActiveScreen is AdventureModeScreen)
            {
                SBText = "\nTime: \n" + Time;
            }
            else
            {
                SBText = "Time: " + Time;
            }

            // The origin is half the size of the score text rather than the time text, so the time
            // is centred like the score and then pushed down by 1.1 of that half height.
            Vector2 oSize = Textures.GameFont.MeasureString("Score: " + Score.ToString()) / 2;

            Common.SpriteBatch.DrawString(Textures.GameFont, SBText, _oTimeTextPosition + new Vector2(2, 2 + oSize.Y * 1.1f), Color.Gray, 0f, oSize, _fScaling, SpriteEffects.None, 0f);
            Common.SpriteBatch.DrawString(Textures.GameFont, SBText, _oTimeTextPosition + new Vector2(1, 1 + oSize.Y * 1.1f), Color.Silver, 0f, oSize, _fScaling, SpriteEffects.None, 0f);
            Common.SpriteBatch.DrawString(Textures.GameFont, SBText, _oTimeTextPosition + new Vector2(0, 0 + oSize.Y * 1.1f), Color.White, 0f, oSize, _fScaling, SpriteEffects.None, 0f);
        }

        static public void DrawScore()
        {
            string SBText = "";
            // Adventure mode puts the value on a second line, suited to the narrow left column.
            if (GameModeScreen.CurrentlyActiveScreen is AdventureModeScreen)
            {
                SBText = "Score: \n" + Score.ToString();
            }
            else
            {
                SBText = "Score: " + Score.ToString();
            }

            // Half the measured size is used as origin, so the text is centred on the shared
            // anchor.
            Vector2 oSize = Textures.GameFont.MeasureString("Score: " + Score.ToString()) / 2;

            Common.SpriteBatch.DrawString(Textures.GameFont, SBText, _oTimeTextPosition + new Vector2(2, 2), Color.Gray, 0f, oSize, _fScaling, SpriteEffects.None, 0f);
            Common.SpriteBatch.DrawString(Textures.GameFont, SBText, _oTimeTextPosition + new Vector2(1, 1), Color.Silver, 0f, oSize, _fScaling, SpriteEffects.None, 0f);
            Common.SpriteBatch.DrawString(Textures.GameFont, SBText, _oTimeTextPosition, Color.White, 0f, oSize, _fScaling, SpriteEffects.None, 0f);
        }

        /// <summary>
        /// Runs the same per-entry pass as the end of Draw, without score or time.
        /// </summary>
        static public void DrawTetrominos()
        {
            foreach (PlayerStatusData oStatusData in oPlayers)
            {
                oStatusData.Draw();
            }
        }
        #endregion
    }
}
