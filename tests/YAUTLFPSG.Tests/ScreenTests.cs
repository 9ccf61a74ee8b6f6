/*
 * Runs the screen system (ScreenManager, MenuScreen, HighScoreQueryScreen), the camera and
 * InputHelper inside a real MonoGame game whose frames the tests step by hand with RunOneFrame.
 * ScreenTestGame puts a ScreenManager among its components, so each stepped frame updates and
 * draws the screen stack. ProbeScreen counts its LoadContent and UnloadContent calls and records
 * the thread of the latest load. Tests that draw text swap a built font and blank texture into the
 * shared Textures statics and restore the old values in finally. The collection attribute keeps
 * these tests from running alongside other tests in the "MonoGame window" collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using YAUTLFPSG.Misc;
using YAUTLFPSG.Screen;

namespace YAUTLFPSG.Tests
{
    /// <summary>
    /// The screen system in a real (hidden) MonoGame window: run under xvfb-run with
    /// ALSOFT_DRIVERS=null. Needs no content: the menu gets a font built here.
    /// </summary>
    [Collection("MonoGame window")]
    public class ScreenTests
    {
        private sealed class ScreenTestGame : Game
        {
            public readonly ScreenManager Manager;

            public ScreenTestGame()
            {
                // The manager is not stored because its constructor registers it with the game;
                // the graphics device exists only after the first frame, so tests that make
                // textures call RunOneFrame first.
                new GraphicsDeviceManager(this) { PreferredBackBufferWidth = 640, PreferredBackBufferHeight = 480 };
                Manager = new ScreenManager(this);
                Components.Add(Manager);
            }

            public void RunFrames(int count)
            {
                for (int i = 0; i < count; i++)
                    RunOneFrame();
            }
        }

        private sealed class ProbeScreen : GameScreen
        {
            /// <summary>
            /// Loads and Unloads let a test check how many times a screen was loaded and unloaded;
            /// LoadThread holds the managed thread id of the latest load.
            /// </summary>
            public int Loads, Unloads, LoadThread;

            public ProbeScreen(TimeSpan transitionOffTime)
            {
                // With TimeSpan.Zero, ExitScreen unloads the screen at once; with a longer time
                // the screen stays in TransitionOff over several frames.
                TransitionOffTime = transitionOffTime;
            }

            public override void LoadContent()
            {
                Loads++;
                LoadThread = Environment.CurrentManagedThreadId;
            }

            public override void UnloadContent()
            {
                Unloads++;
            }
        }

        /// <summary>
        /// Printable ASCII, every glyph 8 x 16 pixels.
        /// </summary>
        private static SpriteFont BlockFont(GraphicsDevice device)
        {
            var white = new Texture2D(device, 1, 1);
            white.SetData(new[] { Color.White });
            List<char> chars = Enumerable.Range(32, 95).Select(c => (char)c).ToList();
            // Every glyph samples the one white pixel into an 8 x 16 cell, kerning (0, 8, 0)
            // advances 8 pixels per character, and line spacing is 16; Range(32, 95) covers
            // characters 32 to 126, and anything else draws as '?'.
            return new SpriteFont(white, chars.Select(_ => new Rectangle(0, 0, 1, 1)).ToList(),
                chars.Select(_ => new Rectangle(0, 0, 8, 16)).ToList(), chars, 16, 0,
                chars.Select(_ => new Vector3(0, 8, 0)).ToList(), '?');
        }

        private static MouseState Mouse(Vector2 at, ButtonState left, ButtonState x1 = ButtonState.Released)
        {
            // Coordinates are truncated to int; scroll is 0 and the right, middle and second extra
            // buttons stay released.
            return new MouseState((int)at.X, (int)at.Y, 0, left, ButtonState.Released, ButtonState.Released, x1, ButtonState.Released);
        }

        [Fact]
        public void ClickingAMenuEntryPutsItsScreenOnTopOfTheMenuAndExitScreenRemovesIt()
        {
            using var game = new ScreenTestGame();
            game.RunOneFrame();
            (SpriteFont font, Texture2D backdrop) = (Textures.MenuFont, Textures.MenuBG);
            Textures.MenuFont = BlockFont(game.GraphicsDevice);
            Textures.MenuBG = new Texture2D(game.GraphicsDevice, 1, 1);
            try
            {
                var target = new ProbeScreen(TimeSpan.Zero);
                var menu = new MenuScreen("MENU");
                menu.AddMenuItem("Go", EntryType.Screen, target);
                game.Manager.AddScreen(menu);
                // Frames run until the menu's transition on has ended.
                while (menu.ScreenState != ScreenState.Active)
                    game.RunOneFrame();

                // A one-entry menu stands at the middle of the 640 x 480 viewport: click it.
                var input = new InputHelper();
                var centre = new Vector2(320, 240);
                input.Update(default, Mouse(centre, ButtonState.Released), default);
                // The released state comes first so that the pressed state counts as a new click,
                // since InputHelper compares each state with the one before it.
                input.Update(default, Mouse(centre, ButtonState.Pressed), default);
                menu.HandleInput(input, new GameTime());
                game.RunFrames(60);

                // Sixty frames load the target once and leave it unloaded.
                Assert.Equal((1, 0), (target.Loads, target.Unloads));
                Assert.Equal(ScreenState.Active, target.ScreenState);
                // Still on the stack under the target: covered, so it has transitioned off.
                Assert.Equal(ScreenState.Hidden, menu.ScreenState);

                target.ExitScreen();
                // The zero transition time means ExitScreen unloads the target before any further
                // frame runs.
                Assert.Equal(1, target.Unloads);
                game.RunFrames(60);
                Assert.Equal(ScreenState.Active, menu.ScreenState);
            }
            finally
            {
                // The statics are shared with other tests; these textures die with this game.
                (Textures.MenuFont, Textures.MenuBG) = (font, backdrop);
            }
        }

        [Fact]
        public void TypedLettersDigitsAndSpacesMakeTheNickAndBackspaceDeletes()
        {
            using var game = new ScreenTestGame();
            game.RunOneFrame();
            SpriteFont font = Textures.MenuFont;
            Textures.MenuFont = BlockFont(game.GraphicsDevice);
            try
            {
                KeybReader.Initialize(game.Window);
                var screen = new HighScoreQueryScreen("Submit highscore");
                game.Manager.AddScreen(screen);
                game.RunOneFrame();

                // What SDL hands the window as the player types "ab-1 cd", backspace, "e".
                MethodInfo textInput = typeof(GameWindow).GetMethod("OnTextInput", BindingFlags.Instance | BindingFlags.NonPublic);
                // '\b' is backspace: "ab-1 cd" drops the '-' to give "ab1 cd", backspace removes
                // the 'd' to give "ab1 c", and 'e' makes "ab1 ce".
                foreach (char typed in "ab-1 cd\be")
                    textInput.Invoke(game.Window, new object[] { new TextInputEventArgs(typed) });

                Assert.Equal("ab1 ce", typeof(HighScoreQueryScreen).GetField("sNick", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen));
            }
            finally
            {
                Textures.MenuFont = font;
            }
        }

        [Fact]
        public void AddingAScreenThatIsStillExitingLoadsItAgainAndItStays()
        {
            using var game = new ScreenTestGame();
            var screen = new ProbeScreen(TimeSpan.FromSeconds(0.5));
            game.Manager.AddScreen(screen);
            game.RunFrames(2);

            screen.ExitScreen();
            // Three frames are far less than the 0.5 s exit, so the screen is still
            // mid-transition.
            game.RunFrames(3);
            Assert.Equal(ScreenState.TransitionOff, screen.ScreenState);

            // Re-adding a screen that is still exiting must end with it unloaded once, loaded a
            // second time, and Active.
            game.Manager.AddScreen(screen);
            game.RunFrames(60);

            Assert.Equal((2, 1), (screen.Loads, screen.Unloads));
            Assert.Equal(ScreenState.Active, screen.ScreenState);
        }

        [Fact]
        public void AScreenAddedFromAnotherThreadIsLoadedOnTheGameThread()
        {
            using var game = new ScreenTestGame();
            game.RunOneFrame();
            var screen = new ProbeScreen(TimeSpan.Zero);

            var timerThread = new Thread(() => game.Manager.AddScreen(screen));
            timerThread.Start();
            timerThread.Join();
            // AddScreen from another thread only queues the screen; loading waits for the next
            // frame on the game thread.
            Assert.Equal(0, screen.Loads);

            game.RunOneFrame();
            Assert.Equal(1, screen.Loads);
            Assert.Equal(Environment.CurrentManagedThreadId, screen.LoadThread);
        }

        [Fact]
        public void CameraTurnsBackFromTwoPiTheLongWayAndCentresItsPosition()
        {
            using var game = new ScreenTestGame();
            game.RunOneFrame();
            // The camera starts at 2π; after one update at 1/60 s, its rotation must lie between π
            // and 2π − 0.1, so it has turned down from 2π rather than wrapping to 0.
            var camera = new Camera2D(game.GraphicsDevice) { Position = new Vector2(100, 50), CurrentRotation = MathHelper.TwoPi };

            camera.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0)));

            Assert.InRange(camera.CurrentRotation, MathHelper.Pi, MathHelper.TwoPi - 0.1f);
            // The view matrix maps the camera's position to the viewport centre, (320, 240) in a
            // 640 x 480 window.
            Vector2 centre = Vector2.Transform(camera.Position, camera.View);
            Assert.Equal(320f, centre.X, 3);
            Assert.Equal(240f, centre.Y, 3);
        }

        [Fact]
        public void InputPressesCountOnlyInTheFrameTheyBegin()
        {
            var input = new InputHelper();
            // Everything is new in the first state: Escape counts as cancel, the left click as
            // select, and the first extra button as a new press.
            input.Update(new KeyboardState(Keys.Escape), Mouse(Vector2.Zero, ButtonState.Pressed, ButtonState.Pressed), default);
            Assert.True(input.IsMenuSelect());
            Assert.True(input.IsMenuCancel());
            Assert.True(input.IsNewMouseButtonPress(MouseButtons.ExtraButton1));
            Assert.False(input.IsNewMouseButtonPress(MouseButtons.ExtraButton2));

            // Escape and the extra button are now held, so they no longer count, while Space is
            // new and counts as select.
            input.Update(new KeyboardState(Keys.Escape, Keys.Space), Mouse(Vector2.Zero, ButtonState.Pressed, ButtonState.Pressed), default);
            Assert.False(input.IsMenuCancel());
            Assert.False(input.IsNewMouseButtonPress(MouseButtons.ExtraButton1));
            Assert.True(input.IsMenuSelect());

            // With Space and the left button both held, nothing counts as select.
            input.Update(new KeyboardState(Keys.Escape, Keys.Space), Mouse(Vector2.Zero, ButtonState.Pressed), default);
            Assert.False(input.IsMenuSelect());
        }
    }
}
