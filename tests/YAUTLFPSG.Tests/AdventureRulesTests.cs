using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using YAUTLFPSG.Character;
using YAUTLFPSG.Misc;
using YAUTLFPSG.Tetrominoes;
using static YAUTLFPSG.Tests.Stage;

namespace YAUTLFPSG.Tests
{
    /// <summary>
    /// Rules of the puzzle adventure that rest on RectangleF and the stages: exits, the room a
    /// piece needs to turn, and the stage layouts. Run under Xvfb with ALSOFT_DRIVERS=null.
    /// </summary>
    public class AdventureRulesTests
    {
        [Fact]
        public void CharacterFallingIntoTheExitWinsTheLevel()
        {
            // Stage 1's exit covers cells (15..16, 4..5), over the step at rows 6-7.
            TestScreen screen = StartAdventureStage(1);
            Player player = AddPlayerWithPieces();
            player.PlayerCharacter = new PlayerCharacter(new Point(16, 1), 0, null, Character.Character._oRight);
            screen.CurrentLevelState = Common.LevelState.Normal;

            screen.Run(600, player.Update, () => screen.CurrentLevelState == Common.LevelState.Win);

            Assert.Equal(Common.LevelState.Win, screen.CurrentLevelState);
        }

        [Fact]
        public void PieceTurnsBesideABlockButNotIntoIt()
        {
            // Stage 2's first piece is I3: the centre cell in column 2 and the one below it.
            // Turned left, that cell goes to column 3, on the centre's row.
            TestScreen screen = StartAdventureStage(2);
            Player player = AddPlayerWithPieces();
            screen.Run(20, player.Update);

            // A block in column 4 only touches the turned cell's edge.
            Common.CurrentLevel.AddElement(4, 0, LevelElement.ElementType.Brick);
            Press(screen, player, Controller.GameController.KeyAction.RotateLeft);
            Assert.Contains(new Vector2(1, 0), player.CurrentTetromino.SubBlocks);

            Press(screen, player, Controller.GameController.KeyAction.RotateRight);
            Assert.Contains(new Vector2(0, 1), player.CurrentTetromino.SubBlocks);

            // A block in column 3 stands where the turned cell would go.
            Common.CurrentLevel.AddElement(3, 0, LevelElement.ElementType.Brick);
            Press(screen, player, Controller.GameController.KeyAction.RotateLeft);
            Assert.Contains(new Vector2(0, 1), player.CurrentTetromino.SubBlocks);
        }

        [Fact]
        public void StageTenHasTheLedgeUnderTheLowerStartPair()
        {
            StartAdventureStage(10);

            foreach (int column in new[] { 0, 1, 2, 14, 15, 16 })
                Assert.Equal(LevelElement.ElementType.Brick, Common.CurrentLevel.GetElement(column, 4).Type);
        }

        [Fact]
        public void EachCellOfAPieceShowsTheWholeBlockPicture()
        {
            StartAdventureStage(1);
            AddPlayerWithPieces();
            Color[] block = { Color.Red, Color.Lime, Color.Blue, Color.Yellow };
            Textures.PlayerBlock.SetData(block);

            // The T fills cells (1, 0), (1, 1), (1, 2) and (2, 1) of its 3x3 pattern, each 2x2
            // pixels of the piece's picture.
            var piece = new Tetromino(Tetromino.BasicShapes.T, new Vector2(5, 0));
            var texture = (Texture2D)typeof(Tetromino).GetField("_oTexture", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(piece);
            var pixels = new Color[texture.Width * texture.Height];
            texture.GetData(pixels);

            foreach (Point cell in new[] { new Point(1, 0), new Point(1, 1), new Point(1, 2), new Point(2, 1) })
                for (int y = 0; y < 2; y++)
                    for (int x = 0; x < 2; x++)
                        Assert.Equal(block[x + y * 2], pixels[cell.X * 2 + x + (cell.Y * 2 + y) * texture.Width]);
        }

        [Fact]
        public void ARandomGeneratorGivenItsShapesBeforeItsColoursDrawsFromBoth()
        {
            var generator = new Generator.Random();
            generator.List = new List<TetrominoShape> { new TetrominoShape(Tetromino.BasicShapes.T) };
            generator.ListColors = new List<Color> { Color.Red };

            Assert.Equal(Tetromino.BasicShapes.T, generator.CurrentTetromino);
            Assert.Equal(Color.Red, generator.CurrentColor);
        }

        private static void Press(TestScreen screen, Player player, Controller.GameController.KeyAction key)
        {
            var keys = (TestController)player.Controller;
            keys.Pressed.Add(key);
            screen.Run(1, player.Update);
            keys.Pressed.Clear();
            screen.Run(1, player.Update);
        }
    }
}
