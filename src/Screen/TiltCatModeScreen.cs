/*
 * Runs the tilt-driven falling-block mode. The piece rotation (from keys, or from the mouse
 * position when mouse control is on) turns the camera, and the camera angle sets world gravity, so
 * settled blocks and mice slide with the tilt. When a placed block completes a row,
 * BlockIntegrated turns that row into static prison blocks, spawns a mouse in each cell and queues
 * the row. AdventureUpdate later drops the first queued row that no mouse occupies and shifts
 * everything above it down. The level state drives the flow: Start shows four story pictures,
 * Normal plays until the timer runs out, and after level 13 Ending shows four pictures before
 * GameOver.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using YAUTLFPSG.Character;
using YAUTLFPSG.Tetrominoes;
using YAUTLFPSG.Misc;

namespace YAUTLFPSG.Screen
{
    /// <summary>
    /// Works through shared statics (Common.Players, Common.CurrentLevel, Common.PhysicsWorld)
    /// rather than its own fields, so the grid, physics world and players it changes are the ones
    /// other screens see too.
    /// </summary>
    public class TiltCatModeScreen : GameModeScreen
    {
        /// <summary>
        /// Square area, centered on the viewport, in which the story and ending pictures are drawn;
        /// set in LoadContent.
        /// </summary>
        private Rectangle _oStoryImageDestination = new Rectangle();
        /// <summary>
        /// Scroll progress of the level background from 0 to 1; DrawBackground advances it, and
        /// RestartLevel and NextLevel reset it to 0.
        /// </summary>
        private float fCurrentBackgroundPosition = 0;
        /// <summary>
        /// Lets a press skip the current story picture; cleared on a skip and set again on the next
        /// input pass that has no skip.
        /// </summary>
        private bool bEnableImageSkip = true;
        /// <summary>
        /// Index 0 to 3 of the story or ending picture being shown; reset to 0 after the fourth.
        /// </summary>
        private int _PictureCounter = 0;
        private static TimeSpan OnePictureTimespan = TimeSpan.FromSeconds(5);
        /// <summary>
        /// Remaining time of the current picture; HandleInput zeroes it to skip ahead.
        /// </summary>
        private TimeSpan _duration = TimeSpan.FromSeconds(5);
        /// <summary>
        /// Rows the left and right exits move toward, found by MoveBorders from the side columns;
        /// 11 until the first scan.
        /// </summary>
        int iLeftExitTarget = 11;
        int iRightExitTarget = 11;
        /// <summary>
        /// Piece rotation seen on the previous UpdateShortCat pass, compared with the current one
        /// to pick a turning frame for the cat.
        /// </summary>
        Tetromino.Rotation oLastRotation;
        /// <summary>
        /// Counts frames while the background scrolls; the border frames advance on every second
        /// one.
        /// </summary>
        int iCounter;
        /// <summary>
        /// Frame count driving the platform's two-texture animation.
        /// </summary>
        int iPlatformFrameCounter;
        /// <summary>
        /// Border animation frames 0 to 3, set from the camera angle or stepped while scrolling.
        /// </summary>
        int iLeftBorderFrame;
        int iRightBorderFrame;
        /// <summary>
        /// Set by NewBlockAppeared; becomes the one-second new-block pose once the tilt pose has
        /// run out.
        /// </summary>
        bool bNewBlock;
        /// <summary>
        /// Countdowns of the cat's new-block and tilt poses; below zero means the pose is over.
        /// </summary>
        TimeSpan ShortCatNewBlockShowSpan = TimeSpan.Zero;
        TimeSpan ShortCatTiltShowSpan = TimeSpan.Zero;
        /// <summary>
        /// Lengths of the tilt pose, the new-block pose and the 15/16 frame swap used outside
        /// Normal play.
        /// </summary>
        TimeSpan ShortCatTiltSpan = TimeSpan.FromSeconds(0.3);
        TimeSpan ShortCatNewBlockSpan = TimeSpan.FromSeconds(1);
        TimeSpan ShortCatNoiseSpan = TimeSpan.FromSeconds(0.4);
        TimeSpan ShortCatNoiseChangeSpan = TimeSpan.FromSeconds(0.2);
        TimeSpan ShortCatShowNoiseChangeSpan = TimeSpan.FromSeconds(0.2);
        /// <summary>
        /// Texture index passed to Textures.GetShortCat; starts on the new-block pose for Right.
        /// </summary>
        int iShortCatFrame = 4;

        /// <summary>
        /// Rows already turned into prison blocks and waiting to be dropped. They are kept sorted
        /// ascending, so the topmost row is tried first.
        /// </summary>
        List<int> lRowsToRemove = new List<int>();

        /// <summary>
        /// Static, so the same list survives a new instance of this screen; LoadContent hands it to
        /// Common.Players.
        /// </summary>
        public static List<Player> oModePlayers = new List<Player>();

        public TiltCatModeScreen()
        {
        }

        #region FrameworkLogic

        /// <summary>
        /// Display name of the mode.
        /// </summary>
        public string GetTitle()
        {
            return "TiltCat";
        }

        /// <summary>
        /// Switches the shared background, player block texture and player list to this mode, then
        /// precomputes the picture area and the fall speed.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            Textures.ConstantBackground = Textures.ScrollingBackgroundTilt;
            oScreenBackgroundColor = Color.Turquoise;
            YAUTLFPSG.Misc.Common.TetrisMode = true;
            Textures.PlayerBlock = Textures.Starbox;
            YAUTLFPSG.Misc.Common.Players = oModePlayers;
            oThisPlayers = oModePlayers;

            // The picture area is a square of side min(width, height) centered on the viewport. A
            // 1280 by 720 viewport gives a 720 square at (280, 0).
            Viewport viewport = this.ScreenManager.GraphicsDevice.Viewport;
            int iHeight = (Math.Min(viewport.Width, viewport.Height));
            int iWidth = (Math.Min(viewport.Width, viewport.Height));
            int iLeft, iTop;
            iLeft = viewport.Bounds.Center.X - iWidth / 2;
            iTop = viewport.Bounds.Center.Y - iHeight / 2;
            _oStoryImageDestination = new Rectangle(iLeft, iTop, iWidth, iHeight);
            // Fall speed rises 10 percent per level. Level 3 gives 1 + 30 / 100 = 1.3 times the
            // normal speed.
            Tetromino.FallSpeed = (1.0f + (CurrentLevelNumber) * 10 / 100.0f) * Tetromino.NormalFallSpeed;
        }

        /// <summary>
        /// Restores the regular game background that LoadContent replaced.
        /// </summary>
        public override void UnloadContent()
        {
            Textures.ConstantBackground = Textures.ScrollingBackgroundGame;
            base.UnloadContent();
        }

        public override void RestartLevel()
        {
            // Queued row indices and physics bodies belong to the grid being discarded, so both
            // are cleared before any reload.
            lRowsToRemove.Clear();
            fCurrentBackgroundPosition = 0f;
            YAUTLFPSG.Misc.Common.PhysicsWorld.Clear();
            Tetromino.FallSpeed = (1.0f + (CurrentLevelNumber) * 10 / 100.0f) * Tetromino.NormalFallSpeed;

            // A death in this mode does not replay the level: the flag is cleared and play moves
            // on to the next level.
            if (PlayerDied)
            {
                PlayerDied = false;
                NextLevel();
            }

            // Level data is reloaded only in the Restart state. The demo level for the current
            // number is loaded into oThisLevel before the base class rebuilds from it.
            if (CurrentLevelState == YAUTLFPSG.Misc.Common.LevelState.Restart)
            {
                oThisLevel = YAUTLFPSG.Misc.Assembly.LoadTiltcatDemoLevel(CurrentLevelNumber);
                base.RestartLevel();
            }
        }

        /// <summary>
        /// Scores in this mode are filed under their own mode key and taken from the first player.
        /// </summary>
        protected override void SetHighscoreAndMode()
        {
            HighScoreQueryScreen.Score = YAUTLFPSG.Misc.Common.Players[0].Score;
            HighScoreQueryScreen.Mode = "tc_pc_v1";
        }

        protected override void StartMusic()
        {
            try
            {

                // Story music plays during Start. No track is started for Ending or GameOver.
                if (CurrentLevelState == YAUTLFPSG.Misc.Common.LevelState.Start)
                {
                    MediaPlayer.IsRepeating = true;
                    MediaPlayer.Play(Sounds.Story);
                }
                else if (CurrentLevelState != YAUTLFPSG.Misc.Common.LevelState.Ending && CurrentLevelState != YAUTLFPSG.Misc.Common.LevelState.GameOver)
                {
                    MediaPlayer.IsRepeating = true;
                    // Level 13 gets its own track. The others cycle by (level - 1) % 3: levels 1,
                    // 4, 7 and 10 play the first track, levels 2, 5, 8 and 11 the second, and
                    // levels 3, 6, 9 and 12 the third.
                    if (CurrentLevelNumber == 13)
                    {
                        MediaPlayer.Play(Sounds.Doomsday);
                    }
                    else
                    {
                        switch ((CurrentLevelNumber - 1) % 3)
                        {
                            case 0:
                                MediaPlayer.Play(Sounds.Cat_Toy_Mouse);
                                break;
                            case 1:
                                MediaPlayer.Play(Sounds.Cats_Play);
                                break;
                            default:
                                MediaPlayer.Play(Sounds.Cats_In_Space);
                                break;
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                // A failed playback is only written to error.log, and the game goes on without
                // music.
                Logger.Log("error.log", ex.ToString());
            }
        }
        #endregion

        #region GameLogic


        /// <summary>
        /// Scans rows from the top (y = 0) and returns the first one with no empty or prison cell,
        /// or -1 if there is none. Prison cells count as gaps, so a row already queued is never
        /// found again.
        /// </summary>
        private int CheckForFullRow()
        {
            for (int y = 0; y < YAUTLFPSG.Misc.Common.RelativeHeight; y++)
            {
                bool bFull = true;
                for (int x = 0; x < YAUTLFPSG.Misc.Common.RelativeWidth; x++)
                {
                    if (YAUTLFPSG.Misc.Common.CurrentLevel.GetElement(x, y).Type == LevelElement.ElementType.NULL || YAUTLFPSG.Misc.Common.CurrentLevel.GetElement(x, y).Type == LevelElement.ElementType.Prison)
                    {
                        bFull = false;
                    }
                }
                if (bFull)
                {
                    return y;
                }
            }
            return -1;
        }

        /// <summary>
        /// Repeats until no full row is left. Each found row scores 50, is queued, has its cells
        /// replaced by static prison blocks and spawns one mouse per cell. Returns the number of
        /// rows found, so two rows at once give 2 and 100 points.
        /// </summary>
        private int RemoveFullRows()
        {
            int j = CheckForFullRow();
            int iReturn = 0;
            while (j != -1)
            {
                iReturn++;
                YAUTLFPSG.Misc.Common.Players[0].Score += 50;
                lRowsToRemove.Add(j);
                // Sorting keeps the queue ascending, which the removal loop in AdventureUpdate
                // relies on to try the topmost row first.
                lRowsToRemove.Sort();
                for (int k = 0; k < YAUTLFPSG.Misc.Common.RelativeWidth; k++)
                {
                    // The old block body leaves the physics world before the cell gets its static
                    // prison block at the cell center (k + 0.5, j + 0.5).
                    YAUTLFPSG.Misc.Common.PhysicsWorld.RemoveBody(YAUTLFPSG.Misc.Common.CurrentLevel.GetElement(k, j).PhysicsBody);
                    YAUTLFPSG.Misc.Common.CurrentLevel.SetElement(k, j, new LevelElement(LevelElement.ElementType.NULL));
                    YAUTLFPSG.Misc.Common.CurrentLevel.SetElement(k, j, LevelElement.CreateBlock(new Vector2(k + 0.5f, j + 0.5f), BodyType.Static, LevelElement.ElementType.Prison));

                    AddNewMouse(new Point(k, j));
                }
                // The loop ends because the converted row now holds prison cells and no longer
                // counts as full.
                j = CheckForFullRow();
            }
            return iReturn;
        }

        /// <summary>
        /// Drops everything above iFullRow by one row. Working upward from iFullRow, each cell
        /// takes the element from the row above, and row 0 is left empty. Only the bodies in
        /// iFullRow itself are removed from the physics world.
        /// </summary>
        private void RemoveRow(int iFullRow)
        {
            for (int j = iFullRow; j >= 0; j--)
            {
                for (int k = 0; k < YAUTLFPSG.Misc.Common.RelativeWidth; k++)
                {
                    if (j == iFullRow && YAUTLFPSG.Misc.Common.CurrentLevel.GetElement(k, j).PhysicsBody != null)
                        YAUTLFPSG.Misc.Common.PhysicsWorld.RemoveBody(YAUTLFPSG.Misc.Common.CurrentLevel.GetElement(k, j).PhysicsBody);
                    if (j == 0)
                    {
                        YAUTLFPSG.Misc.Common.CurrentLevel.SetElement(k, j, new LevelElement(LevelElement.ElementType.NULL));
                    }
                    else
                    {
                        // The element's body moves down one unit with it, so the physics object
                        // stays in line with the cell the element now occupies.
                        if (YAUTLFPSG.Misc.Common.CurrentLevel.GetElement(k, j - 1).PhysicsBody != null)
                            YAUTLFPSG.Misc.Common.CurrentLevel.GetElement(k, j - 1).PhysicsBody.Position = new Vector2(YAUTLFPSG.Misc.Common.CurrentLevel.GetElement(k, j - 1).PhysicsBody.Position.X, YAUTLFPSG.Misc.Common.CurrentLevel.GetElement(k, j - 1).PhysicsBody.Position.Y + 1);
                        YAUTLFPSG.Misc.Common.CurrentLevel.SetElement(k, j, YAUTLFPSG.Misc.Common.CurrentLevel.GetElement(k, j - 1));
                    }


                }
            }
        }

        /// <summary>
        /// During the story and ending pictures, a button or click zeroes the current picture's
        /// remaining time, so the next AdventureUpdate moves on to the next picture.
        /// </summary>
        public override void HandleInput(InputHelper input, GameTime gameTime)
        {
            //act when fading to the next level
            if (CurrentLevelState == YAUTLFPSG.Misc.Common.LevelState.Ending || CurrentLevelState == YAUTLFPSG.Misc.Common.LevelState.Start)
            {
                // With A, Back or Start held, a skip fires only every second pass, because the
                // else branch turns the flag back on in the pass after a skip.
                if (bEnableImageSkip && (input.GamePadState.IsButtonDown(Buttons.A) || input.GamePadState.IsButtonDown(Buttons.Back) || input.GamePadState.IsButtonDown(Buttons.Start) || input.IsNewMouseButtonPress(MouseButtons.LeftButton)))
                {
                    bEnableImageSkip = false;
                    _duration = TimeSpan.Zero;
                }
                else
                {
                    bEnableImageSkip = true;
                }

                
            }

            // With mouse control the cursor's horizontal position sets the angle directly: the
            // left edge gives PI, the middle 0 and the right edge -PI.
            if (YAUTLFPSG.Misc.Common.MouseControl)
            {
                float fAngle = (float)Math.PI - input.Cursor.X / YAUTLFPSG.Misc.Common.resWidth * (float)Math.PI * 2;

                Camera.TargetRotation = fAngle;

                // The gravity direction is (sin, cos) of the angle, so 0 gives (0, 1) and PI / 2
                // gives (1, 0).
                Vector2 vGravity = new Vector2(Convert.ToSingle(Math.Sin(fAngle)), Convert.ToSingle(Math.Cos(fAngle)));
                vGravity.Normalize();
                // Scaled by 100, the same strength as the keyboard path in Update.
                World.Gravity = vGravity*100;
                // The piece is turned toward the rotation that matches the camera angle. Both
                // flags are cleared first, so a piece already facing that way gets no turn.
                if (YAUTLFPSG.Misc.Common.Players[0] != null && YAUTLFPSG.Misc.Common.Players[0].CurrentTetromino != null)
                {
                    Tetromino currentTetro = YAUTLFPSG.Misc.Common.Players[0].CurrentTetromino;
                    Tetromino.Rotation newTetroRotation = Tetromino.AngleToRotation(Camera.TargetRotation);
                    currentTetro.RotateRight = false;
                    currentTetro.RotateLeft = false;
                    // In the order Right, Down, Left, Up, a target one or two steps ahead sets
                    // RotateRight and a target one step back sets RotateLeft. For example, from
                    // Right a target of Down or Left turns right, and a target of Up turns left.
                    switch (currentTetro.CurrentRotation)
                    {
                        case Tetromino.Rotation.Right:
                            if (newTetroRotation == Tetromino.Rotation.Down || newTetroRotation == Tetromino.Rotation.Left)
                            {
                                currentTetro.RotateRight = true;
                            }
                            else if (newTetroRotation == Tetromino.Rotation.Up)
                            {
                                currentTetro.RotateLeft = true;
                            }
                            break;
                        case Tetromino.Rotation.Up:
                            if (newTetroRotation == Tetromino.Rotation.Right || newTetroRotation == Tetromino.Rotation.Down)
                            {
                                currentTetro.RotateRight = true;
                            }
                            else if (newTetroRotation == Tetromino.Rotation.Left)
                            {
                                currentTetro.RotateLeft = true;
                            }
                            break;
                        case Tetromino.Rotation.Left:
                            if (newTetroRotation == Tetromino.Rotation.Up || newTetroRotation == Tetromino.Rotation.Right)
                            {
                                currentTetro.RotateRight = true;
                            }
                            else if (newTetroRotation == Tetromino.Rotation.Down)
                            {
                                currentTetro.RotateLeft = true;
                            }
                            break;
                        case Tetromino.Rotation.Down:

                            if (newTetroRotation == Tetromino.Rotation.Left || newTetroRotation == Tetromino.Rotation.Up)
                            {
                                currentTetro.RotateRight = true;
                            }
                            else if (newTetroRotation == Tetromino.Rotation.Right)
                            {
                                currentTetro.RotateLeft = true;
                            }
                            break;
                    }
                }
            }
            base.HandleInput(input, gameTime);
        }

        /// <summary>
        /// Runs only while this screen has focus and is uncovered. In that case mice are culled,
        /// collisions are checked and the mode logic runs, and under keyboard control the camera
        /// and gravity follow the piece.
        /// </summary>
        public override void Update(GameTime oGameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            
            if (!coveredByOtherScreen && !otherScreenHasFocus)
            {
                for (int i = 0; i < Mice.Count; i++)
                {
                    // A mouse at an exit scores 1 point and is marked dead, so the check just
                    // below removes its body and list entry in the same pass.
                    if (Mice[i].isAtExit)
                    {
                        Mice[i].isDead = true;
                        YAUTLFPSG.Misc.Common.Players[0].Score += 1;
                    }

                    if (Mice[i].isDead)
                    {
                        YAUTLFPSG.Misc.Common.PhysicsWorld.RemoveBody(Mice[i].PhysicsBody);
                        Mice.RemoveAt(i);
                        // Stepping back after RemoveAt keeps the mouse that moved into slot i from
                        // being skipped.
                        i--;
                    }

                }
                CollisionUpdate();

                AdventureUpdate(oGameTime);


                // This keyboard path is also taken whenever another screen is the active one. Each
                // completed piece turn rotates the camera target a quarter turn: left adds PI / 2
                // and right subtracts it. The Rotated flags are cleared so each turn counts once.
                if (!(CurrentlyActiveScreen is TiltCatModeScreen) || !YAUTLFPSG.Misc.Common.MouseControl)
                {

                    if (YAUTLFPSG.Misc.Common.Players[0] != null && YAUTLFPSG.Misc.Common.Players[0].CurrentTetromino != null)
                    {
                        if (YAUTLFPSG.Misc.Common.Players[0].CurrentTetromino.RotatedLeft)
                        {
                            YAUTLFPSG.Misc.Common.Players[0].CurrentTetromino.RotatedLeft = false;
                            Camera.TargetRotation += Convert.ToSingle(Math.PI / 2);
                        }
                        else if (YAUTLFPSG.Misc.Common.Players[0].CurrentTetromino.RotatedRight)
                        {
                            YAUTLFPSG.Misc.Common.Players[0].CurrentTetromino.RotatedRight = false;
                            Camera.TargetRotation -= Convert.ToSingle(Math.PI / 2);
                        } 
                    }
                    // Gravity follows the camera target at the same strength used by the mouse
                    // path.
                    Vector2 vGravity = new Vector2(Convert.ToSingle(Math.Sin(Camera.TargetRotation)), Convert.ToSingle(Math.Cos(Camera.TargetRotation)));
                    vGravity.Normalize();
                    World.Gravity = vGravity*100;
                }
            }

            base.Update(oGameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        protected override void AdventureUpdate(GameTime oGameTime)
        {
            // Runs before the state logic, so the shown score and the cat animation stay current
            // in every state.
            StatusBar.Score = YAUTLFPSG.Misc.Common.Players[0].Score;
            UpdateShortCat(oGameTime);

            switch (CurrentLevelState)
            {
                case YAUTLFPSG.Misc.Common.LevelState.Start:
                    // Each picture lasts five seconds, or less after a skip. After the fourth
                    // picture the counter resets and the state moves to Restart, which loads the
                    // level.
                    _duration -= oGameTime.ElapsedGameTime;
                    if (_duration <= TimeSpan.Zero)
                    {
                        _PictureCounter++;
                        _duration = OnePictureTimespan;
                        if (_PictureCounter >= 4)
                        {
                            _PictureCounter = 0;
                            CurrentLevelState = YAUTLFPSG.Misc.Common.LevelState.Restart;
                        }
                    }
                    
                    break;
                case YAUTLFPSG.Misc.Common.LevelState.Ending:
                    // With no lives left, Ending goes straight to GameOver; otherwise the four
                    // ending pictures run first, timed as in Start.
                    if (YAUTLFPSG.Misc.Common.Players[0].Lives <= 0)
                    {
                        CurrentLevelState = YAUTLFPSG.Misc.Common.LevelState.GameOver;
                    }
                    else
                    {
                        _duration -= oGameTime.ElapsedGameTime;
                        if (_duration <= TimeSpan.Zero)
                        {
                            _PictureCounter++;
                            _duration = OnePictureTimespan;
                            if (_PictureCounter >= 4)
                            {
                                _PictureCounter = 0;
                                CurrentLevelState = YAUTLFPSG.Misc.Common.LevelState.GameOver;
                            }
                        }
                    }
                    break;

                case YAUTLFPSG.Misc.Common.LevelState.Normal:
                    
                    foreach (PlayerCharacter oMouse in Mice)
                    {
                        oMouse.Update(oGameTime);
                    }

                    bool bAllowRemove = true;//check if mice are above the borders that should be removed
                    int iFRow = -1;
                    // Next(100000) < 50 is a 0.05 percent chance per update. Cheese can drop from
                    // level 6 on.
                    if (CurrentLevelNumber > 5 && oRandom.Next(100000) < .05 * 1000)
                    {
                        oItems.Add(new Item(new Point(oRandom.Next(0, YAUTLFPSG.Misc.Common.RelativeWidth), 0), Item.ItemType.Cheese));
                    }
                    // Below level 10, clocks drop at the same chance, but only while no item is
                    // out.
                    if (CurrentLevelNumber < 10 && oRandom.Next(100000) < .05 * 1000 && oItems.Count < 1)
                    {
                        oItems.Add(new Item(new Point(oRandom.Next(0, YAUTLFPSG.Misc.Common.RelativeWidth), 0), Item.ItemType.Clock));
                    }
                    // Above level 10, clocks drop at 0.1 percent (below 100) with no item limit.
                    // Level 10 itself gets no clocks.
                    if (CurrentLevelNumber > 10 && oRandom.Next(100000) < .1 * 1000)
                    {
                        oItems.Add(new Item(new Point(oRandom.Next(0, YAUTLFPSG.Misc.Common.RelativeWidth), 0), Item.ItemType.Clock));
                    }
                    // Finds the first pending row with no mouse inside the band between iFRow and
                    // iFRow + 1. The flag is reset for each row, so a blocked row does not block
                    // the later ones.
                    for (int j = 0; j < lRowsToRemove.Count; j++)
                    {
                        iFRow = lRowsToRemove[j];
                        bAllowRemove = true;
                        foreach (PlayerCharacter oMouse in Mice)
                        {
                            if (oMouse.PhysicsBody.Position.Y > iFRow && oMouse.PhysicsBody.Position.Y < iFRow + 1)
                            {
                                bAllowRemove = false; 
                                break;
                            }
                        }
                        if (bAllowRemove)
                        {
                            break;
                        }
                    }

                    // At most one queued row is dropped per update. iFRow != -1 rules out an empty
                    // queue, and if every queued row holds a mouse, bAllowRemove stays false and
                    // nothing is dropped.
                    if (bAllowRemove && iFRow != -1)
                    {
                        RemoveRow(iFRow);
                        lRowsToRemove.Remove(iFRow);
                        // Rows above the dropped one have moved down a row, so their queued
                        // indices grow by one. With rows 3 and 7 queued and 7 dropped, 3 becomes
                        // 4.
                        for (int j = 0; j < lRowsToRemove.Count; j++)
                        {
                            if (lRowsToRemove[j] < iFRow)
                            {
                                lRowsToRemove[j] = lRowsToRemove[j] + 1;
                            }
                        }

                        // Mice above the dropped row move down with the blocks so they stay in the
                        // same cells.
                        foreach (PlayerCharacter oMouse in Mice)
                        {
                            if (oMouse.PhysicsBody.Position.Y < iFRow)
                            {
                                oMouse.PhysicsBody.Position = new Vector2(oMouse.PhysicsBody.Position.X, oMouse.PhysicsBody.Position.Y + 1);
                            }
                        }
                    }

                    
                    foreach (PlayerCharacter oMouse in Mice)
                    {
                        // Each mouse turns a tenth of the remaining way toward PI minus the camera
                        // angle per update, easing in rather than snapping. A 1 radian gap closes
                        // by 0.1 in this pass.
                        oMouse.PhysicsBody.Rotation += ((float)Math.PI - Camera.CurrentRotation - oMouse.PhysicsBody.Rotation) / 10;
                    }

                    // A level is won by lasting until the timer runs out.
                    if (TimeLeft.TotalMilliseconds <= 0)
                    {
                        CurrentLevelState = YAUTLFPSG.Misc.Common.LevelState.Win;
                    }

                    MoveBorders();

                    break;

                case YAUTLFPSG.Misc.Common.LevelState.GameOver:
                    break;
            }
            base.AdventureUpdate(oGameTime);
        }

        /// <summary>
        /// Chooses iShortCatFrame. Outside Normal play it swaps frames 15 and 16 every 0.2 seconds.
        /// In play, a change of piece rotation shows a turning frame for 0.3 seconds. After that
        /// the cat shows the new-block pose for one second if a block appeared, and otherwise the
        /// resting pose for the current rotation.
        /// </summary>
        private void UpdateShortCat(GameTime oGameTime)
        {
            //update shortcat frame
            if (CurrentLevelState != YAUTLFPSG.Misc.Common.LevelState.Normal)
            {
                ShortCatShowNoiseChangeSpan -= oGameTime.ElapsedGameTime;
                if (ShortCatShowNoiseChangeSpan < TimeSpan.Zero)
                {
                    ShortCatShowNoiseChangeSpan = ShortCatNoiseChangeSpan;
                    if (iShortCatFrame == 16)
                    {
                        iShortCatFrame = 15;
                    }
                    else
                    {
                        iShortCatFrame = 16;
                    }
                }
            }
            else if (YAUTLFPSG.Misc.Common.Players != null && YAUTLFPSG.Misc.Common.Players[0].CurrentTetromino != null)
            {
                Tetromino.Rotation newTetroRotation = YAUTLFPSG.Misc.Common.Players[0].CurrentTetromino.CurrentRotation;
                ShortCatTiltShowSpan -= oGameTime.ElapsedGameTime;
                ShortCatNewBlockShowSpan -= oGameTime.ElapsedGameTime;
                // The turning frame depends on where the turn came from. Reaching Right from Down
                // or Left picks 5 and from Up picks 1; likewise Down gives 8 or 5, Left gives 11
                // or 8, and Up gives 1 or 11.
                if (oLastRotation != newTetroRotation)
                {

                    switch (newTetroRotation)
                    {
                        case Tetromino.Rotation.Right:
                            if (oLastRotation == Tetromino.Rotation.Down || oLastRotation == Tetromino.Rotation.Left)
                            {
                                iShortCatFrame = 5;
                            }
                            else
                            {
                                iShortCatFrame = 1;
                            }
                            break;
                        case Tetromino.Rotation.Down:
                            if (oLastRotation == Tetromino.Rotation.Left || oLastRotation == Tetromino.Rotation.Up)
                            {
                                iShortCatFrame = 8;
                            }
                            else
                            {
                                iShortCatFrame = 5;
                            }
                            break;
                        case Tetromino.Rotation.Left:
                            if (oLastRotation == Tetromino.Rotation.Up || oLastRotation == Tetromino.Rotation.Right)
                            {
                                iShortCatFrame = 11;
                            }
                            else
                            {
                                iShortCatFrame = 8;
                            }
                            break;
                        default:

                            if (oLastRotation == Tetromino.Rotation.Right || oLastRotation == Tetromino.Rotation.Down)
                            {
                                iShortCatFrame = 1;
                            }
                            else
                            {
                                iShortCatFrame = 11;
                            }
                            break;
                    }
                    oLastRotation = newTetroRotation;
                    ShortCatTiltShowSpan = ShortCatTiltSpan;
                    // A turn cancels a pending new-block pose.
                    bNewBlock = false;
                }
                // Poses start only after the turning frame has had its 0.3 seconds.
                if (ShortCatTiltShowSpan.TotalMilliseconds < 0)
                {
                    // The new-block flag starts the one-second countdown once and is then cleared.
                    if (bNewBlock)
                    {
                        ShortCatNewBlockShowSpan = ShortCatNewBlockSpan;
                        bNewBlock = false;
                    }
                    // New-block poses are 4, 6, 10 and 12, and resting poses are 3, 7, 9 and 13,
                    // for Right, Down, Left and Up.
                    if (ShortCatNewBlockShowSpan.TotalMilliseconds > 0)
                    {
                        switch (newTetroRotation)
                        {
                            case Tetromino.Rotation.Right:
                                iShortCatFrame = 4;
                                break;
                            case Tetromino.Rotation.Down:
                                iShortCatFrame = 6;
                                break;
                            case Tetromino.Rotation.Left:
                                iShortCatFrame = 10;
                                break;
                            case Tetromino.Rotation.Up:
                                iShortCatFrame = 12;
                                break;
                        }


                    }
                    else
                    {

                        switch (newTetroRotation)
                        {
                            case Tetromino.Rotation.Right:
                                iShortCatFrame = 3;
                                break;
                            case Tetromino.Rotation.Down:
                                iShortCatFrame = 7;
                                break;
                            case Tetromino.Rotation.Left:
                                iShortCatFrame = 9;
                                break;
                            case Tetromino.Rotation.Up:
                                iShortCatFrame = 13;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves each exit toward the lowest open row of its side column and keeps that side's
        /// border bodies at the exit's height.
        /// </summary>
        private void MoveBorders()
        {

            // Scans column 0 from row 11 upward for the first empty or prison cell. If none is
            // found, the previous target stays.
            for (int i = 11; i >= 0; i--)
            {
                LevelElement.ElementType oType = YAUTLFPSG.Misc.Common.CurrentLevel.GetElement(0, i).Type;
                if (oType == LevelElement.ElementType.NULL || oType == LevelElement.ElementType.Prison)
                {
                    iLeftExitTarget = i;
                    break;
                }
            }
            for (int i = 11; i >= 0; i--)
            {
                LevelElement.ElementType oType = YAUTLFPSG.Misc.Common.CurrentLevel.GetElement(9, i).Type;
                if (oType == LevelElement.ElementType.NULL || oType == LevelElement.ElementType.Prison)
                {
                    iRightExitTarget = i;
                    break;
                }
            }

            // Each call closes a tenth of the gap: an exit at Y 11 with target 8 moves to 10.7,
            // then 10.43, and so on.
            if (YAUTLFPSG.Misc.Common.CurrentLevel.Exits[0].Y != iLeftExitTarget)
            {
                RectangleF oRect = YAUTLFPSG.Misc.Common.CurrentLevel.Exits[0];

                YAUTLFPSG.Misc.Common.CurrentLevel.Exits[0] = new RectangleF(oRect.X, oRect.Y + (iLeftExitTarget - oRect.Y) / 10f, oRect.Width, oRect.Height);
                // The border bodies take the exit's height from before this step, offset by -11.
                YAUTLFPSG.Misc.Level.BorderBodies[1].Position = new Vector2(YAUTLFPSG.Misc.Level.BorderBodies[1].Position.X, oRect.Y - 11f);
                YAUTLFPSG.Misc.Level.BorderBodies[4].Position = new Vector2(YAUTLFPSG.Misc.Level.BorderBodies[4].Position.X, oRect.Y - 11f);
                YAUTLFPSG.Misc.Level.BorderBodies[6].Position = new Vector2(YAUTLFPSG.Misc.Level.BorderBodies[6].Position.X, oRect.Y - 11f);
               
            }
            // The right exit follows column 9 in the same way.
            if (YAUTLFPSG.Misc.Common.CurrentLevel.Exits[1].Y != iRightExitTarget)
            {
                RectangleF oRect = YAUTLFPSG.Misc.Common.CurrentLevel.Exits[1];

                YAUTLFPSG.Misc.Common.CurrentLevel.Exits[1] = new RectangleF(oRect.X, oRect.Y + (iRightExitTarget - oRect.Y) / 10, oRect.Width, oRect.Height);
                YAUTLFPSG.Misc.Level.BorderBodies[2].Position = new Vector2(YAUTLFPSG.Misc.Level.BorderBodies[2].Position.X, oRect.Y - 11f);
                YAUTLFPSG.Misc.Level.BorderBodies[5].Position = new Vector2(YAUTLFPSG.Misc.Level.BorderBodies[5].Position.X, oRect.Y - 11f);
                YAUTLFPSG.Misc.Level.BorderBodies[7].Position = new Vector2(YAUTLFPSG.Misc.Level.BorderBodies[7].Position.X, oRect.Y - 11f);
                
            }
        }

        /// <summary>
        /// Advances the level number and resets the timer from the current level's available time.
        /// Past level 13 the ending pictures start and no level is loaded; otherwise the grid is
        /// reset and the state is set to Restart.
        /// </summary>
        protected override void NextLevel()
        {
            //start new level
            CurrentLevelNumber++;
            TimeLeft = TimeSpan.FromMilliseconds(YAUTLFPSG.Misc.Common.CurrentLevel.AvailableTime);
            if (CurrentLevelNumber > 13)
            {
                _eCurrentLevelState = YAUTLFPSG.Misc.Common.LevelState.Ending;
                
                return;
            }
            else
            {
                RestartLevel();
                fCurrentBackgroundPosition = 0f;
                _eCurrentLevelState = YAUTLFPSG.Misc.Common.LevelState.Restart;
            }
        }
        #endregion

        #region Drawing

        public override void Draw(GameTime oGameTime)
        {
            base.Draw(oGameTime);
            // Story and ending pictures are drawn after the base frame, on top of it.
            if (CurrentLevelState == YAUTLFPSG.Misc.Common.LevelState.Start)
            {
                DrawStart();
            }
            else if (CurrentLevelState == YAUTLFPSG.Misc.Common.LevelState.Ending)
            {
                DrawEnding();
            }
        }

        /// <summary>
        /// Draws the picture for _PictureCounter into the square area; values outside 0 to 3 draw
        /// nothing.
        /// </summary>
        private void DrawStart()
        {
            ScreenManager.SpriteBatch.Begin();
            switch (_PictureCounter)
            {
                case 0:
                    ScreenManager.SpriteBatch.Draw(YAUTLFPSG.Misc.Textures.StoryTexture1, _oStoryImageDestination, Color.White);
                    break;
                case 1:
                    ScreenManager.SpriteBatch.Draw(YAUTLFPSG.Misc.Textures.StoryTexture2, _oStoryImageDestination, Color.White);
                    break;
                case 2:
                    ScreenManager.SpriteBatch.Draw(YAUTLFPSG.Misc.Textures.StoryTexture3, _oStoryImageDestination, Color.White);
                    break;
                case 3:
                    ScreenManager.SpriteBatch.Draw(YAUTLFPSG.Misc.Textures.StoryTexture4, _oStoryImageDestination, Color.White);
                    break;
            }
            ScreenManager.SpriteBatch.End();
        }

        /// <summary>
        /// Same layout as DrawStart, using the ending pictures.
        /// </summary>
        private void DrawEnding()
        {
            ScreenManager.SpriteBatch.Begin();
            switch (_PictureCounter)
            {
                case 0:
                    ScreenManager.SpriteBatch.Draw(YAUTLFPSG.Misc.Textures.EndingTexture1, _oStoryImageDestination, Color.White);
                    break;
                case 1:
                    ScreenManager.SpriteBatch.Draw(YAUTLFPSG.Misc.Textures.EndingTexture2, _oStoryImageDestination, Color.White);
                    break;
                case 2:
                    ScreenManager.SpriteBatch.Draw(YAUTLFPSG.Misc.Textures.EndingTexture3, _oStoryImageDestination, Color.White);
                    break;
                case 3:
                    ScreenManager.SpriteBatch.Draw(YAUTLFPSG.Misc.Textures.EndingTexture4, _oStoryImageDestination, Color.White);
                    break;
            }
            ScreenManager.SpriteBatch.End();
        }

        protected override void DrawMice()
        {
            foreach (PlayerCharacter oMouse in Mice)
            {
                oMouse.Draw(Color.White);
            }
        }

        protected override void DrawItems()
        {
            foreach (Item oItem in oItems)
            {
                oItem.Draw();
            }
        }

        /// <summary>
        /// The first exit gets the left pipe, placed 1.9 cells left of the exit's center; the rest
        /// get the right pipe, 0.9 cells right of it. Both are anchored half an exit texture wide
        /// and 1.5 cells down.
        /// </summary>
        protected override void DrawExits()
        {
            bool bFirst = true;
            Texture2D oPipeTile;
            foreach (RectangleF oExit in YAUTLFPSG.Misc.Common.CurrentLevel.Exits)
            {
                if (bFirst)
                {
                    bFirst = false;
                    oPipeTile = YAUTLFPSG.Misc.Textures.PipeLeft;
                    YAUTLFPSG.Misc.Common.SpriteBatch.Draw(oPipeTile, new Vector2(Convert.ToInt32(YAUTLFPSG.Misc.Common.OffShiftX + YAUTLFPSG.Misc.Common.CellWidth * (oExit.X + oExit.Width / 2 - 1.9f)), YAUTLFPSG.Misc.Common.OffShiftY + YAUTLFPSG.Misc.Common.CellHeight * (oExit.Y + oExit.Height / 2)), null, Color.White, 0, new Vector2(YAUTLFPSG.Misc.Textures.Exit.Width / 2, 1.5f * YAUTLFPSG.Misc.Common.CellHeight), YAUTLFPSG.Misc.Common.Scaling, SpriteEffects.None, 0);
                }
                else
                {
                    oPipeTile = YAUTLFPSG.Misc.Textures.PipeRight;
                    YAUTLFPSG.Misc.Common.SpriteBatch.Draw(oPipeTile, new Vector2(Convert.ToInt32(YAUTLFPSG.Misc.Common.OffShiftX + YAUTLFPSG.Misc.Common.CellWidth * (oExit.X + oExit.Width / 2 + 0.9f)), YAUTLFPSG.Misc.Common.OffShiftY + YAUTLFPSG.Misc.Common.CellHeight * (oExit.Y + oExit.Height / 2)), null, Color.White, 0, new Vector2(YAUTLFPSG.Misc.Textures.Exit.Width / 2, 1.5f * YAUTLFPSG.Misc.Common.CellHeight), YAUTLFPSG.Misc.Common.Scaling, SpriteEffects.None, 0);
                }
            }
        }

        protected override void DrawBackground()
        {

            // Each frame adds (1 + p) / 100, so 1 + p grows by 1 percent per frame. That is 0.01
            // on the first frame, and about 70 frames pass before p reaches 1 and the scroll
            // stops.
            if (fCurrentBackgroundPosition < 1f)
            {
                fCurrentBackgroundPosition += (1 + fCurrentBackgroundPosition) / 100;
                iCounter++;
                // The borders step their animation on every second scroll frame.
                if (iCounter % 2 == 0)
                {
                    iRightBorderFrame++;
                    iLeftBorderFrame++;
                }
            }

            //draw the background picture

            Rectangle oBackgroundLongCat = new Rectangle();
            // set the key locations and dimensions of the level display

            oBackgroundLongCat.X = YAUTLFPSG.Misc.Common.OffShiftX;
            oBackgroundLongCat.Y = YAUTLFPSG.Misc.Common.OffShiftY;
            oBackgroundLongCat.Width = YAUTLFPSG.Misc.Common.RelativeWidth * YAUTLFPSG.Misc.Common.CellWidth;
            oBackgroundLongCat.Height = YAUTLFPSG.Misc.Common.RelativeHeight * YAUTLFPSG.Misc.Common.CellHeight;
            int iHeight = oBackgroundLongCat.Height;
            // Y = top + height * p - height. At p = 0 the current level's image sits one grid
            // height above the grid, and at p = 1 it covers the grid.
            oBackgroundLongCat.Y = oBackgroundLongCat.Y + Convert.ToInt32(iHeight * fCurrentBackgroundPosition);
            oBackgroundLongCat.Y = oBackgroundLongCat.Y - iHeight;
            // The previous level's image is drawn one height below the current one and the next
            // level's one height above, so the strip slides down as p grows. Level 1 has no
            // previous image and level 13 no next one.
            if (CurrentLevelNumber > 1)
            {
                oBackgroundLongCat.Y = oBackgroundLongCat.Y + iHeight;
                YAUTLFPSG.Misc.Common.SpriteBatch.Draw(YAUTLFPSG.Misc.Textures.GetLongCat(CurrentLevelNumber - 1), oBackgroundLongCat, Color.White);
                oBackgroundLongCat.Y = oBackgroundLongCat.Y - iHeight;
            }
            YAUTLFPSG.Misc.Common.SpriteBatch.Draw(YAUTLFPSG.Misc.Textures.GetLongCat(CurrentLevelNumber), oBackgroundLongCat, Color.White);
            if (CurrentLevelNumber < 13)
            {
                oBackgroundLongCat.Y = oBackgroundLongCat.Y - iHeight;
                YAUTLFPSG.Misc.Common.SpriteBatch.Draw(YAUTLFPSG.Misc.Textures.GetLongCat(CurrentLevelNumber + 1), oBackgroundLongCat, Color.White);
            }
        }

        protected override void DrawRatsack()
        {
            // The TV is a square 2.4 cells wide, placed 0.9 cells right of the grid, with its top
            // half a height below the screen middle. Up and Down rotations pick their own
            // textures; any other rotation, or no piece, uses the first.
            Rectangle oRatsack = new Rectangle(Convert.ToInt32(YAUTLFPSG.Misc.Common.OffShiftX + (YAUTLFPSG.Misc.Common.RelativeWidth + 0.9f) * YAUTLFPSG.Misc.Common.CellWidth), 0, Convert.ToInt32(YAUTLFPSG.Misc.Common.CellWidth * 2.4f), 0);

            oRatsack.Height = oRatsack.Width;
            oRatsack.Y = YAUTLFPSG.Misc.Common.resHeight / 2 - oRatsack.Height / 2 + oRatsack.Height;
            Texture2D oRatsackTexture = YAUTLFPSG.Misc.Textures.RatsackTV1;
            if (YAUTLFPSG.Misc.Common.Players != null && YAUTLFPSG.Misc.Common.Players[0].CurrentTetromino != null)
            {
                if (YAUTLFPSG.Misc.Common.Players[0].CurrentTetromino.CurrentRotation == Tetromino.Rotation.Up)
                {
                    oRatsackTexture = YAUTLFPSG.Misc.Textures.RatsackTV2;
                }
                else if (YAUTLFPSG.Misc.Common.Players[0].CurrentTetromino.CurrentRotation == Tetromino.Rotation.Down)
                {
                    oRatsackTexture = YAUTLFPSG.Misc.Textures.RatsackTV3;
                }
            }
            YAUTLFPSG.Misc.Common.SpriteBatch.Draw(oRatsackTexture, oRatsack, Color.White);
        }

        protected override void DrawCat()
        {
            // The cat is hidden while the help screen is active. Otherwise it is 3.4 cells tall,
            // its width is scaled by frame 0's aspect ratio, and its bottom sits at the screen
            // middle.
            if (!(CurrentlyActiveScreen is HelpScreen))
            {
                Rectangle oShortCat = new Rectangle(Convert.ToInt32(YAUTLFPSG.Misc.Common.OffShiftX + (YAUTLFPSG.Misc.Common.RelativeWidth + 0.9f) * YAUTLFPSG.Misc.Common.CellWidth), 0, 0, Convert.ToInt32(YAUTLFPSG.Misc.Common.CellHeight * 3.4f));

                oShortCat.Width = Convert.ToInt32(((float)oShortCat.Height) / ((float)YAUTLFPSG.Misc.Textures.GetShortCat(0).Height) * YAUTLFPSG.Misc.Textures.GetShortCat(0).Width);
                oShortCat.Y = Convert.ToInt32(YAUTLFPSG.Misc.Common.resHeight / 2 - oShortCat.Height);

                YAUTLFPSG.Misc.Common.SpriteBatch.Draw(YAUTLFPSG.Misc.Textures.GetShortCat(iShortCatFrame), oShortCat, Color.White);
            }
        }

        protected override void DrawBorders()
        {

            // Outside the Timer state, with a piece in play, the border frames come from the
            // camera angle. The angle is wrapped to -PI..PI, shifted to 0..2PI, converted to
            // degrees, integer divided by 4 and taken mod 4, so the frame steps every 4 degrees.
            // Angle 0 gives 180 / 4 = 45 and 45 % 4 = 1, so the right frame is 1 and the left is
            // 3.
            if (CurrentLevelState != YAUTLFPSG.Misc.Common.LevelState.Timer)
            {
                if (YAUTLFPSG.Misc.Common.Players[0] != null && YAUTLFPSG.Misc.Common.Players[0].CurrentTetromino != null)
                {


                    iRightBorderFrame = Convert.ToInt32(MathHelper.ToDegrees(MathHelper.WrapAngle(Camera.CurrentRotation) + (float)Math.PI)) / 4 % 4;
                    iLeftBorderFrame = 4 - Convert.ToInt32(MathHelper.ToDegrees(MathHelper.WrapAngle(Camera.CurrentRotation) + (float)Math.PI)) / 4 % 4;




                }
            }
            // Brings frames outside 0 to 3 back into range. The left frame reaches 4 whenever the
            // right one is 0, and the scroll stepping in DrawBackground can also push either frame
            // past 3.
            if (iLeftBorderFrame > 3)
            {
                iLeftBorderFrame = 0;
            }
            if (iRightBorderFrame > 3)
            {
                iRightBorderFrame = 0;
            }
            if (iLeftBorderFrame < 0)
            {
                iLeftBorderFrame = 3;
            }
            if (iRightBorderFrame < 0)
            {
                iRightBorderFrame = 3;
            }
            


            // Borders are 3.5 cells wide, sized to the texture's aspect ratio and centered
            // vertically on the screen. The left one ends at the grid's left edge, and the right
            // one starts at the grid's right edge.
            Rectangle oBorder = new Rectangle(Convert.ToInt32(YAUTLFPSG.Misc.Common.OffShiftX - YAUTLFPSG.Misc.Common.CellWidth * 3.5f), 0, Convert.ToInt32(YAUTLFPSG.Misc.Common.CellWidth * 3.5f), 0);
            oBorder.Height = Convert.ToInt32(YAUTLFPSG.Misc.Textures.LeftBorder1.Height * YAUTLFPSG.Misc.Common.CellWidth * 3.5f / YAUTLFPSG.Misc.Textures.LeftBorder1.Width);
            oBorder.Y = -(oBorder.Height - YAUTLFPSG.Misc.Common.resHeight) / 2;

            switch (iLeftBorderFrame)
            {
                case 0:
                    YAUTLFPSG.Misc.Common.SpriteBatch.Draw(YAUTLFPSG.Misc.Textures.LeftBorder1, oBorder, Color.White);
                    break;
                case 1:
                    YAUTLFPSG.Misc.Common.SpriteBatch.Draw(YAUTLFPSG.Misc.Textures.LeftBorder2, oBorder, Color.White);
                    break;
                case 2:
                    YAUTLFPSG.Misc.Common.SpriteBatch.Draw(YAUTLFPSG.Misc.Textures.LeftBorder3, oBorder, Color.White);
                    break;
                case 3:
                    YAUTLFPSG.Misc.Common.SpriteBatch.Draw(YAUTLFPSG.Misc.Textures.LeftBorder4, oBorder, Color.White);
                    break;
            }





            oBorder = new Rectangle(Convert.ToInt32(YAUTLFPSG.Misc.Common.OffShiftX + YAUTLFPSG.Misc.Common.RelativeWidth * YAUTLFPSG.Misc.Common.CellWidth), 0, Convert.ToInt32(YAUTLFPSG.Misc.Common.CellWidth * 3.5f), 0);
            oBorder.Height = Convert.ToInt32(YAUTLFPSG.Misc.Textures.RightBorder1.Height * YAUTLFPSG.Misc.Common.CellWidth * 3.5f / YAUTLFPSG.Misc.Textures.RightBorder1.Width);
            oBorder.Y = -(oBorder.Height - YAUTLFPSG.Misc.Common.resHeight) / 2;




            switch (iRightBorderFrame)
            {
                case 0:
                    YAUTLFPSG.Misc.Common.SpriteBatch.Draw(YAUTLFPSG.Misc.Textures.RightBorder1, oBorder, Color.White);
                    break;
                case 1:
                    YAUTLFPSG.Misc.Common.SpriteBatch.Draw(YAUTLFPSG.Misc.Textures.RightBorder2, oBorder, Color.White);
                    break;
                case 2:
                    YAUTLFPSG.Misc.Common.SpriteBatch.Draw(YAUTLFPSG.Misc.Textures.RightBorder3, oBorder, Color.White);
                    break;
                case 3:
                    YAUTLFPSG.Misc.Common.SpriteBatch.Draw(YAUTLFPSG.Misc.Textures.RightBorder4, oBorder, Color.White);
                    break;
            }
            // The platform under the grid is two cells tall and swaps textures every 13 frames:
            // Platform2 for counts 0 to 12 of each 26, and Platform for counts 13 to 25.
            iPlatformFrameCounter++;
            Texture2D oPlatform = YAUTLFPSG.Misc.Textures.Platform;
            if (iPlatformFrameCounter % 26 < 13)
            {
                oPlatform = YAUTLFPSG.Misc.Textures.Platform2;
            }
            Rectangle oPlatformRectangle = new Rectangle(YAUTLFPSG.Misc.Common.OffShiftX, YAUTLFPSG.Misc.Common.OffShiftY + YAUTLFPSG.Misc.Common.RelativeHeight * YAUTLFPSG.Misc.Common.CellHeight, YAUTLFPSG.Misc.Common.CellWidth * YAUTLFPSG.Misc.Common.RelativeWidth, Convert.ToInt32(YAUTLFPSG.Misc.Common.CellHeight * 2));
            YAUTLFPSG.Misc.Common.SpriteBatch.Draw(oPlatform, oPlatformRectangle, Color.White);
        }
        #endregion

        #region Custom Events

        /// <summary>
        /// Called when a piece settles, so any rows it completed are queued for removal.
        /// </summary>
        public void BlockIntegrated() 
        {
            RemoveFullRows();
        }

        /// <summary>
        /// Flags the new-block cat pose, which is shown once the current tilt pose ends.
        /// </summary>
        public void NewBlockAppeared()
        {
            bNewBlock = true;
        }
        
        #endregion
    }
}
