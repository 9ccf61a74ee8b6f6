// Stand-in for the Farseer Physics library: only what the game calls.
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Common
{
    public static class PolygonTools
    {
        /// <summary>
        /// The four corners of a rectangle centred on the origin, from its half width and half
        /// height.
        /// </summary>
        public static Vertices CreateRectangle(float halfWidth, float halfHeight)
        {
            var vertices = new Vertices(4);
            vertices.Add(new Vector2(-halfWidth, -halfHeight));
            vertices.Add(new Vector2(halfWidth, -halfHeight));
            vertices.Add(new Vector2(halfWidth, halfHeight));
            vertices.Add(new Vector2(-halfWidth, halfHeight));
            return vertices;
        }
    }
}
