/*
 * Models a falling piece as one Farseer compound body built from a 3×3 shape grid, with a list of
 * sub-block offsets that follows the body's current quarter-turn. Callers set the public Move and
 * Rotate flags, and Update turns them into impulses, a snapped target column and 90-degree turns,
 * clearing each flag once it is acted on. Update also sets SouldBeLocked after the body has stayed
 * still long enough. DoRotateLeft and DoRotateRight change CurrentRotation, the body angle and the
 * sub-block list together, while Draw eases the drawn angle toward TargetRotationAngle. CanRotate
 * tests the turned cells against the field edges, players and level elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Factories;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using YAUTLFPSG.Misc;
using YAUTLFPSG.Screen;

namespace YAUTLFPSG.Tetrominoes
{
    public class Tetromino : GameObject
    {
        /// <summary>
        /// Offsets of each occupied cell from the body center, in cell units, rotated in step with
        /// the body. The list is replaced, not edited, on each turn, which CanRotate relies on when
        /// it compares list references.
        /// </summary>
        private List<Vector2> _lSubBlockLocations;
        private Texture2D _oTexture;
        private bool _bSouldBeLocked;
        private bool _bIsBomb;

        /// <summary>
        /// Column the body is steered toward. The body's center is held at iTargetXPosition + 0.5,
        /// so column 3 means x = 3.5.
        /// </summary>
        int iTargetXPosition = 0;
        /// <summary>
        /// Defaults to Left. Update uses it both to choose the push direction and to decide whether
        /// an overshoot is snapped back.
        /// </summary>
        private Direction _eLastMoveDirection;
        private Rotation _eCurrentRotation;

        /// <summary>
        /// Request flags written by the controller. Update clears MoveLeft, MoveRight and MoveDown
        /// on the update that reads them. The rotate flags stay set until CanRotate allows the
        /// turn, so a blocked turn is retried on every update.
        /// </summary>
        public bool MoveDown;
        public bool MoveLeft;
        public bool MoveRight;
        public bool RotateLeft;
        public bool RotateRight;
        /// <summary>
        /// Number of consecutive updates in which the body moved less than 0.05 in both axes.
        /// </summary>
        private int iLockCounter;
        public float DrawAngle;
        /// <summary>
        /// Set by Update after a successful turn. Nothing in this class clears them.
        /// </summary>
        public bool RotatedLeft;
        public bool RotatedRight;
        /// <summary>
        /// Position last seen moving. It is updated only when the body moves, so slow creeping is
        /// measured against this point and not frame by frame.
        /// </summary>
        private Vector2 oLastPosition;

        /// <summary>
        /// Angle used for drawing. Draw moves it a tenth of the way toward TargetRotationAngle on
        /// each call.
        /// </summary>
        public float CurrentRotationAngle;
        private enum Direction
        {
            Left,
            Right
        }
        public enum Rotation
        {
            Right,
            Up,
            Left,
            Down
        }
        /// <summary>
        /// Accumulates plus or minus π/2 per turn without wrapping, so the drawn spin follows the
        /// direction of the turn. ForceRotateToTarget resets both angles to the canonical value.
        /// </summary>
        private float TargetRotationAngle;

        # region Basic Shapes
        /// <summary>
        /// Shape grids are read as [i, j] with i as the x column, so the rows written below appear
        /// as columns on screen. For example, the middle written row of L becomes a vertical line
        /// at x = 0, and its last true cell becomes offset (1, 1).
        /// </summary>
        public static class BasicShapes
        {
            public static bool[,] FULL = new bool[,]
            {
                {true, true, true},
                {true, true, true},
                {true, true, true}
            };
            public static bool[,] L = new bool[,]
            {
                {false, false, false},
                {true, true, true},
                {false, false, true}
            };
            public static bool[,] L2 = new bool[,]
            {
                {false, false, false},
                {true, true, false},
                {false, false, true}
            };
            public static bool[,] L3 = new bool[,]
            {
                {false, false, false},
                {false, true, true},
                {false, false, true}
            };
            public static bool[,] J = new bool[,]
            {
                {false, false, true},
                {true, true, true},
                {false, false, false}
            };
            public static bool[,] J2 = new bool[,]
            {
                {false, false, true},
                {true, true, false},
                {false, false, false}
            };
            public static bool[,] J3 = new bool[,]
            {
                {false, false, true},
                {false, true, true},
                {false, false, false}
            };
            public static bool[,] I = new bool[,]
            {
                {false, false, false},
                {true, true, true},
                {false, false, false}
            };
            public static bool[,] I2 = new bool[,]
            {
                {true, false, false},
                {false, true, false},
                {false, false, true}
            };
            public static bool[,] I3 = new bool[,]
            {
                {false, false, false},
                {false, true, true},
                {false, false, false}
            };
            public static bool[,] I4 = new bool[,]
            {
                {false, false, false},
                {false, true, false},
                {false, false, true}
            };
            public static bool[,] S = new bool[,]
            {
                {false, false, false},
                {false, true, true},
                {true, true, false}
            };
            public static bool[,] S2 = new bool[,]
            {
                {false, false, false},
                {true, true, false},
                {false, true, true}
            };
            public static bool[,] T = new bool[,]
            {
                {false, false, false},
                {true, true, true},
                {false, true, false}
            };
            public static bool[,] O = new bool[,]
            {
                {false, false, false},
                {false, true, false},
                {false, false, false}
            };
            public static bool[,] O2 = new bool[,]
            {
                {false, false, false},
                {false, true, true},
                {false, true, true}
            };
            public static bool[,] V = new bool[,]
            {
                {false, false, false},
                {false, true, false},
                {true, false, true}
            };
            public static bool[,] X = new bool[,]
            {
                {true, false, true},
                {false, true, false},
                {true, false, true}
            };

            /// <summary>
            /// Smaller than 3×3, so the constructor builds it as a single-cell bomb.
            /// </summary>
            public static bool[,] Bomb = new bool[,]
            {
                { false }
            };
        }
        # endregion
        /// <summary>
        /// Grab the blocks 
        /// </summary>
        public List<Vector2> SubBlocks { get { return _lSubBlockLocations; } }
        public bool SouldBeLocked { get { return _bSouldBeLocked; } }
        public bool IsBomb { get { return _bIsBomb; } set { _bIsBomb = value; } }

        /// <summary>
        /// Create Tetromino and generate physics body
        /// </summary>
        /// <param name="bBlocks"></param>
        /// <param name="oPosition"></param>
        public Tetromino(bool[,] bBlocks, Vector2 oPosition)
        {
            // Only the top-left 3×3 of the grid is read. Each true cell (i, j) becomes offset (i -
            // 1, j - 1), so the centre cell [1, 1] sits at the body origin.
            this._lSubBlockLocations = new List<Vector2>();

            this.CurrentRotationAngle = Tetromino.RotationToAngle(Rotation.Right);
            this.TargetRotationAngle = Tetromino.RotationToAngle(Rotation.Right);

            oLastPosition = new Vector2(0.0f, 0.0f);
            List<Vertices> lVertices = new List<Vertices>();
            if (bBlocks.GetLength(0) >= 3 && bBlocks.GetLength(1) >= 3)
            {
                // Bakes one texture for the whole shape by copying PlayerBlock into each occupied
                // cell's area of a 3-by-3-block canvas. Pixel (x, y) is stored at index x + y *
                // Width.
                this._oTexture = new Texture2D(Common.GraphicsDeviceManager.GraphicsDevice, Textures.PlayerBlock.Width * 3, Textures.PlayerBlock.Height * 3);
                Color[] oMainTexture = new Color[this._oTexture.Width * this._oTexture.Height];
                this._oTexture.GetData<Color>(oMainTexture);
                Color[] oSubBlockTexture = new Color[Textures.PlayerBlock.Width * Textures.PlayerBlock.Height];
                Textures.PlayerBlock.GetData<Color>(oSubBlockTexture);
                for (int i = 0; i < 3; ++i)
                {
                    for (int j = 0; j < 3; ++j)
                    {
                        if (bBlocks[i, j] == true)
                        {
                            // The same offset is used for the sub-block list and for the physics
                            // polygon, which keeps CanRotate and the collision shape in agreement.
                            this._lSubBlockLocations.Add(new Vector2((float)(i - 1), (float)(j - 1)));
                            Vertices v1 = PolygonTools.CreateRectangle(0.46f, 0.46f);
                            Vector2 v2 = new Vector2((float)(i - 1), (float)(j - 1));
                            v1.Translate(ref v2);
                            lVertices.Add(v1);
                            for (int x = i * Textures.PlayerBlock.Width; x < (i + 1) * Textures.PlayerBlock.Width; ++x)
                            {
                                for (int y = j * Textures.PlayerBlock.Height; y < (j + 1) * Textures.PlayerBlock.Height; ++y)
                                {
                                    // Each cell samples the block texture at its own local pixel.
                                    oMainTexture[x + y * this._oTexture.Width] = oSubBlockTexture[x % Textures.PlayerBlock.Width + (y % Textures.PlayerBlock.Height) * Textures.PlayerBlock.Width];
                                }
                            }
                        }
                    }
                }
                this._oTexture.SetData<Color>(oMainTexture);
            }
            else
            {
                // Grids smaller than 3×3 produce a single centred cell drawn with UnknownObject
                // and marked as a bomb.
                this._lSubBlockLocations.Add(new Vector2(0, 0));
                Vertices v1 = PolygonTools.CreateRectangle(0.46f, 0.46f);
                Vector2 v2 = new Vector2(0, 0);
                v1.Translate(ref v2);
                lVertices.Add(v1);
                this._oTexture = Textures.UnknownObject;
                _bIsBomb = true;
            }

            // All cell polygons go into one compound body with density 5, so mass grows with the
            // number of cells.
            this.PhysicsBody = BodyFactory.CreateCompoundPolygon(YAUTLFPSG.Misc.Common.PhysicsWorld, lVertices, 5.0f);
            this.PhysicsBody.BodyType = FarseerPhysics.Dynamics.BodyType.Dynamic;
            this.PhysicsBody.Position = new Vector2(oPosition.X, oPosition.Y + 0.1f);
            this.PhysicsBody.FixedRotation = Common.FixedRotation;
            this.PhysicsBody.LinearDamping = 10.0f;
            this.PhysicsBody.Restitution = 0.0f;
            this.PhysicsBody.Friction = 0.0f;
            this.PhysicsBody.UserData = this;
            // Gravity is off, and falling comes from the starting velocity plus the per-update
            // impulse in Update. Zero friction and restitution and damping 10 keep the piece from
            // sliding or bouncing.
            this.PhysicsBody.IgnoreGravity = true;
            this.PhysicsBody.CollisionCategories = Collision.FromType(ColCat.LevelElement);
            // Collides with everything except the Item category.
            this.PhysicsBody.CollidesWith = Category.All ^ Collision.FromType(ColCat.Item);
            this.PhysicsBody.LinearVelocity = new Vector2(0.0f, Tetromino.FallSpeed);

            // In tilt mode a new piece starts already turned to the camera's target orientation,
            // with no animation.
            if (GameModeScreen.CurrentlyActiveScreen is TiltCatModeScreen)
                this.ForceRotateToTarget(Tetromino.AngleToRotation((GameModeScreen.CurrentlyActiveScreen as TiltCatModeScreen).Camera.TargetRotation));

            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
            // neighbour. With X = 4 the target is column 4, and the first Update snaps the body to
            // x = 4.5.
            this.iTargetXPosition = Convert.ToInt32(oPosition.X);
        }

        /// <summary>
        /// Rotates the tetromino to the specified direction. Does NOT take the rotation animation into account.
        /// </summary>
        /// <param name="Target"></param>
        public void ForceRotateToTarget(Rotation Target)
        {
            // Applies single quarter-turns until the enum matches. Two turns are needed for the
            // opposite side, for example Right to Down to Left. Each turn also rotates the body
            // and the sub-block list.
            while (Target != CurrentRotation)
            {
                switch (CurrentRotation)
                {
                    case Rotation.Right:
                        // Target == Down/Left
                        if (Target == Rotation.Down || Target == Rotation.Left)
                        {
                            DoRotateRight();
                        }
                        // Target == Up
                        else if (Target == Rotation.Up)
                        {
                            DoRotateLeft();
                        }
                        break;
                    case Rotation.Up:
                        // Target == Right/Down
                        if (Target == Rotation.Right || Target == Rotation.Down)
                        {
                            DoRotateRight();
                        }
                        // Target == Left
                        else if (Target == Rotation.Left)
                        {
                            DoRotateLeft();
                        }

                        break;
                    case Rotation.Left:
                        // Target == Up/Right
                        if (Target == Rotation.Up || Target == Rotation.Right)
                        {
                            DoRotateRight();
                        }
                        // Target == Down
                        else if (Target == Rotation.Down)
                        {
                            DoRotateLeft();
                        }

                        break;
                    case Rotation.Down:
                        // Target == Left/Up
                        if (Target == Rotation.Left || Target == Rotation.Up)
                        {
                            DoRotateRight();
                        }
                        // Target == Right
                        else if (Target == Rotation.Right)
                        {
                            DoRotateLeft();
                        }

                        break;
                }
            }
            // Fix up the current rotation
            CurrentRotationAngle = Tetromino.RotationToAngle(CurrentRotation);
            // Setting both angles equal stops Draw from animating the forced turn.
            TargetRotationAngle = CurrentRotationAngle;
        }

        /// <summary>
        /// Grab the rotation nearest to the specified angle
        /// </summary>
        /// <param name="ang"></param>
        /// <returns></returns>
        public static Rotation AngleToRotation(float ang)
        {
            // Maps the angle into 0 to 1 of a full circle starting at -π, so each rotation owns a
            // quarter centred on its angle. For example, 3π/2 wraps to -π/2, and (-π/2 + π) / 2π =
            // 0.25, which gives Up.
            float wrapped = MathHelper.WrapAngle(ang);
            wrapped += MathHelper.Pi;
            wrapped /= MathHelper.TwoPi;

            // Left owns both ends of the range, because angles near +π and -π both mean Left.
            if (wrapped < 0.125f)
                return Rotation.Left;
            if (wrapped < 0.375f)
                return Rotation.Up;
            if (wrapped < 0.625f)
                return Rotation.Right;
            if (wrapped < 0.875f)
                return Rotation.Down;
            return Rotation.Left;
        }
        
        /// <summary>
        /// Grab the angle in radians that corresponds to the specified rotation
        /// </summary>
        /// <param name="rot"></param>
        /// <returns>The angle in radians corresponding to the rotation</returns>
        public static float RotationToAngle(Rotation rot)
        {
            switch (rot)
            {
                case Rotation.Right: 
                    return 0.0f;
                case Rotation.Up: 
                    // Up is 3π/2 rather than -π/2, and AngleToRotation maps both to Up after
                    // wrapping.
                    return (3.0f * MathHelper.Pi) / 2.0f;
                case Rotation.Left:
                    return MathHelper.Pi;
                case Rotation.Down:
                    return MathHelper.Pi / 2.0f;
            }
            return 0.0f; // we never get here
        }

        /// <summary>
        /// Read the current rotation - useful to you!
        /// </summary>
        public Rotation CurrentRotation { get { return _eCurrentRotation; } set { _eCurrentRotation = value; } }

        /// <summary>
        /// Shared by every tetromino. It sets the initial downward velocity and scales the
        /// per-update falling impulse.
        /// </summary>
        public static float FallSpeed = 1.0f;

        /// <summary>
        /// Holds the falling speed for the game without being overriden by settings
        /// </summary>
        public static float NormalFallSpeed = 1.0f;

        /// <summary>
        /// Updates the tetromino
        /// </summary>
        /// <param name="oGameTime"></param>
        public void Update(GameTime oGameTime)
        {
            // Lock detection: after exactly 10 consecutive updates with movement under 0.05, the
            // piece is flagged. Nothing here clears the flag, even if the piece moves again.
            if (Math.Abs(oLastPosition.X - this.PhysicsBody.Position.X) < 0.05f && Math.Abs(oLastPosition.Y - this.PhysicsBody.Position.Y) < 0.05f)
            {
                iLockCounter++;

                if (iLockCounter == 10)
                    _bSouldBeLocked = true;
            }
            else
            {
                oLastPosition = this.PhysicsBody.Position;
                iLockCounter = 0;
            }

            // The impulse scales with the cell count to match the mass, and with frame time
            // relative to 1/60 s. At 60 fps the factor is 1, and a 4-cell piece at a 1/30 s frame
            // gets 4 × 1 × 2 = 8.
            this.PhysicsBody.ApplyLinearImpulse(new Vector2(0, Convert.ToSingle(_lSubBlockLocations.Count * FallSpeed * (oGameTime.ElapsedGameTime.TotalSeconds / (1.0 / 60.0)))));

            if (MoveLeft)
            {
                MoveLeft = false;

                // A new column is accepted only when reversing direction or when the body is
                // within 0.1 of its current target. Otherwise the request is dropped, although the
                // flag is still cleared.
                if (_eLastMoveDirection == Direction.Right || Math.Abs(iTargetXPosition - (this.PhysicsBody.Position.X - 0.5f)) < 0.1f)
                {
                    // Takes the column under the body center and steps one left. For example, x =
                    // 4.5 gives round(4.0) - 1 = 3, so the body heads for 3.5.
                    iTargetXPosition = Convert.ToInt32(this.PhysicsBody.Position.X - 0.5) - 1;
                    _eLastMoveDirection = Direction.Left;
                }
            }
            else if (MoveRight)
            {
                MoveRight = false;

                if (_eLastMoveDirection == Direction.Left || Math.Abs(iTargetXPosition - (this.PhysicsBody.Position.X - 0.5f)) < 0.1f)
                {
                    iTargetXPosition = Convert.ToInt32(this.PhysicsBody.Position.X - 0.5) + 1;
                    _eLastMoveDirection = Direction.Right;
                }
            }
            if (MoveDown)
            {
                MoveDown = false;

                // The extra downward force is applied only while the downward speed is below 5.
                if (this.PhysicsBody.LinearVelocity.Y < 5.0f)
                {
                    this.PhysicsBody.ApplyForce(new Vector2(0, 2000 * _lSubBlockLocations.Count), this.PhysicsBody.Position);
                }
            }

            // When the body is left of its target center and moving right, it is pushed with
            // impulses until it reaches speed 5, then held at 6. If it ends up left of the center
            // while last moving left, it has overshot, so it is snapped to the center with its x
            // velocity cleared. The branch below mirrors this for the right side.
            if (this.PhysicsBody.Position.X < iTargetXPosition + 0.5f)
            {
                if (_eLastMoveDirection == Direction.Right)
                {
                    if (this.PhysicsBody.LinearVelocity.X < 5.0f)
                    {
                        this.PhysicsBody.ApplyLinearImpulse(new Vector2(5 * _lSubBlockLocations.Count, 0), this.PhysicsBody.Position);
                    }
                    else
                    {
                        this.PhysicsBody.LinearVelocity = new Vector2(6, this.PhysicsBody.LinearVelocity.Y);
                    }
                }
                else
                {
                    this.PhysicsBody.LinearVelocity = new Vector2(0, this.PhysicsBody.LinearVelocity.Y);
                    this.PhysicsBody.Position = new Vector2(iTargetXPosition + 0.5f, this.PhysicsBody.Position.Y);
                }
            }
            else if (this.PhysicsBody.Position.X > iTargetXPosition + 0.5f)
            {
                if (_eLastMoveDirection == Direction.Left)
                {
                    if (this.PhysicsBody.LinearVelocity.X > -5.0f)
                    {
                        this.PhysicsBody.ApplyLinearImpulse(new Vector2(-5 * _lSubBlockLocations.Count, 0), this.PhysicsBody.Position);
                    }
                    else
                    {
                        this.PhysicsBody.LinearVelocity = new Vector2(-6, this.PhysicsBody.LinearVelocity.Y);
                    }
                }
                else
                {
                    this.PhysicsBody.LinearVelocity = new Vector2(0, this.PhysicsBody.LinearVelocity.Y);
                    this.PhysicsBody.Position = new Vector2(iTargetXPosition + 0.5f, this.PhysicsBody.Position.Y);
                }
            }

            // For a bomb, either rotate request locks the piece instead of turning it, and the
            // update ends there.
            if (RotateLeft)
            {
                if (CanRotate(Direction.Left) || _bIsBomb)
                {
                    RotateLeft = false;
                    if (_bIsBomb)
                    {
                        _bSouldBeLocked = true;
                        return;
                    }

                    DoRotateLeft();
                    RotatedLeft = true;
                    Sounds.RotateLeft.Play();
                }
            }
            else if (RotateRight)
            {
                if (CanRotate(Direction.Right) || _bIsBomb)
                {
                    RotateRight = false;
                    if (_bIsBomb)
                    {
                        _bSouldBeLocked = true;
                        return;
                    }

                    DoRotateRight();
                    RotatedRight = true;
                    Sounds.RotateRight.Play();
                }
            }
        }

        /// <summary>
        /// Rotate Right (90 degrees)
        /// </summary>
        private void DoRotateRight()
        {
            // Turns toward Down, which the sub-block map below matches. (x, y) becomes (-y, x), so
            // (1, 0) goes to (0, 1), one cell lower in screen coordinates.
            this.TargetRotationAngle += MathHelper.PiOver2;

            switch (this.CurrentRotation)
            {
                case Rotation.Right: CurrentRotation = Rotation.Down; break;
                case Rotation.Up: CurrentRotation = Rotation.Right; break;
                case Rotation.Left: CurrentRotation = Rotation.Up; break;
                case Rotation.Down: CurrentRotation = Rotation.Left; break;
            }
            // The physics body jumps straight to the canonical angle, while only the drawn angle
            // animates.
            this.PhysicsBody.Rotation = Tetromino.RotationToAngle(CurrentRotation);


            //Rotate sideblocks
            List<Vector2> lSubBlockLocations = new List<Vector2>();
            foreach (Vector2 v in _lSubBlockLocations)
            {
                lSubBlockLocations.Add(new Vector2(-v.Y, v.X));
            }
            _lSubBlockLocations = lSubBlockLocations;
        }

        /// <summary>
        /// Rotate Left (90 degrees)
        /// </summary>
        private void DoRotateLeft()
        {
            // The inverse of DoRotateRight. (x, y) becomes (y, -x), so (1, 0) goes to (0, -1).
            this.TargetRotationAngle -= MathHelper.PiOver2;

            switch (this.CurrentRotation)
            {
                case Rotation.Right: CurrentRotation = Rotation.Up; break;
                case Rotation.Up: CurrentRotation = Rotation.Left; break;
                case Rotation.Left: CurrentRotation = Rotation.Down; break;
                case Rotation.Down: CurrentRotation = Rotation.Right; break;
            }
            this.PhysicsBody.Rotation = Tetromino.RotationToAngle(CurrentRotation);


            // Rotate sideblocks
            List<Vector2> lSubBlockLocations = new List<Vector2>();
            foreach (Vector2 v in this._lSubBlockLocations)
            {
                lSubBlockLocations.Add(new Vector2(v.Y, -v.X));
            }
            this._lSubBlockLocations = lSubBlockLocations;
        }

        /// <summary>
        /// Check if any rotation would end up inside another body
        /// </summary>
        /// <param name="Direction"></param>
        /// <returns></returns>
        private bool CanRotate(Direction Direction)
        {
            // Projects each cell to where the requested turn would place it, using the same offset
            // maps as DoRotateRight and DoRotateLeft, and tests an about 1×1 box there. Any hit
            // returns false at once.
            foreach (Vector2 v in _lSubBlockLocations)
            {
                float x = 0.0f;
                float y = 0.0f;
                if (Direction == Direction.Right)
                {
                    x = this.PhysicsBody.Position.X + (-v.Y);
                    y = this.PhysicsBody.Position.Y + v.X;
                }
                else
                {
                    x = this.PhysicsBody.Position.X + v.Y;
                    y = this.PhysicsBody.Position.Y + (-v.X);
                }

                Vector2 oTopLeft = new Vector2(x - 0.48f, y - 0.48f);
                Vector2 oBottomRight = new Vector2(x + 0.48f, y + 0.48f);
                RectangleF scrRec = new RectangleF(x - 0.48f, y - 0.48f, 1.0f, 1.0f);

                // Field bounds: x must stay strictly inside 0 to RelativeWidth, and y inside -2 to
                // RelativeHeight, which leaves room above the visible top.
                if (oTopLeft.X <= 0 || oBottomRight.X >= Common.RelativeWidth)
                    return false;
                if (oTopLeft.Y <= -2 || oBottomRight.Y >= Common.RelativeHeight)
                    return false;

                // Each player's character is treated as a one-cell box around its body position.
                foreach (Player oPlayer in Common.Players)
                {
                    if (oPlayer.PlayerCharacter != null && scrRec.Intersects(new RectangleF(oPlayer.PlayerCharacter.PhysicsBody.Position.X - 0.48f, oPlayer.PlayerCharacter.PhysicsBody.Position.Y - 0.48f, 1.0f, 1.0f)))
                    {
                        return false;
                    }

                    // Can't collide with ourselves
                    if (oPlayer.CurrentTetromino != null && this._lSubBlockLocations != oPlayer.CurrentTetromino.SubBlocks)
                    {
                        foreach (Vector2 oSubBlock in oPlayer.CurrentTetromino.SubBlocks)
                        {
                            // Other tetrominoes' cells are placed from their own current offsets
                            // plus their body position.
                            Vector2 vSubBlockPosition = oSubBlock + new Vector2(-0.48f, -0.48f) + oPlayer.CurrentTetromino.PhysicsBody.Position;   //0.48f offset offsets blocks to be to the top left of tetromino (due to floats on corners)
                            RectangleF oSubBlockRec = new RectangleF(vSubBlockPosition.X, vSubBlockPosition.Y, 1.0f, 1.0f);
                            if (scrRec.Intersects(oSubBlockRec))
                            {
                                return false;
                            }
                        }
                    }
                }

                // Scans every grid cell of the level and treats each non-NULL element as a
                // one-cell box at its physics position.
                for (int x2 = 0; x2 < Common.RelativeWidth; ++x2)
                {
                    for (int y2 = 0; y2 < Common.RelativeHeight; ++y2)
                    {
                        LevelElement oElement = Common.CurrentLevel.GetElement(x2, y2);
                        if (oElement.Type != LevelElement.ElementType.NULL && scrRec.Intersects(new RectangleF(oElement.PhysicsBody.Position.X - 0.48f, oElement.PhysicsBody.Position.Y - 0.48f, 1.0f, 1.0f)))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// draws the element
        /// </summary>
        /// <param name="oColor"></param>
        public void Draw(Color oColor)
        {
            // Bombs are skipped by this method, so nothing is drawn for them here.
            if (_bIsBomb)
                oColor = Color.White;

            if (!_bIsBomb)
            {
                // Converts physics units, where one unit is one cell, to screen pixels using the
                // cell size and the field offset.
                Vector2 oPosition = new Vector2(this._oBody.Position.X * Common.CellWidth + Common.OffShiftX, this._oBody.Position.Y * Common.CellHeight + Common.OffShiftY);
                if (this.TargetRotationAngle != this.CurrentRotationAngle)
                {
                    // Closes a tenth of the remaining gap on each draw call. A π/2 turn leaves 90%
                    // of the gap after one frame and about 35% after ten frames.
                    this.CurrentRotationAngle += (this.TargetRotationAngle - this.CurrentRotationAngle) / 10.0f;
                }

                // In tilt mode the level generator's current colour replaces the colour passed in
                // by the caller.
                if (GameModeScreen.CurrentlyActiveScreen is TiltCatModeScreen)
                    Common.SpriteBatch.Draw(this._oTexture, oPosition, null, Common.CurrentLevel.TetrominoGenerator.CurrentColor,
                        this.CurrentRotationAngle, new Vector2((float)(this._oTexture.Height / 2), (float)(this._oTexture.Width / 2)), Common.Scaling, SpriteEffects.None, 0.0f);
                else
                    Common.SpriteBatch.Draw(this._oTexture, oPosition, null, oColor,
                        this.CurrentRotationAngle, new Vector2((float)(this._oTexture.Height / 2), (float)(this._oTexture.Width / 2)), Common.Scaling, SpriteEffects.None, 0.0f);
            }
        }
    }
}
