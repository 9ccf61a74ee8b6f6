/*
 * Maps ColCat values to Farseer collision category bits, so bodies can set CollisionCategories and
 * CollidesWith masks by game role. Player through Item each get their own bit, Cat1 to Cat6, and
 * any other value falls back to Cat31.
 */
using FarseerPhysics.Dynamics;

namespace YAUTLFPSG.Misc
{
    class Collision
    {
        public static Category FromType(ColCat colCat)
        {
            switch (colCat)
            {
                case ColCat.Player:
                    return Category.Cat1;
                case ColCat.Tetromino:
                    return Category.Cat2;
                case ColCat.Prison:
                    return Category.Cat3;
                case ColCat.LevelElement:
                    return Category.Cat4;
                case ColCat.Border:
                    return Category.Cat5;
                case ColCat.Item:
                    return Category.Cat6;
                default:
                    return Category.Cat31;
            }
        }
    }
}
