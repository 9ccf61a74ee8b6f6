using System;
using System.Collections.Generic;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using YAUTLFPSG.Character;
using YAUTLFPSG.Misc;
using YAUTLFPSG.Screen;
using YAUTLFPSG.Tetrominoes;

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
        private const float FrameTime = 1 / 60f;

        private static readonly Lazy<GraphicsDeviceManager> Graphics = new Lazy<GraphicsDeviceManager>(() =>
        {
            var graphics = new GraphicsDeviceManager(new Game());
            ((IGraphicsDeviceManager)graphics).CreateDevice();
            return graphics;
        });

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

        /// <summary>
        /// What AdventureModeScreen's LoadContent and RestartLevel do for the physics and the
        /// level, without camera, music and screen sizes.
        /// </summary>
        private static TestScreen StartAdventureStage(int stage)
        {
            var screen = new TestScreen();
            GameModeScreen.CurrentlyActiveScreen = screen;
            Common.CreatePhysics(screen.PhysicsWorld);
            Common.Players = new List<Player>();
            Tetromino.FallSpeed = Tetromino.NormalFallSpeed * 0.5f;
            // Assembly is internal to the game.
            typeof(Level).Assembly.GetType("YAUTLFPSG.Misc.Assembly").GetMethod("LoadAdventureDemoLevel").Invoke(null, new object[] { stage });
            return screen;
        }

        private static Player AddPlayer()
        {
            var player = new Player(PlayerIndex.One, new TestController());
            Common.Players.Add(player);
            return player;
        }

        /// <summary>
        /// A player whose pieces can be made: Tetromino's constructor builds its texture from
        /// Textures.PlayerBlock; turning a piece plays Sounds.RotateRight and locking it
        /// (Level.IntegrateBlock) Sounds.SetBlock.
        /// </summary>
        private static Player AddPlayerWithPieces()
        {
            Common.GraphicsDeviceManager = Graphics.Value;
            Textures.PlayerBlock = new Texture2D(Graphics.Value.GraphicsDevice, 2, 2);
            Sounds.RotateRight = new SoundEffect(new byte[2], 8000, AudioChannels.Mono);
            Sounds.SetBlock = Sounds.RotateRight;
            return AddPlayer();
        }

        /// <summary>
        /// A player with the character AdventureModeScreen.RestartLevel would give it.
        /// </summary>
        private static Player AddPlayerWithCharacter()
        {
            Player player = AddPlayer();
            Vector2 direction = Common.CurrentLevel.PlayerStartDirections[0] ? Character.Character._oRight : Character.Character._oLeft;
            player.PlayerCharacter = new PlayerCharacter(Common.CurrentLevel.PlayerStartPositions[0], 0, null, direction);
            return player;
        }

        /// <summary>
        /// Keys held by the player, as a test sets them.
        /// </summary>
        private class TestController : Controller.GameController
        {
            public List<KeyAction> Pressed { get; } = new List<KeyAction>();

            public override List<KeyAction> GetPressedKeys()
            {
                return Pressed;
            }
        }

        /// <summary>
        /// An adventure screen that lets a test run frames the way its Update does.
        /// </summary>
        private class TestScreen : AdventureModeScreen
        {
            private int _frame;

            public World PhysicsWorld => World;

            public void AddItem(Item item)
            {
                oItems.Add(item);
            }

            public bool HasItem(Item item)
            {
                return oItems.Contains(item);
            }

            /// <summary>
            /// Each frame: contacts of the last step, then the game logic, then the step, as in
            /// AdventureModeScreen.Update and GameModeScreen.Update. Stops early once stop is true.
            /// </summary>
            public void Run(int frames, Action<GameTime> logic, Func<bool> stop = null)
            {
                for (int i = 0; i < frames && (stop == null || !stop()); i++)
                {
                    _frame++;
                    var time = new GameTime(TimeSpan.FromSeconds(_frame * FrameTime), TimeSpan.FromSeconds(FrameTime));
                    CollisionUpdate();
                    logic(time);
                    World.Step(Math.Min((float)time.ElapsedGameTime.TotalSeconds, 1 / 30f));
                }
            }
        }
    }
}
