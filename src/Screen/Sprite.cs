/*
 * Pairs a texture with the origin point stored alongside it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace YAUTLFPSG.Screen
{
    // Wrapper for textures
    public struct Sprite
    {
        public Vector2 Origin;
        public Texture2D Texture;

        public Sprite(Texture2D texture, Vector2 origin)
            : this()
        {
            Texture = texture;
            Origin = origin;
        }

        public Sprite(Texture2D sprite)
        {
            Texture = sprite;
            // The origin defaults to the texture's centre, so a 64x32 texture gives (32, 16);
            // sprite must be non-null because Width is read.
            Origin = new Vector2(sprite.Width / 2f, sprite.Height / 2f);
        }
    }
}
