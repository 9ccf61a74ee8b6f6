using Microsoft.Xna.Framework;
using Xunit;
using YAUTLFPSG.Character;
using YAUTLFPSG.Misc;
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
