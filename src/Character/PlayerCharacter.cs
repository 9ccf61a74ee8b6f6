using Microsoft.Xna.Framework;

using YAUTLFPSG.Tetrominoes;

namespace YAUTLFPSG.Character
{
    // This class implements a Caracter, that has a physical body with a Circle Fixjoint
    // and can move and stop automatically. he will also choose a random direction after a certain timeperiod
    // if he doesnt move
    public class PlayerCharacter : Character
    {

        // BEGEIN Klassenvariablen
        private bool _isAtExit;
        private bool StartClimbing;
        
        private static readonly System.TimeSpan ClimbTime = System.TimeSpan.FromMilliseconds(1400);
        private static readonly System.TimeSpan MoveAfterClimbTime = System.TimeSpan.FromMilliseconds(620);

        private System.TimeSpan _oStartClimbTime = System.TimeSpan.Zero;
        private System.TimeSpan _oStartMoveAfterClimbTime = System.TimeSpan.Zero;

        private Vector2 LastPosition = Vector2.Zero;
        /// <summary>
        /// MinValue marks an unset time. The first Update replaces it with the current game time.
        /// </summary>
        private System.TimeSpan LastMove = System.TimeSpan.MinValue;
        private static readonly System.TimeSpan AutoDirectionchangeInterval = System.TimeSpan.FromMilliseconds(1000);

        public bool isAtExit
        {
            get { return _isAtExit; }
            set { _isAtExit = value; }
        }

        /// <summary>
        /// Creates a Player Character.
        /// </summary>
        /// <param name="oPosition">Position: Point</param>
        /// <param name="iVelocity">Velocity: Int</param>
        /// <param name="oTextureRight">Right-Facing Texture: AnimatedTexture</param>
        /// <param name="Direction">Direction: Vector2</param>
        public PlayerCharacter(Point oPosition, int iVelocity, Misc.AnimatedTexture oTextureRight, Vector2 Direction)
        {
            //Initierung
            _oDirection = Direction;
            isDead = false;

            //somte physic shit
            PhysicsBody = FarseerPhysics.Factories.BodyFactory.CreateCircle(Misc.Common.PhysicsWorld, 0.3f, 1.0f);
            PhysicsBody.CollisionCategories = Misc.Collision.FromType(Misc.ColCat.Player);
            // Collides with every category except other players and Prison. int.MaxValue leaves
            // the top bit clear, so that bit is excluded as well.
            PhysicsBody.CollidesWith = (FarseerPhysics.Dynamics.Category)(int.MaxValue & ~(int)Misc.Collision.FromType(Misc.ColCat.Player) & ~(int)Misc.Collision.FromType(Misc.ColCat.Prison));
            PhysicsBody.BodyType = FarseerPhysics.Dynamics.BodyType.Dynamic;
            // Plus 0.5 puts the body at the centre of its cell, so cell (3, 5) becomes (3.5, 5.5).
            PhysicsBody.Position = new Vector2((float)oPosition.X + 0.5f, (float)oPosition.Y + 0.5f);
            //Menschen sollen nicht wie bekloppt rotieren. (geht ab wie Schmidts Katze...)
            if (Screen.GameModeScreen.CurrentlyActiveScreen is Screen.AdventureModeScreen)
                PhysicsBody.FixedRotation = Misc.Common.FixedRotation;
            else
                PhysicsBody.FixedRotation = false;
            //rückwärtsreferenz einbinden
            PhysicsBody.UserData = this;

            //texturen/spritesheets
            _isAtExit = false;
            _oTextureRight = oTextureRight;
        }

        public void Update(GameTime oGameTime)
        {
            CheckCollisions();

            // Auto direction-change after certain timespan if there happens no movement
            if (LastMove == System.TimeSpan.MinValue)
                LastMove = oGameTime.TotalGameTime;

            // Movement under 0.01 on both axes since the last frame counts as standing. After more
            // than one second of that, the body stops and turns, and the timer restarts, so turns
            // come at least a second apart.
            if (System.Math.Abs(LastPosition.X - PhysicsBody.Position.X) < 0.01f &&
                System.Math.Abs(LastPosition.Y - PhysicsBody.Position.Y) < 0.01f)
            {
                if (oGameTime.TotalGameTime - LastMove > AutoDirectionchangeInterval)
                {
                    // Set standing still!
                    PhysicsBody.LinearVelocity = Vector2.Zero;
                    LastMove = oGameTime.TotalGameTime;

                    // Change Direction after a certain timespan
                    changeDirection();
                }
            }
            else
                LastMove = oGameTime.TotalGameTime;
            LastPosition = PhysicsBody.Position;

            // Check if the Character is inside an Exit-Rectangle
            foreach (RectangleF exit in Misc.Common.CurrentLevel.Exits)
            {
                if (exit.Contains(PhysicsBody.Position))
                {
                    // This is only ever set true within this class and is not cleared here.
                    _isAtExit = true;
                    break;
                }
            }

            // Normaler gehtKlettImmerGradeAusGehensUpdate
            if (Screen.GameModeScreen.CurrentlyActiveScreen is Screen.AdventureModeScreen)
            {
                // tryClimb raises this flag during CheckCollisions earlier in this same Update,
                // and it is turned into a start time here.
                if (StartClimbing)
                {
                    System.Console.WriteLine("StartClimbing");
                    _oStartClimbTime = oGameTime.TotalGameTime;
                    StartClimbing = false;
                }

                if (_oStartClimbTime != System.TimeSpan.Zero)
                {
                    // Climbing lasts 1400 ms at _oUp. The after-climb start is refreshed on every
                    // climbing frame, so the 620 ms walk counts from the last one. Only then does
                    // normal movement resume.
                    if (oGameTime.TotalGameTime - _oStartClimbTime < ClimbTime)
                    {
                        PhysicsBody.LinearVelocity = _oUp;
                        _oStartMoveAfterClimbTime = oGameTime.TotalGameTime;
                    }
                    else if (oGameTime.TotalGameTime - _oStartMoveAfterClimbTime < MoveAfterClimbTime)
                    {
                        PhysicsBody.LinearVelocity = _oDirection;
                    }
                    else
                    {
                        _oStartClimbTime = System.TimeSpan.Zero;

                        base.Update(oGameTime);
                    }
                }
                else
                    base.Update(oGameTime);
            }
            else
                base.Update(oGameTime);
        }

        // check if the body has collided with another block and determine
        // it position still exist (edge of the world)
        private void CheckCollisions()
        {
            // Set infos
            Vector2 vec = PhysicsBody.Position;
            int PositionX = 0, PositionY = 0;
            ShouldFall = false;
            bool CheckPositions = false;


            if (_oDirection == _oLeft)
            {
                // Going left rounds up and going right rounds down. At x = 3.5 that gives 4 going
                // left and 3 going right, and y = 5.5 gives row 4.
                PositionX = (int)System.Math.Ceiling(vec.X - 0.4f);
                PositionY = (int)System.Math.Floor(vec.Y - 0.6f);
                CheckPositions = true;
            }
            else if (_oDirection == _oRight)
            {
                PositionX = (int)System.Math.Floor(vec.X - 0.4f);
                PositionY = (int)System.Math.Floor(vec.Y - 0.6f);
                CheckPositions = true;
            }
            // Never check Lower Area, so that he cant escape through the lower world border!
            if (PositionY < 0) CheckPositions = false;

            if (CheckPositions)
            {
                // This rounds to the nearest value with ties to even: 3.5 becomes 3.0, giving 3,
                // and 4.0 becomes 3.5, giving 4.
                int Position2X = System.Convert.ToInt32(vec.X - 0.5f);

                // Does he fall if he is hanging over the edge?
                if (!ShouldFall)
                {
                    if (_oDirection == _oLeft)
                    {
                        // if he is at the left border, let him turn right
                        if (PositionX - 1 < 0)
                        {
                            _oDirection = _oRight;
                        }
                        else if (HasPositionElement(PositionX - 1, PositionY) && _oStartClimbTime == System.TimeSpan.Zero)
                        {
                            // if the next one is taken, dont let him climb, but turn
                            if (!tryClimb(Position2X, PositionY))
                            {
                                _oDirection = _oRight;
                            }
                        }
                    }
                    else if (_oDirection == _oRight)
                    {
                        // if he is at the right border, let him come back
                        if (PositionX + 1 > Misc.Common.RelativeWidth - 1)
                        {
                            _oDirection = _oLeft;
                        }
                        else if (HasPositionElement(PositionX + 1, PositionY) && _oStartClimbTime == System.TimeSpan.Zero)
                        {
                            // if the next one is taken
                            if (!tryClimb(Position2X, PositionY))
                            {
                                _oDirection = _oLeft;
                            }
                        }
                    }
                }
            }
        }

        public void checkBombExplosion(Tetromino current)
        {
        }

        /// <summary>
        /// Needs the cell above free, the cell below taken, and the upper cell in the walking
        /// direction free. It only sets a flag, and Update starts the climb. It always returns
        /// false in TiltCat mode.
        /// </summary>
        public bool tryClimb(int PositionX, int PositionY)
        {
            if (Screen.GameModeScreen.CurrentlyActiveScreen is Screen.TiltCatModeScreen)
                return false;

            // Prüfung auf freien Platz über ihm für den Skill
            if (!HasPositionElement(PositionX, PositionY - 1) && HasPositionElement(PositionX, PositionY + 1))
            {
                // Prüfung auf freien Platz rechts oder links von der Position für den Skill + Richtungsprüfung
                if ((_oDirection == _oRight && (!HasPositionElement(PositionX + 1, PositionY - 1))) ||
                    (_oDirection == _oLeft && (!HasPositionElement(PositionX - 1, PositionY - 1))))
                {
                    StartClimbing = true;
                    return true;
                }
            }
            return false;
        }

        private bool HasPositionElement(int PositionX, int PositionY)
        {
            try
            {
                // NULL and Prison count as free. Any exception is logged and also treated as free.
                switch (Misc.Common.CurrentLevel.GetElement(PositionX, PositionY).Type)
                {
                    case Misc.LevelElement.ElementType.NULL:       // cant be, cause i build a solid wall around it. but still possible :s
                    case Misc.LevelElement.ElementType.Prison: return false;        // buggy if the Character (Body Sphere) hits these pieces!

                    default: return true;
                }
            }
            catch (System.Exception e) { Logger.Log("error.log", e.ToString()); }
            return false;
        }
    }
}
