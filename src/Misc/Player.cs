/*
 * Tracks one player's lives, score, colour, the character they steer and the tetromino they are
 * currently dropping. Update turns controller actions into move and rotate flags on that
 * tetromino, advances it, and then either integrates it into the current level or costs a life and
 * asks the active screen to restart. When no tetromino is held, Update takes a new one at the
 * player's spawn column. A locked bomb stores its location and start time. DrawBombExplosion then
 * keeps drawing the blast there for one second, even after the tetromino itself is gone.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using YAUTLFPSG.Controller;
using YAUTLFPSG.Character;
using YAUTLFPSG.Tetrominoes;
using YAUTLFPSG.Screen;

namespace YAUTLFPSG.Misc
{
    public class Player
    {
        private PlayerIndex _oID;
        private PlayerCharacter _oPlayerCharacter;
        private GameController _oController;
        private int _iScore;
        private int _iLifes;
        private Tetromino _oCurrentTetromino;

        //The Bomb Explode Animation
        private Vector2 BombExplodeLocation = Vector2.Zero;
        /// <summary>
        /// Read only while BombExploding is true, and it is always set together with that flag, so
        /// this starting value is never compared.
        /// </summary>
        private TimeSpan BombStartTime = TimeSpan.MinValue;
        /// <summary>
        /// Length of the blast animation. Update compares it against the TotalGameTime elapsed
        /// since the bomb locked.
        /// </summary>
        static private readonly TimeSpan BombExplosionTime = TimeSpan.FromMilliseconds(1000);
        private bool BombExploding = false;

        /// <summary>
        /// Color of this player in his level or in adventure mode
        /// </summary>
        private Color _oColor;

        bool bLeftWasPressed = false;
        bool bRotated = false;
        
        /// <summary>
        /// Indexed by (int)PlayerIndex, so players One to Four map to entries 0 to 3.
        /// </summary>
        static public Color[] PlayerDefaultColors = new Color[]{
            Color.DeepSkyBlue, Color.Lime, Color.DeepPink, Color.Yellow
        };

        /// <summary>
        /// Starts with 3 lives and 0 score. The character and tetromino stay null until assigned,
        /// so the first Update spawns a tetromino.
        /// </summary>
        public Player(PlayerIndex ID, GameController Controller)
        {
            _oID = ID;
            _oController = Controller;
            _oColor = PlayerDefaultColors[(int)ID];
            _iLifes = 3;
            _iScore = 0;
        }

        public PlayerIndex ID
        {
            get { return _oID; }
            set { _oID = value; }
        }

        public PlayerCharacter PlayerCharacter
        {
            get { return _oPlayerCharacter; }
            set { _oPlayerCharacter = value; }
        }

        public GameController Controller
        {
            get { return _oController; }
            set { _oController = value; }
        }
       
        public int Score
        {
            get { return _iScore; }
            set { _iScore = value; }
        }

        public int Lives
        {
            get { return _iLifes; }
            set { _iLifes = value; }
        }

        public Tetromino CurrentTetromino
        {
            get { return _oCurrentTetromino; }
            set { _oCurrentTetromino = value; }
        }

        public Color Color
        {
            get { return _oColor; }
            set { _oColor = value; }
        }

        public void Update(GameTime oGameTime)
        {
            // The bomb sprite for this player advances by elapsed seconds only while a bomb is
            // held. The final else serves player Four.
            if (_oCurrentTetromino != null && _oCurrentTetromino.IsBomb)
            {
                if (_oID == PlayerIndex.One) Textures.BombP1.UpdateFrame((float)oGameTime.ElapsedGameTime.TotalSeconds);
                else if (_oID == PlayerIndex.Two) Textures.BombP2.UpdateFrame((float)oGameTime.ElapsedGameTime.TotalSeconds);
                else if (_oID == PlayerIndex.Three) Textures.BombP3.UpdateFrame((float)oGameTime.ElapsedGameTime.TotalSeconds);
                else Textures.BombP4.UpdateFrame((float)oGameTime.ElapsedGameTime.TotalSeconds);
            }

            if (BombExploding)
            {
                // Stops once strictly more than one second has passed, without advancing on that
                // frame. For example, a bomb locked at 10.0 s is still animated at 11.0 s but
                // stops at 11.02 s.
                if (oGameTime.TotalGameTime - BombStartTime > BombExplosionTime) BombExploding = false;
                else if (_oID == PlayerIndex.One) Textures.BombExplodeP1.UpdateFrame((float)oGameTime.ElapsedGameTime.TotalSeconds);
                else if (_oID == PlayerIndex.Two) Textures.BombExplodeP2.UpdateFrame((float)oGameTime.ElapsedGameTime.TotalSeconds);
                else if (_oID == PlayerIndex.Three) Textures.BombExplodeP3.UpdateFrame((float)oGameTime.ElapsedGameTime.TotalSeconds);
                else Textures.BombExplodeP4.UpdateFrame((float)oGameTime.ElapsedGameTime.TotalSeconds);
            }

            if (_oPlayerCharacter != null)
            {
                _oPlayerCharacter.Update(oGameTime);

                // A death costs a life. The old body is removed from the physics world so it no
                // longer collides, and a new character is built at the level's start position for
                // this player index.
                if (_oPlayerCharacter.isDead)
                {
                    _iLifes--;

                    Common.PhysicsWorld.RemoveBody(_oPlayerCharacter.PhysicsBody);

                    Vector2 Direction;
                    // A true start-direction entry faces the character right; false faces it left.
                    if (Common.CurrentLevel.PlayerStartDirections[(int)_oID]) Direction = Character.Character._oRight;
                    else Direction = Character.Character._oLeft;

                    // The new character reuses the old one's texture, which is read before the
                    // field is overwritten.
                    _oPlayerCharacter = new PlayerCharacter(Common.CurrentLevel.PlayerStartPositions[(int)_oID], 0, _oPlayerCharacter.oTexture, Direction);
                }

                // Checked on the freshly respawned character if a death just happened. Only the
                // adventure screen reacts, by marking the level as won.
                if (_oPlayerCharacter.isAtExit)
                {
                    if(GameModeScreen.CurrentlyActiveScreen is AdventureModeScreen)
                          (GameModeScreen.CurrentlyActiveScreen as AdventureModeScreen).CurrentLevelState = Common.LevelState.Win;
                }
            }

            if (_oCurrentTetromino != null)
            {
                // The move flags are cleared every frame, so a move lasts only while its key is
                // held. The else-if chains below set at most one move flag, with priority left,
                // then right, then down.
                _oCurrentTetromino.MoveDown = false;
                _oCurrentTetromino.MoveLeft = false;
                _oCurrentTetromino.MoveRight = false;

                //In tiltcat with mouse control the block is moved with the mouse buttons
                if ((GameModeScreen.CurrentlyActiveScreen is TiltCatModeScreen) && Common.MouseControl)
                {
                    // With mouse control in TiltCat, the rotate actions move the block sideways
                    // instead of rotating it. No move is set while the active screen is a
                    // HelpScreen.
                    if (_oController.GetPressedKeys().Contains(GameController.KeyAction.RotateLeft) && !(GameModeScreen.CurrentlyActiveScreen is HelpScreen))
                        _oCurrentTetromino.MoveLeft = true;
                    else if (_oController.GetPressedKeys().Contains(GameController.KeyAction.RotateRight) && !(GameModeScreen.CurrentlyActiveScreen is HelpScreen))
                        _oCurrentTetromino.MoveRight = true;
                    else if (_oController.GetPressedKeys().Contains(GameController.KeyAction.Down) && !(GameModeScreen.CurrentlyActiveScreen is HelpScreen))
                        _oCurrentTetromino.MoveDown = true;
                }
                else
                {
                    if (_oController.GetPressedKeys().Contains(GameController.KeyAction.Left) && !(GameModeScreen.CurrentlyActiveScreen is HelpScreen))
                        _oCurrentTetromino.MoveLeft = true;
                    else if (_oController.GetPressedKeys().Contains(GameController.KeyAction.Right) && !(GameModeScreen.CurrentlyActiveScreen is HelpScreen))
                        _oCurrentTetromino.MoveRight = true;
                    else if (_oController.GetPressedKeys().Contains(GameController.KeyAction.Down) && !(GameModeScreen.CurrentlyActiveScreen is HelpScreen))
                        _oCurrentTetromino.MoveDown = true;

                    // The rotate flags are cleared only in this branch. In the mouse-controlled
                    // TiltCat branch they are left as they were.
                    _oCurrentTetromino.RotateLeft = false;
                    _oCurrentTetromino.RotateRight = false;
                }

                //In tiltcat with mouse control the block is not rotated by the keys
                if (!(GameModeScreen.CurrentlyActiveScreen is TiltCatModeScreen) || !Common.MouseControl)
                {
                    // Rotation is edge-triggered through the controller's WasDown flags, so
                    // holding RotateLeft for five frames rotates once. Both flags reset only on a
                    // frame when neither rotate key is held. Holding RotateLeft also makes a
                    // RotateRight press ignored, since the left branch is tested first.
                    if (_oController.GetPressedKeys().Contains(GameController.KeyAction.RotateLeft))
                    {
                        if (_oController.RotateLeftWasDown == false)
                        {
                            _oController.RotateLeftWasDown = true;
                            _oCurrentTetromino.RotateLeft = true;
                        }
                    }
                    else if (_oController.GetPressedKeys().Contains(GameController.KeyAction.RotateRight))
                    {
                        if (_oController.RotateRightWasDown == false)
                        {
                            _oController.RotateRightWasDown = true;
                            _oCurrentTetromino.RotateRight = true;
                        }
                    }
                    else
                    {
                        _oController.RotateRightWasDown = false;
                        _oController.RotateLeftWasDown = false;
                    }
                }

                // Runs after the input flags are set, so this frame's input is applied in this
                // update.
                _oCurrentTetromino.Update(oGameTime);

                if (_oCurrentTetromino.SouldBeLocked)
                {
                    //Only start the bomb explode animation here, check the bomb aftewards
                    if (_oCurrentTetromino.IsBomb)
                    {
                        // Stored in cell units and converted to pixels only when drawn, so it
                        // stays valid after the tetromino is removed.
                        BombExplodeLocation = _oCurrentTetromino.PhysicsBody.Position;
                        BombStartTime = oGameTime.TotalGameTime;
                        BombExploding = true;
                        // Restarts this player's blast animation from its first frame.
                        if (_oID == PlayerIndex.One) Textures.BombExplodeP1.Reset();
                        else if (_oID == PlayerIndex.Two) Textures.BombExplodeP2.Reset();
                        else if (_oID == PlayerIndex.Three) Textures.BombExplodeP3.Reset();
                        else Textures.BombExplodeP4.Reset();
                    }

                    if (_oPlayerCharacter != null)
                    {
                        // The character checks the bomb before the block is integrated and
                        // possibly discarded. Its contact flag is cleared because this tetromino
                        // is about to stop being the active one.
                        _oPlayerCharacter.checkBombExplosion(_oCurrentTetromino);
                        _oPlayerCharacter.InContactWithTetromino = false;
                    }

                    // On success the body leaves the physics world and the field becomes null, so
                    // the next Update spawns a new tetromino. On failure the tetromino stays, a
                    // life is lost, and the screen is told the player died and must restart.
                    if (Common.CurrentLevel.IntegrateBlock(_oCurrentTetromino))
                    {
                        Common.PhysicsWorld.RemoveBody(_oCurrentTetromino.PhysicsBody);
                        _oCurrentTetromino = null;

                        if (GameModeScreen.CurrentlyActiveScreen is TiltCatModeScreen)
                            (GameModeScreen.CurrentlyActiveScreen as TiltCatModeScreen).BlockIntegrated();
                    }
                    else
                    {
                        _iLifes--;
                        GameModeScreen.CurrentlyActiveScreen.PlayerDied = true;
                        GameModeScreen.CurrentlyActiveScreen.CurrentLevelState = Common.LevelState.Restart;
                    }
                }
            }
            else
            {
                // The spawn column comes from the level, shifted by -0.5, with Y at -0.5. For
                // example, column 5 yields (4.5, -0.5).
                _oCurrentTetromino = Common.TakeNewTetromino(new Vector2(Common.CurrentLevel.TetrominoSpawnPositions[(int)_oID] - 0.5f, -0.5f));

                // Lets TiltCat react to each spawn, matching the BlockIntegrated call made when a
                // block is integrated.
                if (GameModeScreen.CurrentlyActiveScreen is TiltCatModeScreen)
                    (GameModeScreen.CurrentlyActiveScreen as TiltCatModeScreen).NewBlockAppeared();
            }
        }

        public void Draw(GameTime oGameTime)
        {
            // The character is hidden once lives reach zero, even though it still exists.
            if (_oPlayerCharacter != null && Lives > 0)
                _oPlayerCharacter.Draw(Color.White);

            if (_oCurrentTetromino != null)
            {
                //TiltCat (where this works) uses it's own colors.
                Color ShowColor = Color.White;
                // Only adventure mode tints the block with the player colour; every other screen
                // draws it white.
                if (GameModeScreen.CurrentlyActiveScreen is AdventureModeScreen) ShowColor = _oColor;
                _oCurrentTetromino.Draw(ShowColor);

                if (_oCurrentTetromino.IsBomb)
                {
                    // Converts the physics position from cells to pixels. For example, X 4.5 with
                    // CellWidth 32 and OffShiftX 100 gives 244.
                    Vector2 Position = new Vector2(_oCurrentTetromino.PhysicsBody.Position.X * Common.CellWidth + Common.OffShiftX, _oCurrentTetromino.PhysicsBody.Position.Y * Common.CellHeight + Common.OffShiftY);

                    if (_oID == PlayerIndex.One) Textures.BombP1.DrawFrame(Common.SpriteBatch, Position, SpriteEffects.None, Common.Scaling, Color.White);
                    else if (_oID == PlayerIndex.Two) Textures.BombP2.DrawFrame(Common.SpriteBatch, Position, SpriteEffects.None, Common.Scaling, Color.White);
                    else if (_oID == PlayerIndex.Three) Textures.BombP3.DrawFrame(Common.SpriteBatch, Position, SpriteEffects.None, Common.Scaling, Color.White);
                    else Textures.BombP4.DrawFrame(Common.SpriteBatch, Position, SpriteEffects.None, Common.Scaling, Color.White);
                }
            }
        }

        /// <summary>
        /// Kept separate from Draw and driven by the stored location, so the blast keeps showing
        /// after the bomb tetromino has been integrated and set to null.
        /// </summary>
        public void DrawBombExplosion(GameTime oGameTime)
        {
            if (BombExploding)
            {
                // Uses the same cell-to-pixel conversion as Draw, applied to the location saved
                // when the bomb locked.
                Vector2 Position = new Vector2(BombExplodeLocation.X * Common.CellWidth + Common.OffShiftX, BombExplodeLocation.Y * Common.CellHeight + Common.OffShiftY);

                if (_oID == PlayerIndex.One) Textures.BombExplodeP1.DrawFrame(Common.SpriteBatch, Position, SpriteEffects.None, Common.Scaling, Color.White);
                else if (_oID == PlayerIndex.Two) Textures.BombExplodeP2.DrawFrame(Common.SpriteBatch, Position, SpriteEffects.None, Common.Scaling, Color.White);
                else if (_oID == PlayerIndex.Three) Textures.BombExplodeP3.DrawFrame(Common.SpriteBatch, Position, SpriteEffects.None, Common.Scaling, Color.White);
                else Textures.BombExplodeP4.DrawFrame(Common.SpriteBatch, Position, SpriteEffects.None, Common.Scaling, Color.White);
            }
        }
    }
}
