/*
 * Builds playable levels in code by filling in the level object shared through
 * Common.CurrentLevel. Each builder first asks Common for an empty grid of a fixed size, then sets
 * that level's tetromino generator, timer, background, exits, player starts and spawn columns, and
 * places blocks by column and row. It finishes by calling a Common border helper and returns the
 * shared level. LoadAdventureDemoLevel picks one of twenty-one hand-made 17 by 11 layouts by
 * number. LoadTiltcatDemoLevel builds a single 10 by 12 layout for every number and varies only
 * the time and, for one level, the shape mix. Both builders share GetBasicColors or a local
 * palette for tinting pieces.
 */
using System;
using System.Collections.Generic;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using YAUTLFPSG;
using YAUTLFPSG.Tetrominoes;

namespace YAUTLFPSG.Misc
{
    /// <summary>
    /// Holds only static methods and no fields of its own. All level state lives in
    /// Common.CurrentLevel, so calling any builder here replaces or refills the level that the rest
    /// of the game reads from Common. Two builders must not be run expecting both results to
    /// survive, because the second one writes into the same shared slot as the first.
    /// </summary>
    class Assembly
    {
        /// <summary>
        /// Maps a level number to one hand-built 17 by 11 layout and returns Common.CurrentLevel
        /// once it is filled in. Every case follows the same order: GenerateEmptyLevel first, then
        /// the generator, time, background, exit, start lists, spawn columns, title and block
        /// placement, and GenerateTestLevelBorders last. Keep GenerateEmptyLevel as the first call
        /// in any new case, because every later line writes through Common.CurrentLevel and Exits
        /// is only appended to, never created here.
        /// </summary>
        public static Level LoadAdventureDemoLevel(int CurrentLevelNumber)
        {
            // Numbers 2 to 21 each have their own case. Any other value, including 0, negatives
            // and anything above 21, falls into the shared case 1 / default block, so an
            // out-of-range number quietly loads the first layout instead of failing.
            switch (CurrentLevelNumber)
            {
                case 1:
                // Case 1 and default share this body. A level number with no case of its own
                // therefore gets this flat three-row grass floor, with a raised grass step under
                // the exit on the right.
                default:
                    /// <summary>
                    /// Test level
                    /// </summary>
                    Common.GenerateEmptyLevel(17, 11);
                    // The shape pool holds a single O entry. The generator below therefore has
                    // nothing else to choose from, whatever its selection rule is.
                    List<YAUTLFPSG.Tetrominoes.TetrominoShape> shapesL1 = new List<YAUTLFPSG.Tetrominoes.TetrominoShape>();
                    shapesL1.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.O));
                    // GetBasicColors builds a fresh seven-colour list on each call. The generator
                    // gets its own list and does not share one with any other level. The colour
                    // count is seven here no matter how many shapes the pool holds.
                    Common.CurrentLevel.TetrominoGenerator = new YAUTLFPSG.Tetrominoes.Generator.Random(shapesL1, YAUTLFPSG.Misc.Assembly.GetBasicColors());
                    // Every adventure case sets this same 60000, so time does not vary between
                    // adventure levels. The Tiltcat builder is the one that changes it per level.
                    Common.CurrentLevel.AvailableTime = 60000;
                    Common.CurrentLevel.BackgroundTexture = Textures.Black;
                    // The exit rectangle starts at column 15, row 4 and spans 2 by 2, covering
                    // rows 4 and 5. That places it directly above the 2 by 2 grass block added at
                    // columns 15 to 16, rows 6 to 7 further down.
                    Common.CurrentLevel.Exits.Add(new RectangleF(15f, 4f, 2f, 2f));
                    // A new list replaces whatever GenerateEmptyLevel left here. The four points
                    // are read by index together with PlayerStartDirections, so both lists need
                    // the same length and order. All four starts sit on row 7, directly above the
                    // grass floor that begins at row 8.
                    Common.CurrentLevel.PlayerStartPositions = new List<Point>();
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(1, 7));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(2, 7));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(3, 7));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(4, 7));
                    // One flag per start position, matched by index: entry 0 goes with start (1,
                    // 7), entry 1 with (2, 7), and so on. All four are true here, as in the other
                    // cases whose starts sit at the left side of the grid.
                    Common.CurrentLevel.PlayerStartDirections = new List<bool>();
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    // The four spawn values 3, 7, 11 and 15 are column indexes inside the 17-wide
                    // grid. Every adventure case uses this same set except case 15, which uses 3,
                    // 6, 9 and 12.
                    Common.CurrentLevel.TetrominoSpawnPositions = new List<int>();
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(3);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(7);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(11);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(15);
                    Common.CurrentLevel.Title = "Test level";
                    // Three loops fill rows 8, 9 and 10 across all 17 columns (0 to 16). The first
                    // argument of AddElement is the column and the second is the row, and row 10
                    // is the last row of the 11-row grid. Players standing on row 7 therefore rest
                    // on top of this floor.
                    for (int i = 0; i < 17; i++)
                    {
                        Common.CurrentLevel.AddElement(i, 8, LevelElement.ElementType.Grass);
                    }
                    for (int i = 0; i < 17; i++)
                    {
                        Common.CurrentLevel.AddElement(i, 9, LevelElement.ElementType.Grass);
                    }
                    for (int i = 0; i < 17; i++)
                    {
                        Common.CurrentLevel.AddElement(i, 10, LevelElement.ElementType.Grass);
                    }
                    // The prison element goes into cell (1, 7), the same cell as the first entry
                    // in PlayerStartPositions.
                    Common.CurrentLevel.AddElement(1, 7, LevelElement.ElementType.Prison);
                    // These four calls raise a 2 by 2 grass block at columns 15 to 16, rows 6 to
                    // 7. The exit rectangle set above sits directly on top of it at rows 4 to 5.
                    Common.CurrentLevel.AddElement(15, 7, LevelElement.ElementType.Grass);
                    Common.CurrentLevel.AddElement(16, 7, LevelElement.ElementType.Grass);
                    Common.CurrentLevel.AddElement(15, 6, LevelElement.ElementType.Grass);
                    Common.CurrentLevel.AddElement(16, 6, LevelElement.ElementType.Grass);
                    // Every case calls the border helper last, after its own blocks are placed.
                    // Any new case should keep that order so the border is added on top of the
                    // finished layout.
                    Common.GenerateTestLevelBorders();
                    
                    // Without this break the code would fall through into case 2's body and
                    // rebuild the level from scratch, so each case must end with one.
                    break;
                case 2:
                    /// <summary>
                    /// Test level
                    /// </summary>
                    Common.GenerateEmptyLevel(17, 11);
                    List<YAUTLFPSG.Tetrominoes.TetrominoShape> shapesL2 = new List<YAUTLFPSG.Tetrominoes.TetrominoShape>();
                    // The pool is I3 followed by O and is handed to an Ordered generator. The
                    // order of these Add calls is the order that generator receives, so swapping
                    // them changes which piece the level presents first.
                    shapesL2.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.I3));
                    shapesL2.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.O));
                    Common.CurrentLevel.TetrominoGenerator = new YAUTLFPSG.Tetrominoes.Generator.Ordered(shapesL2, YAUTLFPSG.Misc.Assembly.GetBasicColors());
                    Common.CurrentLevel.AvailableTime = 60000;
                    Common.CurrentLevel.BackgroundTexture = Textures.Black;
                    // The exit covers columns 15 to 16, rows 6 to 7. It rests on the brick floor
                    // that starts at row 8.
                    Common.CurrentLevel.Exits.Add(new RectangleF(15f, 6f, 2f, 2f));
                    Common.CurrentLevel.PlayerStartPositions = new List<Point>();
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(1, 7));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(2, 7));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(3, 7));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(4, 7));
                    Common.CurrentLevel.PlayerStartDirections = new List<bool>();
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.TetrominoSpawnPositions = new List<int>();
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(3);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(7);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(11);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(15);
                    Common.CurrentLevel.Title = "Test level";
                    // Rows 8 and 9 skip column 8, while row 10 is filled across. This leaves a
                    // one-column pit, two rows deep, in the middle of the floor. For example, i =
                    // 8 fails the i != 8 test and is never added on these two rows.
                    for (int i = 0; i < 17; i++)
                    {
                        if (i != 8)
                            Common.CurrentLevel.AddElement(i, 8, LevelElement.ElementType.Brick);
                    }
                    for (int i = 0; i < 17; i++)
                    {
                        if (i != 8)
                            Common.CurrentLevel.AddElement(i, 9, LevelElement.ElementType.Brick);
                    }
                    // Row 10 has no gap, so the pit above column 8 has a solid bottom.
                    for (int i = 0; i < 17; i++)
                    {
                        Common.CurrentLevel.AddElement(i, 10, LevelElement.ElementType.Brick);
                    }
                    // Two bricks at column 5, rows 6 and 7, form a wall two high. It stands
                    // between the four starts at columns 1 to 4 and the exit on the right.
                    Common.CurrentLevel.AddElement(5, 7, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(5, 6, LevelElement.ElementType.Brick);
                    Common.GenerateTestLevelBorders();
                    
                    break;
                case 3:
                    /// <summary>
                    /// Test level
                    /// </summary>
                    Common.GenerateEmptyLevel(17, 11);
                    List<YAUTLFPSG.Tetrominoes.TetrominoShape> shapesL3 = new List<YAUTLFPSG.Tetrominoes.TetrominoShape>();
                    // Bomb is listed before O in this Ordered pool. That order is what the
                    // generator receives, so a bomb piece comes ahead of the O in the sequence it
                    // is given.
                    shapesL3.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.Bomb));
                    shapesL3.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.O));
                    Common.CurrentLevel.TetrominoGenerator = new YAUTLFPSG.Tetrominoes.Generator.Ordered(shapesL3, YAUTLFPSG.Misc.Assembly.GetBasicColors());
                    Common.CurrentLevel.AvailableTime = 60000;
                    Common.CurrentLevel.BackgroundTexture = Textures.Black;
                    Common.CurrentLevel.Exits.Add(new RectangleF(15f, 6f, 2f, 2f));
                    // These starts form two stacked pairs in the left corner: columns 0 to 1 on
                    // row 7 and columns 0 to 1 on row 5. The crates placed below sit over each
                    // pair.
                    Common.CurrentLevel.PlayerStartPositions = new List<Point>();
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(0, 7));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(1, 7));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(0, 5));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(1, 5));
                    Common.CurrentLevel.PlayerStartDirections = new List<bool>();
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.TetrominoSpawnPositions = new List<int>();
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(3);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(7);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(11);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(15);
                    Common.CurrentLevel.Title = "Test level";
                    for (int i = 0; i < 17; i++)
                    {
                        Common.CurrentLevel.AddElement(i, 8, LevelElement.ElementType.Brick);
                    }
                    for (int i = 0; i < 17; i++)
                    {
                        Common.CurrentLevel.AddElement(i, 9, LevelElement.ElementType.Brick);
                    }
                    for (int i = 0; i < 17; i++)
                    {
                        Common.CurrentLevel.AddElement(i, 10, LevelElement.ElementType.Brick);
                    }
                    // The crates form a cage around the start pairs. Row 4 spans columns 0 to 3,
                    // column 3 runs down rows 5 to 7, and (0, 6) and (1, 6) form a shelf between
                    // the two pairs. The players at row 5 sit under the row-4 crates, and the
                    // players at row 7 sit under the row-6 shelf.
                    Common.CurrentLevel.AddElement(0, 4, LevelElement.ElementType.Crate);
                    Common.CurrentLevel.AddElement(1, 4, LevelElement.ElementType.Crate);
                    Common.CurrentLevel.AddElement(2, 4, LevelElement.ElementType.Crate);
                    Common.CurrentLevel.AddElement(3, 4, LevelElement.ElementType.Crate);
                    Common.CurrentLevel.AddElement(3, 5, LevelElement.ElementType.Crate);
                    Common.CurrentLevel.AddElement(3, 6, LevelElement.ElementType.Crate);
                    Common.CurrentLevel.AddElement(3, 7, LevelElement.ElementType.Crate);
                    Common.CurrentLevel.AddElement(0, 6, LevelElement.ElementType.Crate);
                    Common.CurrentLevel.AddElement(1, 6, LevelElement.ElementType.Crate);
                    Common.GenerateTestLevelBorders();
                    
                    break;
                case 4:
                    // From this case on the summary comment is absent, but the body follows the
                    // same order as cases 1 to 3.
                    Common.GenerateEmptyLevel(17, 11);
                    List<YAUTLFPSG.Tetrominoes.TetrominoShape> shapesL4 = new List<YAUTLFPSG.Tetrominoes.TetrominoShape>();
                    shapesL4.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.O));
                    Common.CurrentLevel.TetrominoGenerator = new YAUTLFPSG.Tetrominoes.Generator.Random(shapesL4, YAUTLFPSG.Misc.Assembly.GetBasicColors());
                    Common.CurrentLevel.AvailableTime = 60000;
                    Common.CurrentLevel.BackgroundTexture = Textures.Black;
                    // The exit covers columns 0 to 1, rows 2 to 3. That puts it at the top left,
                    // above the grass staircase built below, while the players start at the bottom
                    // right.
                    Common.CurrentLevel.Exits.Add(new RectangleF(0f, 2f, 2f, 2f));
                    // All four starts sit on row 9 along the right edge (columns 16 down to 13).
                    // All their direction flags are false, the value used in the cases whose
                    // starts are at the right side.
                    Common.CurrentLevel.PlayerStartPositions = new List<Point>();
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(16, 9));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(15, 9));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(14, 9));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(13, 9));
                    Common.CurrentLevel.PlayerStartDirections = new List<bool>();
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.TetrominoSpawnPositions = new List<int>();
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(3);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(7);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(11);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(15);
                    Common.CurrentLevel.Title = "Test level";
                    for (int i = 0; i < 17; i++)
                    {
                        // This loop and the next ones write grid cells directly instead of calling
                        // AddElement. LevelElements is indexed by column and Data by row. Each
                        // block is a static Farseer body centred half a unit into its cell, so
                        // column i gets x = i + 0.5. Rows are counted up from the bottom through
                        // Common.RelativeHeight: if that equals the 11-row height, RelativeHeight
                        // - 1 is row 10 and the whole bottom row gets grass.
                        Common.CurrentLevel.LevelElements[i].Data[Common.RelativeHeight - 1] =
                        LevelElement.CreateBlock(new Vector2((float)i + 0.5f, (float)(Common.RelativeHeight - 1) + 0.5f), BodyType.Static, LevelElement.ElementType.Grass);
                    }
                    // The second row up (row 9 if RelativeHeight is 11) is filled only in columns
                    // 0 to 7. The SpikeRight added next at (8, 9) then sits at the right end of
                    // that run.
                    for (int i = 0; i < 8; i++)
                    {
                        Common.CurrentLevel.LevelElements[i].Data[Common.RelativeHeight - 2] =
                        LevelElement.CreateBlock(new Vector2((float)i + 0.5f, (float)(Common.RelativeHeight - 2) + 0.5f), BodyType.Static, LevelElement.ElementType.Grass);
                    }
                    // This spike uses AddElement with an absolute row, while the staircase steps
                    // use RelativeHeight offsets. The spike lines up with the end of the run only
                    // while RelativeHeight stays 11, so changing the grid height would move the
                    // steps but not the spikes.
                    Common.CurrentLevel.AddElement(8, 9, LevelElement.ElementType.SpikeRight);
                    // The third row up spans columns 0 to 8 and the fourth row up spans columns 0
                    // to 3. With RelativeHeight at 11 these are rows 8 and 7, so the next spike at
                    // (4, 7) ends the row-7 run the same way as the first spike.
                    for (int i = 0; i < 9; i++)
                    {
                        Common.CurrentLevel.LevelElements[i].Data[Common.RelativeHeight - 3] =
                        LevelElement.CreateBlock(new Vector2((float)i + 0.5f, (float)(Common.RelativeHeight - 3) + 0.5f), BodyType.Static, LevelElement.ElementType.Grass);
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        Common.CurrentLevel.LevelElements[i].Data[Common.RelativeHeight - 4] =
                        LevelElement.CreateBlock(new Vector2((float)i + 0.5f, (float)(Common.RelativeHeight - 4) + 0.5f), BodyType.Static, LevelElement.ElementType.Grass);
                    }
                    // This is the second of the three SpikeRight hazards, each placed one cell
                    // right of the last block in a shorter step. In order the three are at (8, 9),
                    // (4, 7) and (2, 5).
                    Common.CurrentLevel.AddElement(4, 7, LevelElement.ElementType.SpikeRight);
                    // The fifth and sixth rows up span columns 0 to 4 and 0 to 1. At
                    // RelativeHeight 11 these are rows 6 and 5, so the spike at (2, 5) again sits
                    // just past the shorter run.
                    for (int i = 0; i < 5; i++)
                    {
                        Common.CurrentLevel.LevelElements[i].Data[Common.RelativeHeight - 5] =
                        LevelElement.CreateBlock(new Vector2((float)i + 0.5f, (float)(Common.RelativeHeight - 5) + 0.5f), BodyType.Static, LevelElement.ElementType.Grass);
                    }
                    for (int i = 0; i < 2; i++)
                    {
                        Common.CurrentLevel.LevelElements[i].Data[Common.RelativeHeight - 6] =
                        LevelElement.CreateBlock(new Vector2((float)i + 0.5f, (float)(Common.RelativeHeight - 6) + 0.5f), BodyType.Static, LevelElement.ElementType.Grass);
                    }
                    Common.CurrentLevel.AddElement(2, 5, LevelElement.ElementType.SpikeRight);
                    // The seventh row up (row 4 at height 11) spans columns 0 to 2. It forms the
                    // top step, directly under the exit rectangle at rows 2 to 3.
                    for (int i = 0; i < 3; i++)
                    {
                        Common.CurrentLevel.LevelElements[i].Data[Common.RelativeHeight - 7] =
                        LevelElement.CreateBlock(new Vector2((float)i + 0.5f, (float)(Common.RelativeHeight - 7) + 0.5f), BodyType.Static, LevelElement.ElementType.Grass);
                    }
                    // Two cloud blocks near the top right, at (15, 1) and (13, 2). They are the
                    // only elements on that side above the floor.
                    Common.CurrentLevel.AddElement(15, 1, LevelElement.ElementType.Cloud);
                    Common.CurrentLevel.AddElement(13, 2, LevelElement.ElementType.Cloud);
                    Common.GenerateTestLevelBorders();

                    break;
                case 5:
                    Common.GenerateEmptyLevel(17, 11);
                    List<YAUTLFPSG.Tetrominoes.TetrominoShape> shapesL5 = new List<YAUTLFPSG.Tetrominoes.TetrominoShape>();
                    // This Ordered pool has seven entries: L2, L2, O, L2, L2, O, Bomb. Duplicates
                    // are deliberate list entries, so the generator receives L2 four times and O
                    // twice, in exactly this sequence.
                    shapesL5.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.L2));
                    shapesL5.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.L2));
                    shapesL5.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.O));
                    shapesL5.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.L2));
                    shapesL5.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.L2));
                    shapesL5.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.O));
                    shapesL5.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.Bomb));
                    Common.CurrentLevel.TetrominoGenerator = new YAUTLFPSG.Tetrominoes.Generator.Ordered(shapesL5, YAUTLFPSG.Misc.Assembly.GetBasicColors());
                    Common.CurrentLevel.AvailableTime = 60000;
                    Common.CurrentLevel.BackgroundTexture = Textures.Black;
                    Common.CurrentLevel.Exits.Add(new RectangleF(0f, 2f, 2f, 2f));
                    Common.CurrentLevel.PlayerStartPositions = new List<Point>();
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(16, 9));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(15, 9));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(14, 9));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(13, 9));
                    Common.CurrentLevel.PlayerStartDirections = new List<bool>();
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.TetrominoSpawnPositions = new List<int>();
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(3);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(7);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(11);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(15);
                    Common.CurrentLevel.Title = "Test level";
                    for (int i = 0; i < 17; i++)
                    {
                        // This writes the bottom row directly with static brick bodies, using the
                        // same column-and-RelativeHeight scheme as case 4. The rest of the layout
                        // then uses AddElement with absolute rows.
                        Common.CurrentLevel.LevelElements[i].Data[Common.RelativeHeight - 1] =
                        LevelElement.CreateBlock(new Vector2((float)i + 0.5f, (float)(Common.RelativeHeight - 1) + 0.5f), BodyType.Static, LevelElement.ElementType.Brick);
                    }
                    // A two-high brick post at column 10, rows 8 and 9, standing on the floor
                    // between the right-side starts and the steps to the left.
                    Common.CurrentLevel.AddElement(10, 9, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(10, 8, LevelElement.ElementType.Brick);
                    // This loop fills columns 0 to 8 on rows 9 and 8, giving a first step two rows
                    // high. Column 9 stays open between this step and the post at column 10.
                    for (int i = 0; i < 9; i++)
                    {
                        Common.CurrentLevel.AddElement(i, 9, LevelElement.ElementType.Brick);
                        Common.CurrentLevel.AddElement(i, 8, LevelElement.ElementType.Brick);
                    }
                    // A second post at column 6, rows 6 and 7, standing on top of the first step.
                    Common.CurrentLevel.AddElement(6, 7, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(6, 6, LevelElement.ElementType.Brick);
                    // Columns 0 to 4 on rows 7 and 6 make the second step, with column 5 left open
                    // beside the post. The exit at columns 0 to 1, rows 2 to 3 sits above this
                    // step.
                    for (int i = 0; i < 5; i++)
                    {
                        Common.CurrentLevel.AddElement(i, 7, LevelElement.ElementType.Brick);
                        Common.CurrentLevel.AddElement(i, 6, LevelElement.ElementType.Brick);
                    }
                    Common.GenerateTestLevelBorders();

                    break;
                case 6:
                    Common.GenerateEmptyLevel(17, 11);
                    List<YAUTLFPSG.Tetrominoes.TetrominoShape> shapesL6 = new List<YAUTLFPSG.Tetrominoes.TetrominoShape>();
                    // The pool holds only I2, and the generator is Random. With one entry there is
                    // nothing else to pick, so the level always offers the same shape.
                    shapesL6.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.I2));
                    Common.CurrentLevel.TetrominoGenerator = new YAUTLFPSG.Tetrominoes.Generator.Random(shapesL6, YAUTLFPSG.Misc.Assembly.GetBasicColors());
                    Common.CurrentLevel.AvailableTime = 60000;
                    Common.CurrentLevel.BackgroundTexture = Textures.Black;
                    Common.CurrentLevel.Exits.Add(new RectangleF(15f, 0f, 2f, 2f));
                    Common.CurrentLevel.PlayerStartPositions = new List<Point>();
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(0, 9));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(1, 9));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(2, 9));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(3, 9));
                    Common.CurrentLevel.PlayerStartDirections = new List<bool>();
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.TetrominoSpawnPositions = new List<int>();
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(3);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(7);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(11);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(15);
                    Common.CurrentLevel.Title = "Test level";
                    for (int i = 0; i < 17; i++)
                    {
                        Common.CurrentLevel.AddElement(i, 10, LevelElement.ElementType.Grass);
                    }
                    // Six clouds climb from the floor toward the top right: (2, 8), (13, 8), (8,
                    // 7), (5, 4), (11, 4) and (15, 3). The last one is two rows below the exit at
                    // columns 15 to 16, rows 0 to 1.
                    Common.CurrentLevel.AddElement(2, 8, LevelElement.ElementType.Cloud);
                    Common.CurrentLevel.AddElement(13, 8, LevelElement.ElementType.Cloud);
                    Common.CurrentLevel.AddElement(8, 7, LevelElement.ElementType.Cloud);
                    Common.CurrentLevel.AddElement(5, 4, LevelElement.ElementType.Cloud);
                    Common.CurrentLevel.AddElement(11, 4, LevelElement.ElementType.Cloud);
                    Common.CurrentLevel.AddElement(15, 3, LevelElement.ElementType.Cloud);
                    Common.GenerateTestLevelBorders();

                    break;
                case 7:
                    Common.GenerateEmptyLevel(17, 11);
                    List<YAUTLFPSG.Tetrominoes.TetrominoShape> shapesL7 = new List<YAUTLFPSG.Tetrominoes.TetrominoShape>();
                    // Bomb and O are the only two entries, handed to a Random generator. This is
                    // the same pool as case 18, which reuses this layout idea.
                    shapesL7.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.Bomb));
                    shapesL7.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.O));
                    Common.CurrentLevel.TetrominoGenerator = new YAUTLFPSG.Tetrominoes.Generator.Random(shapesL7, YAUTLFPSG.Misc.Assembly.GetBasicColors());
                    Common.CurrentLevel.AvailableTime = 60000;
                    Common.CurrentLevel.BackgroundTexture = Textures.Black;
                    Common.CurrentLevel.Exits.Add(new RectangleF(0f, 8f, 2f, 2f));
                    Common.CurrentLevel.PlayerStartPositions = new List<Point>();
                    // The four starts are at the top-left, on row 0, columns 0 to 3. That is above
                    // the grass shelf built on row 5, while the exit at rows 8 to 9 lies below
                    // that shelf.
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(0, 0));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(1, 0));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(2, 0));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(3, 0));
                    Common.CurrentLevel.PlayerStartDirections = new List<bool>();
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.TetrominoSpawnPositions = new List<int>();
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(3);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(7);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(11);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(15);
                    Common.CurrentLevel.Title = "Test level";
                    // The loop runs over all 17 columns but only adds grass where i < 14. So row 5
                    // covers columns 0 to 13 and leaves columns 14 to 16 open at the right end.
                    for (int i = 0; i < 17; i++)
                    {
                        if (i < 14)
                        {
                            Common.CurrentLevel.AddElement(i, 5, LevelElement.ElementType.Grass);
                        }
                    }
                    // For i < 14 row 10 gets brick; for columns 14 to 16 it gets SpikeUp. The
                    // spikes therefore sit directly below the opening left in row 5.
                    for (int i = 0; i < 17; i++)
                    {
                        if (i < 14)
                        {
                            Common.CurrentLevel.AddElement(i, 10, LevelElement.ElementType.Brick);
                        }
                        else
                        {
                            Common.CurrentLevel.AddElement(i, 10, LevelElement.ElementType.SpikeUp);
                        }
                    }
                    // A crate column at column 2, rows 6 to 9, stands between the lower area and
                    // the exit. The exit covers columns 0 to 1, rows 8 to 9, just left of this
                    // column.
                    Common.CurrentLevel.AddElement(2, 6, LevelElement.ElementType.Crate);
                    Common.CurrentLevel.AddElement(2, 7, LevelElement.ElementType.Crate);
                    Common.CurrentLevel.AddElement(2, 8, LevelElement.ElementType.Crate);
                    Common.CurrentLevel.AddElement(2, 9, LevelElement.ElementType.Crate);
                    Common.GenerateTestLevelBorders();

                    break;
                case 8:
                    Common.GenerateEmptyLevel(17, 11);
                    List<YAUTLFPSG.Tetrominoes.TetrominoShape> shapesL8 = new List<YAUTLFPSG.Tetrominoes.TetrominoShape>();
                    // These seven shapes (L, S, S2, J, O2, I, T) are the same first seven entries
                    // the Tiltcat builder uses, in the same order.
                    shapesL8.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.L));
                    shapesL8.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.S));
                    shapesL8.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.S2));
                    shapesL8.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.J));
                    shapesL8.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.O2));
                    shapesL8.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.I));
                    shapesL8.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.T));
                    Common.CurrentLevel.TetrominoGenerator = new YAUTLFPSG.Tetrominoes.Generator.Random(shapesL8, YAUTLFPSG.Misc.Assembly.GetBasicColors());
                    Common.CurrentLevel.AvailableTime = 60000;
                    Common.CurrentLevel.BackgroundTexture = Textures.Black;
                    Common.CurrentLevel.Exits.Add(new RectangleF(0f, 2f, 2f, 2f));
                    Common.CurrentLevel.PlayerStartPositions = new List<Point>();
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(16, 9));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(15, 9));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(14, 9));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(13, 9));
                    Common.CurrentLevel.PlayerStartDirections = new List<bool>();
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.TetrominoSpawnPositions = new List<int>();
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(3);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(7);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(11);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(15);
                    Common.CurrentLevel.Title = "Test level";
                    // Only a grass floor on row 10 is placed. The open grid and the seven-shape
                    // pool make up the whole layout besides the borders.
                    for (int i = 0; i < 17; i++)
                    {
                        Common.CurrentLevel.AddElement(i, 10, LevelElement.ElementType.Grass);
                    }
                    Common.GenerateTestLevelBorders();
                    
                    break;
                case 9:
                    Common.GenerateEmptyLevel(17, 11);
                    List<YAUTLFPSG.Tetrominoes.TetrominoShape> shapesL9 = new List<YAUTLFPSG.Tetrominoes.TetrominoShape>();
                    shapesL9.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.L));
                    shapesL9.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.J));
                    Common.CurrentLevel.TetrominoGenerator = new YAUTLFPSG.Tetrominoes.Generator.Ordered(shapesL9, YAUTLFPSG.Misc.Assembly.GetBasicColors());
                    Common.CurrentLevel.AvailableTime = 60000;
                    Common.CurrentLevel.BackgroundTexture = Textures.Black;
                    // The exit covers columns 8 to 9, rows 8 to 9. That is just above the row of
                    // spikes added on row 10.
                    Common.CurrentLevel.Exits.Add(new RectangleF(8f, 8f, 2f, 2f));
                    Common.CurrentLevel.PlayerStartPositions = new List<Point>();
                    // The starts are listed out of column order: 6, 9, 7, 10 on row 1. Their flags
                    // in the next list are false, true, false, true, so the two left-of-centre
                    // starts (6 and 7) get false and the two right-of-centre starts (9 and 10) get
                    // true.
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(6, 1));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(9, 1));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(7, 1));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(10, 1));
                    Common.CurrentLevel.PlayerStartDirections = new List<bool>();
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.TetrominoSpawnPositions = new List<int>();
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(3);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(7);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(11);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(15);
                    Common.CurrentLevel.Title = "Test level";
                    // The whole of row 10 is SpikeUp, so there is no solid floor in this layout.
                    for (int i = 0; i < 17; i++)
                    {
                        Common.CurrentLevel.AddElement(i, 10, LevelElement.ElementType.SpikeUp);
                    }
                    // Row 3 is brick from column 2 to column 14. The starts on row 1 stand above
                    // it, and columns 0 to 1 and 15 to 16 stay open at the ends.
                    for (int i = 2; i < 15; i++)
                    {
                        Common.CurrentLevel.AddElement(i, 3, LevelElement.ElementType.Brick);
                    }
                    // Bricks at (8, 1) and (8, 2) form a divider on top of the row-3 shelf. It
                    // separates starts 6 and 7 from starts 9 and 10.
                    Common.CurrentLevel.AddElement(8, 1, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(8, 2, LevelElement.ElementType.Brick);
                    Common.GenerateTestLevelBorders();

                    break;
                case 10:
                    Common.GenerateEmptyLevel(17, 11);
                    List<YAUTLFPSG.Tetrominoes.TetrominoShape> shapesL10 = new List<YAUTLFPSG.Tetrominoes.TetrominoShape>();
                    shapesL10.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.I));
                    shapesL10.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.I));
                    shapesL10.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.O));
                    Common.CurrentLevel.TetrominoGenerator = new YAUTLFPSG.Tetrominoes.Generator.Random(shapesL10, YAUTLFPSG.Misc.Assembly.GetBasicColors());
                    Common.CurrentLevel.AvailableTime = 60000;
                    Common.CurrentLevel.BackgroundTexture = Textures.Black;
                    Common.CurrentLevel.Exits.Add(new RectangleF(15f, 2f, 2f, 2f));
                    Common.CurrentLevel.PlayerStartPositions = new List<Point>();
                    // The starts form two pairs at the left edge: columns 0 to 1 on row 3 above
                    // the row-4 bricks, and columns 0 to 1 on row 1 above the bricks added at row
                    // 2.
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(0, 3));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(1, 3));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(0, 1));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(1, 1));
                    Common.CurrentLevel.PlayerStartDirections = new List<bool>();
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.TetrominoSpawnPositions = new List<int>();
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(3);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(7);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(11);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(15);
                    Common.CurrentLevel.Title = "Test level";
                    // Columns 3, 4, 6, 7, 9, 10, 12 and 13 are pit columns. Row 10 gets SpikeUp
                    // there and brick everywhere else, and the loops for rows 9 to 5 skip the same
                    // columns. The result is four two-wide spike pits separated by brick pillars
                    // at columns 5, 8 and 11.
                    for (int i = 0; i < 17; i++)
                    {
                        if (i == 3 || i == 4 || i == 6 || i == 7 || i == 9 || i == 10 || i == 12 || i == 13)
                        {
                            Common.CurrentLevel.AddElement(i, 10, LevelElement.ElementType.SpikeUp);
                        }
                        else
                        {
                            Common.CurrentLevel.AddElement(i, 10, LevelElement.ElementType.Brick);
                        }
                    }
                    // The same exclusion list is repeated for rows 9, 8, 7 and 6. If a pit column
                    // is changed, it has to be changed in each of these conditions and in the
                    // row-10 test to keep the pits straight.
                    for (int i = 0; i < 17; i++)
                    {
                        if (i != 3 && i != 4 && i != 6 && i != 7 && i != 9 && i != 10 && i != 12 && i != 13)
                        {
                            Common.CurrentLevel.AddElement(i, 9, LevelElement.ElementType.Brick);
                        }
                    }
                    for (int i = 0; i < 17; i++)
                    {
                        if (i != 3 && i != 4 && i != 6 && i != 7 && i != 9 && i != 10 && i != 12 && i != 13)
                        {
                            Common.CurrentLevel.AddElement(i, 8, LevelElement.ElementType.Brick);
                        }
                    }
                    for (int i = 0; i < 17; i++)
                    {
                        if (i != 3 && i != 4 && i != 6 && i != 7 && i != 9 && i != 10 && i != 12 && i != 13)
                        {
                            Common.CurrentLevel.AddElement(i, 7, LevelElement.ElementType.Brick);
                        }
                    }
                    for (int i = 0; i < 17; i++)
                    {
                        if (i != 3 && i != 4 && i != 6 && i != 7 && i != 9 && i != 10 && i != 12 && i != 13)
                        {
                            Common.CurrentLevel.AddElement(i, 6, LevelElement.ElementType.Brick);
                        }
                    }
                    // Row 5 also skips column 8. Tracing it: for i = 8 the added i != 8 test
                    // fails, so the middle pillar stops at row 6 while the pillars at columns 5
                    // and 11 reach row 5.
                    for (int i = 0; i < 17; i++)
                    {
                        if (i != 3 && i != 4 && i != 6 && i != 7 && i != 8 && i != 9 && i != 10 && i != 12 && i != 13)
                        {
                            Common.CurrentLevel.AddElement(i, 5, LevelElement.ElementType.Brick);
                        }
                    }
                    // Row 4 only gets bricks where i < 3 or i > 13, that is columns 0 to 2 and 14
                    // to 16. These are the ledges at each side over the pit field, and the exit at
                    // columns 15 to 16, rows 2 to 3 sits on the right one.
                    for (int i = 0; i < 17; i++)
                    {
                        if (i < 3 || i > 13)
                        {
                            Common.CurrentLevel.AddElement(i, 4, LevelElement.ElementType.Brick);
                        }
                    }
                    // Bricks at (0, 2) and (1, 2) form a small ledge that the upper start pair on
                    // row 1 stands on.
                    Common.CurrentLevel.AddElement(0, 2, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(1, 2, LevelElement.ElementType.Brick);
                    Common.GenerateTestLevelBorders();

                    break;
                case 11:
                    Common.GenerateEmptyLevel(17, 11);
                    List<YAUTLFPSG.Tetrominoes.TetrominoShape> shapesL11 = new List<YAUTLFPSG.Tetrominoes.TetrominoShape>();
                    shapesL11.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.I));
                    shapesL11.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.I2));
                    shapesL11.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.Bomb));
                    shapesL11.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.Bomb));
                    shapesL11.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.Bomb));
                    shapesL11.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.Bomb));
                    shapesL11.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.Bomb));
                    shapesL11.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.Bomb));
                    Common.CurrentLevel.TetrominoGenerator = new YAUTLFPSG.Tetrominoes.Generator.Random(shapesL11, YAUTLFPSG.Misc.Assembly.GetBasicColors());
                    Common.CurrentLevel.AvailableTime = 60000;
                    Common.CurrentLevel.BackgroundTexture = Textures.Black;
                    // The exit covers columns 3 to 4, rows 9 to 10. Those cells fall inside the
                    // solid crate block the nested loop fills below, so the exit starts out
                    // covered.
                    Common.CurrentLevel.Exits.Add(new RectangleF(3f, 9f, 2f, 2f));
                    Common.CurrentLevel.PlayerStartPositions = new List<Point>();
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(0, 1));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(1, 1));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(2, 1));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(3, 1));
                    Common.CurrentLevel.PlayerStartDirections = new List<bool>();
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.TetrominoSpawnPositions = new List<int>();
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(3);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(7);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(11);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(15);
                    Common.CurrentLevel.Title = "Test level";
                    // The outer loop walks rows 3 to 10 and the inner loop walks all 17 columns,
                    // so AddElement receives (j, i) as column, row. That places 8 × 17 = 136
                    // crates, filling every cell from row 3 to the bottom. The starts on row 1 are
                    // above this mass.
                    for (int i = 3; i < 11; i++)
                    {
                        for (int j = 0; j < 17; j++)
                        {
                            Common.CurrentLevel.AddElement(j, i, LevelElement.ElementType.Crate);
                        }
                    }
                    Common.GenerateTestLevelBorders();

                    break;
                case 12:
                    Common.GenerateEmptyLevel(17, 11);
                    List<YAUTLFPSG.Tetrominoes.TetrominoShape> shapesL12 = new List<YAUTLFPSG.Tetrominoes.TetrominoShape>();
                    // Seven entries for a Random generator: two Bomb, then L2, J2, I2, V and X.
                    shapesL12.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.Bomb));
                    shapesL12.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.Bomb));
                    shapesL12.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.L2));
                    shapesL12.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.J2));
                    shapesL12.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.I2));
                    shapesL12.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.V));
                    shapesL12.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.X));
                    Common.CurrentLevel.TetrominoGenerator = new YAUTLFPSG.Tetrominoes.Generator.Random(shapesL12, YAUTLFPSG.Misc.Assembly.GetBasicColors());
                    Common.CurrentLevel.AvailableTime = 60000;
                    Common.CurrentLevel.BackgroundTexture = Textures.Black;
                    Common.CurrentLevel.Exits.Add(new RectangleF(5f, 1f, 2f, 2f));
                    Common.CurrentLevel.PlayerStartPositions = new List<Point>();
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(0, 9));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(1, 9));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(2, 9));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(3, 9));
                    Common.CurrentLevel.PlayerStartDirections = new List<bool>();
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.TetrominoSpawnPositions = new List<int>();
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(3);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(7);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(11);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(15);
                    Common.CurrentLevel.Title = "Test level";
                    for (int i = 0; i < 17; i++)
                    {
                        Common.CurrentLevel.AddElement(i, 10, LevelElement.ElementType.Grass);
                    }
                    // Two clouds at (5, 3) and (6, 3) sit directly below the exit, which covers
                    // columns 5 to 6, rows 1 to 2.
                    Common.CurrentLevel.AddElement(5, 3, LevelElement.ElementType.Cloud);
                    Common.CurrentLevel.AddElement(6, 3, LevelElement.ElementType.Cloud);
                    Common.GenerateTestLevelBorders();

                    break;
                case 13:
                    Common.GenerateEmptyLevel(17, 11);
                    List<YAUTLFPSG.Tetrominoes.TetrominoShape> shapesL13 = new List<YAUTLFPSG.Tetrominoes.TetrominoShape>();
                    // The Ordered pool is X, X, Bomb. This order is the sequence the generator
                    // receives, so two X pieces are listed ahead of the bomb.
                    shapesL13.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.X));
                    shapesL13.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.X));
                    shapesL13.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.Bomb));
                    Common.CurrentLevel.TetrominoGenerator = new YAUTLFPSG.Tetrominoes.Generator.Ordered(shapesL13, YAUTLFPSG.Misc.Assembly.GetBasicColors());
                    Common.CurrentLevel.AvailableTime = 60000;
                    Common.CurrentLevel.BackgroundTexture = Textures.Black;
                    Common.CurrentLevel.Exits.Add(new RectangleF(15f, 0f, 2f, 2f));
                    Common.CurrentLevel.PlayerStartPositions = new List<Point>();
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(0, 9));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(1, 9));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(2, 9));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(3, 9));
                    Common.CurrentLevel.PlayerStartDirections = new List<bool>();
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.TetrominoSpawnPositions = new List<int>();
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(3);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(7);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(11);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(15);
                    Common.CurrentLevel.Title = "Test level";
                    for (int i = 0; i < 17; i++)
                    {
                        Common.CurrentLevel.AddElement(i, 10, LevelElement.ElementType.Grass);
                    }
                    // Clouds at (15, 2) and (16, 2) sit directly under the exit at columns 15 to
                    // 16, rows 0 to 1. A second cloud pair at (6, 5) and (7, 5) is placed
                    // mid-level.
                    Common.CurrentLevel.AddElement(15, 2, LevelElement.ElementType.Cloud);
                    Common.CurrentLevel.AddElement(16, 2, LevelElement.ElementType.Cloud);
                    Common.CurrentLevel.AddElement(6, 5, LevelElement.ElementType.Cloud);
                    Common.CurrentLevel.AddElement(7, 5, LevelElement.ElementType.Cloud);
                    Common.GenerateTestLevelBorders();

                    break;
                case 14:
                    Common.GenerateEmptyLevel(17, 11);
                    List<YAUTLFPSG.Tetrominoes.TetrominoShape> shapesL14 = new List<YAUTLFPSG.Tetrominoes.TetrominoShape>();
                    shapesL14.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.O));
                    // The pool has six entries, and two of them are Bomb.
                    shapesL14.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.J3));
                    shapesL14.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.I3));
                    shapesL14.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.I4));
                    shapesL14.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.Bomb));
                    shapesL14.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.Bomb));
                    Common.CurrentLevel.TetrominoGenerator = new YAUTLFPSG.Tetrominoes.Generator.Random(shapesL14, YAUTLFPSG.Misc.Assembly.GetBasicColors());
                    Common.CurrentLevel.AvailableTime = 60000;
                    Common.CurrentLevel.BackgroundTexture = Textures.Black;
                    Common.CurrentLevel.Exits.Add(new RectangleF(7f, 0f, 2f, 2f));
                    Common.CurrentLevel.PlayerStartPositions = new List<Point>();
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(0, 8));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(1, 8));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(2, 8));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(3, 8));
                    Common.CurrentLevel.PlayerStartDirections = new List<bool>();
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.TetrominoSpawnPositions = new List<int>();
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(3);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(7);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(11);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(15);
                    Common.CurrentLevel.Title = "Test level";
                    // Each iteration places a crate on row 9 and a spike on row 10 for every
                    // column. For columns 3 to 13 only (i > 2 && i < 14) it also adds a crate on
                    // row 6 and a spike on row 7 under it. This gives two layers, each a crate
                    // shelf with spikes hanging below.
                    for (int i = 0; i < 17; i++)
                    {
                        Common.CurrentLevel.AddElement(i, 9, LevelElement.ElementType.Crate);
                        Common.CurrentLevel.AddElement(i, 10, LevelElement.ElementType.SpikeUp);
                        // Worked: i = 3 passes the test, so (3, 7) gets a spike. That cell is
                        // directly above the start at (3, 8), while the starts at columns 0 to 2
                        // have nothing overhead.
                        if (i > 2 && i < 14)
                        {
                            Common.CurrentLevel.AddElement(i, 6, LevelElement.ElementType.Crate);
                            Common.CurrentLevel.AddElement(i, 7, LevelElement.ElementType.SpikeUp);
                        }
                    }
                    Common.GenerateTestLevelBorders();

                    break;
                case 15:
                    Common.GenerateEmptyLevel(17, 11);
                    List<YAUTLFPSG.Tetrominoes.TetrominoShape> shapesL15 = new List<YAUTLFPSG.Tetrominoes.TetrominoShape>();
                    shapesL15.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.O));
                    shapesL15.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.J3));
                    shapesL15.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.I3));
                    shapesL15.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.I4));
                    shapesL15.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.Bomb));
                    Common.CurrentLevel.TetrominoGenerator = new YAUTLFPSG.Tetrominoes.Generator.Random(shapesL15, YAUTLFPSG.Misc.Assembly.GetBasicColors());
                    Common.CurrentLevel.AvailableTime = 60000;
                    Common.CurrentLevel.BackgroundTexture = Textures.Black;
                    Common.CurrentLevel.Exits.Add(new RectangleF(2f, 4f, 2f, 2f));
                    Common.CurrentLevel.PlayerStartPositions = new List<Point>();
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(16, 0));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(16, 2));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(14, 2));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(15, 4));
                    Common.CurrentLevel.PlayerStartDirections = new List<bool>();
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.TetrominoSpawnPositions = new List<int>();
                    // This is the only adventure case whose spawn columns differ from 3, 7, 11,
                    // 15. Here they are 3, 6, 9 and 12, so pieces enter further left and never at
                    // column 15 or 16.
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(3);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(6);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(9);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(12);
                    Common.CurrentLevel.Title = "Test level";
                    // Row 10 is split three ways by the chained tests. Columns 0 to 5 get grass, 6
                    // to 12 get SpikeUp, and 13 to 16 get brick. For example, i = 12 fails i < 6
                    // and passes i < 13, so it becomes a spike, while i = 13 falls to the final
                    // else and becomes brick.
                    for (int i = 0; i < 17; i++)
                    {
                        if (i < 6)
                        {
                            Common.CurrentLevel.AddElement(i, 10, LevelElement.ElementType.Grass);
                        }
                        else if (i < 13)
                        {
                            Common.CurrentLevel.AddElement(i, 10, LevelElement.ElementType.SpikeUp);
                        }
                        else
                        {
                            Common.CurrentLevel.AddElement(i, 10, LevelElement.ElementType.Brick);
                        }
                    }
                    // Clouds at (8, 3) and (9, 3) float over the middle of the spike run.
                    Common.CurrentLevel.AddElement(8, 3, LevelElement.ElementType.Cloud);
                    Common.CurrentLevel.AddElement(9, 3, LevelElement.ElementType.Cloud);
                    // On the left, grass at (0, 3) and (1, 3), a spike at (4, 3) with grass under
                    // it at (4, 4) and (4, 5), and grass at (3, 6) and (2, 6). Together they
                    // surround the exit, which covers columns 2 to 3, rows 4 to 5.
                    Common.CurrentLevel.AddElement(0, 3, LevelElement.ElementType.Grass);
                    Common.CurrentLevel.AddElement(1, 3, LevelElement.ElementType.Grass);
                    Common.CurrentLevel.AddElement(4, 3, LevelElement.ElementType.SpikeUp);
                    Common.CurrentLevel.AddElement(4, 4, LevelElement.ElementType.Grass);
                    Common.CurrentLevel.AddElement(4, 5, LevelElement.ElementType.Grass);
                    Common.CurrentLevel.AddElement(3, 6, LevelElement.ElementType.Grass);
                    Common.CurrentLevel.AddElement(2, 6, LevelElement.ElementType.Grass);
                    // The remaining bricks build a right-hand structure around the four starts at
                    // (16, 0), (16, 2), (14, 2) and (15, 4). They include a filled corner at rows
                    // 7 to 9, a wall on column 13 from row 2 to row 6, and a shelf on row 5 under
                    // the start at (15, 4).
                    Common.CurrentLevel.AddElement(13, 3, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(14, 3, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(16, 3, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(13, 2, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(14, 1, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(14, 0, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(13, 9, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(14, 9, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(15, 9, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(16, 9, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(14, 8, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(15, 8, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(16, 8, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(15, 7, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(16, 7, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(16, 1, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(13, 4, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(13, 5, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(13, 6, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(14, 5, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(15, 5, LevelElement.ElementType.Brick);
                    Common.GenerateTestLevelBorders();

                    break;
                case 16:
                    Common.GenerateEmptyLevel(17, 11);
                    List<YAUTLFPSG.Tetrominoes.TetrominoShape> shapesL16 = new List<YAUTLFPSG.Tetrominoes.TetrominoShape>();
                    shapesL16.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.Bomb));
                    shapesL16.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.O));
                    shapesL16.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.I4));
                    shapesL16.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.I3));
                    Common.CurrentLevel.TetrominoGenerator = new YAUTLFPSG.Tetrominoes.Generator.Random(shapesL16, YAUTLFPSG.Misc.Assembly.GetBasicColors());
                    Common.CurrentLevel.AvailableTime = 60000;
                    Common.CurrentLevel.BackgroundTexture = Textures.Black;
                    Common.CurrentLevel.Exits.Add(new RectangleF(7f, 8f, 2f, 2f));
                    Common.CurrentLevel.PlayerStartPositions = new List<Point>();
                    // The starts alternate between the two sides: (0, 9), (16, 9), (1, 9), (15,
                    // 9). The flags are true, false, true, false, so both left-side starts get
                    // true and both right-side starts get false.
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(0, 9));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(16, 9));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(1, 9));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(15, 9));
                    Common.CurrentLevel.PlayerStartDirections = new List<bool>();
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.TetrominoSpawnPositions = new List<int>();
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(3);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(7);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(11);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(15);
                    Common.CurrentLevel.Title = "Test level";
                    for (int i = 0; i < 17; i++)
                    {
                        // Row 10 is brick where i < 5 or i > 11 and SpikeUp in columns 5 to 11.
                        // This puts the spikes in the middle, between the two walls added next.
                        if (i < 5 || i > 11)
                        {
                            Common.CurrentLevel.AddElement(i, 10, LevelElement.ElementType.Brick);
                        }
                        else
                        {
                            Common.CurrentLevel.AddElement(i, 10, LevelElement.ElementType.SpikeUp);
                        }
                    }
                    // The loop raises brick walls on columns 4 and 12 from row 3 to row 9. Each
                    // side's starts are closed off from the spiked centre.
                    for (int i = 3; i < 10; i++)
                    {
                        Common.CurrentLevel.AddElement(4, i, LevelElement.ElementType.Brick);
                        Common.CurrentLevel.AddElement(12, i, LevelElement.ElementType.Brick);
                    }
                    // Single bricks at (0, 8) and (16, 8) sit above the outer starts at (0, 9) and
                    // (16, 9). Bricks at (7, 7), (8, 7) and (9, 7) roof the exit at columns 7 to
                    // 8, rows 8 to 9. Pairs at (5, 4)–(6, 4) and (10, 4)–(11, 4) form ledges
                    // inside the walls.
                    Common.CurrentLevel.AddElement(0, 8, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(7, 7, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(8, 7, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(9, 7, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(16, 8, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(3, 6, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(5, 4, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(6, 4, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(10, 4, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(11, 4, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(13, 6, LevelElement.ElementType.Brick);
                    Common.GenerateTestLevelBorders();

                    break;
                case 17:
                    Common.GenerateEmptyLevel(17, 11);
                    List<YAUTLFPSG.Tetrominoes.TetrominoShape> shapesL17 = new List<YAUTLFPSG.Tetrominoes.TetrominoShape>();
                    // The pool has only I, so the Random generator always has the same shape to
                    // offer.
                    shapesL17.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.I));
                    Common.CurrentLevel.TetrominoGenerator = new YAUTLFPSG.Tetrominoes.Generator.Random(shapesL17, YAUTLFPSG.Misc.Assembly.GetBasicColors());
                    Common.CurrentLevel.AvailableTime = 60000;
                    Common.CurrentLevel.BackgroundTexture = Textures.Black;
                    Common.CurrentLevel.Exits.Add(new RectangleF(6f, 0f, 2f, 2f));
                    Common.CurrentLevel.PlayerStartPositions = new List<Point>();
                    // Two stacked start pairs at the top right: columns 15 to 16 on row 0 and on
                    // row 2. Each pair stands on the bricks added below it.
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(16, 0));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(15, 0));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(16, 2));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(15, 2));
                    Common.CurrentLevel.PlayerStartDirections = new List<bool>();
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.TetrominoSpawnPositions = new List<int>();
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(3);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(7);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(11);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(15);
                    Common.CurrentLevel.Title = "Test level";
                    for (int i = 0; i < 17; i++)
                    {
                        // The entire bottom row is SpikeUp, so the layout has no floor.
                        Common.CurrentLevel.AddElement(i, 10, LevelElement.ElementType.SpikeUp);
                    }
                    // Bricks at (15, 1) and (16, 1) hold up the row-0 pair. Bricks at columns 14
                    // to 16 on row 3 hold up the row-2 pair and extend one column further left.
                    Common.CurrentLevel.AddElement(15, 1, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(16, 1, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(14, 3, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(15, 3, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(16, 3, LevelElement.ElementType.Brick);
                    Common.GenerateTestLevelBorders();

                    break;
                case 18:
                    Common.GenerateEmptyLevel(17, 11);
                    List<YAUTLFPSG.Tetrominoes.TetrominoShape> shapesL18 = new List<YAUTLFPSG.Tetrominoes.TetrominoShape>();
                    shapesL18.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.Bomb));
                    shapesL18.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.O));
                    Common.CurrentLevel.TetrominoGenerator = new YAUTLFPSG.Tetrominoes.Generator.Random(shapesL18, YAUTLFPSG.Misc.Assembly.GetBasicColors());
                    Common.CurrentLevel.AvailableTime = 60000;
                    Common.CurrentLevel.BackgroundTexture = Textures.Black;
                    Common.CurrentLevel.Exits.Add(new RectangleF(0f, 6f, 2f, 2f));
                    Common.CurrentLevel.PlayerStartPositions = new List<Point>();
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(0, 0));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(1, 0));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(2, 0));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(3, 0));
                    Common.CurrentLevel.PlayerStartDirections = new List<bool>();
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.TetrominoSpawnPositions = new List<int>();
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(3);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(7);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(11);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(15);
                    Common.CurrentLevel.Title = "Test level";
                    for (int i = 0; i < 17; i++)
                    {
                        // As in case 7, row 5 gets grass only for i < 14, leaving columns 14 to 16
                        // open.
                        if (i < 14)
                        {
                            Common.CurrentLevel.AddElement(i, 5, LevelElement.ElementType.Grass);
                        }
                    }
                    // The i == 5 test comes before i < 14. Column 5 becomes a SpikeUp in an
                    // otherwise brick row, because a column that passes the first test never
                    // reaches the else-if. Moving the else-if first would turn column 5 back into
                    // brick.
                    for (int i = 0; i < 17; i++)
                    {
                        if (i == 5)
                        {
                            Common.CurrentLevel.AddElement(i, 10, LevelElement.ElementType.SpikeUp);
                        }
                        else if (i < 14)
                        {
                            Common.CurrentLevel.AddElement(i, 10, LevelElement.ElementType.Brick);
                        }
                        else
                        {
                            Common.CurrentLevel.AddElement(i, 10, LevelElement.ElementType.SpikeUp);
                        }
                    }
                    // A crate column on column 2, rows 6 to 9, stands beside the exit at columns 0
                    // to 1, rows 6 to 7, as in case 7.
                    Common.CurrentLevel.AddElement(2, 6, LevelElement.ElementType.Crate);
                    Common.CurrentLevel.AddElement(2, 7, LevelElement.ElementType.Crate);
                    Common.CurrentLevel.AddElement(2, 8, LevelElement.ElementType.Crate);
                    Common.CurrentLevel.AddElement(2, 9, LevelElement.ElementType.Crate);
                    // BarrelDanger at (6, 9) stands on the brick next to the column-5 spike. A
                    // plain Barrel at (11, 6) sits just under the row-5 grass shelf.
                    Common.CurrentLevel.AddElement(6, 9, LevelElement.ElementType.BarrelDanger);
                    Common.CurrentLevel.AddElement(11, 6, LevelElement.ElementType.Barrel);
                    Common.GenerateTestLevelBorders();

                    break;
                case 19:
                    Common.GenerateEmptyLevel(17, 11);
                    List<YAUTLFPSG.Tetrominoes.TetrominoShape> shapesL19 = new List<YAUTLFPSG.Tetrominoes.TetrominoShape>();
                    // The Ordered pool is L3 then O2, which is the sequence the generator
                    // receives.
                    shapesL19.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.L3));
                    shapesL19.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.O2));
                    Common.CurrentLevel.TetrominoGenerator = new YAUTLFPSG.Tetrominoes.Generator.Ordered(shapesL19, YAUTLFPSG.Misc.Assembly.GetBasicColors());
                    Common.CurrentLevel.AvailableTime = 60000;
                    Common.CurrentLevel.BackgroundTexture = Textures.Black;
                    Common.CurrentLevel.Exits.Add(new RectangleF(15f, 1f, 2f, 2f));
                    Common.CurrentLevel.PlayerStartPositions = new List<Point>();
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(16, 7));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(15, 7));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(14, 7));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(13, 7));
                    Common.CurrentLevel.PlayerStartDirections = new List<bool>();
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.TetrominoSpawnPositions = new List<int>();
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(3);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(7);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(11);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(15);
                    Common.CurrentLevel.Title = "Test level";
                    for (int i = 0; i < 17; i++)
                    {
                        // As in cases 4 and 5, this writes the bottom row directly with static
                        // brick bodies, addressed by column and a RelativeHeight offset.
                        Common.CurrentLevel.LevelElements[i].Data[Common.RelativeHeight - 1] =
                        LevelElement.CreateBlock(new Vector2((float)i + 0.5f, (float)(Common.RelativeHeight - 1) + 0.5f), BodyType.Static, LevelElement.ElementType.Brick);
                    }
                    // The second row up is brick for i < 5 or i > 8, leaving columns 5 to 8 empty.
                    // This opens a four-wide gap above the bottom row.
                    for (int i = 0; i < 17; i++)
                    {
                        if (i < 5 || i > 8)
                        {
                            Common.CurrentLevel.LevelElements[i].Data[Common.RelativeHeight - 2] =
                            LevelElement.CreateBlock(new Vector2((float)i + 0.5f, (float)(Common.RelativeHeight - 2) + 0.5f), BodyType.Static, LevelElement.ElementType.Brick);
                        }
                    }
                    // This write uses a fixed row 8 instead of a RelativeHeight offset. The block
                    // at (9, 8) stays at row 8 even if RelativeHeight changes. Its body centre is
                    // (9.5, 8.5), half a unit into the cell as in the loops.
                    Common.CurrentLevel.LevelElements[9].Data[8] =
                        LevelElement.CreateBlock(new Vector2((float)9 + 0.5f, (float)(8) + 0.5f), BodyType.Static, LevelElement.ElementType.Brick);
                    // SpikeRight at (1, 8) and SpikeUp at (8, 9). If RelativeHeight is 11, the
                    // second one sits in the last column of the four-wide gap on row 9.
                    Common.CurrentLevel.AddElement(1, 8, LevelElement.ElementType.SpikeRight);
                    Common.CurrentLevel.AddElement(8, 9, LevelElement.ElementType.SpikeUp);
                    // Bricks on row 3 from column 10 to 16 form a shelf under the exit at columns
                    // 15 to 16, rows 1 to 2.
                    for (int i = 10; i < 17; i++)
                    {
                        Common.CurrentLevel.AddElement(i, 3, LevelElement.ElementType.Brick);
                    }
                    Common.GenerateTestLevelBorders();

                    break;
                case 20:
                    Common.GenerateEmptyLevel(17, 11);
                    List<YAUTLFPSG.Tetrominoes.TetrominoShape> shapesL20 = new List<YAUTLFPSG.Tetrominoes.TetrominoShape>();
                    // Bomb is the only entry, so every piece this level offers is a bomb.
                    shapesL20.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.Bomb));
                    Common.CurrentLevel.TetrominoGenerator = new YAUTLFPSG.Tetrominoes.Generator.Random(shapesL20, YAUTLFPSG.Misc.Assembly.GetBasicColors());
                    Common.CurrentLevel.AvailableTime = 60000;
                    Common.CurrentLevel.BackgroundTexture = Textures.Black;
                    Common.CurrentLevel.Exits.Add(new RectangleF(7f, 9f, 2f, 2f));
                    Common.CurrentLevel.PlayerStartPositions = new List<Point>();
                    // Two stacked start pairs on the outer columns: (0, 0) and (0, 2) on the left,
                    // (16, 0) and (16, 2) on the right. The flags are false for both left starts
                    // and true for both right starts.
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(0, 0));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(16, 0));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(0, 2));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(16, 2));
                    Common.CurrentLevel.PlayerStartDirections = new List<bool>();
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.TetrominoSpawnPositions = new List<int>();
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(3);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(7);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(11);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(15);
                    Common.CurrentLevel.Title = "Test level";
                    for (int i = 0; i < 17; i++)
                    {
                        // Row 10 is all SpikeUp. The exit at columns 7 to 8, rows 9 to 10 overlaps
                        // this spike row.
                        Common.CurrentLevel.AddElement(i, 10, LevelElement.ElementType.SpikeUp);
                    }
                    // SpikeLeft on column 0 and SpikeRight on column 16, at rows 1 and 3. Each
                    // sits directly below one of the starts at rows 0 and 2.
                    Common.CurrentLevel.AddElement(0, 1, LevelElement.ElementType.SpikeLeft);
                    Common.CurrentLevel.AddElement(16, 1, LevelElement.ElementType.SpikeRight);
                    Common.CurrentLevel.AddElement(0, 3, LevelElement.ElementType.SpikeLeft);
                    Common.CurrentLevel.AddElement(16, 3, LevelElement.ElementType.SpikeRight);
                    Common.GenerateTestLevelBorders();

                    break;
                case 21:
                    Common.GenerateEmptyLevel(17, 11);
                    List<YAUTLFPSG.Tetrominoes.TetrominoShape> shapesL21 = new List<YAUTLFPSG.Tetrominoes.TetrominoShape>();
                    // Bomb is again the only shape, so this layout gets nothing but bombs.
                    shapesL21.Add(new YAUTLFPSG.Tetrominoes.TetrominoShape(YAUTLFPSG.Tetrominoes.Tetromino.BasicShapes.Bomb));
                    Common.CurrentLevel.TetrominoGenerator = new YAUTLFPSG.Tetrominoes.Generator.Random(shapesL21, YAUTLFPSG.Misc.Assembly.GetBasicColors());
                    Common.CurrentLevel.AvailableTime = 60000;
                    Common.CurrentLevel.BackgroundTexture = Textures.Black;
                    Common.CurrentLevel.Exits.Add(new RectangleF(12f, 8f, 2f, 2f));
                    Common.CurrentLevel.PlayerStartPositions = new List<Point>();
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(0, 0));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(1, 0));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(2, 0));
                    Common.CurrentLevel.PlayerStartPositions.Add(new Point(3, 0));
                    Common.CurrentLevel.PlayerStartDirections = new List<bool>();
                    // The flags alternate false, true, false, true for four starts on row 0,
                    // columns 0 to 3. Each flag pairs with the start at the same list index.
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.PlayerStartDirections.Add(false);
                    Common.CurrentLevel.PlayerStartDirections.Add(true);
                    Common.CurrentLevel.TetrominoSpawnPositions = new List<int>();
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(3);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(7);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(11);
                    Common.CurrentLevel.TetrominoSpawnPositions.Add(15);
                    Common.CurrentLevel.Title = "Test level";
                    // A full row of SpikeUp on row 5 sits over the brick mass laid out below.
                    for (int i = 0; i < 17; i++)
                    {
                        Common.CurrentLevel.AddElement(i, 5, LevelElement.ElementType.SpikeUp);
                    }
                    // Rows 6 to 10 are written cell by cell as a mix of Brick and BrickGold. Each
                    // call names its own type, so changing a single cell means editing only that
                    // one call.
                    Common.CurrentLevel.AddElement(0, 6, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(1, 6, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(2, 6, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(3, 6, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(4, 6, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(5, 6, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(6, 6, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(7, 6, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(8, 6, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(9, 6, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(10, 6, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(11, 6, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(12, 6, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(13, 6, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(14, 6, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(15, 6, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(16, 6, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(0, 7, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(1, 7, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(2, 7, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(3, 7, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(4, 7, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(5, 7, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(6, 7, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(7, 7, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(8, 7, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(9, 7, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(10, 7, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(11, 7, LevelElement.ElementType.BrickGold);
                    // Rows 7, 8 and 9 jump from column 11 to column 14, so columns 12 and 13 stay
                    // empty on those rows. The exit at columns 12 to 13, rows 8 to 9 lies in that
                    // pocket, closed above by row 6 and below by row 10.
                    Common.CurrentLevel.AddElement(14, 7, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(15, 7, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(16, 7, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(0, 8, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(1, 8, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(2, 8, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(3, 8, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(4, 8, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(5, 8, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(6, 8, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(7, 8, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(8, 8, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(9, 8, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(10, 8, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(11, 8, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(14, 8, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(15, 8, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(16, 8, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(0, 9, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(1, 9, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(2, 9, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(3, 9, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(4, 9, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(5, 9, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(6, 9, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(7, 9, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(8, 9, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(9, 9, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(10, 9, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(11, 9, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(14, 9, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(15, 9, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(16, 9, LevelElement.ElementType.Brick);
                    // Row 10 is written for all 17 columns, closing the bottom of the pocket that
                    // rows 7 to 9 leave at columns 12 to 13.
                    Common.CurrentLevel.AddElement(0, 10, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(1, 10, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(2, 10, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(3, 10, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(4, 10, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(5, 10, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(6, 10, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(7, 10, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(8, 10, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(9, 10, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(10, 10, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(11, 10, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(12, 10, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(13, 10, LevelElement.ElementType.BrickGold);
                    Common.CurrentLevel.AddElement(14, 10, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(15, 10, LevelElement.ElementType.Brick);
                    Common.CurrentLevel.AddElement(16, 10, LevelElement.ElementType.Brick);
                    Common.GenerateTestLevelBorders();

                    break;
            }
            // Every case ends with a break, so control always reaches this return. The caller gets
            // whatever Common.CurrentLevel holds after the chosen case filled it in.
            return Common.CurrentLevel;
        }

        /// <summary>
        /// Builds and returns a new seven-colour list on each call: Orange, Green, Red, Blue,
        /// Yellow, Cyan, Magenta, in that order. Because no list is shared between calls, a
        /// generator that changes the list it receives cannot affect another level's colours.
        /// </summary>
        public static List<Color> GetBasicColors()
        {
            List<Color> colors = new List<Color>();
            colors.Add(Color.Orange);
            colors.Add(Color.Green);
            colors.Add(Color.Red);
            colors.Add(Color.Blue);
            colors.Add(Color.Yellow);
            colors.Add(Color.Cyan);
            colors.Add(Color.Magenta);
            return colors;
        }

        /// <summary>
        /// Builds one 10 by 12 layout regardless of the level number. All settings common to every
        /// level are applied first. The switch then overrides AvailableTime by number and, for
        /// level 12 only, rebuilds the generator with a bomb-heavy pool.
        /// </summary>
        public static Level LoadTiltcatDemoLevel(int CurrentLevelNumber)
        {
            // The grid here is 10 columns by 12 rows, unlike the 17 by 11 adventure grid. Valid
            // columns run 0 to 9 and rows 0 to 11.
            Common.GenerateEmptyLevel(10, 12);
            // Eight shapes, the last being a single Bomb. Case 12 below appends to this same list
            // before building its own generator.
            List<TetrominoShape> shapes = new List<TetrominoShape>();
            shapes.Add(new TetrominoShape(Tetromino.BasicShapes.L));
            shapes.Add(new TetrominoShape(Tetromino.BasicShapes.S));
            shapes.Add(new TetrominoShape(Tetromino.BasicShapes.S2));
            shapes.Add(new TetrominoShape(Tetromino.BasicShapes.J));
            shapes.Add(new TetrominoShape(Tetromino.BasicShapes.O2));
            shapes.Add(new TetrominoShape(Tetromino.BasicShapes.I));
            shapes.Add(new TetrominoShape(Tetromino.BasicShapes.T));
            shapes.Add(new TetrominoShape(Tetromino.BasicShapes.Bomb));
            // A local palette of eight colours is used instead of GetBasicColors, so its length
            // matches the eight base shapes. Case 12 adds six more White entries to keep the two
            // lists equal at fourteen.
            List<Color> colors = new List<Color>();
            colors.Add(Color.Orange);
            colors.Add(Color.Lime);
            colors.Add(Color.DeepPink);
            colors.Add(Color.DeepSkyBlue);
            colors.Add(Color.Yellow);
            colors.Add(Color.Cyan);
            colors.Add(Color.Magenta);
            colors.Add(Color.White);
            // This generator covers every level except 12, which replaces it after adding entries
            // to shapes and colors.
            Common.CurrentLevel.TetrominoGenerator = new YAUTLFPSG.Tetrominoes.Generator.Random(shapes, colors);
            Common.CurrentLevel.AvailableTime = 60000;
            Common.CurrentLevel.BackgroundTexture = Textures.Black;
            // Two 1 by 1 exits at row 11, the last row. One sits at column -1, just left of column
            // 0, and the other at column 10, just right of column 9. Both lie outside the grid at
            // its two bottom corners.
            Common.CurrentLevel.Exits.Add(new RectangleF(-1f, 11f, 1f, 1f));
            Common.CurrentLevel.Exits.Add(new RectangleF(10f, 11f, 1f, 1f));
            // One start at (1, 1) with one direction flag and one spawn column (4), so all three
            // lists keep a count of one and stay matched by index.
            Common.CurrentLevel.PlayerStartPositions = new List<Point>();
            Common.CurrentLevel.PlayerStartPositions.Add(new Point(1, 1));
            Common.CurrentLevel.PlayerStartDirections = new List<bool>();
            Common.CurrentLevel.PlayerStartDirections.Add(false);
            Common.CurrentLevel.TetrominoSpawnPositions = new List<int>();
            Common.CurrentLevel.TetrominoSpawnPositions.Add(4);
            Common.CurrentLevel.Title = "Test level";
            // The tilt-mode border helper runs before the switch. Nothing inside the switch places
            // blocks, so the finished layout is the same for every level number.
            Common.GenerateTestLevelBordersTiltMode();

            // Levels 1 to 12 lose 5000 per step from 120000, so the time is 125000 − 5000 × n. For
            // example, level 7 gives 125000 − 35000 = 90000. Level 13 sets 60000, the same value
            // already assigned before the switch, so numbers without a case (0, negatives, 14 and
            // up) end up with the same time as level 13.
            switch(CurrentLevelNumber)
            {
                case 1:
                    Common.CurrentLevel.AvailableTime = 120000;
                    break;
                case 2:
                    Common.CurrentLevel.AvailableTime = 115000;
                    break;
                case 3:
                    Common.CurrentLevel.AvailableTime = 110000;
                    break;
                case 4:
                    Common.CurrentLevel.AvailableTime = 105000;
                    break;
                case 5:
                    Common.CurrentLevel.AvailableTime = 100000;
                    break;
                case 6:
                    Common.CurrentLevel.AvailableTime = 95000;
                    break;
                case 7:
                    Common.CurrentLevel.AvailableTime = 90000;
                    break;
                case 8:
                    Common.CurrentLevel.AvailableTime = 85000;
                    break;
                case 9:
                    Common.CurrentLevel.AvailableTime = 80000;
                    break;
                case 10:
                    Common.CurrentLevel.AvailableTime = 75000;
                    break;
                case 11:
                    Common.CurrentLevel.AvailableTime = 70000;
                    break;
                case 12:
                    Common.CurrentLevel.AvailableTime = 65000;
                    // Six Bomb entries are added to the shared shapes list, taking it from 8 to 14
                    // entries. Seven of those fourteen are Bomb: the one from the base list plus
                    // these six.
                    shapes.Add(new TetrominoShape(Tetromino.BasicShapes.Bomb));
                    shapes.Add(new TetrominoShape(Tetromino.BasicShapes.Bomb));
                    shapes.Add(new TetrominoShape(Tetromino.BasicShapes.Bomb));
                    shapes.Add(new TetrominoShape(Tetromino.BasicShapes.Bomb));
                    shapes.Add(new TetrominoShape(Tetromino.BasicShapes.Bomb));
                    shapes.Add(new TetrominoShape(Tetromino.BasicShapes.Bomb));
                    // Six White entries keep colors at fourteen, the same count as shapes after
                    // the additions above.
                    colors.Add(Color.White);
                    colors.Add(Color.White);
                    colors.Add(Color.White);
                    colors.Add(Color.White);
                    colors.Add(Color.White);
                    colors.Add(Color.White);
                    // A new Random generator is built from the enlarged lists and replaces the one
                    // assigned before the switch. Only level 12 gets the fourteen-entry pool.
                    Common.CurrentLevel.TetrominoGenerator = new YAUTLFPSG.Tetrominoes.Generator.Random(shapes, colors);
                    break;
                case 13:
                    // 60000 repeats the value set before the switch, so level 13 matches any
                    // number that has no case here.
                    Common.CurrentLevel.AvailableTime = 60000;
                    break;
            }
            // Returns the shared level after the switch. Every level number, in range or not,
            // reaches this return with the same layout and its own time.
            return Common.CurrentLevel;
        }
    }
}
