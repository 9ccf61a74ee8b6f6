// Stand-in for the Farseer Physics library: only what the game calls.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Common
{
    /// <summary>
    /// A list of points, used to describe the shape of a fixture.
    /// </summary>
    public class Vertices : List<Vector2>
    {
        public Vertices(int capacity)
            : base(capacity)
        {
        }

        /// <summary>
        /// Moves every point by the given vector.
        /// </summary>
        public void Translate(ref Vector2 vector)
        {
            for (int i = 0; i < Count; i++)
            {
                this[i] += vector;
            }
        }
    }
}
