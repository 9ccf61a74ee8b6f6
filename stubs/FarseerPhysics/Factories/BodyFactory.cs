// Stand-in for the Farseer Physics library: only what the game calls.
using System.Collections.Generic;
using System.Linq;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Factories
{
    /// <summary>
    /// Creates bodies already added to a world: static, at the origin, category Cat1, colliding
    /// with all. The mass is density × area.
    /// </summary>
    public static class BodyFactory
    {
        /// <summary>
        /// One box of the full width and height, centred on the body.
        /// </summary>
        public static Body CreateRectangle(World world, float width, float height, float density)
        {
            var body = new Body();
            body.AddFixture(Fixture.CreateBox(body, Vector2.Zero, new Vector2(width / 2, height / 2)), density);
            world.AddBody(body);
            return body;
        }

        /// <summary>
        /// One circle centred on the body.
        /// </summary>
        public static Body CreateCircle(World world, float radius, float density)
        {
            var body = new Body();
            body.AddFixture(Fixture.CreateCircle(body, radius), density);
            world.AddBody(body);
            return body;
        }

        /// <summary>
        /// One fixture per polygon, in body coordinates. The game passes rectangles only; each
        /// polygon becomes the box that bounds it.
        /// </summary>
        public static Body CreateCompoundPolygon(World world, List<Vertices> list, float density)
        {
            var body = new Body();
            foreach (Vertices vertices in list)
            {
                body.AddFixture(BoxAround(body, vertices), density);
            }
            world.AddBody(body);
            return body;
        }

        /// <summary>
        /// A massless chain of segments through the vertices (in body coordinates), closed when
        /// there are more than two; two vertices give one two-sided segment. The game's segments
        /// are all horizontal or vertical; a slanted one would act as the box that bounds it.
        /// </summary>
        public static Body CreateLoopShape(World world, Vertices vertices)
        {
            var body = new Body();
            int segments = vertices.Count > 2 ? vertices.Count : vertices.Count - 1;
            for (int i = 0; i < segments; i++)
            {
                body.AddFixture(BoxAround(body, new[] { vertices[i], vertices[(i + 1) % vertices.Count] }), 0);
            }
            world.AddBody(body);
            return body;
        }

        private static Fixture BoxAround(Body body, IEnumerable<Vector2> points)
        {
            Vector2 min = points.Aggregate(Vector2.Min);
            Vector2 max = points.Aggregate(Vector2.Max);
            return Fixture.CreateBox(body, (min + max) / 2, (max - min) / 2);
        }
    }
}
