/*
 * Runs a timed, scripted instructions demo on top of the tilt game screen, then falls back to the
 * base screen's own update. Update adds elapsed game time to oDemoTimer and compares it against
 * the ascending thresholds oTime1 to oTime13 to pick a phase. A phase may freeze the game, spin
 * and zoom the camera, force the piece's rotation, place scripted blocks, spawn bonus items or
 * drain the clock. Draw reads the same timer to lay a tinted full-screen overlay and centred
 * captions over the base rendering. The two halves share oDemoTimer, RatsackRotation, Toggle and
 * the camera state. Once the timer passes oTime13, or Back or Escape is pressed, Toggle3 is set,
 * and from then on Update only forwards to the base screen.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using YAUTLFPSG.Misc;
using YAUTLFPSG.Tetrominoes;
using static YAUTLFPSG.Tetrominoes.Generator;

namespace YAUTLFPSG.Screen
{
    public class HelpScreen : TiltCatModeScreen
    {

        public string GetTitle()
        {
            return "Instructions";
        }

        /// <summary>
        /// Elapsed time of the scripted demo. It only advances while Toggle3 is false, so after the
        /// handover it keeps the value it had when the switch happened.
        /// </summary>
        TimeSpan oDemoTimer = TimeSpan.Zero;
        /// <summary>
        /// Phase boundaries in seconds since the demo started. Update and Draw test them in
        /// ascending order, so each phase runs from the previous boundary up to, but not including,
        /// its own. oTime0 only gates the overlay in Draw (from 3 s), while Update's first phase
        /// already ends at oTime1 (4 s).
        /// </summary>
        TimeSpan oTime0 = TimeSpan.FromSeconds(3);
        TimeSpan oTime1 = TimeSpan.FromSeconds(4);
        TimeSpan oTime2 = TimeSpan.FromSeconds(8);
        TimeSpan oTime3 = TimeSpan.FromSeconds(12);
        TimeSpan oTime4 = TimeSpan.FromSeconds(16);
        TimeSpan oTime5 = TimeSpan.FromSeconds(20);
        TimeSpan oTime6 = TimeSpan.FromSeconds(24);
        TimeSpan oTime7 = TimeSpan.FromSeconds(28);
        TimeSpan oTime8 = TimeSpan.FromSeconds(32);
        TimeSpan oTime9 = TimeSpan.FromSeconds(40);
        TimeSpan oTime10 = TimeSpan.FromSeconds(44);
        TimeSpan oTime11 = TimeSpan.FromSeconds(48);
        TimeSpan oTime12 = TimeSpan.FromSeconds(52);
        TimeSpan oTime13 = TimeSpan.FromSeconds(53);

        /// <summary>
        /// Tint for the full-screen overlay. Its alpha is rewritten every frame between oTime0 and
        /// oTime1, and it then keeps its last value for every later caption.
        /// </summary>
        Color oFade = new Color(0, 255, 255, 255);
        /// <summary>
        /// Scripted camera angle fed to Camera.TargetRotation during the spin-down phases. It
        /// starts at 5π/4 and drops by π/40 per frame while it is positive.
        /// </summary>
        float CameraCurrentRot;
        /// <summary>
        /// Argument passed to SetBlocks and incremented after each call. Only LoadContent resets
        /// it, so the placed block pattern keeps growing across phases.
        /// </summary>
        int iBlockCounter;

        /// <summary>
        /// Set during the first half of each second of the 24–28 s phase, so that Draw shows the
        /// score blinking.
        /// </summary>
        bool Toggle;
        /// <summary>
        /// Arms the one-shot switch to normal mode; cleared the moment the switch runs, so
        /// ResetForRestart is called at most once per LoadContent.
        /// </summary>
        bool Toggle2;
        /// <summary>
        /// True once the script has ended or been skipped; from then on Update only calls the base
        /// update.
        /// </summary>
        bool Toggle3;
        /// <summary>
        /// Frame counter that throttles block and item spawning through modulo checks.
        /// </summary>
        int iCounter;

        /// <summary>
        /// Pose shown by DrawRatsack, which is also forced onto the current piece during the
        /// rotation demo.
        /// </summary>
        Tetromino.Rotation RatsackRotation;

        /// <summary>
        /// Restarts the script: the timer goes back to zero, the one-shot switch is re-armed and
        /// scripted mode is restored.
        /// </summary>
        public override void LoadContent()
        {
            oDemoTimer = TimeSpan.Zero;
            base.LoadContent();
            Toggle2 = true;
            Toggle3 = false;
            iBlockCounter = 0;
            iCounter = 0;
            // Starting camera is zoomed to 3 and turned to 5π/4. The target and the scripted angle
            // get the same value, so the later spin-down starts from where the camera is put by
            // Jump2Target.
            Camera.Zoom = 3.0f;
            Camera.TargetRotation = MathHelper.Pi + MathHelper.PiOver4;
            CameraCurrentRot = MathHelper.Pi + MathHelper.PiOver4;
            Camera.Jump2Target();
            Tetromino.FallSpeed = Tetromino.NormalFallSpeed;
            RestartLevel();
        }

        /// <summary>
        /// Rebuilds the level through the base class, then replaces the level's piece generator,
        /// overwriting whatever generator the base call left in place.
        /// </summary>
        public override void RestartLevel()
        {
            CurrentLevelState = Common.LevelState.Restart;
            base.RestartLevel();
            // Both lists hold eight entries, listed in the same order: L alongside Orange through
            // Bomb alongside White. Both are handed to an Ordered generator.
            List<TetrominoShape> oTetrominoTypes = new List<TetrominoShape>();
            oTetrominoTypes.Add(new TetrominoShape(Tetromino.BasicShapes.L));
            oTetrominoTypes.Add(new TetrominoShape(Tetromino.BasicShapes.T));
            oTetrominoTypes.Add(new TetrominoShape(Tetromino.BasicShapes.S));
            oTetrominoTypes.Add(new TetrominoShape(Tetromino.BasicShapes.S2));
            oTetrominoTypes.Add(new TetrominoShape(Tetromino.BasicShapes.J));
            oTetrominoTypes.Add(new TetrominoShape(Tetromino.BasicShapes.O2));
            oTetrominoTypes.Add(new TetrominoShape(Tetromino.BasicShapes.I));
            oTetrominoTypes.Add(new TetrominoShape(Tetromino.BasicShapes.Bomb));
            List<Color> oColors = new List<Color>();
            oColors.Add(Color.Orange);
            oColors.Add(Color.Lime);
            oColors.Add(Color.DeepPink);
            oColors.Add(Color.DeepSkyBlue);
            oColors.Add(Color.Yellow);
            oColors.Add(Color.Cyan);
            oColors.Add(Color.Magenta);
            oColors.Add(Color.White);
            Common.CurrentLevel.TetrominoGenerator = new Ordered(oTetrominoTypes, oColors);
        }

        /// <summary>
        /// Advances the scripted demo by one frame. Phases that return early keep the base game
        /// frozen or let only the camera move. Phases that call base.Update let the simulation run,
        /// and between 24 and 28 s it runs twice per frame for double speed.
        /// </summary>
        public override void Update(GameTime oGameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // A blank level state is bumped to Restart on every frame, in both scripted and normal
            // mode.
            if (CurrentLevelState == Common.LevelState.Blank)
            {
                CurrentLevelState = Common.LevelState.Restart;
            }
           
            // After the handover the script is skipped entirely and oDemoTimer stops advancing.
            if (Toggle3)
            {
                base.Update(oGameTime, otherScreenHasFocus, coveredByOtherScreen);
            }
            else
            {
                oDemoTimer += oGameTime.ElapsedGameTime;
                #region Intro
                // 0–4 s: base updates run while Draw fades the overlay in from 3 s.
                if (oDemoTimer < oTime1)
                {
                    base.Update(oGameTime, otherScreenHasFocus, coveredByOtherScreen);
                    return;
                }
                else if (oDemoTimer < oTime2)
                {
                    // 4–8 s: nothing updates, so the board is frozen under the first caption.
                    return;
                }
                else if (oDemoTimer < oTime3)
                {
                    // 8–12 s: the scripted angle drops π/40 per frame from 5π/4 and reaches zero
                    // after about 50 frames. The test comes before the subtraction, so the last
                    // step can take it slightly below zero.
                    if (CameraCurrentRot > 0)
                    {
                        CameraCurrentRot -= MathHelper.PiOver4 / 10f;
                    }
                    Camera.TargetRotation = CameraCurrentRot;
                    // Once the camera is within 0.05 of zero, a tenth of its remaining rotation is
                    // removed each frame, easing it towards zero. Negative values also shrink
                    // towards zero.
                    if (Camera.CurrentRotation < 0.05f)
                    {
                        Camera.CurrentRotation -= Camera.CurrentRotation / 10.0f;
                    }
                    // Zoom loses 1% of itself per frame until it is no longer above 0.9. From 3.0
                    // that takes about 120 frames (3 × 0.99^120 ≈ 0.898).
                    if (Camera.Zoom > 0.9f)
                    {
                        Camera.Zoom -= Camera.Zoom / 100;
                    }
                    // Only the camera is updated here; the base game stays frozen.
                    Camera.Update(oGameTime);
                    return;
                }
                else if (oDemoTimer < oTime4)
                {
                    // 12–16 s: the camera is pinned at its final zoom and angle, and the shown
                    // pose cycles once a second. Milliseconds / 8 ranges 0–124, so milliseconds
                    // 0–327 give Right, 328–655 give Down and 656–999 give Up. No return follows,
                    // but no code comes after the chain, so the base game still does not update.
                    Camera.Zoom = 0.9f;
                    Camera.TargetRotation = 0;
                    Camera.Jump2Target();
                    if (Common.Players[0].CurrentTetromino != null)
                    {
                        if (oDemoTimer.Milliseconds / 8 < 41)
                        {
                            RatsackRotation = Tetromino.Rotation.Right;
                        }
                        else if (oDemoTimer.Milliseconds / 8 < 82)
                        {
                            RatsackRotation = Tetromino.Rotation.Down;
                        }
                        else
                        {
                            RatsackRotation = Tetromino.Rotation.Up;
                        }
                    }
                }
                else if (oDemoTimer < oTime5)
                {
                    // 16–20 s: four quarters of each second cycle Right, Down, Left, Up
                    // (milliseconds 0–247, 248–495, 496–743, 744–999). Here the pose is also
                    // forced onto the live piece.
                    if (Common.Players[0].CurrentTetromino != null)
                    {
                        if (oDemoTimer.Milliseconds / 8 < 31)
                        {
                            RatsackRotation = Tetromino.Rotation.Right;
                        }
                        else if (oDemoTimer.Milliseconds / 8 < 62)
                        {
                            RatsackRotation = Tetromino.Rotation.Down;
                        }
                        else if (oDemoTimer.Milliseconds / 8 < 93)
                        {
                            RatsackRotation = Tetromino.Rotation.Left;
                        }
                        else
                        {
                            RatsackRotation = Tetromino.Rotation.Up;
                        }
                        Common.Players[0].CurrentTetromino.ForceRotateToTarget(RatsackRotation);
                        // Resetting the camera and the scripted angle to 2π on every frame leaves
                        // the next phase a full turn to spin back down to zero.
                        Camera.CurrentRotation = MathHelper.TwoPi;
                        CameraCurrentRot = Camera.CurrentRotation;
                    }
                }
                else if (oDemoTimer < oTime6)
                {
                    // 20–24 s: the same π/40-per-frame spin-down as the 8–12 s phase, now from 2π
                    // (about 80 frames). It runs only while a piece exists and leaves the zoom
                    // unchanged.
                    if (Common.Players[0].CurrentTetromino != null)
                    {
                        if (CameraCurrentRot > 0)
                        {
                            CameraCurrentRot -= MathHelper.PiOver4 / 10f;
                        }
                        Camera.TargetRotation = CameraCurrentRot;
                        if (Camera.CurrentRotation < 0.05f)
                        {
                            Camera.CurrentRotation -= Camera.CurrentRotation / 10.0f;
                        }
                        Camera.Update(oGameTime);
                    }
                    return;
                }
                #endregion
                #region Main part of gameplay
                else if (oDemoTimer < oTime7)
                {
                    // 24–28 s: Toggle is true for milliseconds 0–495 of each second.
                    if (oDemoTimer.Milliseconds / 8 < 62)
                    {
                        Toggle = true;
                    }
                    else
                    {
                        Toggle = false;
                    }
                    iCounter++;
                    // Every fifth frame one more scripted block is added. iCounter carries over
                    // from earlier phases rather than restarting at zero.
                    if (iCounter % 5 == 0)
                    {
                        SetBlocks(iBlockCounter++);
                    }
                    // Two base updates per frame run the simulation at double speed. Any items
                    // they spawn are then removed before the frame ends.
                    base.Update(oGameTime, otherScreenHasFocus, coveredByOtherScreen);
                    base.Update(oGameTime, otherScreenHasFocus, coveredByOtherScreen);
                    RemoveItems();
                    return;
                }
                else if (oDemoTimer < oTime8)
                {
                    // 28–32 s: normal speed, still clearing every item each frame, while Draw
                    // shows the players and row 11.
                    base.Update(oGameTime, otherScreenHasFocus, coveredByOtherScreen);
                    RemoveItems();
                    return;
                }
                else if (oDemoTimer < oTime9)
                {
                    // 32–40 s: same update as the previous phase, while Draw adds mice and exits.
                    base.Update(oGameTime, otherScreenHasFocus, coveredByOtherScreen);
                    RemoveItems();
                    return;
                }
                else if (oDemoTimer < oTime10)
                {
                    // 40–44 s: every second frame one item appears at row 0 in a random column
                    // from 0 to RelativeWidth − 1, since Next's upper bound is exclusive. Next(10)
                    // < 4 makes it a Clock 40% of the time, otherwise Cheese. A block is added on
                    // the same frames, and items are not removed in this phase.
                    iCounter++;
                    if (iCounter % 2 == 0)
                    {
                        if (oRandom.Next(10) < 4)
                        {
                            oItems.Add(new Item(new Point(oRandom.Next(0, Common.RelativeWidth), 0), Item.ItemType.Clock));
                        }
                        else
                        {
                            oItems.Add(new Item(new Point(oRandom.Next(0, Common.RelativeWidth), 0), Item.ItemType.Cheese));
                        }
                        SetBlocks(iBlockCounter++);
                    }
                    base.Update(oGameTime, otherScreenHasFocus, coveredByOtherScreen);
                    return;
                }
                else if (oDemoTimer < oTime11)
                {
                    // 44–48 s: the level clock loses nine extra frame lengths per frame on top of
                    // whatever base.Update takes. At a 16.7 ms frame that is about 150 ms extra
                    // per frame.
                    TimeLeft -= oGameTime.ElapsedGameTime;
                    TimeLeft -= oGameTime.ElapsedGameTime;
                    TimeLeft -= oGameTime.ElapsedGameTime;
                    TimeLeft -= oGameTime.ElapsedGameTime;
                    TimeLeft -= oGameTime.ElapsedGameTime;
                    TimeLeft -= oGameTime.ElapsedGameTime;
                    TimeLeft -= oGameTime.ElapsedGameTime;
                    TimeLeft -= oGameTime.ElapsedGameTime;
                    TimeLeft -= oGameTime.ElapsedGameTime;
                    base.Update(oGameTime, otherScreenHasFocus, coveredByOtherScreen);
                    return;
                }
                else if (oDemoTimer < oTime12)
                {
                    // 48–52 s: plain base updates under the next-level caption.
                    base.Update(oGameTime, otherScreenHasFocus, coveredByOtherScreen);
                    return;
                }
                #endregion

                else if (oDemoTimer < oTime13)
                {
                    // 52–53 s: plain base updates while Draw drops the overlay and captions.
                    base.Update(oGameTime, otherScreenHasFocus, coveredByOtherScreen);
                    return;
                }

                else
                {
                    // After 53 s the switch to normal mode runs once. Toggle2 then stays false, so
                    // ResetForRestart is not repeated; HandleInput checks the same guard.
                    if (Toggle2)
                    {
                        Toggle2 = false;
                        Toggle3 = true;
                        ResetForRestart(false);
                    }
                    base.Update(oGameTime, otherScreenHasFocus, coveredByOtherScreen);
                }
            }
            
        }



        /// <summary>
        /// Empties oItems, removing each item's physics body from the world before dropping its
        /// list entry. The header's i--, i++ leaves i at 0, so every pass removes the first
        /// remaining entry until the count reaches zero. An empty list does nothing.
        /// </summary>
        void RemoveItems()
        {
            if (oItems.Count > 0)
            {
                for (int i = 0; i < oItems.Count; i--, i++)
                {
                    Common.PhysicsWorld.RemoveBody(oItems[i].PhysicsBody);
                    oItems.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Builds a fixed pattern of static blocks in rows 9–11, one cell per step. A call with p
        /// ensures the first p cells of the sequence below, so p = 0 places none and p ≥ 16 places
        /// all sixteen. Each call re-checks every earlier cell and writes only cells whose element
        /// type is NULL, so existing blocks are kept and cells emptied since the last call are
        /// filled again. Example: SetBlocks(5) ensures blue (0,11), (1,11), (2,11), (0,10) and
        /// magenta (6,11).
        /// </summary>
        void SetBlocks(int p)
        {
            if (p > 0)
            {
                if (Common.CurrentLevel.GetElement(0, 11).Type == LevelElement.ElementType.NULL)
                {
                    // Block bodies are centred in their cell, at column + 0.5 and row + 0.5.
                    Common.CurrentLevel.SetElement(0, 11, LevelElement.CreateBlock(new Vector2(0.5f, 11.5f), FarseerPhysics.Dynamics.BodyType.Static, LevelElement.ElementType.Blue));
                }
            }
            if (p > 1)
            {
                if (Common.CurrentLevel.GetElement(1, 11).Type == LevelElement.ElementType.NULL)
                {
                    Common.CurrentLevel.SetElement(1, 11, LevelElement.CreateBlock(new Vector2(1.5f, 11.5f), FarseerPhysics.Dynamics.BodyType.Static, LevelElement.ElementType.Blue));
                }
            }
            if (p > 2)
            {
                if (Common.CurrentLevel.GetElement(2, 11).Type == LevelElement.ElementType.NULL)
                {
                    Common.CurrentLevel.SetElement(2, 11, LevelElement.CreateBlock(new Vector2(2.5f, 11.5f), FarseerPhysics.Dynamics.BodyType.Static, LevelElement.ElementType.Blue));
                }
            }
            if (p > 3)
            {
                if (Common.CurrentLevel.GetElement(0, 10).Type == LevelElement.ElementType.NULL)
                {
                    Common.CurrentLevel.SetElement(0, 10, LevelElement.CreateBlock(new Vector2(0.5f, 10.5f), FarseerPhysics.Dynamics.BodyType.Static, LevelElement.ElementType.Blue));
                }
            }

            if (p > 4)
            {
                if (Common.CurrentLevel.GetElement(6, 11).Type == LevelElement.ElementType.NULL)
                {
                    Common.CurrentLevel.SetElement(6, 11, LevelElement.CreateBlock(new Vector2(6.5f, 11.5f), FarseerPhysics.Dynamics.BodyType.Static, LevelElement.ElementType.Magenta));
                }
            }
            if (p > 5)
            {
                if (Common.CurrentLevel.GetElement(7, 11).Type == LevelElement.ElementType.NULL)
                {
                    Common.CurrentLevel.SetElement(7, 11, LevelElement.CreateBlock(new Vector2(7.5f, 11.5f), FarseerPhysics.Dynamics.BodyType.Static, LevelElement.ElementType.Magenta));
                }
            }
            if (p > 6)
            {
                if (Common.CurrentLevel.GetElement(8, 11).Type == LevelElement.ElementType.NULL)
                {
                    Common.CurrentLevel.SetElement(8, 11, LevelElement.CreateBlock(new Vector2(8.5f, 11.5f), FarseerPhysics.Dynamics.BodyType.Static, LevelElement.ElementType.Magenta));
                }
            }
            if (p > 7)
            {
                if (Common.CurrentLevel.GetElement(7, 10).Type == LevelElement.ElementType.NULL)
                {
                    Common.CurrentLevel.SetElement(7, 10, LevelElement.CreateBlock(new Vector2(7.5f, 10.5f), FarseerPhysics.Dynamics.BodyType.Static, LevelElement.ElementType.Magenta));
                }
            }

            if (p > 8)
            {
                if (Common.CurrentLevel.GetElement(9, 11).Type == LevelElement.ElementType.NULL)
                {
                    Common.CurrentLevel.SetElement(9, 11, LevelElement.CreateBlock(new Vector2(9.5f, 11.5f), FarseerPhysics.Dynamics.BodyType.Static, LevelElement.ElementType.Red));
                }
            }
            if (p > 9)
            {
                if (Common.CurrentLevel.GetElement(9, 10).Type == LevelElement.ElementType.NULL)
                {
                    Common.CurrentLevel.SetElement(9, 10, LevelElement.CreateBlock(new Vector2(9.5f, 10.5f), FarseerPhysics.Dynamics.BodyType.Static, LevelElement.ElementType.Red));
                }
            }
            if (p > 10)
            {
                if (Common.CurrentLevel.GetElement(8, 10).Type == LevelElement.ElementType.NULL)
                {
                    Common.CurrentLevel.SetElement(8, 10, LevelElement.CreateBlock(new Vector2(8.5f, 10.5f), FarseerPhysics.Dynamics.BodyType.Static, LevelElement.ElementType.Red));
                }
            }
            if (p > 11)
            {
                if (Common.CurrentLevel.GetElement(8, 9).Type == LevelElement.ElementType.NULL)
                {
                    Common.CurrentLevel.SetElement(8, 9, LevelElement.CreateBlock(new Vector2(8.5f, 9.5f), FarseerPhysics.Dynamics.BodyType.Static, LevelElement.ElementType.Red));
                }
            }

            if (p > 12)
            {
                if (Common.CurrentLevel.GetElement(2, 10).Type == LevelElement.ElementType.NULL)
                {
                    Common.CurrentLevel.SetElement(2, 10, LevelElement.CreateBlock(new Vector2(2.5f, 10.5f), FarseerPhysics.Dynamics.BodyType.Static, LevelElement.ElementType.Green));
                }
            }
            if (p > 13)
            {
                if (Common.CurrentLevel.GetElement(1, 10).Type == LevelElement.ElementType.NULL)
                {
                    Common.CurrentLevel.SetElement(1, 10, LevelElement.CreateBlock(new Vector2(1.5f, 10.5f), FarseerPhysics.Dynamics.BodyType.Static, LevelElement.ElementType.Green));
                }
            }
            if (p > 14)
            {
                if (Common.CurrentLevel.GetElement(1, 9).Type == LevelElement.ElementType.NULL)
                {
                    Common.CurrentLevel.SetElement(1, 9, LevelElement.CreateBlock(new Vector2(1.5f, 9.5f), FarseerPhysics.Dynamics.BodyType.Static, LevelElement.ElementType.Green));
                }
            }
            if (p > 15)
            {
                if (Common.CurrentLevel.GetElement(0, 9).Type == LevelElement.ElementType.NULL)
                {
                    Common.CurrentLevel.SetElement(0, 9, LevelElement.CreateBlock(new Vector2(0.5f, 9.5f), FarseerPhysics.Dynamics.BodyType.Static, LevelElement.ElementType.Green));
                }
            }
        }

        /// <summary>
        /// Back on a gamepad or Escape on the keyboard skips the rest of the script through the
        /// same one-shot switch used at 53 s. Once Toggle2 is false, further presses change
        /// nothing.
        /// </summary>
        public override void HandleInput(InputHelper input, GameTime gameTime)
        {
            if (input.IsNewButtonPress(Buttons.Back) || input.IsNewKeyPress(Keys.Escape))
            {
                if (Toggle2)
                {
                    Toggle3 = true;
                    Toggle2 = false;
                    ResetForRestart(false);
                }
               
            }
        }
        /// <summary>
        /// Draws a square picture three cells wide whose left edge is RelativeWidth + 1 cells right
        /// of OffShiftX, centred vertically. For example, CellWidth 32 gives a 96×96 square at Y =
        /// resHeight/2 − 48. Up selects RatsackTV2, Down selects RatsackTV3, and Right or Left fall
        /// back to RatsackTV1.
        /// </summary>
        protected override void DrawRatsack()
        {
            Rectangle oTargetRectangle = new Rectangle(Convert.ToInt32(Common.OffShiftX + (Common.RelativeWidth + 1) * Common.CellWidth), 0,
                Convert.ToInt32(Common.CellWidth * 3.0f), 0);
            oTargetRectangle.Height = oTargetRectangle.Width;
            oTargetRectangle.Y = Common.resHeight / 2 - oTargetRectangle.Height / 2;
            Texture2D Ratsack = Textures.RatsackTV1;
            if (RatsackRotation == Tetromino.Rotation.Up)
            {
                Ratsack = Textures.RatsackTV2;
            }
            else if (RatsackRotation == Tetromino.Rotation.Down)
            {
                Ratsack = Textures.RatsackTV3;
            }
            Common.SpriteBatch.Draw(Ratsack, oTargetRectangle, Color.White);
        }

        /// <summary>
        /// Renders the base screen, then draws the cutscene layer chosen by oDemoTimer in a
        /// screen-space batch. Phases that show world objects end that batch, begin one transformed
        /// by Camera.View, draw, and then begin a screen-space batch again. That way captions are
        /// unaffected by the camera and the single End at the bottom always closes an open batch.
        /// </summary>
        public override void Draw(GameTime oGameTime)
        {
            // Must come before base.Draw and every helper here that draws through
            // Common.SpriteBatch.
            Common.SpriteBatch = ScreenManager.SpriteBatch;
            base.Draw(oGameTime);
           
            #region Cutscene
            Common.SpriteBatch.Begin();
            
            // Before 3 s only the base screen is visible.
            if (oDemoTimer >= oTime0)
            {
                if (oDemoTimer < oTime1)
                {
                    
                    // Alpha ramps linearly from 0 at 3 s to 224 at 4 s; at 3.5 s, 224 − (500/1000)
                    // × 224 = 112. Inside this branch the value stays within 0–224, which is in
                    // byte range for Convert.ToByte (it rounds).
                    double x = 224d - (((oTime1.TotalMilliseconds - oDemoTimer.TotalMilliseconds) / TimeSpan.FromSeconds(1).TotalMilliseconds) * 224d);
                    Convert.ToByte(x);
                    oFade.A = Convert.ToByte(x);
                    Console.WriteLine((int)oFade.A);
                    Common.SpriteBatch.Draw(Textures.Black, new Rectangle(0, 0, Common.resWidth, Common.resHeight), oFade);
                }
                else if (oDemoTimer < oTime2)
                {
                    // This and the later phases reuse oFade at whatever alpha the last ramp frame
                    // produced.
                    Common.SpriteBatch.Draw(Textures.Black, new Rectangle(0, 0, Common.resWidth, Common.resHeight), oFade);
                    String sString = "Oh no, this is all wrong!";
                    Draw(sString);
                }
                else if (oDemoTimer < oTime3)
                {
                    Common.SpriteBatch.Draw(Textures.Black, new Rectangle(0, 0, Common.resWidth, Common.resHeight), oFade);
                    String sString = "Wait a sec, I'll fix this...";
                    Draw(sString);
                }
                else if (oDemoTimer < oTime4)
                {
                    // 12–16 s: the picture is drawn with the camera transform, and the caption is
                    // drawn afterwards in screen space.
                    Common.SpriteBatch.Draw(Textures.Black, new Rectangle(0, 0, Common.resWidth, Common.resHeight), oFade);
                    
                    Common.SpriteBatch.End();
                    Common.SpriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Camera.View);
                    DrawRatsack();
                    Common.SpriteBatch.End();

                    String sString = "Now... \nThis is you ->";
                    
                    Common.SpriteBatch.Begin();
                    Draw(sString);
                    
                }
                else if (oDemoTimer < oTime5)
                {
                    Common.SpriteBatch.Draw(Textures.Black, new Rectangle(0, 0, Common.resWidth, Common.resHeight), oFade);

                    Common.SpriteBatch.End();
                    Common.SpriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Camera.View);
                    DrawRatsack();
                    // 16–20 s: players, the picture and, while a piece exists, the status bar's
                    // pieces are drawn under the camera transform.
                    foreach (Player oPlayer in Common.Players)
                    {
                        oPlayer.Draw(oGameTime);
                    }
                    if (Common.Players[0] != null)
                    {
                        if (Common.Players[0].CurrentTetromino != null)
                        {
                            StatusBar.DrawTetrominos();
                        }
                    }
                    Common.SpriteBatch.End();
                    Common.SpriteBatch.Begin();
                    String sString = "               ^\n               |\n<- You move these       \n\n";
                    Draw(sString);
                }
                else if (oDemoTimer < oTime6)
                {
                    Common.SpriteBatch.Draw(Textures.Black, new Rectangle(0, 0, Common.resWidth, Common.resHeight), oFade);
                    String sString = "By making the world\ngo around!";

                    Draw(sString);
                }
                else if (oDemoTimer < oTime7)
                {
                    Common.SpriteBatch.Draw(Textures.Black, new Rectangle(0, 0, Common.resWidth, Common.resHeight), oFade);
                    String sString = "Your goal is to\ncollect points by:";
                    // The score appears only while Update's Toggle is true, which is the first
                    // half of each second.
                    if (Toggle)
                    {
                        Common.SpriteBatch.End();
                        Common.SpriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Camera.View);
                        StatusBar.DrawScore();
                        Common.SpriteBatch.End();
                        Common.SpriteBatch.Begin();
                    }
                    Draw(sString);

                }
                else if (oDemoTimer < oTime8)
                {
                    Common.SpriteBatch.Draw(Textures.Black, new Rectangle(0, 0, Common.resWidth, Common.resHeight), oFade);
                    String sString = "1. Getting full rows";
                    Common.SpriteBatch.End();
                    Common.SpriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Camera.View);
                    foreach (Player oPlayer in Common.Players)
                    {
                        oPlayer.Draw(oGameTime);
                    }
                    // Only row 11 is drawn, from right to left; missing and NULL-typed cells are
                    // skipped.
                    int iRow = 11;
                    for (int i = Common.RelativeWidth - 1; i >= 0; i--)
                    {
                        if (Common.CurrentLevel.GetElement(i, iRow) != null)
                        {
                            if (Common.CurrentLevel.GetElement(i, iRow).Type != LevelElement.ElementType.NULL)
                            {
                                Common.CurrentLevel.GetElement(i, iRow).Draw();
                            }
                        }
                    }
                    Common.SpriteBatch.End();
                    Common.SpriteBatch.Begin();
                    Draw(sString);
                }
                else if (oDemoTimer < oTime9)
                {
                    Common.SpriteBatch.Draw(Textures.Black, new Rectangle(0, 0, Common.resWidth, Common.resHeight), oFade);
                    String sString = "2. Helping mice to exits";
                    Common.SpriteBatch.End();
                    Common.SpriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Camera.View);
                    // Same row-11 drawing as the previous phase, plus mice and exits.
                    int iRow = 11;
                    
                    for (int i = Common.RelativeWidth - 1; i >= 0; i--)
                    {
                        if (Common.CurrentLevel.GetElement(i, iRow) != null)
                        {
                            if (Common.CurrentLevel.GetElement(i, iRow).Type != LevelElement.ElementType.NULL)
                            {
                                Common.CurrentLevel.GetElement(i, iRow).Draw();
                            }
                        }
                    }
                    DrawMice();
                    DrawExits();
                    Common.SpriteBatch.End();
                    Common.SpriteBatch.Begin();
                    Draw(sString);
                }
                else if (oDemoTimer < oTime10)
                {
                    Common.SpriteBatch.Draw(Textures.Black, new Rectangle(0, 0, Common.resWidth, Common.resHeight), oFade);
                    String sString = "3. Collecting bonuses";
                    Common.SpriteBatch.End();
                    Common.SpriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Camera.View);

                    // In this phase only the items are drawn over the overlay.
                    DrawItems();
                    Common.SpriteBatch.End();
                    Common.SpriteBatch.Begin();
                    Draw(sString);
                }
                else if (oDemoTimer < oTime11)
                {
                    Common.SpriteBatch.Draw(Textures.Black, new Rectangle(0, 0, Common.resWidth, Common.resHeight), oFade);
                    String sString = "And when the\ntime runs out...";
                    Draw(sString);
                }
                else if (oDemoTimer < oTime12)
                {
                    Common.SpriteBatch.Draw(Textures.Black, new Rectangle(0, 0, Common.resWidth, Common.resHeight), oFade);

                    String sString = "\n\n\nIt's time for\nthe next level!";
                    Draw(sString);
                }
                else
                {
                    // From 52 s the overlay is dropped and base.Draw runs a second time. The
                    // screen-space batch is closed around that call and reopened, so the final End
                    // still matches a Begin.
                    Common.SpriteBatch.End();
                    base.Draw(oGameTime);
                    Common.SpriteBatch.Begin();
                    
                }
            }
            
            Common.SpriteBatch.End();
            #endregion
        }

        /// <summary>
        /// Draws a caption centred on screen at twice the status-bar scale; the measured size is
        /// scaled the same way before centring. For example, a 200×40 measurement at Scaling 1
        /// becomes 400×80 and lands at ((resWidth − 400)/2, (resHeight − 80)/2). Multi-line
        /// captions are centred as one block, with every line starting at the block's left edge.
        /// </summary>
        void Draw(String sString1)
        {
            Vector2 textDimensions = Textures.GameFont.MeasureString(sString1);
            Vector2 textSize = textDimensions * StatusBar.Scaling * 2.0f;
            Common.SpriteBatch.DrawString(Textures.GameFont, sString1, new Vector2((Common.resWidth - textSize.X) / 2,
                (Common.resHeight - textSize.Y) / 2), Color.White, 0.0f, Vector2.Zero, StatusBar.Scaling * 2.0f, SpriteEffects.None, 0.0f);
        }
    }
}
