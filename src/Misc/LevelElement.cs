/*
 * Describes a level block by its element type and derives its physics body, collision filter and
 * drawing from that type. CreateBlock makes the element, gives it a rectangle body from
 * CreateBlockBody with the requested body type, and links body and element in both directions.
 * Prison blocks get their own collision category and ignore the player and items, while every
 * other type collides with everything. Draw looks up the texture through TypeToTexture and tints
 * the seven colour types.
 */
#region Using Statements
using System;
using System.Xml;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using FarseerPhysics.Dynamics;     // Körper
using FarseerPhysics.Common;       // Farbe, Texture
using FarseerPhysics.Factories; 

using YAUTLFPSG.Misc;
#endregion

namespace YAUTLFPSG.Misc
{
    public class LevelElement : GameObject
    {
        /// <summary>
        /// The parameterless constructor starts with type NULL, for which TypeToTexture returns
        /// null; XML deserialization can create the element this way and then set Type from the
        /// attribute.
        /// </summary>
        public LevelElement()
        {
            _eType = ElementType.NULL;
        }

        public LevelElement(ElementType Type)
        {
            _eType = Type;
        }


        public enum ElementType
        {
            Crate,
            Brick,
            BrickGold,
            Barrel,
            BarrelDanger,
            Cloud,
            Grass,
            NULL,
            SpikeUp,
            SpikeDown,
            SpikeLeft,
            SpikeRight,
            Prison,
            Orange,
            Green,
            Red,
            Blue,
            Yellow,
            Cyan,
            Magenta
        }

        private ElementType _eType;

        /// <summary>
        /// Der Typ des Elementes
        /// </summary>
        [XmlAttribute("Type")]
        public ElementType Type
        {
            get {return _eType;}
            set {_eType = value;}
        }  

        public static Body CreateBlockBody(Vector2 oPosition, BodyType oType)
        {
            Body oBlockBody;
            // Width and height 1.01 with density 5.0, created directly in the shared
            // Common.PhysicsWorld.
            oBlockBody = BodyFactory.CreateRectangle(Common.PhysicsWorld, 1.01f, 1.01f, 5.0f);

            // No bounce and no friction, so bodies slide along block faces without sticking or
            // rebounding.
            oBlockBody.Restitution = 0.0f;
            oBlockBody.Friction = 0.0f;
            oBlockBody.BodyType = oType;
            oBlockBody.Position = oPosition;

            // Rotation locking comes from one global setting, not a per-block choice.
            oBlockBody.FixedRotation = Common.FixedRotation;

            return oBlockBody;
        }

        public static LevelElement CreateBlock(Vector2 oPosition, BodyType oType, ElementType eType)
        {
            LevelElement oBlock = new LevelElement(eType);
            Body oBody = CreateBlockBody(oPosition, oType);
            // UserData points back to the element, so anything holding only the body can reach the
            // LevelElement, while PhysicsBody gives the reverse link.
            oBody.UserData = oBlock;
            oBlock.PhysicsBody = oBody;

            if (eType == ElementType.Prison)
            {
                oBody.CollisionCategories = Collision.FromType(ColCat.Prison);
                // Starts from all categories and clears the player and item bits: a prison still
                // collides with level elements and other categories, but the player and items pass
                // through it.
                oBody.CollidesWith = Category.All & ~Collision.FromType(ColCat.Player) & ~Collision.FromType(ColCat.Item);
            }
            else
            {
                oBody.CollisionCategories = Collision.FromType(ColCat.LevelElement);
                oBody.CollidesWith = Category.All;
            }

            return oBlock;
        }

        /// <summary>
        /// All seven colour types share the Starbox texture and differ only by the tint chosen in
        /// Draw; NULL yields null, and any value outside the enum falls to UnknownObject.
        /// </summary>
        public static Texture2D TypeToTexture(ElementType Type)
        {
            switch (Type)
            {
                case ElementType.Crate:
                    return Textures.Crate;
                case ElementType.Brick:
                    return Textures.Brick;
                case ElementType.BrickGold:
                    return Textures.BrickGold;
                case ElementType.Barrel:
                    return Textures.Barrel;
                case ElementType.BarrelDanger:
                    return Textures.BarrelDanger;
                case ElementType.Cloud:
                    return Textures.Cloud;
                case ElementType.Grass:
                    return Textures.Grass;
                case ElementType.NULL:
                    return null;
                case ElementType.SpikeUp:
                    return Textures.SpikeUp;
                case ElementType.SpikeDown:
                    return Textures.SpikeDown;
                case ElementType.SpikeLeft:
                    return Textures.SpikeLeft;
                case ElementType.SpikeRight:
                    return Textures.SpikeRight;
                case ElementType.Orange:
                    return Textures.Starbox;
                case ElementType.Green:
                    return Textures.Starbox;
                case ElementType.Red:
                    return Textures.Starbox;
                case ElementType.Blue:
                    return Textures.Starbox;
                case ElementType.Yellow:
                    return Textures.Starbox;
                case ElementType.Cyan:
                    return Textures.Starbox;
                case ElementType.Magenta:
                    return Textures.Starbox;
                case ElementType.Prison:
                    return Textures.Prison;
                default:
                    return Textures.UnknownObject;
            }
        }

        public void Draw()
        {
            // Only the colour types pass a tint, and the colour is not always the one the name
            // suggests: Red draws as DeepPink and Green as Lime. Every other type, NULL included,
            // uses the untinted base overload.
            switch (_eType)
            {
                case ElementType.Orange:
                    base.Draw(TypeToTexture(_eType), Color.Orange);
                    break;
                case ElementType.Green:
                    base.Draw(TypeToTexture(_eType), Color.Lime);
                    break;
                case ElementType.Red:
                    base.Draw(TypeToTexture(_eType), Color.DeepPink);
                    break;
                case ElementType.Blue:
                    base.Draw(TypeToTexture(_eType), Color.DeepSkyBlue);
                    break;
                case ElementType.Yellow:
                    base.Draw(TypeToTexture(_eType), Color.Yellow);
                    break;
                case ElementType.Cyan:
                    base.Draw(TypeToTexture(_eType), Color.Cyan);
                    break;
                case ElementType.Magenta:
                    base.Draw(TypeToTexture(_eType), Color.Magenta);
                    break;
                default:
                    base.Draw(TypeToTexture(_eType));
                    break;

            }
        }
    }
}
