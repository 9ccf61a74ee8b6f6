/*
 * Builds a small dynamic circle body for a clock or cheese pickup in the shared physics world, and
 * draws the matching texture wherever that body currently is. The body keeps the item in UserData,
 * so code that finds the body in a contact can get back to the item and its type.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace YAUTLFPSG.Misc
{
    public class Item
    {
        public enum ItemType { Clock, Cheese };
        public FarseerPhysics.Dynamics.Body PhysicsBody;
        public ItemType Type;
        public Item(Point oPosition, ItemType Type)
        {
            this.Type = Type;
            PhysicsBody = FarseerPhysics.Factories.BodyFactory.CreateCircle(Common.PhysicsWorld, 0.30f, 1);
            PhysicsBody.CollisionCategories = Collision.FromType(ColCat.Item);
            // Items pass through tetrominoes and prison bodies but collide with every other
            // category.
            PhysicsBody.CollidesWith = FarseerPhysics.Dynamics.Category.All
                                       & ~Collision.FromType(ColCat.Tetromino)
                                       & ~Collision.FromType(ColCat.Prison);
            PhysicsBody.BodyType = FarseerPhysics.Dynamics.BodyType.Dynamic;
            // Adding 0.5 to the grid cell corner centres the circle in the cell; for example, cell
            // (3, 7) gives the position (3.5, 7.5).
            PhysicsBody.Position = new Vector2(oPosition.X + 0.5f, oPosition.Y + 0.5f);
            if(Screen.GameModeScreen.CurrentlyActiveScreen is Screen.AdventureModeScreen)
                PhysicsBody.FixedRotation = Common.FixedRotation;
            else
                PhysicsBody.FixedRotation = false;
            
            PhysicsBody.UserData = this;
        }

        public bool Remove { get; set; }

        public void Draw()
        {
            Texture2D Texture;

            if (Type == ItemType.Cheese)
                Texture = Misc.Textures.Cheese;
            else
                Texture = Misc.Textures.Clock;

            // Physics units are scaled to pixels by the cell size and shifted by the board offset.
            // The texture origin is its centre, so rotation pivots around the middle of the
            // sprite.
            Vector2 BlockPosition = new Vector2(PhysicsBody.Position.X * Common.CellWidth + Common.OffShiftX, (PhysicsBody.Position.Y) * Common.CellHeight + Common.OffShiftY);
            Common.SpriteBatch.Draw(Texture, BlockPosition, null, Color.White, PhysicsBody.Rotation, new Vector2(Texture.Width / 2, Texture.Height / 2), Common.Scaling,
                SpriteEffects.None, 1f);
        }
    }
}
