#region Using Statements
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;

using YAUTLFPSG.Screen;
using YAUTLFPSG.Misc;

#endregion

namespace YAUTLFPSG
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class GameForm : Game
    {
        /// <summary>
        /// Das Spielscreen
        /// </summary>
        public static GameScreen CurrentGame;

        /// <summary>
        /// Höchstpunktwertungsscreens
        /// </summary>
        public static HighscoreScreen TiltCatHighscore;
        public static HighscoreScreen AdventureModeHighscore;
        public static HighScoreQueryScreen HighScoreQueryScreen;
        public static HelpScreen HelpScreen;

        public GameForm()
        {
            // The settings dialog runs before the graphics device manager is created.
            // The dialog is its own Windows Forms program beside the game; its exit code is its
            // DialogResult, and 3 is Abort. Game.Exit would still run Initialize and show the
            // window for a moment, so Abort ends the process here.
            string settings = System.IO.Path.Combine(AppContext.BaseDirectory, "YAUTLFPSG_Settings.exe");
            System.Diagnostics.Process ois = OperatingSystem.IsWindows() ? System.Diagnostics.Process.Start(settings) : System.Diagnostics.Process.Start("mono", "\"" + settings + "\"");
            ois.WaitForExit();
            if (ois.ExitCode == 3)
                Environment.Exit(0);

            // Verschiedene Einstellungen
            Window.Title = "TILTCAT";

            //Highscores synchronisieren
            Highscore.Sync();

            // XNA requires the GraphicsDeviceManager to be created in the Game constructor, before
            // Initialize.
            Common.GraphicsDeviceManager = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            Common.GraphicsDeviceManager.PreferMultiSampling = true;
            // MonoGame then asks for 32 samples, more than software GL under Xvfb can give, and
            // creating the device fails instead of falling back; 4 samples work everywhere.
            Common.GraphicsDeviceManager.PreparingDeviceSettings += (sender, e) => e.GraphicsDeviceInformation.PresentationParameters.MultiSampleCount = Math.Min(e.GraphicsDeviceInformation.PresentationParameters.MultiSampleCount, 4);

            Common.ActiveGameForm = this;
            
            Common.Content = Content;
            // Screenmanager
            ScreenManager = new ScreenManager(this);

            // Komponenten
            Components.Add(ScreenManager);
            // Gamer Services , 
            Common.GamerServices = new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this);

            // A failure to start gamer services is logged and is not fatal; Update then skips
            // updating them.
            try
            {
                Common.GamerServices.Initialize();
                Common.GamerServicesInitialized = true;
            }
            catch (Exception oError)
            {
                Common.GamerServicesInitialized = false;
                Logger.Log("error.log", oError.ToString());
            }
        }

        protected override void Initialize() // Initialize (Formvars)
        {
            //load all textures and sounds for the game
            Textures.Load();
            Sounds.Load();

            // Settings are read after assets are loaded and before the screens are created.
            Common.ReadSettings();

            AdventureModeScreen adventureMode = new AdventureModeScreen();
            TiltCatModeScreen tiltCatMode = new TiltCatModeScreen();
            TiltCatHighscore = new HighscoreScreen("TiltCat-mode");
            AdventureModeHighscore = new HighscoreScreen("Adventure-mode");
            HelpScreen = new HelpScreen();
            HighScoreQueryScreen = new HighScoreQueryScreen("Submit highscore");

            MenuScreen mainMenu = new MenuScreen("MISSION CONTROL PANEL");


            KeybReader.Initialize(Window);

            
            // Menuscreen befüllen

            mainMenu.AddMenuItem("", EntryType.Separator, null);
            mainMenu.AddMenuItem("", EntryType.Separator, null);
            mainMenu.AddMenuItem("", EntryType.Separator, null);
            
            mainMenu.AddMenuItem(HelpScreen.GetTitle(), EntryType.Screen, HelpScreen);

            mainMenu.AddMenuItem("", EntryType.Separator, null);

            mainMenu.AddMenuItem(tiltCatMode.GetTitle(), EntryType.Screen, tiltCatMode);

            mainMenu.AddMenuItem("", EntryType.Separator, null);

            mainMenu.AddMenuItem(adventureMode.GetTitle(), EntryType.Screen, adventureMode);

            mainMenu.AddMenuItem("", EntryType.Separator, null);

            mainMenu.AddMenuItem(TiltCatHighscore.GetTitle(), EntryType.Screen, TiltCatHighscore);

            mainMenu.AddMenuItem("", EntryType.Separator, null);

            mainMenu.AddMenuItem("", EntryType.Separator, null);
            // Exit is the only entry that needs no target screen.
            mainMenu.AddMenuItem("Exit", EntryType.ExitItem, null);

            // Screenmanager befüllen
            ScreenManager.AddScreen(new BackgroundScreen());
            ScreenManager.AddScreen(mainMenu);
            ScreenManager.AddScreen(new LogoScreen(TimeSpan.FromSeconds(5.0)));
            base.Initialize();
        }

        public static ScreenManager ScreenManager { get; set; }
         
        protected override void LoadContent()
        {
        }

        protected override void Update(GameTime oGameTime)
        {
            // XBOX Multiplayer
            if (Common.GamerServicesInitialized)
                Common.GamerServices.Update(oGameTime);

            base.Update(oGameTime);
        }

        protected override void Draw(GameTime oGameTime)
        {
            base.Draw(oGameTime);
        }
    }
}
