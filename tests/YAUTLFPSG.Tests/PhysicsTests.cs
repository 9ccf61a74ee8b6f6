using System;
using Microsoft.Xna.Framework;
using Xunit;
using YAUTLFPSG.Character;
using YAUTLFPSG.Misc;
using YAUTLFPSG.Tetrominoes;
using static YAUTLFPSG.Tests.Stage;

namespace YAUTLFPSG.Tests
{
    /// <summary>
    /// The physics stand-in as the game uses it: adventure stages built by the game's own Assembly
    /// code, pieces driven by Player, characters by PlayerCharacter, contacts read by
    /// GameModeScreen.CollisionUpdate. Tetromino's constructor needs a GraphicsDevice and
    /// Level.IntegrateBlock plays a sound, so run under Xvfb with ALSOFT_DRIVERS=null where there
    /// is no sound card: ALSOFT_DRIVERS=null xvfb-run -a dotnet test
    /// </summary>
    public class PhysicsTests
    {
        [Fact]
        public void TurnedPieceFallsAtItsSpeedAndLocksIntoTheCellsUnderIt()
        {
            // Stage 2's first piece is I3, the centre cell and the one below it; player one's
            // spawn column is 2, above the floor that starts at row 8.
            TestScreen screen = StartAdventureStage(2);
            Player player = AddPlayerWithPieces();
            var keys = (TestController)player.Controller;

            screen.Run(2, player.Update);
            Tetromino piece = player.CurrentTetromino;
            keys.Pressed.Add(Controller.GameController.KeyAction.RotateRight);
            screen.Run(1, player.Update);
            keys.Pressed.Clear();
            // A quarter turn to the right puts the second cell left of the centre.
            Assert.Contains(new Vector2(-1, 0), piece.SubBlocks);

            screen.Run(120, player.Update);
            float y = piece.PhysicsBody.Position.Y;
            screen.Run(60, player.Update);
            Assert.InRange(piece.PhysicsBody.Position.Y - y, 0.95f * 1.18f * Tetromino.FallSpeed, 1.05f * 1.18f * Tetromino.FallSpeed);

            screen.Run(1200, player.Update, () => player.CurrentTetromino != piece);

            Assert.NotSame(piece, player.CurrentTetromino);
            Assert.Equal(LevelElement.ElementType.Crate, Common.CurrentLevel.GetElement(1, 7).Type);
            Assert.Equal(LevelElement.ElementType.Crate, Common.CurrentLevel.GetElement(2, 7).Type);
            Assert.Equal(LevelElement.ElementType.NULL, Common.CurrentLevel.GetElement(2, 6).Type);
        }

        [Fact]
        public void DroppedPieceStopsOnCharacterStandingOnTheFloor()
        {
            TestScreen screen = StartAdventureStage(1);
            Player player = AddPlayerWithPieces();
            // Player two's start cell, right under player one's spawn column. It is not updated,
            // so it stands.
            var character = new PlayerCharacter(Common.CurrentLevel.PlayerStartPositions[1], 0, null, Character.Character._oRight);
            screen.Run(60, time => { });
            float standingY = character.PhysicsBody.Position.Y;
            // Held down, the piece is pushed hard onto the much lighter character.
            ((TestController)player.Controller).Pressed.Add(Controller.GameController.KeyAction.Down);

            screen.Run(600, player.Update, () => Common.CurrentLevel.GetElement(2, 6).Type != LevelElement.ElementType.NULL);

            Assert.Equal(LevelElement.ElementType.Crate, Common.CurrentLevel.GetElement(2, 6).Type);
            Assert.Equal(LevelElement.ElementType.NULL, Common.CurrentLevel.GetElement(2, 7).Type);
            Assert.InRange(character.PhysicsBody.Position.Y - standingY, -0.05f, 0.05f);
        }

        [Fact]
        public void CharacterPicksUpCheeseThatFellThroughTheCage()
        {
            // Stage 1 has a cage on player one's start cell (1, 7); characters and items pass
            // through cages. The character walks right to the two-block step, turns back and
            // finds the cheese.
            TestScreen screen = StartAdventureStage(1);
            PlayerCharacter character = AddPlayerWithCharacter().PlayerCharacter;
            var cheese = new Item(new Point(1, 0), Item.ItemType.Cheese);
            screen.AddItem(cheese);

            screen.Run(3600, character.Update, () => !screen.HasItem(cheese));

            Assert.False(screen.HasItem(cheese));
            Assert.Equal(100, Common.Players[0].Score);
            Assert.InRange(cheese.PhysicsBody.Position.Y, 7.5f, 8);
            Assert.DoesNotContain(screen.PhysicsWorld.ContactList, contact => contact.FixtureA.Body == cheese.PhysicsBody || contact.FixtureB.Body == cheese.PhysicsBody);
        }

        [Fact]
        public void CharacterWalkingOffTheShelfDiesOnTheSpikesBelow()
        {
            // Stage 7: a grass shelf on row 5 over columns 0-13, spikes on the floor under
            // columns 14-16; the character starts above the shelf's left end, facing right.
            TestScreen screen = StartAdventureStage(7);
            PlayerCharacter character = AddPlayerWithCharacter().PlayerCharacter;

            screen.Run(1200, character.Update, () => character.isDead);

            Assert.True(character.isDead);
            Assert.InRange(character.PhysicsBody.Position.X, 14, 17);
            Assert.InRange(character.PhysicsBody.Position.Y, 9, 10);
        }
    }
}
