/*
 * Abstract game character backed by a physics body, which walks along its facing while it has
 * contacts and draws an animated sprite mirrored to match that facing. Update advances the
 * animation and sets the body's velocity from _oDirection only when the character has contacts, is
 * not falling and is not touching a tetromino; otherwise it stops horizontal motion.
 * changeDirection swaps left and right. Draw turns the body position from cells into pixels and
 * uses the same direction to choose the flip.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using YAUTLFPSG.Misc;
using YAUTLFPSG.Screen;

namespace YAUTLFPSG.Character
{
    public abstract class Character : GameObject
    {
        public static Vector2 _oUp = new Vector2(0, -1);
        public static Vector2 _oDown = new Vector2(0, 1);
        /// <summary>
        /// Left and right have length 0.8 and are assigned directly as the body's walking velocity
        /// in Update.
        /// </summary>
        public static Vector2 _oLeft = new Vector2(-0.8f, 0);
        public static Vector2 _oRight = new Vector2(0.8f, 0);

        #region Fields

        protected TimeSpan _oLastDirectionChange = TimeSpan.Zero;

        /// <summary>
        /// Starts facing down, and until set to _oLeft or _oRight, Draw renders nothing,
        /// changeDirection does nothing and Update never changes velocity.
        /// </summary>
        public Vector2 _oDirection = _oDown;

        public List<CharacterContact> ContactList = new List<CharacterContact>();

        public AnimatedTexture oTexture
        {
            get
            {
                return _oTextureRight;
            }
        }

        protected AnimatedTexture _oTextureRight;
        #endregion

        public bool isDead
        {
            get
            {
                return _isDead;
            }
            set
            {
                _isDead = value;
            }
        }

        public bool InContactWithTetromino;

        public bool ShouldFall;

        private bool _isDead;

        public void Update(GameTime oGameTime)
        {
            if (_oTextureRight != null)
            {
                _oTextureRight.UpdateFrame((float)oGameTime.ElapsedGameTime.TotalSeconds);
            }

            // With no contacts, or while falling or touching a tetromino, the else branch runs
            // instead.
            if (ContactList.Count > 0 && !ShouldFall && !InContactWithTetromino)
            {
                // Speeds the body up only when its horizontal speed is below the target: at vx 0.3
                // heading right, 0.3 - 0.8 < 0, so velocity becomes (0.8, 0), which also zeroes
                // vertical speed; a faster body is left alone.
                if (Math.Abs(PhysicsBody.LinearVelocity.X) - Math.Abs(_oDirection.X) < 0)
                {    
                    PhysicsBody.LinearVelocity = _oDirection;
                }
            }
            else
            {
                // Keeps the vertical velocity so falling continues but cancels sideways movement.
                PhysicsBody.LinearVelocity = new Vector2(0, PhysicsBody.LinearVelocity.Y);
            }
        }

        /// <summary>
        /// Besides answering, marks the first matching contact active; returns false when nothing
        /// matches, including an empty list.
        /// </summary>
        public bool HasContact(object oOtherObject)
        {
            foreach (CharacterContact oContact in ContactList)
            {
                if (oContact.OtherObject == oOtherObject)
                {
                    oContact.IsActive = true;
                    return true;
                }
            }

            return false;
        }

        public void changeDirection()
        {
            if (_oDirection == _oLeft) _oDirection = _oRight;

            else if (_oDirection == _oRight) _oDirection = _oLeft;
        }


        public void Draw(Color Color)
        {
            Vector2 oVec = new Vector2(_oBody.Position.X * Common.CellWidth + Common.OffShiftX, _oBody.Position.Y * Common.CellHeight + Common.OffShiftY);

            if (GameModeScreen.CurrentlyActiveScreen is TiltCatModeScreen)
            {

                _oTextureRight.Rotation = (float) Math.PI + _oBody.Rotation;
            }
            else
            {
                _oTextureRight.Rotation = _oBody.Rotation;
            }

            // Facing left reuses the right-facing frames flipped horizontally.
            if (_oTextureRight != null && _oDirection == _oLeft)
            {
                _oTextureRight.DrawFrame(Common.SpriteBatch, oVec, SpriteEffects.FlipHorizontally, Common.Scaling, Color);
            }
            else if (_oTextureRight != null && _oDirection == _oRight)
            {
                _oTextureRight.DrawFrame(Common.SpriteBatch, oVec, SpriteEffects.None, Common.Scaling, Color);
            }
        }
    }

}
