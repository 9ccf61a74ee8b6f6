/*
 * Base for objects that own a Farseer body and draw a texture centred on it. The instance Draw
 * overloads forward to the static Draw with the object's own body, defaulting to a white tint. The
 * static Draw converts the body position from cells to pixels, applies the body's rotation and the
 * shared scaling, and skips drawing when the texture or body is null.
 */
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Common;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using YAUTLFPSG.Misc;
using System.Xml.Serialization;

namespace YAUTLFPSG
{
    public class GameObject
    {
        #region field and properties
        protected Body _oBody;
        /// <summary>
        /// Excluded from XmlSerializer output, so a deserialized object has no body until one is
        /// assigned.
        /// </summary>
        [XmlIgnore]
        public Body PhysicsBody
        {
            get
            {
                return _oBody;
            }
            set
            {
                _oBody = value;
            }
        }
        #endregion
        #region constructors
        public GameObject()
        {
        }
        public GameObject(Body oBody)
        {
            _oBody = oBody;
        }
        #endregion

        public virtual void Draw(Texture2D oTexture)
        {
            Draw(oTexture, Color.White);
        }                

        public static void Draw(Texture2D oTexture, Color oColor, Body oBody)
        {
            if (oTexture != null && oBody != null)
            {
                // Each cell coordinate times the cell size, plus the screen offset, gives the
                // pixel position.
                Vector2 oVec = new Vector2(oBody.Position.X * Common.CellWidth + Common.OffShiftX, oBody.Position.Y * Common.CellHeight + Common.OffShiftY);

                // Grass gets its origin 7 texture pixels lower, so it is drawn 7 scaled pixels
                // higher than the body centre; integer division rounds odd sizes down.
                if (oTexture == Textures.Grass)
                {
                    Common.SpriteBatch.Draw(oTexture, oVec,  null, oColor,
                                     oBody.Rotation, new Vector2(
                                     oTexture.Width / 2, oTexture.Height / 2 + 7),
                                     Common.Scaling, SpriteEffects.None, 0f);
                }
                else
                {
                    Common.SpriteBatch.Draw(oTexture, oVec, null, oColor,
                                         oBody.Rotation, new Vector2(
                                         oTexture.Width / 2, oTexture.Height / 2),
                                         Common.Scaling, SpriteEffects.None, 0f);
                }
                
            }
        }

        public virtual void Draw(Texture2D oTexture, Color oColor)
        {
            Draw(oTexture, oColor, _oBody);
        }
    }
}
