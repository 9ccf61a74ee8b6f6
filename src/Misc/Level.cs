/*
 * Holds one level's layout and runtime state: XML-serialized lists of borders, enemies, exits,
 * player starts, tetromino spawn columns, a tetromino generator and a grid of level elements
 * stored as columns. ApplyBorders turns the border list into Farseer bodies in the shared physics
 * world and records two of them as the left and right walls. The Draw methods render background,
 * elements and exits through Common's sprite batch, using Common's cell size, offsets and scaling.
 * IntegrateBlock converts a landed tetromino into static grid blocks or, for a bomb, clears the
 * surrounding 3×3 cells. Update counts elapsed seconds against a static counter and exits the game
 * when it runs out.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Vector4 = Microsoft.Xna.Framework.Vector4;
using YAUTLFPSG.Character;
using YAUTLFPSG.Screen;
using YAUTLFPSG.Tetrominoes;

namespace YAUTLFPSG.Misc
{
    public class Level
    {
        public enum BackgroundMode
        {
            Stretch,
            Cut,
            Tile
        }

        private int _iAvailableTime;

        /// <summary>
        /// Static, so shared by every Level; ApplyBorders clears and refills it with one body per
        /// border.
        /// </summary>
        public static List<Body> BorderBodies = new();
        /// <summary>
        /// Source rectangle cut from the background texture in DrawBackGround; only the Cut case of
        /// CalculateBackgroundFitting sets it.
        /// </summary>
        public Rectangle _oBackgroundRectangle;
        /// <summary>
        /// Each Vector4 is a line segment: (X, Y) is the start point and (Z, W) the end point, in
        /// physics-world units.
        /// </summary>
        private List<Vector4> _oBorders = new();
        private Level.BackgroundMode _oBackgroundDrawMode = Level.BackgroundMode.Cut;
        private List<Enemy> _oEnemies = new();
        private List<RectangleF> _oExitLocations = new();

        /// <summary>
        /// Grid stored column first: LevelElements[x].Data[y]; an entry may be null for an empty
        /// cell.
        /// </summary>
        private List<LevelElementColumn> _oLevelElements = new();
        private List<bool> _oPlayerStartDirections = new();
        private List<Point> _oPlayerStartPositions = new();

        private string _sTitle = "";

        private List<int> _oTetrominoSpawnPositions = new();
        private YAUTLFPSG.Tetrominoes.Generator _oTetrominoGenerator;

        /// <summary>
        /// Static references set by ApplyBorders and tagged through UserData with the strings
        /// "LeftBorder" and "RightBorder".
        /// </summary>
        public static Body LeftBorder;
        public static Body RightBorder;
        /// <summary>
        /// Static and initialised once, so the countdown carries over between Level instances
        /// instead of restarting with each level.
        /// </summary>
        private static int iContinueCounter = 10;
        private int iElapsedTime;
        public Texture2D BackgroundTexture;

        [XmlElement("Borders")]
        public List<Vector4> Borders {
            get => _oBorders;
            set => _oBorders = value;
        }

        [XmlElement("Enemies")]
        public List<Enemy> Enemies {
            get => _oEnemies;
            set => _oEnemies = value;
        }

        [XmlAttribute("BackgroundDrawMode")]
        public Level.BackgroundMode BackgroundDrawMode {
            get => _oBackgroundDrawMode;
            // Setting the mode, including during XML deserialization, recomputes the background
            // rectangle from Common's current grid size and scaling.
            set {
                _oBackgroundDrawMode = value;
                CalculateBackgroundFitting();
            }
        }

        [XmlElement("ExitLocation")]
        public List<RectangleF> Exits {
            get => _oExitLocations;
            set => _oExitLocations = value;
        }

        [XmlAttribute("Title")]
        public string Title {
            get => _sTitle;
            set => _sTitle = value;
        }

        [XmlElement("PlayerStartPositions")]
        public List<Point> PlayerStartPositions {
            get => _oPlayerStartPositions;
            set => _oPlayerStartPositions = value;
        }

        [XmlElement("PlayerStartDirections")]
        public List<bool> PlayerStartDirections {
            get => _oPlayerStartDirections;
            set => _oPlayerStartDirections = value;
        }

        [XmlElement("TetrominoSpawnPositions")]
        public List<int> TetrominoSpawnPositions {
            get => _oTetrominoSpawnPositions;
            set => _oTetrominoSpawnPositions = value;
        }

        [XmlElement("TetrominoGenerator")]
        public YAUTLFPSG.Tetrominoes.Generator TetrominoGenerator {
            get => _oTetrominoGenerator;
            set => _oTetrominoGenerator = value;
        }

        [XmlElement("LevelElements")]
        public List<LevelElementColumn> LevelElements {
            get => _oLevelElements;
            set => _oLevelElements = value;
        }

        [XmlAttribute("AvailableTime")]
        public int AvailableTime {
            get => _iAvailableTime;
            set => _iAvailableTime = value;
        }

        /// <summary>
        /// Indexes column first, then row; out-of-range coordinates throw from the underlying
        /// collection.
        /// </summary>
        public LevelElement GetElement(int X, int Y)
        {
            return _oLevelElements[X].Data[Y];
        }

        public void SetElement(int X, int Y, LevelElement NewElement)
        {
            _oLevelElements[X].Data[Y] = NewElement;
        }

        /// <summary>
        /// Rebuilds the static border bodies from a level's border list. Each segment becomes a
        /// two-vertex loop shape in the border collision category that collides with everything.
        /// LeftBorderPosition and RightBorderPosition are indexes into the border list that choose
        /// which bodies become LeftBorder and RightBorder; because of the else-if, an index
        /// matching both is only assigned to LeftBorder.
        /// </summary>
        public static void ApplyBorders(Level oLoadedLevel, int LeftBorderPosition, int RightBorderPosition)
        {
            var BorderCounter = 0;
            BorderBodies.Clear();
            foreach (var Border in oLoadedLevel._oBorders)
            {
                var oVertices = new Vertices(2);
                oVertices.Add(new Vector2(Border.X, Border.Y));
                oVertices.Add(new Vector2(Border.Z, Border.W));
                var oBody = BodyFactory.CreateLoopShape(Common.PhysicsWorld, oVertices);
                oBody.CollisionCategories = Collision.FromType(ColCat.Border);
                oBody.CollidesWith = Category.All;
                // In tilt-cat mode the seventh and eighth borders (indexes 6 and 7) stop colliding
                // with items and players but still block every other category.
                if (YAUTLFPSG.Screen.GameModeScreen.CurrentlyActiveScreen is TiltCatModeScreen)
                    if (BorderCounter == 6 || BorderCounter == 7)
                        oBody.CollidesWith = Category.All & ~Collision.FromType(ColCat.Item) &
                                             ~Collision.FromType(ColCat.Player);
                BorderBodies.Add(oBody);
                if (BorderCounter == LeftBorderPosition)
                {
                    LeftBorder = oBody;
                }
                else if (BorderCounter == RightBorderPosition)
                {
                    RightBorder = oBody;
                }

                BorderCounter += 1;
            }

            LeftBorder.UserData = "LeftBorder";
            RightBorder.UserData = "RightBorder";
        }

        /// <summary>
        /// Adds frame time until a full second has passed, then on the next call decrements the
        /// shared counter and resets the timer, dropping any milliseconds past 1000. Example: at 16
        /// ms per frame the timer reaches 1008 after 63 calls and the 64th call decrements, so
        /// starting from 10 the game exits after roughly ten such seconds.
        /// </summary>
        public void Update(GameTime oGameTime)
        {
            if (iElapsedTime < 1000)
            {
                iElapsedTime += oGameTime.ElapsedGameTime.Milliseconds;
            }
            else
            {
                iContinueCounter -= 1;
                iElapsedTime = 0;
            }

            if (iContinueCounter <= 0)
                Common.ActiveGameForm.Exit();
        }

        /// <summary>
        /// Draws the exit texture once per exit rectangle, centred on the rectangle's middle
        /// converted from cells to screen pixels; the extra 35 texture pixels in the origin lift
        /// the sprite by 35 × Scaling screen pixels.
        /// </summary>
        public void DrawExit()
        {
            foreach (var o in _oExitLocations)
            {
                Common.SpriteBatch.Draw(Textures.Exit,
                    new Vector2(Common.OffShiftX + Common.CellWidth * (o.X + o.Width / 2),
                        Common.OffShiftY + Common.CellHeight * (o.Y + o.Height / 2)), null, Color.White, 0,
                    new Vector2(Textures.Exit.Width / 2, Textures.Exit.Height / 2 + 35), Common.Scaling,
                    SpriteEffects.None, 0);
            }
        }

        public void DrawBackGround()
        {
            if (Textures.CurrentLevelBackground != null)
            {
                // Draws only the part of the texture inside _oBackgroundRectangle at the grid's
                // top-left offset, scaled like the rest of the level.
                Common.SpriteBatch.Draw(Textures.CurrentLevelBackground,
                    new Vector2(Common.OffShiftX, Common.OffShiftY), _oBackgroundRectangle, Color.White, 0,
                    Vector2.Zero, Common.Scaling, SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// Only Cut is handled: the source rectangle becomes the grid's pixel size divided by
        /// Scaling, so once drawn at Scaling it covers exactly the grid area. Stretch and Tile
        /// leave the rectangle as it was.
        /// </summary>
        public void CalculateBackgroundFitting()
        {
            switch (_oBackgroundDrawMode)
            {
                case Level.BackgroundMode.Cut:
                    int _iWidth = 0, _iHeight = 0;
                    try
                    {
                        _iWidth = Convert.ToInt32(Common.RelativeWidth * Common.CellWidth / Common.Scaling);
                        _iHeight = Convert.ToInt32(Common.RelativeHeight * Common.CellHeight / Common.Scaling);
                        Console.WriteLine(_iWidth);
                        Console.WriteLine(_iHeight);
                    }
                    catch (Exception ex)
                    {
                        // When a conversion throws, the error is logged and any dimension not yet
                        // computed stays 0, giving an empty or partial rectangle.
                        Logger.Log("error.log", ex.ToString());
                    }

                    _oBackgroundRectangle = new Rectangle(0, 0, _iWidth, _iHeight);
                    break;
            }
        }

        /// <summary>
        /// Walks the grid from the bottom-right cell to the top-left and draws only Grass elements;
        /// it expects LevelElements to span at least RelativeWidth columns of RelativeHeight
        /// entries.
        /// </summary>
        public void DrawElementsForeground()
        {
            for (var YCounter = Common.RelativeHeight - 1; YCounter >= 0; YCounter -= 1)
                for (var XCounter = Common.RelativeWidth - 1; XCounter >= 0; XCounter -= 1)
                    if (GetElement(XCounter, YCounter) != null &&
                        GetElement(XCounter, YCounter).Type == LevelElement.ElementType.Grass)
                        GetElement(XCounter, YCounter).Draw();
        }

        /// <summary>
        /// Uses the same traversal as DrawElementsForeground but draws every non-Grass element, so
        /// calling this before the foreground pass keeps grass on top.
        /// </summary>
        public void DrawElementsBackground()
        {
            for (var YCounter = Common.RelativeHeight - 1; YCounter >= 0; YCounter -= 1)
                for (var XCounter = Common.RelativeWidth - 1; XCounter >= 0; XCounter -= 1)
                    if (GetElement(XCounter, YCounter) != null &&
                        GetElement(XCounter, YCounter).Type != LevelElement.ElementType.Grass)
                        GetElement(XCounter, YCounter).Draw();
        }

        /// <summary>
        /// Turns a landed tetromino into grid content; returns false only when a sub-block lies
        /// above the top row.
        /// </summary>
        public bool IntegrateBlock(Tetromino oTetromino)
        {
            if (oTetromino.IsBomb)
            {
                Sounds.Explode.Play();
                // The body position minus half a cell, rounded by Convert.ToInt32, gives the
                // bomb's cell; e.g. a bomb at (4.5, 7.5) maps to cell (4, 7) and clears cells 3..5
                // by 6..8.
                var iXCounter1 = Convert.ToInt32(oTetromino.PhysicsBody.Position.X - 0.5f);
                var iYCounter1 = Convert.ToInt32(oTetromino.PhysicsBody.Position.Y - 0.5f);
                for (var iRelativeXCounter = -1; iRelativeXCounter < 2; iRelativeXCounter++)
                {
                    for (var iRelativeYCounter = -1; iRelativeYCounter < 2; iRelativeYCounter++)
                    {
                        var iXCounter = iRelativeXCounter + iXCounter1;
                        var iYCounter = iRelativeYCounter + iYCounter1;
                        // Cells outside the grid and null entries are skipped.
                        if (iXCounter >= 0 && iXCounter < Common.RelativeWidth && iYCounter >= 0 &&
                            iYCounter < Common.RelativeHeight && GetElement(iXCounter, iYCounter) != null)
                        {
                            switch (GetElement(iXCounter, iYCounter).Type)
                            {
                                case LevelElement.ElementType.Crate:
                                case LevelElement.ElementType.Orange:
                                case LevelElement.ElementType.Green:
                                case LevelElement.ElementType.Red:
                                case LevelElement.ElementType.Blue:
                                case LevelElement.ElementType.Yellow:
                                case LevelElement.ElementType.Cyan:
                                case LevelElement.ElementType.Magenta:
                                    // Removes the block's physics body from the world and marks
                                    // the element NULL, while the element object stays in the
                                    // grid. Types not listed are left intact.
                                    if (GetElement(iXCounter, iYCounter).PhysicsBody != null)
                                        Common.PhysicsWorld.RemoveBody(GetElement(iXCounter, iYCounter).PhysicsBody);
                                    GetElement(iXCounter, iYCounter).PhysicsBody = null;
                                    GetElement(iXCounter, iYCounter).Type = LevelElement.ElementType.NULL;
                                    break;
                            }
                        }
                    }
                }

                return true;
            }

            Sounds.SetBlock.Play();
            foreach (var oVector2 in oTetromino.SubBlocks)
            {
                // The cell index is the sub-block centre minus half a cell, rounded, while the
                // block is placed at floor(coordinate) + 0.5; e.g. body X 3.5 with offset -1 gives
                // cell 2 and block centre 2.5.
                var XPosition = Convert.ToInt32(oTetromino.PhysicsBody.Position.X + oVector2.X - 0.5f);
                var YPosition = Convert.ToInt32(oTetromino.PhysicsBody.Position.Y + oVector2.Y - 0.5f);
                // Returning here leaves the sub-blocks handled earlier in the loop already placed
                // in the grid.
                if (YPosition < 0)
                    return false;
                var oBlockPosition = new Vector2(
                    Convert.ToSingle(Math.Floor(oTetromino.PhysicsBody.Position.X + oVector2.X) + 0.5f),
                    Convert.ToSingle(Math.Floor(oTetromino.PhysicsBody.Position.Y + oVector2.Y) + 0.5f));
                if (YAUTLFPSG.Screen.GameModeScreen.CurrentlyActiveScreen is TiltCatModeScreen)
                {
                    // The generator's current colour picks the block type: Lime maps to Green,
                    // DeepPink to Red, DeepSkyBlue to Blue, the others to their same-named types,
                    // and any other colour to Crate.
                    if (_oTetrominoGenerator.CurrentColor.Equals(Color.Orange))
                        SetElement(XPosition, YPosition,
                            LevelElement.CreateBlock(oBlockPosition, BodyType.Static,
                                LevelElement.ElementType.Orange));
                    else if (_oTetrominoGenerator.CurrentColor.Equals(Color.Lime))
                        SetElement(XPosition, YPosition,
                            LevelElement.CreateBlock(oBlockPosition, BodyType.Static,
                                LevelElement.ElementType.Green));
                    else if (_oTetrominoGenerator.CurrentColor.Equals(Color.DeepPink))
                        SetElement(XPosition, YPosition,
                            LevelElement.CreateBlock(oBlockPosition, BodyType.Static,
                                LevelElement.ElementType.Red));
                    else if (_oTetrominoGenerator.CurrentColor.Equals(Color.DeepSkyBlue))
                        SetElement(XPosition, YPosition,
                            LevelElement.CreateBlock(oBlockPosition, BodyType.Static,
                                LevelElement.ElementType.Blue));
                    else if (_oTetrominoGenerator.CurrentColor.Equals(Color.Yellow))
                        SetElement(XPosition, YPosition,
                            LevelElement.CreateBlock(oBlockPosition, BodyType.Static,
                                LevelElement.ElementType.Yellow));
                    else if (_oTetrominoGenerator.CurrentColor.Equals(Color.Cyan))
                        SetElement(XPosition, YPosition,
                            LevelElement.CreateBlock(oBlockPosition, BodyType.Static,
                                LevelElement.ElementType.Cyan));
                    else if (_oTetrominoGenerator.CurrentColor.Equals(Color.Magenta))
                        SetElement(XPosition, YPosition,
                            LevelElement.CreateBlock(oBlockPosition, BodyType.Static,
                                LevelElement.ElementType.Magenta));
                    else
                        SetElement(XPosition, YPosition,
                            LevelElement.CreateBlock(oBlockPosition, BodyType.Static,
                                LevelElement.ElementType.Crate));
                }
                else
                {
                    // Outside tilt-cat mode every placed block is a plain crate.
                    SetElement(XPosition, YPosition,
                        LevelElement.CreateBlock(oBlockPosition, BodyType.Static,
                            LevelElement.ElementType.Crate));
                }

            }

            return true;
        }

        /// <summary>
        /// Overwrites the cell with a static block centred at (X + 0.5, Y + 0.5), the same centring
        /// IntegrateBlock uses.
        /// </summary>
        public void AddElement(int X, int Y, LevelElement.ElementType elementType)
        {
            LevelElements[X].Data[Y] = LevelElement.CreateBlock(new Vector2(X + 0.5f, Y + 0.5f), BodyType.Static,
                elementType);
        }
    }
}
