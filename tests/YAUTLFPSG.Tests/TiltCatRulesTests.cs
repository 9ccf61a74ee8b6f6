using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using YAUTLFPSG.Character;
using YAUTLFPSG.Misc;
using YAUTLFPSG.Screen;
using YAUTLFPSG.Tetrominoes;
using static YAUTLFPSG.Tests.Stage;

namespace YAUTLFPSG.Tests
{
    /// <summary>
    /// Rules of the tilt mode on its own level: cage rows and the turn requests the tilt makes.
    /// Run under Xvfb with ALSOFT_DRIVERS=null.
    /// </summary>
    public class TiltCatRulesTests
    {
        [Fact]
        public void AFreeCageRowGoesWhileAMouseStillHoldsTheRowAboveIt()
        {
            TiltTestScreen screen = StartTiltCatStage();
            AddPlayerWithPieces();
            for (int column = 0; column < Common.RelativeWidth; column++)
            {
                Common.CurrentLevel.AddElement(column, 10, LevelElement.ElementType.Brick);
                Common.CurrentLevel.AddElement(column, 11, LevelElement.ElementType.Brick);
            }
            // Both full rows become cages, each with a mouse in every cell; the mice of the lower
            // row get away.
            screen.BlockIntegrated();
            screen.RemoveMiceBelow(11);

            screen.Frame();

            // Row 11 is gone, and the cage row with the mice has moved down into its place.
            Assert.Equal(LevelElement.ElementType.Prison, Common.CurrentLevel.GetElement(0, 11).Type);
            Assert.Equal(LevelElement.ElementType.NULL, Common.CurrentLevel.GetElement(0, 10).Type);
        }

        [Fact]
        public void TiltClearsAStaleLeftTurnRequest()
        {
            TiltTestScreen screen = StartTiltCatStage();
            Player player = AddPlayerWithPieces();
            screen.Frame();
            player.CurrentTetromino.RotateLeft = true;

            // The cursor in the middle of the screen holds the world level, as the piece is.
            var input = new InputHelper();
            input.Update(default, new MouseState(Common.resWidth / 2, 0, 0, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released), default);
            screen.HandleInput(input, new GameTime());

            Assert.False(player.CurrentTetromino.RotateLeft);
        }

        [Fact]
        public void EveryPieceThatTopsOutTheSpawnColumnCostsALife()
        {
            // The level's shapes but the last, the bomb, which clears blocks instead of stacking.
            for (int shape = 0; shape < 7; shape++)
            {
                TiltTestScreen screen = StartTiltCatStage();
                Player player = AddPlayerWithPieces();
                Generator level = Common.CurrentLevel.TetrominoGenerator;
                Common.CurrentLevel.TetrominoGenerator = new Generator.Ordered(new List<TetrominoShape> { level.List[shape] }, level.ListColors);
                // Pieces spawn centred on column 4, whose stack reaches row 0.
                for (int row = 0; row < Common.RelativeHeight; row++)
                {
                    Common.CurrentLevel.AddElement(4, row, LevelElement.ElementType.Brick);
                }
                // The cursor in the middle of the screen: gravity straight down.
                var input = new InputHelper();
                input.Update(default, new MouseState(Common.resWidth / 2, 0, 0, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released), default);

                for (int frame = 1; frame <= 120 && player.Lives == 3; frame++)
                {
                    screen.HandleInput(input, new GameTime());
                    screen.Update(new GameTime(TimeSpan.FromSeconds(frame * FrameTime), TimeSpan.FromSeconds(FrameTime)), false, false);
                }

                Assert.True(player.Lives == 2, $"shape {shape}");
            }
        }

        [Fact]
        public void WithTheMouseTiltAMouseInTheAirFallsAsWithTheKeys()
        {
            TiltTestScreen screen = StartTiltCatStage();
            AddPlayerWithPieces();
            screen.AddNewMouse(new Point(1, 0));
            var input = new InputHelper();
            input.Update(default, new MouseState(Common.resWidth / 2, 0, 0, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released), default);

            // Half a second under the keyboard path's gravity of 100 is well over three cells.
            for (int frame = 1; frame <= 30; frame++)
            {
                screen.HandleInput(input, new GameTime());
                screen.Update(new GameTime(TimeSpan.FromSeconds(frame * FrameTime), TimeSpan.FromSeconds(FrameTime)), false, false);
            }

            Assert.True(screen.Mouse.PhysicsBody.Position.Y > 3.5f, $"the mouse is at {screen.Mouse.PhysicsBody.Position.Y}");
        }

        [Fact]
        public void AfterAClickOnTheGameOverPromptTheKeysChooseAgain()
        {
            TiltTestScreen screen = StartTiltCatStage();
            Player player = AddPlayerWithPieces();
            screen.GameOver();
            var input = new InputHelper();

            // A click on the right half answers No to the highscore question.
            foreach (ButtonState button in new[] { ButtonState.Pressed, ButtonState.Released })
            {
                input.Update(default, new MouseState(Common.resWidth - 10, 10, 0, button, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released), default);
                screen.HandleInput(input, new GameTime());
                screen.Frame();
            }
            Assert.False(screen.YesChosen);

            // Then the player's Left key moves the choice back to Yes.
            ((TestController)player.Controller).Pressed.Add(Controller.GameController.KeyAction.Left);
            screen.HandleInput(input, new GameTime());
            screen.Frame();

            Assert.True(screen.YesChosen);
        }

        /// <summary>
        /// What TiltCatModeScreen's LoadContent and RestartLevel do for the level, the physics and
        /// the camera, in normal play.
        /// </summary>
        private static TiltTestScreen StartTiltCatStage()
        {
            var screen = new TiltTestScreen();
            GameModeScreen.CurrentlyActiveScreen = screen;
            screen.Camera = new Camera2D(Graphics.Value.GraphicsDevice);
            Common.resWidth = 1280;
            Common.CreatePhysics(screen.PhysicsWorld);
            Common.Players = new List<Player>();
            typeof(Level).Assembly.GetType("YAUTLFPSG.Misc.Assembly").GetMethod("LoadTiltcatDemoLevel").Invoke(null, new object[] { 1 });
            screen.TimeLeft = TimeSpan.FromMilliseconds(Common.CurrentLevel.AvailableTime);
            screen.CurrentLevelState = Common.LevelState.Normal;
            return screen;
        }

        private class TiltTestScreen : TiltCatModeScreen
        {
            public FarseerPhysics.Dynamics.World PhysicsWorld => World;

            public PlayerCharacter Mouse => Mice[0];

            public bool YesChosen => oYesColor == oSelected;

            /// <summary>
            /// The game-over prompt, without its tune.
            /// </summary>
            public void GameOver()
            {
                CurrentLevelState = Common.LevelState.GameOver;
                StartPlayGameOver = false;
            }

            public void RemoveMiceBelow(float y)
            {
                Mice.RemoveAll(mouse => mouse.PhysicsBody.Position.Y > y);
            }

            /// <summary>
            /// One frame of normal play, as Update runs it.
            /// </summary>
            public void Frame()
            {
                AdventureUpdate(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(FrameTime)));
            }
        }
    }
}
