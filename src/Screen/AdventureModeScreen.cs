/*
 * Runs the puzzle adventure game mode on top of the shared GameModeScreen flow. LoadContent points
 * the global player list, camera and fall speed at this mode. RestartLevel clears the physics
 * world, loads the level for CurrentLevelNumber and builds a character for each player that still
 * has lives. On each focused frame, collision checks and the level-state switch run before the
 * base update. NextLevel adds a time bonus, advances the level number and restarts, and the draw
 * overrides supply this mode's border, background and exits.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

using YAUTLFPSG.Misc;
using YAUTLFPSG.Tetrominoes;

namespace YAUTLFPSG.Screen
{
    public class AdventureModeScreen : GameModeScreen
    {
        #region Title
        public string GetTitle() { return "Puzzle Adventure"; }
        #endregion

        #region Constructor
        public AdventureModeScreen() 
        {
            oScreenBackgroundColor = Color.DarkViolet;
        }
        #endregion

        /// <summary>
        /// Static, so the player list and its lives outlive any one screen instance; LoadContent
        /// hands this same list to Common.Players and oThisPlayers.
        /// </summary>
        public static System.Collections.Generic.List<Misc.Player> oModePlayers = new System.Collections.Generic.List<Player>();
        #region LoadContent
        public override void LoadContent()
        {
            base.LoadContent();

            Misc.Common.TetrisMode = false;
            Misc.Textures.PlayerBlock = Textures.Block;
            Misc.Common.Players =  oModePlayers;
            oThisPlayers = AdventureModeScreen.oModePlayers;
            // center camera and make it zoom
            // position should be a tad lower, but tile 0 should still be on screen if playing on 360!
            Camera.Position = new Vector2((Misc.Common.resWidth / 2), Misc.Common.resHeight * (7f/8f) / 2);
            // The Camera.Position above puts y at 7/16 of resHeight: 720 gives 315 instead of the
            // centre at 360. Zoom and Jump2Target follow it.
            Camera.Zoom = 0.825f;
            Camera.Jump2Target();

            // Pieces fall at half the normal speed in this mode.
            Tetromino.FallSpeed = Tetromino.NormalFallSpeed * 0.5f;
        }
        #endregion

        #region Music
        protected override void StartMusic()
        {
            try
            {
                MediaPlayer.Play(Sounds.Funkalicious_Puzzle);
                MediaPlayer.IsRepeating = true;
            }
            catch (Exception e) { Logger.Log("error.log", e.ToString()); }
        }
        #endregion

        #region Level Managment
        /// <summary>
        /// The physics world is cleared before any character is made, because each PlayerCharacter
        /// constructor adds a new body to that same world.
        /// </summary>
        public override void RestartLevel()
        {
            //kill all physics bodies, rebuild them afterwards
            Common.PhysicsWorld.Clear();
            
            oThisLevel = Misc.Assembly.LoadAdventureDemoLevel(CurrentLevelNumber);

            // Creates at most four characters: with 3 players and 2 start positions the loop runs
            // twice. PlayerStartDirections is read with the same index, so it needs at least as
            // many entries.
            for (int i = 0; i < Math.Min(4, Math.Min(Misc.Common.Players.Count, Misc.Common.CurrentLevel.PlayerStartPositions.Count)); i++)
            {
                Vector2 direction;
                if (Common.CurrentLevel.PlayerStartDirections[i])
                    direction = Character.Character._oRight;
                else
                    direction = Character.Character._oLeft;

                // A player with no lives gets no new character, and their PlayerCharacter
                // reference is not replaced here.
                if (Misc.Common.Players[i].Lives > 0)
                {
                    // Sprite by slot: 0 and 2 are gray, 1 is green and 3 is yellow; velocity is
                    // passed as 0 each time.
                    if (i == 0)
                    {
                        Character.PlayerCharacter player1 = new Character.PlayerCharacter(Misc.Common.CurrentLevel.PlayerStartPositions[i],
                                                                                    0,
                                                                                    Misc.Textures.PlayerCharacterWalkGray,
                                                                                    direction);
                        Misc.Common.Players[i].PlayerCharacter = player1;
                    }
                    if (i == 1)
                    {
                        Character.PlayerCharacter player1 = new Character.PlayerCharacter(Misc.Common.CurrentLevel.PlayerStartPositions[i],
                                                                                    0,
                                                                                    Misc.Textures.PlayerCharacterWalkGreen,
                                                                                    direction);
                        Misc.Common.Players[i].PlayerCharacter = player1;
                    }
                    if (i == 2)
                    {
                        Character.PlayerCharacter player1 = new Character.PlayerCharacter(Misc.Common.CurrentLevel.PlayerStartPositions[i],
                                                                                    0,
                                                                                    Misc.Textures.PlayerCharacterWalkGray,
                                                                                    direction);
                        Misc.Common.Players[i].PlayerCharacter = player1;
                    }
                    if (i == 3)
                    {
                        Character.PlayerCharacter player1 = new Character.PlayerCharacter(Misc.Common.CurrentLevel.PlayerStartPositions[i],
                                                                                    0,
                                                                                    Misc.Textures.PlayerCharacterWalkYellow,
                                                                                    direction);
                        Misc.Common.Players[i].PlayerCharacter = player1;
                    }
                }
            }
            base.RestartLevel();
        }
        #endregion

        /// <summary>
        /// Submits TotalScore with a fixed mode tag to the high score screen.
        /// </summary>
        protected override void SetHighscoreAndMode()
        {
            HighScoreQueryScreen.Score = TotalScore;
            HighScoreQueryScreen.Mode = "ra_pc_v1";
        }
     
        public override void HandleInput(InputHelper input, GameTime gameTime)
        {
            base.HandleInput(input, gameTime);
        }

        /// <summary>
        /// Collisions and level-state logic run only while this screen is uncovered and has focus;
        /// the base update runs on every frame regardless.
        /// </summary>
        public override void Update(GameTime oGameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (!coveredByOtherScreen && !otherScreenHasFocus)
            {
                CollisionUpdate();
                AdventureUpdate(oGameTime);
            }
            base.Update(oGameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        #region Adventure Update
        protected override void AdventureUpdate(GameTime oGameTime)
        {
            StatusBar.Score = TotalScore;

            switch (CurrentLevelState)
            {
                case Common.LevelState.Start:
                    CurrentLevelState = Common.LevelState.Restart;
                    break;

                case Common.LevelState.Win:
                    {
                        // On a win, if the summed lives are positive, every player at zero or
                        // below comes back with one life: lives 2 and 0 sum to 2, so the second
                        // player gets 1. Negative counts lower the sum, so lives of 1 and -1
                        // revive nobody.
                        int players = 0;
                        foreach (var player in Misc.Common.Players)
                        {
                            players += player.Lives;
                        }
                        if (players > 0)
                        {
                            foreach (var player in Misc.Common.Players)
                            {
                                if (player.Lives <= 0)
                                    player.Lives = 1;
                            }
                        }
                    }
                    break;

                case Common.LevelState.Ending:
                    CurrentLevelState = Common.LevelState.GameOver;
                    break;

                case Common.LevelState.GameOver:
                    break;
            }
            // The base handling runs after the switch, so it already sees this frame's state
            // change.
            base.AdventureUpdate(oGameTime);
        }
        #endregion

        #region Next Level
        /// <summary>
        /// The bonus is a sixth of the remaining milliseconds, truncated: 30 s left is 30000 ms,
        /// giving 5000 points. The score is added before the level number advances and RestartLevel
        /// loads the next level.
        /// </summary>
        protected override void NextLevel()
        {
            //points for time left
            TotalScore += (int)(TimeLeft.TotalMilliseconds / 6);

            CurrentLevelNumber++;
            RestartLevel();
        }
        #endregion

        #region Draw

        public override void Draw(GameTime oGameTime)
        {
            base.Draw(oGameTime);
        }

        #region Draw Adventure Borders
        /// <summary>
        /// The border frame extends one cell past each side, three cells above the field and one
        /// below it: with RelativeWidth 10 and CellWidth 32 it is 384 px wide and starts 32 px left
        /// of OffShiftX.
        /// </summary>
        protected override void DrawBorders()
        {
            Misc.Common.SpriteBatch.Draw(Misc.Textures.PuzzleAdventureBorder, new Rectangle(Misc.Common.OffShiftX - Misc.Common.CellWidth,
                                                                                            Misc.Common.OffShiftY - (Misc.Common.CellHeight * 3),
                                                                                            (Misc.Common.RelativeWidth + 2) * Misc.Common.CellWidth,
                                                                                            (Misc.Common.RelativeHeight + 4) * Misc.Common.CellHeight), Color.White);
        }
        #endregion

        #region Draw Adventure Background
        /// <summary>
        /// The background picture depends on CurrentLevelNumber and sits inside the border: 0.9
        /// cell left, one cell up, 1.8 cells wider and 1.95 cells taller than the field.
        /// Convert.ToInt32 rounds the fractional sizes to the nearest integer, with ties going to
        /// even.
        /// </summary>
        protected override void DrawBackground()
        {
            Misc.Common.SpriteBatch.Draw(Misc.Textures.GetPuzzleBG(CurrentLevelNumber), new Rectangle(Convert.ToInt32(Misc.Common.OffShiftX - (Misc.Common.CellWidth * 0.9f)),
                                                                                                       Misc.Common.OffShiftY - (Misc.Common.CellHeight * 1),
                                                                                                       Convert.ToInt32((Misc.Common.RelativeWidth + 1.8f) * Misc.Common.CellWidth),
                                                                                                       Convert.ToInt32((Misc.Common.RelativeHeight + 1.95f) * Misc.Common.CellHeight)), Color.White);
        }
        #endregion

        #region Draw Exits
        /// <summary>
        /// Drawing the exits is left to the current level object.
        /// </summary>
        protected override void DrawExits()
        {
            Misc.Common.CurrentLevel.DrawExit();
        }

        #endregion

        #endregion
    }
}
