using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using YAUTLFPSG.Controller;
using YAUTLFPSG.Misc;
using YAUTLFPSG.Screen;
using GamePad = YAUTLFPSG.Controller.GamePad;
using Keyboard = YAUTLFPSG.Controller.Keyboard;

namespace YAUTLFPSG.Tests
{
    // ReadSettings reads settings.xml from the working directory and fills static lists, so these
    // tests change the process's working directory and must not run beside other tests.
    [CollectionDefinition("Settings dialog", DisableParallelization = true)]
    public class SettingsDialogCollection { }

    /// <summary>
    /// Runs the real settings dialog (YAUTLFPSG_Settings.exe under mono, beside the test like
    /// beside the game) in a temporary working directory, presses OK, and reads the file back with
    /// the game's Common.ReadSettings. Needs mono with Windows Forms, xdotool and an X display
    /// (xvfb-run -a dotnet test).
    /// </summary>
    [Collection("Settings dialog")]
    public class SettingsDialogTests
    {
        [Fact]
        public void WithoutAFileOkWritesTheCodesDefaultsForOneKeyboardPlayer()
        {
            RunDialogPressOkAndReadSettings(null, (adventure, tiltCat) =>
            {
                Assert.Equal((1280, 720), (Common.resWidth, Common.resHeight));
                Assert.False(Common.GraphicsDeviceManager.IsFullScreen);
                Assert.Single(adventure);
                AssertKeys(adventure[0], Keys.Down, Keys.Left, Keys.Right, Keys.H, Keys.J);
                KeyboardKeybinds tilt = Assert.IsType<Keyboard>(Assert.Single(tiltCat).Controller).AssignedKeys;
                Assert.Equal((Keys.Down, Keys.H, Keys.J), (tilt.Down, tilt.RotateLeft, tilt.RotateRight));
            });
        }

        [Fact]
        public void ATwoPlayerFileIsShownAndWrittenBackAsItWas()
        {
            // The dialog pre-fills from the file (minimal names: only the order counts).
            string file = "<s><w>1024</w><h>768</h><f>true</f><n>2</n>"
                + "<k>false</k><i>2</i><b>DPadDown</b><b>LeftShoulder</b><b>RightShoulder</b><b>B</b><b>Y</b><t>A</t><t>DPadLeft</t><t>DPadRight</t>"
                + "<k>true</k><i>1</i><b>K</b><b>G</b><b>B</b><b>Y</b><b>P</b></s>";
            RunDialogPressOkAndReadSettings(file, (adventure, tiltCat) =>
            {
                Assert.Equal((1024, 768), (Common.resWidth, Common.resHeight));
                Assert.True(Common.GraphicsDeviceManager.IsFullScreen);
                Assert.Equal(2, adventure.Count);
                GamePad pad = Assert.IsType<GamePad>(adventure[0].Controller);
                Assert.Equal(PlayerIndex.Three, pad.ID);
                Assert.Equal((Buttons.DPadDown, Buttons.LeftShoulder, Buttons.RightShoulder, Buttons.B, Buttons.Y),
                    (pad.AssignedKeys.Down, pad.AssignedKeys.Left, pad.AssignedKeys.Right, pad.AssignedKeys.RotateLeft, pad.AssignedKeys.RotateRight));
                GamePad tiltPad = Assert.IsType<GamePad>(Assert.Single(tiltCat).Controller);
                Assert.Equal((PlayerIndex.Three, Buttons.A, Buttons.DPadLeft, Buttons.DPadRight),
                    (tiltPad.ID, tiltPad.AssignedKeys.Down, tiltPad.AssignedKeys.RotateLeft, tiltPad.AssignedKeys.RotateRight));
                AssertKeys(adventure[1], Keys.K, Keys.G, Keys.B, Keys.Y, Keys.P);
            });
        }

        private static void AssertKeys(Player player, Keys down, Keys left, Keys right, Keys rotateLeft, Keys rotateRight)
        {
            KeyboardKeybinds k = Assert.IsType<Keyboard>(player.Controller).AssignedKeys;
            Assert.Equal((down, left, right, rotateLeft, rotateRight), (k.Down, k.Left, k.Right, k.RotateLeft, k.RotateRight));
        }

        private static void RunDialogPressOkAndReadSettings(string existingFile, Action<List<Player>, List<Player>> check)
        {
            string dir = Directory.CreateTempSubdirectory("yautlfpsg-settings-").FullName;
            string oldDir = Directory.GetCurrentDirectory();
            var oldGraphics = Common.GraphicsDeviceManager;
            var oldForm = Common.ActiveGameForm;
            var oldAdventure = new List<Player>(AdventureModeScreen.oModePlayers);
            var oldTiltCat = new List<Player>(TiltCatModeScreen.oModePlayers);
            try
            {
                if (existingFile != null)
                    File.WriteAllText(Path.Combine(dir, "settings.xml"), existingFile);

                Assert.Equal(1, RunDialogAndPressOk(dir)); // DialogResult.OK

                // ReadSettings needs a GraphicsDeviceManager, so a real Game, whose window stays
                // hidden because it never runs.
                using Game game = new Game();
                Common.GraphicsDeviceManager = new GraphicsDeviceManager(game);
                Common.ActiveGameForm = null;
                AdventureModeScreen.oModePlayers.Clear();
                TiltCatModeScreen.oModePlayers.Clear();
                Directory.SetCurrentDirectory(dir);
                // After reading, ReadSettings applies the size to the running game (ActiveGameForm,
                // textures, graphics device), which does not exist here; only the read is tested.
                Assert.IsType<NullReferenceException>(Record.Exception(Common.ReadSettings));
                // A read or parse fault would have been logged to error.log and cut reading short.
                Assert.False(File.Exists(Path.Combine(dir, "error.log")), "ReadSettings logged an error");
                check(AdventureModeScreen.oModePlayers, TiltCatModeScreen.oModePlayers);
            }
            finally
            {
                Directory.SetCurrentDirectory(oldDir);
                Common.GraphicsDeviceManager = oldGraphics;
                Common.ActiveGameForm = oldForm;
                AdventureModeScreen.oModePlayers.Clear();
                AdventureModeScreen.oModePlayers.AddRange(oldAdventure);
                TiltCatModeScreen.oModePlayers.Clear();
                TiltCatModeScreen.oModePlayers.AddRange(oldTiltCat);
                Directory.Delete(dir, true);
            }
        }

        /// <summary>Starts the dialog as GameForm does (mono, same working directory), waits for
        /// its window, focuses it and presses Return (OK is the AcceptButton). Returns the exit code.</summary>
        private static int RunDialogAndPressOk(string dir)
        {
            Assert.False(string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")), "needs an X display: xvfb-run -a dotnet test");
            string exe = Path.Combine(AppContext.BaseDirectory, "YAUTLFPSG_Settings.exe");
            Assert.True(File.Exists(exe), exe + " was not built beside the game");
            using Process dialog = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { WorkingDirectory = dir });
            Stopwatch time = Stopwatch.StartNew();
            while (!dialog.WaitForExit(1000))
            {
                if (time.Elapsed > TimeSpan.FromSeconds(60))
                {
                    dialog.Kill();
                    Assert.Fail("the settings dialog did not close after Return");
                }
                using Process key = Process.Start("xdotool", "search --onlyvisible --name \"^YAUTLFPSG settings$\" windowfocus --sync key Return");
                if (!key.WaitForExit(5000))
                    key.Kill();
            }
            return dialog.ExitCode;
        }
    }
}
