using Microsoft.Xna.Framework;

namespace YAUTLFPSG
{
    /// <summary>
    /// A rectangle in cell units with float corners. Edges that only touch do not intersect, as
    /// with XNA's Rectangle.
    /// </summary>
    public struct RectangleF
    {
        public float X;
        public float Y;
        public float Width;
        public float Height;

        public RectangleF(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public bool Contains(Vector2 point)
        {
            return X <= point.X && point.X < X + Width && Y <= point.Y && point.Y < Y + Height;
        }

        public bool Intersects(RectangleF other)
        {
            return other.X < X + Width && X < other.X + other.Width && other.Y < Y + Height && Y < other.Y + other.Height;
        }
    }
}
