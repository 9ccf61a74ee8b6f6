/*
 * Runs the frame loop shared by the game modes. It steps a physics world with downward gravity,
 * drives a level state machine (countdown, play, win delay, restart, game over) and draws the
 * level in layers, while empty virtual hooks let subclasses supply music, level progression, high
 * scores and mode-specific drawing. Level data lives in static Common fields: UnloadContent copies
 * the current level and its relative size into this screen, and LoadContent writes them back, so a
 * screen returning from behind another one resumes its level and music. Draw runs the state
 * machine through AdventureUpdate while Common.CurrentLevel is null, and with no level or no
 * players it switches to Restart, which RestartLevel answers by reinstalling the saved level.
 * CollisionUpdate turns the world's contacts into per-character contact sets and applies pickups
 * and spike deaths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using YAUTLFPSG.Misc;
using YAUTLFPSG.Character;
using YAUTLFPSG.Tetrominoes;
using YAUTLFPSG.Controller;

namespace YAUTLFPSG.Screen
{
	public class GameModeScreen : GameScreen
	{
		/// <summary>
		/// Set by LoadContent to whichever mode screen loaded last; ResetForRestart tests its type
		/// to decide whether the level number goes back to 1.
		/// </summary>
		public static GameModeScreen CurrentlyActiveScreen;

		protected static Random oRandom = new Random ();
		/// <summary>
		/// Level saved by UnloadContent and restored into Common.CurrentLevel by LoadContent and
		/// RestartLevel; it stays null until the screen has been unloaded once.
		/// </summary>
		protected Level oThisLevel;
		/// <summary>
		/// -1 marks "not yet saved"; LoadContent copies these sizes into Common only when a saved
		/// level exists.
		/// </summary>
		protected int iRelativeWidth = -1;
		protected int iRelativeHeight = -1;
		public int CurrentLevelNumber = 1;
		public Camera2D Camera;

		protected List<Player> oThisPlayers = new List<Player> ();
		protected List<PlayerCharacter> Mice = new List<PlayerCharacter>();
		protected List<Item> oItems = new List<Item>();
		protected World World;

		/// <summary>
		/// Countdown before play begins; the Timer state decrements it and resets it to 3 seconds
		/// once it drops below zero.
		/// </summary>
		public TimeSpan StartLevelIn = TimeSpan.FromSeconds(3);

		public TimeSpan TimeLeft = TimeSpan.Zero;
		/// <summary>
		/// True while "Yes" is highlighted on the game-over prompt; ResetForRestart sets it back to
		/// true.
		/// </summary>
		private bool bRestart = true;

		protected Color oSelected = Color.Red;
		protected Color oNotSelected = Color.Wheat;

        protected Color oYesColor = Color.Red;
        protected Color oNoColor = Color.Wheat;
		/// <summary>
		/// One-shot flag so the game-over music starts on the first game-over update only.
		/// </summary>
		protected bool StartPlayGameOver = true;
		/// <summary>
		/// Whole seconds left on the game-over prompt; at zero the screen exits as if "No" had been
		/// chosen.
		/// </summary>
		protected int iRestartTimer = 10;
		protected int iMilSec = 0;
        private int iWinDelay = 0;

        protected int TotalScore = 0;
		protected Common.LevelState _eCurrentLevelState = Common.LevelState.Timer;

        protected bool HighScoreAsked = false;
        /// <summary>
        /// Edge guard for the game-over prompt: input is acted on only after every watched key and
        /// button has been released, so one held key cannot both open and answer the prompt.
        /// </summary>
        private bool bNoKeyDownOnGameover = false;

        /// <summary>
        /// Mouse click flags, valid only for the game-over update that follows the click: left half
        /// of the screen versus right half.
        /// </summary>
        private bool MouseLeft = false;
        private bool MouseRight = false;

        public bool PlayerDied = false;

		public bool EnableCameraControl
		{
			get;
			set;
		}

		protected GameModeScreen ()
		{
			TransitionOnTime = TimeSpan.FromSeconds (0.75);
			TransitionOffTime = TimeSpan.FromSeconds (0.75);
			HasCursor = true;
			EnableCameraControl = true;

			World = new World (new Vector2 (0, 9.81f));
		}

		public override void LoadContent ()
		{
			base.LoadContent ();

			// Coming back to the same screen with a saved level means the game was only covered,
			// so paused music resumes instead of restarting.
			if (CurrentlyActiveScreen == this && oThisLevel != null)
			{
				try
				{
					MediaPlayer.Resume();
				}
				catch (Exception ex)
				{
					Logger.Log("error.log", ex.ToString());
				}
			}
			else
			{
				StartMusic();
			}

			// The camera is created once and survives unload/reload, keeping its position and
			// zoom.
			if (Camera == null)
			{
				Camera = new Camera2D (ScreenManager.GraphicsDevice);
				Camera.Position = new Vector2 ((float)(Common.resWidth / 2), (float)(Common.resHeight / 2));

				Camera.Jump2Target ();
				Camera.Zoom = 0.9f;

			}

			CurrentlyActiveScreen = this;

			if (World != null)
			{
				// Physics is set up in Common on every load, using this screen's own World
				// instance.
				Common.CreatePhysics(World);
			}
			
			if (oThisLevel != null)
			{
				Common.RelativeWidth = iRelativeWidth;
				Common.RelativeHeight = iRelativeHeight;
				Common.CurrentLevel = oThisLevel;
				Textures.CurrentLevelBackground = oThisLevel.BackgroundTexture;
				Common.ResetSizeCalibration();
			}
			else
			{
				// A first entry builds its own level, not the one another mode left behind.
				Common.CurrentLevel = null;
			}

			// Resetting elapsed time stops the first frame after loading from receiving one large
			// time step.
			ScreenManager.Game.ResetElapsedTime();
		}

		public override void UnloadContent()
		{
			MediaPlayer.Pause();
			oThisLevel = Common.CurrentLevel;
			iRelativeWidth = Common.RelativeWidth;
			iRelativeHeight = Common.RelativeHeight;
			base.UnloadContent();
		}

		/// <summary>
		/// Puts the saved level back in Common, empties the mice and item lists, clears the held
		/// tetromino of at most four players (limited also by player count and start positions) and
		/// re-arms the countdown with the level's AvailableTime in milliseconds.
		/// </summary>
		public virtual void RestartLevel()
		{
			Mice.Clear();
			oItems.Clear();

			Common.CurrentLevel = oThisLevel;
			for (int i = 0; i < Math.Min (4, Math.Min (Common.Players.Count, Common.CurrentLevel.PlayerStartPositions.Count)); i++)
			{
				Common.Players[i].CurrentTetromino = null;
			}

			_eCurrentLevelState = Common.LevelState.Timer;

			StartMusic();

			TimeLeft = TimeSpan.FromMilliseconds(Common.CurrentLevel.AvailableTime);

			Common.ResetSizeCalibration();
			Common.CurrentLevel.CalculateBackgroundFitting();
		}

		public Common.LevelState CurrentLevelState
		{
			get
			{
				return _eCurrentLevelState;
			}

			set
			{
				_eCurrentLevelState = value;
			}
		}

		/// <summary>
		/// Hook for subclasses; called on each fresh load and on each level restart.
		/// </summary>
		protected virtual void StartMusic()
		{
		
		}

		protected virtual void AdventureUpdate(GameTime oGameTime)
		{
			// TimeLeft is shown in the status bar as whole milliseconds divided by 6, truncated.
			StatusBar.Time = ((int)(TimeLeft.TotalMilliseconds / 6)).ToString();

			switch (CurrentLevelState)
			{
				case Common.LevelState.Normal:
					{
						// Lives are summed over all players; only players with lives left are
						// updated, and a total of zero ends the level.
						int iLives = 0;
						foreach (Player oThisPlayer in Common.Players)
						{
							iLives += oThisPlayer.Lives;
							if (oThisPlayer.Lives > 0)
							{
								oThisPlayer.Update(oGameTime);
							}
						}

						foreach (Enemy oThisEnemy in Common.CurrentLevel.Enemies)
						{
							oThisEnemy.Update(oGameTime);
						}

						if (iLives <= 0)
						{
							CurrentLevelState = Common.LevelState.Ending;
						}

						// The play clock runs only in Normal, so the countdown, win delay and
						// game-over prompt do not spend level time.
						TimeLeft -= oGameTime.ElapsedGameTime;
						break;
					}

				case Common.LevelState.Timer:
					{
						StartLevelIn -= oGameTime.ElapsedGameTime;
						// Example: 3 s minus frames of about 16 ms reaches below zero after about
						// 188 frames, then play starts and the countdown is re-armed for the next
						// level.
						if (StartLevelIn.TotalMilliseconds < 0)
						{
							_eCurrentLevelState = Common.LevelState.Normal;
							StartLevelIn = TimeSpan.FromSeconds(3);
						}
						break;
					}

				case Common.LevelState.GameOver:
				{
					UpdateGameOverScreen(oGameTime);
					break;
				}

				case Common.LevelState.Restart:
				{
					// With no players the level restarts directly; otherwise a lives total of zero
					// ends the game instead of restarting.
					if (Common.Players != null && Common.Players.Count > 0)
					{
						int iLives = 0;
						foreach (Player oThisPlayer in Common.Players)
						{
							iLives += oThisPlayer.Lives;
						}

						if (iLives <= 0)
						{
							CurrentLevelState = Common.LevelState.Ending;
						}
						else
						{
							RestartLevel();
						}
					}
					else
					{
						RestartLevel();
					}
					break;
				}

                case Common.LevelState.Win:
		        {
                    // Milliseconds component of the frame time, which for frames shorter than a
                    // second is the whole frame; after more than 3000 ms the delay is reset and
                    // NextLevel runs.
                    iWinDelay += oGameTime.ElapsedGameTime.Milliseconds;
                    if (iWinDelay > 3000)
		            {
                        iWinDelay = 0;

                        NextLevel();

		            }
		            break;
		        }
				
				case Common.LevelState.Ending:
					break;

				// Any state not listed, Start included, is held at Start; nothing in this method
				// leaves Start.
				default:
					{
						CurrentLevelState = Common.LevelState.Start;
						break;
					}
			}
		}

        /// <summary>
        /// Hook for subclasses to advance after the win delay.
        /// </summary>
        protected virtual void NextLevel()
        {
            
        }

		/// <summary>
		/// Runs the game-over prompt in two stages: the first confirm answers the high-score
		/// question, the second answers whether to continue. The countdown and the music belong to
		/// the whole prompt.
		/// </summary>
		private void UpdateGameOverScreen(GameTime oGameTime)
		{
			if (StartPlayGameOver)
			{
				StartPlayGameOver = false;
				try
				{
					MediaPlayer.IsRepeating = false;
					MediaPlayer.Play(Sounds.GameOver);
				}
				catch (Exception ex)
				{
					Logger.Log("error.log", ex.ToString());
				}
			}

			iMilSec += oGameTime.ElapsedGameTime.Milliseconds;

			// Example: 17 ms frames pass 1000 after 59 frames, taking one second off the prompt;
			// so iRestartTimer counts down roughly in whole seconds from 10.
			if (iMilSec > 1000)
			{
				iRestartTimer -= 1;
				iMilSec = 0;
			}

			if (iRestartTimer == 0)
			{
				ResetForRestart(false);
			}

            // Confirm keys come from the default player-one keyboard layout, while left/right
            // selection comes from player one's own controller.
            GameController PlayerKeyboard = new YAUTLFPSG.Controller.Keyboard(YAUTLFPSG.Controller.Keyboard.DefaultP1Keys);
            // Left selects Yes and Right selects No, each only when the guard allows input and the
            // choice actually changes.
            if (Common.Players[0].Controller.GetPressedKeys().Contains(GameController.KeyAction.Left) || MouseLeft)
			{
				if (bNoKeyDownOnGameover && !bRestart)
				{
					bRestart = true;
					oYesColor = oSelected;
					oNoColor = oNotSelected;
				}
			}
			else if (Common.Players[0].Controller.GetPressedKeys().Contains(GameController.KeyAction.Right) || MouseRight)
			{
				if (bNoKeyDownOnGameover && bRestart)
				{
					bRestart = false;
					oYesColor = oNotSelected;
					oNoColor = oSelected;
				}
			}

			// A mouse click both selects its side above and confirms here in the same update, so a
			// click on the left half means "Yes" at once.
			if(PlayerKeyboard.GetPressedKeys().Contains(GameController.KeyAction.Drop) || PlayerKeyboard.GetPressedKeys().Contains(GameController.KeyAction.MenuAction) || MouseLeft || MouseRight)
			{
				if (bNoKeyDownOnGameover)
				{
                    // Second stage: Yes retries with the current level kept, No resets and exits
                    // the screen.
                    if (HighScoreAsked)
                    {
                        if (bRestart)
                        {
                            ResetForRestart(true);
                        }
                        else
                        {
                            ResetForRestart(false);
                        }
                    }
                    else
                    {
                        // First stage: Yes stores the score and opens the high-score entry screen
                        // on top; No skips it. Both move on to the continue question and require a
                        // release before the next input.
                        if (bRestart)
                        {
                            SetHighscoreAndMode();
                            
                            ScreenManager.AddScreen(GameForm.HighScoreQueryScreen);
                        }

                        HighScoreAsked = true;
                        bNoKeyDownOnGameover = false;
                    }
    
				}
			}

            // Only when no watched key or click is down does the prompt accept input again.
            if (!MouseLeft && !MouseRight && !PlayerKeyboard.GetPressedKeys().Contains(GameController.KeyAction.Drop) && !PlayerKeyboard.GetPressedKeys().Contains(GameController.KeyAction.MenuAction) && !Common.Players[0].Controller.GetPressedKeys().Contains(GameController.KeyAction.Left) && !Common.Players[0].Controller.GetPressedKeys().Contains(GameController.KeyAction.Right))
			{
				bNoKeyDownOnGameover = true;
			}	
		}

        /// <summary>
        /// Hook for subclasses to record the score before the high-score entry screen opens.
        /// </summary>
        protected virtual void SetHighscoreAndMode()
        {
            
        }

        /// <summary>
        /// Returns lives (3 each), score and every game-over prompt field to their starting values
        /// and sets the state to Start. Retry keeps the level except in the tilt-cat mode; no retry
        /// clears the level and exits this screen.
        /// </summary>
        protected void ResetForRestart(bool Retry)
		{
			foreach (Player playerloop in Common.Players)
			{
				playerloop.Lives = 3;
			}

			StartPlayGameOver = true;
		    HighScoreAsked = false;
			oYesColor = oSelected;
			oNoColor = oNotSelected;
			iRestartTimer = 10;
			bNoKeyDownOnGameover = false;
            PlayerDied = false;
            bRestart = true;

            Common.Players[0].Score = 0;
			TotalScore = 0;
            CurrentLevelState = Common.LevelState.Start;

	        // The tilt-cat mode always restarts from level 1 with a fresh level, even on retry.
	        if(CurrentlyActiveScreen is TiltCatModeScreen)
	        {
                Common.CurrentLevel = null;
                CurrentLevelNumber = 1;
	        }

			if(!Retry)
            {
                Common.CurrentLevel = null;

                // Only the adventure mode resets its level number when quitting; other modes keep
                // CurrentLevelNumber.
                if (CurrentlyActiveScreen is AdventureModeScreen)
                {
                    CurrentLevelNumber = 1;
                }
				ExitScreen();
			}
		}

		public override void Update (GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			// The step is capped at 1/30 s: a 100 ms frame advances physics by about 0.033 s, so
			// long frames slow the simulation rather than letting bodies jump.
			if (!coveredByOtherScreen && !otherScreenHasFocus)
			{
				World.Step (Math.Min ((float)gameTime.ElapsedGameTime.TotalSeconds, (1.0f / 30.0f)));
			}
			else
			{
				// While covered or unfocused the world is stepped with zero time, so bodies do not
				// move.
				World.Step (0);
			}

			Camera.Update (gameTime);

			base.Update (gameTime, otherScreenHasFocus, coveredByOtherScreen);
		}

		public override void HandleInput (InputHelper input, GameTime gameTime)
		{
			if (CurrentLevelState == Common.LevelState.GameOver)
			{
				// A click counts for the one update that follows it, like a key that is let go.
				MouseLeft = false;
				MouseRight = false;

				// A click also opens the release guard, so it is acted on even if a key was still
				// held.
				if (input.IsNewMouseButtonPress(MouseButtons.LeftButton))
				{
				    bNoKeyDownOnGameover = true;

					if (input.Cursor.X < Common.resWidth / 2)
					{
                        MouseLeft = true;
					}
					else
					{
                        MouseRight = true;
					}
				}
			}

			if (HasCursor)
			{
				HandleCursor(input);
			}

			// Back or Escape leaves the screen in any state, which goes through UnloadContent and
			// saves the level.
			if (input.IsNewButtonPress(Buttons.Back) || input.IsNewKeyPress(Keys.Escape))
			{
                ExitScreen();
			}
			

			base.HandleInput (input, gameTime);
		}

		public void AddNewMouse(Point Position)
		{
			Vector2 ViewDirection;
			// Next(10) yields 0 to 9, so values 0 to 3 give a 40% chance of facing right and 60%
			// of facing left.
			if (oRandom.Next(10) < 4)
			{
				ViewDirection = Character.Character._oRight;
			}
			else
			{
				ViewDirection = Character.Character._oLeft;
			}

			Mice.Add(new Character.PlayerCharacter(Position, 0, Textures.PlayerCharacterWalkGray, ViewDirection));
		}

		/// <summary>
		/// Rebuilds each character's contact set from the physics contacts. Every entry is first
		/// marked inactive, entries still inactive afterwards are dropped, and pickup and spike
		/// effects fire only for an object that HasContact does not already report.
		/// </summary>
		protected void CollisionUpdate()
		{
			foreach (Player thisPlayer in Common.Players)
			{
				if (thisPlayer.PlayerCharacter != null)
				{
					thisPlayer.PlayerCharacter.InContactWithTetromino = false;
					foreach (CharacterContact ThisContact in thisPlayer.PlayerCharacter.ContactList)
					{
						ThisContact.IsActive = false;
					}
				}
			}

			foreach (PlayerCharacter ThisMouse in Mice)
			{
				ThisMouse.InContactWithTetromino = false;
				foreach (CharacterContact ThisContact in ThisMouse.ContactList)
				{
					ThisContact.IsActive = false;
				}
			}
			
			for (int i = 0; i < World.ContactList.Count; ++i)
			{
				Contact ThisContact = World.ContactList[i];

				object oContactA = ThisContact.FixtureA.Body.UserData;
				object oContactB = ThisContact.FixtureB.Body.UserData;
				
				if (oContactA is PlayerCharacter || oContactB is PlayerCharacter)
				{
					// Character-to-character contacts are skipped; each remaining contact is
					// oriented so ThisCharacter is the PlayerCharacter side.
					if (!(oContactA is PlayerCharacter && oContactB is PlayerCharacter))
					{
						PlayerCharacter ThisCharacter;
						object oContactObject;

						if (ThisContact.FixtureA.Body.UserData is PlayerCharacter)
						{
							ThisCharacter = ThisContact.FixtureA.Body.UserData as PlayerCharacter;
							oContactObject = ThisContact.FixtureB.Body.UserData;
						}
						else
						{
							ThisCharacter = ThisContact.FixtureB.Body.UserData as PlayerCharacter;
							oContactObject = ThisContact.FixtureA.Body.UserData;
						}

						if (!ThisCharacter.HasContact(oContactObject))
						{
							ThisCharacter.ContactList.Add(new CharacterContact(oContactObject));

							if (oContactObject is Tetromino)
							{
								ThisCharacter.InContactWithTetromino = true;
							}
							else if (oContactObject is Item)
							{
								(oContactObject as Item).Remove = true;
								// Any item touched is flagged for removal; cheese adds 100 to
								// player one's score, and every other item type adds 30 seconds to
								// TimeLeft.
								if ((oContactObject as Item).Type == Item.ItemType.Cheese)
								{
									Common.Players[0].Score += 100;
								}
								else
								{
									TimeLeft += TimeSpan.FromSeconds(30);
								}
							}
							else if (oContactObject is LevelElement)
							{
								LevelElement thisElement = oContactObject as LevelElement;
								
								if (thisElement.Type != LevelElement.ElementType.NULL)
								{
                                    // Prison and NULL elements have no effect on touch; for
                                    // spikes, only the pointed side kills.
                                    if (thisElement.Type != LevelElement.ElementType.Prison)
                                    {
                                        // Same row within 0.6: a left spike kills a character to
                                        // its left, a right spike one to its right.
                                        if (Math.Abs(ThisCharacter.PhysicsBody.Position.Y - thisElement.PhysicsBody.Position.Y) < 0.6f)
                                        {
                                            if (thisElement.Type == LevelElement.ElementType.SpikeLeft)
                                            {
                                                if (thisElement.PhysicsBody.Position.X > ThisCharacter.PhysicsBody.Position.X)
                                                {
                                                    ThisCharacter.isDead = true;
                                                }
                                            }
                                            else if (thisElement.Type == LevelElement.ElementType.SpikeRight)
                                            {
                                                if (thisElement.PhysicsBody.Position.X < ThisCharacter.PhysicsBody.Position.X)
                                                {
                                                    ThisCharacter.isDead = true;
                                                }
                                            }
                                        }

                                        // Same column within 0.6; Y grows downward, so SpikeUp
                                        // kills a character above it. Example: character at (3.0,
                                        // 5.0), SpikeUp at (3.2, 5.5): the X gap is 0.2, the
                                        // spike's Y is larger, so the character dies.
                                        if (Math.Abs(ThisCharacter.PhysicsBody.Position.X - thisElement.PhysicsBody.Position.X) < 0.6f)
                                        {
                                            if (thisElement.Type == LevelElement.ElementType.SpikeUp)
                                            {
                                                if (thisElement.PhysicsBody.Position.Y > ThisCharacter.PhysicsBody.Position.Y)
                                                {
                                                    ThisCharacter.isDead = true;
                                                }
                                            }
                                            else if (thisElement.Type == LevelElement.ElementType.SpikeDown)
                                            {
                                                if (thisElement.PhysicsBody.Position.Y < ThisCharacter.PhysicsBody.Position.Y)
                                                {
                                                    ThisCharacter.isDead = true;
                                                }
                                            }
                                        }
                                    }
								}
							}
						}
					}
				}
			}

			// Removal walks the list forward and steps i back after RemoveAt so the entry shifted
			// into slot i is not skipped.
			foreach (Player thisPlayer in Common.Players)
			{
				if (thisPlayer.PlayerCharacter != null)
				{
					for (int i = 0; i < thisPlayer.PlayerCharacter.ContactList.Count; ++i)
					{
						if (!thisPlayer.PlayerCharacter.ContactList[i].IsActive)
						{
							thisPlayer.PlayerCharacter.ContactList.RemoveAt(i);
							i--;
						}
					}
				}
			}

			foreach (PlayerCharacter ThisMouse in Mice)
			{
				for (int i = 0; i < ThisMouse.ContactList.Count; ++i)
				{
					if (!ThisMouse.ContactList[i].IsActive)
					{
				        ThisMouse.ContactList.RemoveAt(i);
						i--;
					}
				}
			}

			// Items falling below the level's relative height are flagged too; every flagged item
			// has its body removed from the physics world before it leaves the list.
			for (int i = 0; i < oItems.Count; ++i)
			{
				if (oItems[i].PhysicsBody.Position.Y > Common.RelativeHeight)
				{
					oItems[i].Remove = true;
				}

				if (oItems[i].Remove)
				{
					Common.PhysicsWorld.RemoveBody(oItems[i].PhysicsBody);
					oItems.RemoveAt(i);
					i--;
				}
			}
		}

		private void HandleCursor (InputHelper input)
		{
		}

		public override void Draw (GameTime oGameTime)
		{			
			Common.SpriteBatch = ScreenManager.SpriteBatch;

			// In Start nothing of the level is drawn and the sprite batch is not opened.
			if (CurrentLevelState != Common.LevelState.Start)
			{
				// Game logic runs from the draw pass, and here only while no level is installed.
				if (Common.CurrentLevel == null)
				{
					AdventureUpdate(oGameTime);
				}

				Common.SpriteBatch.Begin (SpriteSortMode.Deferred, null, null, null, null, null, Camera.View);
				Matrix.CreateTranslation (new Vector3 (Common.OffShiftX, Common.OffShiftY, 0));

				// With no level or no players nothing of the level is drawn, and the next pass
				// restarts the level.
				if (Common.CurrentLevel == null || Common.Players == null)
				{
					CurrentLevelState = Common.LevelState.Restart;
				}
				else
				{
					// Draw order sets the overlap: background, borders, exits and background
					// elements first, then players and items, then foreground elements, ratsack
					// and cat on top.
					DrawBackground();
					DrawBorders();
					DrawExits();

					Common.CurrentLevel.DrawElementsBackground();

					foreach (Player player in Common.Players)
					{
						player.Draw(oGameTime);
					}

					DrawItems();

					Common.CurrentLevel.DrawElementsForeground();

					DrawRatsack();

					DrawCat();
				}

				if(CurrentLevelState == Common.LevelState.GameOver)
				{
					GameScreenCommon.DrawGameOver();

                    // Before the high-score question is answered the high-score prompt is shown;
                    // afterwards the continue prompt, both with the seconds left.
                    if (HighScoreAsked)
                    {
                        GameScreenCommon.DrawContinue(iRestartTimer);
                    }
                    else
                    {
                        GameScreenCommon.DrawHighscore(iRestartTimer);
                    }

				    GameScreenCommon.DrawYesNo(oYesColor, oNoColor);
				}

                if (CurrentLevelState == Common.LevelState.Win)
                {
                    GameScreenCommon.DrawWinScreen(oGameTime);
                }

				if (CurrentLevelState == Common.LevelState.Timer)
				{
					const float fScaling = 1.5f;
					// Example: StartLevelIn of 2.345 s gives "2" plus "." plus "345", so the text
					// shows "starting in 2.345".
					string sStartString = "     Level " + CurrentLevelNumber + "\nstarting in " + string.Format ("{0:d}", (int)StartLevelIn.TotalSeconds + "." + string.Format ("{0:000}", StartLevelIn.Milliseconds));
					// Half the measured size becomes the origin, so the text is centred on the
					// screen middle.
					Vector2 oThisOrigin = Textures.GameFont.MeasureString (sStartString) / 2.0f;

					Common.SpriteBatch.DrawString (Textures.GameFont, sStartString,
					                               new Vector2 (Common.resWidth / 2f, Common.resHeight / 2f),
					                               Color.Yellow, 0, oThisOrigin, StatusBar.Scaling * fScaling, SpriteEffects.None, 0);
				}

				if (Common.CurrentLevel != null)
				{
					foreach (Enemy oThisEnemy in Common.CurrentLevel.Enemies)
					{
						oThisEnemy.Draw(Color.White);
					}
				}

				if (Common.Players != null)
				{
					foreach (Player pThisPlayer in Common.Players)
					{
						pThisPlayer.DrawBombExplosion(oGameTime);
					}
				}

				// Enemies, bomb explosions, the status bar and the mice are drawn after the
				// overlays and so appear over them, inside the same camera-transformed batch.
				if (Common.CurrentLevel != null && Common.Players != null)
				{
					StatusBar.Draw(oGameTime);
				}
				
				DrawMice();

				Common.SpriteBatch.End();
			}

			base.Draw (oGameTime);
		}

		protected virtual void DrawCat()
		{
		}

		protected virtual void DrawMice()
		{
		}

		protected virtual void DrawRatsack()
		{
		}

		protected virtual void DrawItems()
		{
		}

		protected virtual void DrawExits()
		{
		}

		protected virtual void DrawBackground()
		{
		}

		protected virtual void DrawBorders()
		{
		}
	}
}
