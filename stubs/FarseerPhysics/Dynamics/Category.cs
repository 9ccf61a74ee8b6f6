// Stand-in for the Farseer Physics library: only what the game calls.
using System;

namespace FarseerPhysics.Dynamics
{
    /// <summary>
    /// Collision category bits. Two bodies collide when each one's CollidesWith mask contains the
    /// other's CollisionCategories.
    /// </summary>
    [Flags]
    public enum Category
    {
        Cat1 = 1,
        Cat2 = 1 << 1,
        Cat3 = 1 << 2,
        Cat4 = 1 << 3,
        Cat5 = 1 << 4,
        Cat6 = 1 << 5,
        Cat31 = 1 << 30,
        All = int.MaxValue
    }
}
