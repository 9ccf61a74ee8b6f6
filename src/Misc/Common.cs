/*
 * Holds game-wide state that screens share through static members: graphics device manager,
 * content, sprite batch, physics world, current level, players and screen calibration.
 * ReadSettings loads settings.xml into the resolution, the full-screen flag and the controllers on
 * the mode screens. It then runs ResetSizeCalibration and applies the graphics changes, even when
 * reading fails. Calibration fits RelativeWidth by RelativeHeight cells beside a left status bar.
 * ConvertScreenToWorld maps screen points into those cell units, and DrawTetromino draws pieces
 * through SpriteBatch. Grid dimensions must be set before borders are built or calibration runs.
 */
using System;
using System.Collections.Generic;

namespace YAUTLFPSG.Misc
{
    public static class Common
    {
        /// <summary>
        /// Where the status bar sits beside the grid; ResetSizeCalibration computes a fit for both
        /// positions but stores Left, and CurrentStatusBarPosition only exposes the stored value.
        /// </summary>
        public enum StatusBarPosition
        {
            Above,
            Left,
        }
        public enum SubProgram
        {
            SplashScreen,
            Menu,
            Game,
            Editor
        }


        public enum LevelState
        {
            Start,
            Normal,
            Restart,
            Timer,
            Win,
            Ending,
            GameOver,
            Blank
        }

        /// <summary>
        /// Assigned only through CreatePhysics and read through PhysicsWorld, so it stays null
        /// until CreatePhysics runs.
        /// </summary>
        private static FarseerPhysics.Dynamics.World _oPhysicsWorld;
        /// <summary>
        /// Resolution in pixels; ReadSettings fills it from settings.xml and ResetSizeCalibration
        /// overwrites it with the preferred back-buffer size.
        /// </summary>
        private static int _resWidth;
        private static int _resHeight;
        private static GameForm _activeGameForm;

        private static Level _oCurrentLevel;

        private static Microsoft.Xna.Framework.GraphicsDeviceManager _oGraphics;

        public static Microsoft.Xna.Framework.GamerServices.GamerServicesComponent GamerServices;
        static Microsoft.Xna.Framework.Content.ContentManager oContent;

        /// <summary>
        /// DrawTetromino draws through this batch, so it must be assigned before any piece is
        /// drawn.
        /// </summary>
        static Microsoft.Xna.Framework.Graphics.SpriteBatch _oSpriteBatch = null;
        /// <summary>
        /// Calibrated cell size divided by 64; for example, 60-pixel cells give 0.9375.
        /// </summary>
        static float _fScaling = 1.0f;
        /// <summary>
        /// Cell sizes and offsets start at 1 and only hold real pixel values once
        /// ResetSizeCalibration runs; ConvertScreenToWorld divides by the cell sizes.
        /// </summary>
        static int _iCellWidth = 1;
        static int _iCellHeight = 1;
        static int _iOffShiftX = 1;
        static int _iOffShiftY = 1;
        static StatusBarPosition _eCurrentStatusBarPosition = StatusBarPosition.Left;


        static List<Player> _oPlayers = new List<Player>();


        /// <summary>
        /// Share of the screen reserved for the status bar, 13/64 = 0.203125; on a 1280-pixel-wide
        /// screen a left bar takes 260 pixels.
        /// </summary>
        public static float StatusBarSize { get { return 13.0f / 64; } }
        public static bool GameLoaded = false;

        public static int resWidth
        {
            get { return _resWidth; }
            set { _resWidth = value; }
        }
        public static int resHeight
        {
            get { return _resHeight; }
            set { _resHeight = value; }
        }

        public static GameForm ActiveGameForm
        {
            get { return _activeGameForm; }
            set { _activeGameForm = value; }
        }

        public static Microsoft.Xna.Framework.Content.ContentManager Content
        {
            get { return oContent; }
            set { oContent = value; }
        }
        public static StatusBarPosition CurrentStatusBarPosition { get { return _eCurrentStatusBarPosition; } }

        public static List<Player> Players
        {
            get { return _oPlayers; }
            set { _oPlayers = value; }
        }
        public static Level CurrentLevel
        {
            get { return _oCurrentLevel; }
            set { _oCurrentLevel = value; }
        }
        public static Microsoft.Xna.Framework.GraphicsDeviceManager GraphicsDeviceManager
        {
            get { return _oGraphics; }
            set { _oGraphics = value; }
        }

        static bool _bTetrisMode = false;
        public static bool TetrisMode
        {
            get { return _bTetrisMode; }
            set { _bTetrisMode = value; }
        }

        public static bool FixedRotation { get { return true; } }

        public static bool LiveInstalled = true;

        public static FarseerPhysics.Dynamics.World PhysicsWorld { get { return _oPhysicsWorld; } }

        public static Microsoft.Xna.Framework.Graphics.SpriteBatch SpriteBatch
        {
            get { return _oSpriteBatch; }
            set { _oSpriteBatch = value; }
        }

        public static float Scaling
        {
            get { return _fScaling; }
            set { _fScaling = value; }
        }
        public static int CellWidth
        {
            get { return _iCellWidth; }
            set { _iCellWidth = value; }
        }
        public static int CellHeight
        {
            get { return _iCellHeight; }
            set { _iCellHeight = value; }
        }
        public static int OffShiftY { get { return _iOffShiftY; } }
        public static int OffShiftX { get { return _iOffShiftX; } }

        /// <summary>
        /// Grid height in cells; GenerateEmptyLevel overwrites it, and calibration and both border
        /// methods read it.
        /// </summary>
        static int _iRelativeHeight = 0xB; // Starts with 11
        public static int RelativeHeight { get { return _iRelativeHeight; } set { _iRelativeHeight = value; } }

        /// <summary>
        /// Grid width in cells, read by the same methods as RelativeHeight.
        /// </summary>
        static int _iRelativeWidth = 0x11; // Starts with 17
        public static int RelativeWidth { get { return _iRelativeWidth; } set { _iRelativeWidth = value; } }

        public static bool MouseControl = true;

        /// <summary>Intialize a new, empty level.</summary>
        public static void GenerateEmptyLevel(int Width, int Height)
        {
            // The dimensions are stored first because the loop below, calibration and border
            // generation all read RelativeWidth and RelativeHeight rather than the parameters. The
            // grid is column-major, LevelElements[x].Data[y], so a 17 by 11 level gives 17 columns
            // of 11 NULL elements each.
            RelativeWidth = Width;
            RelativeHeight = Height;
            CurrentLevel = new Level();
            CurrentLevel.LevelElements = new List<LevelElementColumn>();

            CurrentLevel.PlayerStartPositions = new List<Microsoft.Xna.Framework.Point>();
            // One default start at cell (1, 1); GenerateTestLevel replaces this list.
            CurrentLevel.PlayerStartPositions.Add(new Microsoft.Xna.Framework.Point(1, 1));

            for (int i = 0; i < RelativeWidth; i++)
            {
                CurrentLevel.LevelElements.Add(new LevelElementColumn());
                for (int k = 0; k < RelativeHeight; k++)
                    CurrentLevel.LevelElements[i].Data.Add(new LevelElement(LevelElement.ElementType.NULL));
            }
        }

        /// <summary>Generate a test level with the given dimensions.</summary>
        public static void GenerateTestLevel(int Width, int Height)
        {
            // Starts from a blank grid of the requested size, then sets a Generator.Random over
            // five shapes, Bomb included, with the basic colours. The exit, starts, spawn columns
            // and floor gap below are fixed numbers and are not scaled with Width or Height.
            GenerateEmptyLevel(Width, Height);
            List<Tetrominoes.TetrominoShape> oPieces = new List<Tetrominoes.TetrominoShape>();
            oPieces.Add(new Tetrominoes.TetrominoShape(Tetrominoes.Tetromino.BasicShapes.O));
            oPieces.Add(new Tetrominoes.TetrominoShape(Tetrominoes.Tetromino.BasicShapes.L));
            oPieces.Add(new Tetrominoes.TetrominoShape(Tetrominoes.Tetromino.BasicShapes.J));
            oPieces.Add(new Tetrominoes.TetrominoShape(Tetrominoes.Tetromino.BasicShapes.I));
            oPieces.Add(new Tetrominoes.TetrominoShape(Tetrominoes.Tetromino.BasicShapes.Bomb));
            CurrentLevel.TetrominoGenerator = new Tetrominoes.Generator.Random(oPieces, Assembly.GetBasicColors());
            // Needs the generator assigned on the line above and calls its TakeNextTetromino once.
            // The column is Width / 3 with integer division, so a width of 17 gives 5, and the row
            // is 0. The returned piece is not kept here.
            TakeNewTetromino(new Microsoft.Xna.Framework.Vector2(Convert.ToInt32(Width / 3), 0));
            CurrentLevel.AvailableTime = 600;
            CurrentLevel.BackgroundTexture = Textures.Black;
            CurrentLevel.Exits.Add(new RectangleF(9, 5, 2, 2));

            // Replaces the single default start from GenerateEmptyLevel with two starts on row 8.
            CurrentLevel.PlayerStartPositions = new List<Microsoft.Xna.Framework.Point>();
            CurrentLevel.PlayerStartPositions.Add(new Microsoft.Xna.Framework.Point(1, 8));
            CurrentLevel.PlayerStartPositions.Add(new Microsoft.Xna.Framework.Point(10, 8));
            CurrentLevel.TetrominoSpawnPositions = new List<int>();
            CurrentLevel.TetrominoSpawnPositions.Add(5);
            CurrentLevel.TetrominoSpawnPositions.Add(11);

            CurrentLevel.Title = "Test level";
            for (int i = 0; i < RelativeWidth; i++)
            {
                // Fills the bottom row (index RelativeHeight - 1) with static crates except in
                // columns 5 to 8, leaving a four-cell gap. Each body sits at its cell centre, so
                // with height 11 the crate in column 2 is at (2.5, 10.5).
                if (i < 5 || i > 8)
                    CurrentLevel.LevelElements[i].Data[RelativeHeight - 1] = LevelElement.CreateBlock(new Microsoft.Xna.Framework.Vector2(i + 0.5f, RelativeHeight - 1 + 0.5f), FarseerPhysics.Dynamics.BodyType.Static, LevelElement.ElementType.Crate);
            }

            // Borders come last, once RelativeWidth and RelativeHeight hold the new dimensions.
            GenerateTestLevelBorders();
        }

        /// <summary>Generate the level borders for a level with the current dimension.</summary>
        public static void GenerateTestLevelBorders()
        {
            // Cleared first so that repeated calls replace the segments rather than add to them.
            // Each Vector4 holds two endpoints (x1, y1, x2, y2), and the four form a rectangle
            // across the full width. It runs from y = -2, two cells above the grid, to the bottom
            // edge at y = RelativeHeight.
            CurrentLevel.Borders.Clear();
            CurrentLevel.Borders.Add(new Microsoft.Xna.Framework.Vector4(0, RelativeHeight, RelativeWidth, RelativeHeight));
            CurrentLevel.Borders.Add(new Microsoft.Xna.Framework.Vector4(0, -2, 0, RelativeHeight));
            CurrentLevel.Borders.Add(new Microsoft.Xna.Framework.Vector4(RelativeWidth, -2, RelativeWidth, RelativeHeight));
            CurrentLevel.Borders.Add(new Microsoft.Xna.Framework.Vector4(0, -2, RelativeWidth, -2));
            Level.ApplyBorders(CurrentLevel, 1, 2);
        }

        /// <summary>Calibrates the screen according to the current screen resolution and then updates the current status bar position. Before using this method,
        /// it is recommended that you use Level.CalculateBackgroundFitting to preserve background style according to new dimensions.</summary>
        public static void ResetSizeCalibration()
        {
            #region Adventure

            #region Common.StatusBarPosition.Left


            ///Calculation
            int width = GraphicsDeviceManager.PreferredBackBufferWidth;
            // Uses the preferred back-buffer size, which ReadSettings sets from the file, rather
            // than the window size, and stores it as the resolution.
            int height = GraphicsDeviceManager.PreferredBackBufferHeight;

            _resWidth = width;
            _resHeight = height;

            float setHeight = height;
            // With the bar on the left, the width loses the StatusBarSize share while the height
            // is kept whole.
            float setWidth = width - (width * StatusBarSize); // With Left status bar

            // The cell size is the largest square that fits both ways, floored to whole pixels. At
            // 1280 by 720 with 17 by 11 cells, the width is 1020 / 17 = 60 and the height is 720 /
            // 11 = 65.45, floored to 65, so blocksize is 60.
            int blocksize = Convert.ToInt32(Math.Min(Math.Floor(setHeight / RelativeHeight), Math.Floor(setWidth / RelativeWidth)));



            #endregion
            #region Common.StatusBarPosition.Above

            // The same fit with the bar above, where the height loses the bar share instead. At
            // 1280 by 720 that gives min(floor(573.75 / 11), floor(1280 / 17)) = min(52, 75) = 52.
            float setHeight2 = height - (height * StatusBarSize); // With upper status bar
            float setWidth2 = width;

            int blocksize2 = Convert.ToInt32(Math.Min(Math.Floor(setHeight2 / RelativeHeight), Math.Floor(setWidth2 / RelativeWidth)));


            #endregion

            #endregion

            // The left-bar fit is the one applied; with the example above, Scaling becomes 60 / 64
            // = 0.9375.
            _eCurrentStatusBarPosition = StatusBarPosition.Left;
            _fScaling = (float)(blocksize) / 64.0f;
            _iCellHeight = blocksize;
            _iCellWidth = blocksize;
            // The horizontal offset equals the bar width, so the grid starts right after the bar
            // and is not centred horizontally: 1280 × 0.203125 = 260.
            _iOffShiftX = Convert.ToInt32((Double)width * StatusBarSize);
            // Centres the grid vertically in the leftover height: (720 - 11 × 60) / 2 = 30.
            _iOffShiftY = Convert.ToInt32((Double)(_resHeight - (RelativeHeight * _iCellHeight)) / 2.0);
            // The null check lets calibration run before any level is loaded.
            if (_oCurrentLevel != null)
                _oCurrentLevel.CalculateBackgroundFitting();
            // Runs after every calibration field has been updated.
            StatusBar.Initialize();
        }
        public static void CreatePhysics(FarseerPhysics.Dynamics.World NewWorld)
        {
            // Only stores the reference, which PhysicsWorld returns unchanged.
            _oPhysicsWorld = NewWorld;
        }
        public static Tetrominoes.Tetromino TakeNewTetromino(Microsoft.Xna.Framework.Vector2 oPosition)
        {
            // Requires CurrentLevel and its TetrominoGenerator to be set; each call asks the
            // generator for one more shape and wraps it at oPosition.
            return new Tetrominoes.Tetromino(CurrentLevel.TetrominoGenerator.TakeNextTetromino(), oPosition);

        }
        public static void DrawTetromino(bool[,] Tetromino, float X, float Y, float Scaling, Microsoft.Xna.Framework.Color Color, Tetrominoes.Tetromino.Rotation Rotation)
        {
            // Arrays of at least 3 by 3 are treated as shape grids, and only their top-left 3 by 3
            // is read. Any smaller array is drawn as the bomb texture instead.
            if (Tetromino.GetLength(0) >= 3 && Tetromino.GetLength(1) >= 3)
            {
                if (Rotation != Tetrominoes.Tetromino.Rotation.Right)
                {
                    // Cells are collected as offsets from the centre cell, each in -1..1, so the
                    // rotations below turn the piece around that centre.
                    List<Microsoft.Xna.Framework.Vector2> addedBlocks = new List<Microsoft.Xna.Framework.Vector2>();

                    for (int x = 0; x < 3; x++)
                    {
                        for (int y = 0; y < 3; y++)
                        {
                            if (Tetromino[x, y])
                            {
                                addedBlocks.Add(new Microsoft.Xna.Framework.Vector2(x - 1, y - 1));
                            }
                        }
                    }


                    // Each pass maps (x, y) to (y, -x). Up gets one pass and Left two, so Left is
                    // a half turn to (-x, -y). For example, cell [2, 0] gives (1, -1), which Up
                    // turns into (-1, -1) and Left into (-1, 1).
                    if (Rotation == Tetrominoes.Tetromino.Rotation.Up || Rotation == Tetrominoes.Tetromino.Rotation.Left)
                    {
                        for (int x = 0; x < addedBlocks.Count; x++)
                        {
                            addedBlocks[x] = new Microsoft.Xna.Framework.Vector2(addedBlocks[x].Y, -addedBlocks[x].X);
                        }
                    }
                    if (Rotation == Tetrominoes.Tetromino.Rotation.Left)
                    {
                        for (int x = 0; x < addedBlocks.Count; x++)
                        {
                            addedBlocks[x] = new Microsoft.Xna.Framework.Vector2(addedBlocks[x].Y, -addedBlocks[x].X);
                        }
                    }
                    // Down maps (x, y) to (-y, x), the reverse of the Up pass, so the same (1, -1)
                    // becomes (1, 1).
                    if (Rotation == Tetrominoes.Tetromino.Rotation.Down)
                    {
                        for (int x = 0; x < addedBlocks.Count; x++)
                        {
                            addedBlocks[x] = new Microsoft.Xna.Framework.Vector2(-addedBlocks[x].Y, addedBlocks[x].X);
                        }
                    }
                    foreach (Microsoft.Xna.Framework.Vector2 a in addedBlocks)
                    {
                        // The step between blocks is the texture width at the drawing scale, so
                        // blocks touch edge to edge; a 64-pixel texture at Scaling 0.5 steps 32
                        // pixels. In this branch, X and Y mark the top-left corner of the centre
                        // cell.
                        float scale = (Textures.PlayerBlock.Width * Scaling);
                        Microsoft.Xna.Framework.Vector2 oPos = new Microsoft.Xna.Framework.Vector2(X + (a.X) * (scale), Y + (a.Y) * (scale));

                        SpriteBatch.Draw(Textures.PlayerBlock, oPos, null, Color, 0f, new Microsoft.Xna.Framework.Vector2(0, 0), Scaling, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0);
                    }
                }
                else
                {

                    // Right draws the grid unrotated with offsets 0..2. Here X and Y mark the
                    // top-left cell, not the centre one as in the other rotations.
                    for (int x = 0; x < 3; x++)
                    {
                        for (int y = 0; y < 3; y++)
                        {
                            if (Tetromino[x, y])
                            {
                                float scale = (Textures.PlayerBlock.Width * Scaling);
                                Microsoft.Xna.Framework.Vector2 oPos = new Microsoft.Xna.Framework.Vector2(X + (x) * (scale), Y + (y) * (scale));

                                SpriteBatch.Draw(Textures.PlayerBlock, oPos, null, Color, 0f, new Microsoft.Xna.Framework.Vector2(0, 0), Scaling, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0);
                            }
                        }
                    }
                }
            }
            else
            {
                // The single-float Vector2 constructor sets both components, which shifts the bomb
                // one scaled texture width right and down. Color and Rotation are not used for the
                // bomb.
                Microsoft.Xna.Framework.Vector2 oPos = new Microsoft.Xna.Framework.Vector2(X, Y) + (new Microsoft.Xna.Framework.Vector2(Textures.Bomb.Width * Scaling));
                SpriteBatch.Draw(Textures.Bomb, oPos, null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0, 0), Scaling, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0);
            }
        }

        /// <summary>Read settings saved in settings.xml to the current game. Before executing this method, you should set Common.ActiveGameForm for the active game form, and
        /// GraphicsDeviceManager object for the graphics device.</summary>
        public static void ReadSettings()
        {
            // Declared outside the try so that the catch block can close a reader that opened
            // before the failure.
            System.Xml.XmlReader oReader = null;

            try
            {
                // A relative path, resolved against the process working directory.
                oReader = System.Xml.XmlReader.Create("settings.xml");

                // Enters the root element. Every read below takes the next element's text by
                // position without checking its name, so the file must list its values in exactly
                // this order.
                oReader.ReadStartElement();

                Common.resWidth = Convert.ToInt32(oReader.ReadElementString());

                Common.resHeight = Convert.ToInt32(oReader.ReadElementString());
                // The resolution goes into the back-buffer preferences and takes effect at
                // ApplyChanges at the end, after calibration.
                Common.GraphicsDeviceManager.PreferredBackBufferHeight = Common.resHeight;
                Common.GraphicsDeviceManager.PreferredBackBufferWidth = Common.resWidth;

                Common.GraphicsDeviceManager.IsFullScreen = Convert.ToBoolean(oReader.ReadElementString());


                // Player one is added to both mode screens before the player count is read, with
                // default keyboard bindings that the code below replaces.
                Screen.TiltCatModeScreen.oModePlayers.Add(new Player(Microsoft.Xna.Framework.PlayerIndex.One, new Controller.Keyboard(Controller.Keyboard.DefaultP1AltKeys)));
                Screen.AdventureModeScreen.oModePlayers.Add(new Player(Microsoft.Xna.Framework.PlayerIndex.One, new Controller.Keyboard(Controller.Keyboard.DefaultP1AltKeys)));

                string players = oReader.ReadElementString();
                int iPlayers = Convert.ToInt32(players);

                // A count above 1 adds further players to the adventure screen only, all starting
                // on DefaultP2Keys; a count of 3 gives players One, Two and Three.
                if (iPlayers >= 2)
                    Screen.AdventureModeScreen.oModePlayers.Add(new Player(Microsoft.Xna.Framework.PlayerIndex.Two, new Controller.Keyboard(Controller.Keyboard.DefaultP2Keys)));
                if (iPlayers >= 3)
                    Screen.AdventureModeScreen.oModePlayers.Add(new Player(Microsoft.Xna.Framework.PlayerIndex.Three, new Controller.Keyboard(Controller.Keyboard.DefaultP2Keys)));
                if (iPlayers >= 4)
                    Screen.AdventureModeScreen.oModePlayers.Add(new Player(Microsoft.Xna.Framework.PlayerIndex.Four, new Controller.Keyboard(Controller.Keyboard.DefaultP2Keys)));



                // The gamepad index is read even when the keyboard is chosen, so the binding
                // elements that follow stay in position.
                bool p1useKeyboard = Convert.ToBoolean(oReader.ReadElementString());

                int p1GamepadPlayer = Convert.ToInt32(oReader.ReadElementString());

                if (p1useKeyboard)
                {
                    // The five adventure key names are parsed with Enum.Parse, which throws on an
                    // unknown name and sends control to the catch block.
                    Controller.KeyboardKeybinds oKeys = Controller.Keyboard.DefaultP1AltKeys.Copy();

                    oKeys.Down = (Microsoft.Xna.Framework.Input.Keys)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Keys), oReader.ReadElementString());
                    oKeys.Left = (Microsoft.Xna.Framework.Input.Keys)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Keys), oReader.ReadElementString());
                    oKeys.Right = (Microsoft.Xna.Framework.Input.Keys)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Keys), oReader.ReadElementString());
                    oKeys.RotateLeft = (Microsoft.Xna.Framework.Input.Keys)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Keys), oReader.ReadElementString());
                    oKeys.RotateRight = (Microsoft.Xna.Framework.Input.Keys)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Keys), oReader.ReadElementString());

                    Screen.AdventureModeScreen.oModePlayers[0].Controller = new Controller.Keyboard(oKeys);

                    // The tilt bindings read only three names, Down, RotateLeft and RotateRight.
                    // Left and Right keep the values from DefaultP1AltKeys.Copy().
                    Controller.KeyboardKeybinds tiltKeys = Controller.Keyboard.DefaultP1AltKeys.Copy();

                    tiltKeys.Down = (Microsoft.Xna.Framework.Input.Keys)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Keys), oReader.ReadElementString());

                    tiltKeys.RotateLeft = (Microsoft.Xna.Framework.Input.Keys)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Keys), oReader.ReadElementString());
                    tiltKeys.RotateRight = (Microsoft.Xna.Framework.Input.Keys)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Keys), oReader.ReadElementString());


                    Screen.TiltCatModeScreen.oModePlayers[0].Controller = new Controller.Keyboard(tiltKeys);
                }
                else
                {
                    // The stored index is cast to PlayerIndex and replaces the One given to the
                    // constructor; 0 is One and 3 is Four. Eight button names follow, five for
                    // adventure and three for tilt, in the same order as the keyboard branch.
                    Controller.GamePad oGamepad = new Controller.GamePad(Microsoft.Xna.Framework.PlayerIndex.One, Controller.GamePad.DefaultKeys.Copy());
                    oGamepad.ID = (Microsoft.Xna.Framework.PlayerIndex)p1GamepadPlayer;
                    Controller.GamePadKeybinds oPKeys = oGamepad.AssignedKeys;

                    oPKeys.Down = (Microsoft.Xna.Framework.Input.Buttons)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Buttons), oReader.ReadElementString());
                    oPKeys.Left = (Microsoft.Xna.Framework.Input.Buttons)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Buttons), oReader.ReadElementString());
                    oPKeys.Right = (Microsoft.Xna.Framework.Input.Buttons)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Buttons), oReader.ReadElementString());
                    oPKeys.RotateLeft = (Microsoft.Xna.Framework.Input.Buttons)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Buttons), oReader.ReadElementString());
                    oPKeys.RotateRight = (Microsoft.Xna.Framework.Input.Buttons)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Buttons), oReader.ReadElementString());
                    Screen.AdventureModeScreen.oModePlayers[0].Controller = oGamepad;

                    // Tilt mode gets its own GamePad with the same index, and only Down,
                    // RotateLeft and RotateRight are read for it.
                    Controller.GamePad oGamepadTiltCat = new Controller.GamePad(Microsoft.Xna.Framework.PlayerIndex.One, Controller.GamePad.DefaultKeys.Copy());
                    oGamepadTiltCat.ID = (Microsoft.Xna.Framework.PlayerIndex)p1GamepadPlayer;

                    Controller.GamePadKeybinds tiltPKeys = oGamepadTiltCat.AssignedKeys;

                    tiltPKeys.Down = (Microsoft.Xna.Framework.Input.Buttons)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Buttons), oReader.ReadElementString());

                    tiltPKeys.RotateLeft = (Microsoft.Xna.Framework.Input.Buttons)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Buttons), oReader.ReadElementString());
                    tiltPKeys.RotateRight = (Microsoft.Xna.Framework.Input.Buttons)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Buttons), oReader.ReadElementString());
                    Screen.TiltCatModeScreen.oModePlayers[0].Controller = oGamepadTiltCat;
                }

                // Player two's flag and index are read even with one player, so a one-player file
                // must still contain them. Player two's bindings are read only when a second
                // adventure player exists.
                bool p2useKeyboard = Convert.ToBoolean(oReader.ReadElementString());
                int p2GamepadPlayer = Convert.ToInt32(oReader.ReadElementString());

                // Players two to four repeat player one's adventure pattern without tilt bindings.
                // Each is nested in the previous count check, so a player's entries are read only
                // if every earlier player's were.
                if (Screen.AdventureModeScreen.oModePlayers.Count > 1)
                {
                    if (p2useKeyboard)
                    {
                        Controller.KeyboardKeybinds oKeys = Controller.Keyboard.DefaultP1AltKeys.Copy();

                        oKeys.Down = (Microsoft.Xna.Framework.Input.Keys)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Keys), oReader.ReadElementString());
                        oKeys.Left = (Microsoft.Xna.Framework.Input.Keys)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Keys), oReader.ReadElementString());
                        oKeys.Right = (Microsoft.Xna.Framework.Input.Keys)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Keys), oReader.ReadElementString());
                        oKeys.RotateLeft = (Microsoft.Xna.Framework.Input.Keys)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Keys), oReader.ReadElementString());
                        oKeys.RotateRight = (Microsoft.Xna.Framework.Input.Keys)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Keys), oReader.ReadElementString());

                        Screen.AdventureModeScreen.oModePlayers[1].Controller = new Controller.Keyboard(oKeys);
                    }
                    else
                    {
                        Controller.GamePad oGamepad = new Controller.GamePad(Microsoft.Xna.Framework.PlayerIndex.Two, Controller.GamePad.DefaultKeys.Copy());
                        oGamepad.ID = (Microsoft.Xna.Framework.PlayerIndex)p2GamepadPlayer;
                        Controller.GamePadKeybinds oPKeys = oGamepad.AssignedKeys;

                        oPKeys.Down = (Microsoft.Xna.Framework.Input.Buttons)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Buttons), oReader.ReadElementString());
                        oPKeys.Left = (Microsoft.Xna.Framework.Input.Buttons)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Buttons), oReader.ReadElementString());
                        oPKeys.Right = (Microsoft.Xna.Framework.Input.Buttons)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Buttons), oReader.ReadElementString());
                        oPKeys.RotateLeft = (Microsoft.Xna.Framework.Input.Buttons)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Buttons), oReader.ReadElementString());
                        oPKeys.RotateRight = (Microsoft.Xna.Framework.Input.Buttons)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Buttons), oReader.ReadElementString());
                        Screen.AdventureModeScreen.oModePlayers[1].Controller = oGamepad;
                    }
                    if (Screen.AdventureModeScreen.oModePlayers.Count > 2)
                    {
                        // Unlike player two's, player three's flag and index are read only when a
                        // third player exists.
                        bool p3useKeyboard = Convert.ToBoolean(oReader.ReadElementString());
                        int p3GamepadPlayer = Convert.ToInt32(oReader.ReadElementString());
                        if (p3useKeyboard)
                        {
                            Controller.KeyboardKeybinds oKeys = Controller.Keyboard.DefaultP1AltKeys.Copy();

                            oKeys.Down = (Microsoft.Xna.Framework.Input.Keys)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Keys), oReader.ReadElementString());
                            oKeys.Left = (Microsoft.Xna.Framework.Input.Keys)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Keys), oReader.ReadElementString());
                            oKeys.Right = (Microsoft.Xna.Framework.Input.Keys)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Keys), oReader.ReadElementString());
                            oKeys.RotateLeft = (Microsoft.Xna.Framework.Input.Keys)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Keys), oReader.ReadElementString());
                            oKeys.RotateRight = (Microsoft.Xna.Framework.Input.Keys)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Keys), oReader.ReadElementString());

                            Screen.AdventureModeScreen.oModePlayers[2].Controller = new Controller.Keyboard(oKeys);
                        }
                        else
                        {
                            Controller.GamePad oGamepad = new Controller.GamePad(Microsoft.Xna.Framework.PlayerIndex.Three, Controller.GamePad.DefaultKeys.Copy());
                            oGamepad.ID = (Microsoft.Xna.Framework.PlayerIndex)p3GamepadPlayer;
                            Controller.GamePadKeybinds oPKeys = oGamepad.AssignedKeys;

                            oPKeys.Down = (Microsoft.Xna.Framework.Input.Buttons)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Buttons), oReader.ReadElementString());
                            oPKeys.Left = (Microsoft.Xna.Framework.Input.Buttons)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Buttons), oReader.ReadElementString());
                            oPKeys.Right = (Microsoft.Xna.Framework.Input.Buttons)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Buttons), oReader.ReadElementString());
                            oPKeys.RotateLeft = (Microsoft.Xna.Framework.Input.Buttons)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Buttons), oReader.ReadElementString());
                            oPKeys.RotateRight = (Microsoft.Xna.Framework.Input.Buttons)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Buttons), oReader.ReadElementString());
                            Screen.AdventureModeScreen.oModePlayers[2].Controller = oGamepad;
                        }
                        if (Screen.AdventureModeScreen.oModePlayers.Count > 3)
                        {
                            bool p4useKeyboard = Convert.ToBoolean(oReader.ReadElementString());
                            int p4GamepadPlayer = Convert.ToInt32(oReader.ReadElementString());
                            if (p4useKeyboard)
                            {
                                Controller.KeyboardKeybinds oKeys = Controller.Keyboard.DefaultP1AltKeys.Copy();

                                oKeys.Down = (Microsoft.Xna.Framework.Input.Keys)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Keys), oReader.ReadElementString());
                                oKeys.Left = (Microsoft.Xna.Framework.Input.Keys)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Keys), oReader.ReadElementString());
                                oKeys.Right = (Microsoft.Xna.Framework.Input.Keys)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Keys), oReader.ReadElementString());
                                oKeys.RotateLeft = (Microsoft.Xna.Framework.Input.Keys)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Keys), oReader.ReadElementString());
                                oKeys.RotateRight = (Microsoft.Xna.Framework.Input.Keys)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Keys), oReader.ReadElementString());

                                Screen.AdventureModeScreen.oModePlayers[3].Controller = new Controller.Keyboard(oKeys);
                            }
                            else
                            {
                                Controller.GamePad oGamepad = new Controller.GamePad(Microsoft.Xna.Framework.PlayerIndex.Four, Controller.GamePad.DefaultKeys.Copy());
                                oGamepad.ID = (Microsoft.Xna.Framework.PlayerIndex)p4GamepadPlayer;
                                Controller.GamePadKeybinds oPKeys = oGamepad.AssignedKeys;

                                oPKeys.Down = (Microsoft.Xna.Framework.Input.Buttons)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Buttons), oReader.ReadElementString());
                                oPKeys.Left = (Microsoft.Xna.Framework.Input.Buttons)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Buttons), oReader.ReadElementString());
                                oPKeys.Right = (Microsoft.Xna.Framework.Input.Buttons)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Buttons), oReader.ReadElementString());
                                oPKeys.RotateLeft = (Microsoft.Xna.Framework.Input.Buttons)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Buttons), oReader.ReadElementString());
                                oPKeys.RotateRight = (Microsoft.Xna.Framework.Input.Buttons)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Buttons), oReader.ReadElementString());
                                Screen.AdventureModeScreen.oModePlayers[3].Controller = oGamepad;
                            }
                        }
                    }
                }
                oReader.Close();
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing file, a bad number or an unknown key name, is
                // logged to error.log. Values assigned before the failure remain, and players not
                // yet reached keep their default controllers.
                Logger.Log("error.log", ex.ToString());
                if (oReader != null)
                    oReader.Close();
            }
            // These steps run whether or not the file was read, so calibration falls back to the
            // existing back-buffer preferences when settings.xml is missing.
            ActiveGameForm.IsFixedTimeStep = true;
            ResetSizeCalibration();
            // Applies the resolution and full-screen flag after calibration has computed sizes
            // from them.
            GraphicsDeviceManager.ApplyChanges();
        }
        public static Microsoft.Xna.Framework.Vector2 ConvertScreenToWorld(Microsoft.Xna.Framework.Vector2 vector2)
        {
            Microsoft.Xna.Framework.Vector2 oPos;
            oPos = new Microsoft.Xna.Framework.Vector2();

            // The input is divided by 0.825 before the offsets are removed, then converted to cell
            // units. With the 1280 by 720 calibration (offsets 260 and 30, cells of 60), (1000,
            // 500) becomes (1212.12, 606.06) and then about (15.87, 9.60).
            vector2 = vector2 / 0.825f;
            oPos.X = ((vector2.X - _iOffShiftX) / _iCellWidth);
            oPos.Y = ((vector2.Y - _iOffShiftY) / _iCellHeight);

            return oPos;
        }

        public static bool GamerServicesInitialized { get; set; }

        /// <summary>Generate the level borders in the tilt mode for the current level dimension.</summary>
        public static void GenerateTestLevelBordersTiltMode()
        {
            // Works like GenerateTestLevelBorders, but the side walls stop 1.2 short of the bottom
            // edge, leaving openings at the lower corners. Extra vertical segments just outside
            // each side reach to twice the height. With height 11, the sides end at 9.8. The
            // segments 0.01 outside run from 9.8 to 22, and those 0.02 outside from 11.2 to 22.
            CurrentLevel.Borders.Clear();
            CurrentLevel.Borders.Add(new Microsoft.Xna.Framework.Vector4(0, RelativeHeight, RelativeWidth, RelativeHeight));
            CurrentLevel.Borders.Add(new Microsoft.Xna.Framework.Vector4(0, -2, 0, RelativeHeight - 1.2f));
            CurrentLevel.Borders.Add(new Microsoft.Xna.Framework.Vector4(RelativeWidth, -2, RelativeWidth, RelativeHeight - 1.2f));
            CurrentLevel.Borders.Add(new Microsoft.Xna.Framework.Vector4(0, -2, RelativeWidth, -2));

            CurrentLevel.Borders.Add(new Microsoft.Xna.Framework.Vector4(-.02f, RelativeHeight + 0.2f, -.02f, 2 * RelativeHeight));
            CurrentLevel.Borders.Add(new Microsoft.Xna.Framework.Vector4(RelativeWidth + .02f, RelativeHeight + 0.2f, RelativeWidth + .02f, 2 * RelativeHeight));

            CurrentLevel.Borders.Add(new Microsoft.Xna.Framework.Vector4(-.01f, RelativeHeight - 1.2f, -0.01f, 2 * RelativeHeight));
            CurrentLevel.Borders.Add(new Microsoft.Xna.Framework.Vector4(RelativeWidth + 0.01f, RelativeHeight - 1.2f, RelativeWidth + 0.01f, 2 * RelativeHeight));
            Level.ApplyBorders(CurrentLevel, 1, 2);
        }
    }
}
