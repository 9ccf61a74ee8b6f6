using System;
using System.Collections.Generic;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using YAUTLFPSG.Character;
using YAUTLFPSG.Misc;
using YAUTLFPSG.Screen;
using YAUTLFPSG.Tetrominoes;

namespace YAUTLFPSG.Tests
{
    /// <summary>
    /// Game stages set up as the game's screens do, for tests: a hidden GraphicsDevice (run under
    /// Xvfb with ALSOFT_DRIVERS=null), adventure stages built by the game's own Assembly code, and
    /// players driven by keys a test holds.
    /// </summary>
    internal static class Stage
    {
        internal const float FrameTime = 1 / 60f;

        internal static readonly Lazy<GraphicsDeviceManager> Graphics = new Lazy<GraphicsDeviceManager>(() =>
        {
            var graphics = new GraphicsDeviceManager(new Game());
            ((IGraphicsDeviceManager)graphics).CreateDevice();
            return graphics;
        });

        /// <summary>
        /// What AdventureModeScreen's LoadContent and RestartLevel do for the physics and the
        /// level, without camera, music and screen sizes.
        /// </summary>
        internal static TestScreen StartAdventureStage(int stage)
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

        internal static Player AddPlayer()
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
        internal static Player AddPlayerWithPieces()
        {
            Common.GraphicsDeviceManager = Graphics.Value;
            Textures.PlayerBlock = new Texture2D(Graphics.Value.GraphicsDevice, 2, 2);
            Sounds.RotateRight = new SoundEffect(new byte[2], 8000, AudioChannels.Mono);
            Sounds.RotateLeft = Sounds.RotateRight;
            Sounds.SetBlock = Sounds.RotateRight;
            return AddPlayer();
        }

        /// <summary>
        /// A player with the character AdventureModeScreen.RestartLevel would give it.
        /// </summary>
        internal static Player AddPlayerWithCharacter()
        {
            Player player = AddPlayer();
            Vector2 direction = Common.CurrentLevel.PlayerStartDirections[0] ? Character.Character._oRight : Character.Character._oLeft;
            player.PlayerCharacter = new PlayerCharacter(Common.CurrentLevel.PlayerStartPositions[0], 0, null, direction);
            return player;
        }

        /// <summary>
        /// Keys held by the player, as a test sets them.
        /// </summary>
        internal class TestController : Controller.GameController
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
        internal class TestScreen : AdventureModeScreen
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
