// Stand-in for the Farseer Physics library: only what the game calls.
using System;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics
{
    /// <summary>
    /// One shape of a body: a circle, or a box that stays axis-aligned. The body turns a box in
    /// quarter turns only, and a segment is a box with no thickness.
    /// </summary>
    public class Fixture
    {
        private readonly Vector2 _localCenter;
        private readonly Vector2 _localHalfSize;

        private Fixture(Body body, Vector2 localCenter, Vector2 localHalfSize, float radius)
        {
            Body = body;
            _localCenter = localCenter;
            _localHalfSize = localHalfSize;
            Radius = radius;
        }

        public Body Body { get; }

        /// <summary>
        /// Greater than zero for a circle, zero for a box.
        /// </summary>
        internal float Radius { get; }

        internal bool IsCircle => Radius > 0;

        internal float Area => IsCircle ? MathHelper.Pi * Radius * Radius : 4 * _localHalfSize.X * _localHalfSize.Y;

        /// <summary>
        /// World position of the shape's centre: Position + R(Rotation)·offset.
        /// </summary>
        internal Vector2 Center => Body.Position + Body.Rotate(_localCenter);

        /// <summary>
        /// Half the width and height of the shape's bounding box in world space; for a box that is
        /// the box itself.
        /// </summary>
        internal Vector2 Extent
        {
            get
            {
                if (IsCircle)
                    return new Vector2(Radius, Radius);
                Vector2 axisX = Body.Rotate(Vector2.UnitX);
                return new Vector2(
                    Math.Abs(axisX.X) * _localHalfSize.X + Math.Abs(axisX.Y) * _localHalfSize.Y,
                    Math.Abs(axisX.Y) * _localHalfSize.X + Math.Abs(axisX.X) * _localHalfSize.Y);
            }
        }

        internal static Fixture CreateBox(Body body, Vector2 localCenter, Vector2 localHalfSize)
        {
            return new Fixture(body, localCenter, localHalfSize, 0);
        }

        internal static Fixture CreateCircle(Body body, float radius)
        {
            return new Fixture(body, Vector2.Zero, Vector2.Zero, radius);
        }

        /// <summary>
        /// True when the bounding boxes, each enlarged by margin on every side, overlap.
        /// </summary>
        internal static bool BoundsOverlap(Fixture a, Fixture b, float margin)
        {
            Vector2 distance = b.Center - a.Center;
            Vector2 reach = a.Extent + b.Extent + new Vector2(2 * margin);
            return Math.Abs(distance.X) < reach.X && Math.Abs(distance.Y) < reach.Y;
        }

        /// <summary>
        /// Tests two shapes for penetration. The normal is a unit vector pointing from a to b, and
        /// depth is how far b must move along it (or a against it) to separate them.
        /// </summary>
        internal static bool Collide(Fixture a, Fixture b, out Vector2 normal, out float depth)
        {
            if (a.IsCircle && b.IsCircle)
                return CircleCircle(a.Center, a.Radius, b.Center, b.Radius, out normal, out depth);
            if (a.IsCircle)
            {
                bool hit = BoxCircle(b.Center, b.Extent, a.Center, a.Radius, out normal, out depth);
                normal = -normal;
                return hit;
            }
            if (b.IsCircle)
                return BoxCircle(a.Center, a.Extent, b.Center, b.Radius, out normal, out depth);
            return BoxBox(a.Center, a.Extent, b.Center, b.Extent, out normal, out depth);
        }

        private static bool CircleCircle(Vector2 centerA, float radiusA, Vector2 centerB, float radiusB, out Vector2 normal, out float depth)
        {
            Vector2 distance = centerB - centerA;
            float length = distance.Length();
            depth = radiusA + radiusB - length;
            normal = length > 0 ? distance / length : Vector2.UnitY;
            return depth > 0;
        }

        /// <summary>
        /// Uses the point of the box closest to the circle's centre, so a circle rolls over corners
        /// and across the seams between neighbouring boxes.
        /// </summary>
        private static bool BoxCircle(Vector2 boxCenter, Vector2 halfSize, Vector2 circleCenter, float radius, out Vector2 normal, out float depth)
        {
            Vector2 offset = circleCenter - boxCenter;
            Vector2 closest = Vector2.Clamp(offset, -halfSize, halfSize);
            if (closest != offset)
            {
                Vector2 outside = offset - closest;
                float length = outside.Length();
                normal = outside / length;
                depth = radius - length;
                return depth > 0;
            }

            // The centre is inside the box: leave through the nearest side.
            float toSideX = halfSize.X - Math.Abs(offset.X);
            float toSideY = halfSize.Y - Math.Abs(offset.Y);
            if (toSideX < toSideY)
            {
                normal = new Vector2(Sign(offset.X), 0);
                depth = radius + toSideX;
            }
            else
            {
                normal = new Vector2(0, Sign(offset.Y));
                depth = radius + toSideY;
            }
            return true;
        }

        /// <summary>
        /// Separates along the axis with the smaller overlap.
        /// </summary>
        private static bool BoxBox(Vector2 centerA, Vector2 halfSizeA, Vector2 centerB, Vector2 halfSizeB, out Vector2 normal, out float depth)
        {
            Vector2 distance = centerB - centerA;
            float overlapX = halfSizeA.X + halfSizeB.X - Math.Abs(distance.X);
            float overlapY = halfSizeA.Y + halfSizeB.Y - Math.Abs(distance.Y);
            if (overlapX < overlapY)
            {
                normal = new Vector2(Sign(distance.X), 0);
                depth = overlapX;
            }
            else
            {
                normal = new Vector2(0, Sign(distance.Y));
                depth = overlapY;
            }
            return overlapX > 0 && overlapY > 0;
        }

        private static float Sign(float value)
        {
            return value < 0 ? -1 : 1;
        }
    }
}
