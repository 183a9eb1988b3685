using System;

// What part 020's 3D view snapping reads of a 2D vector: the dot product, normalizing and
// comparison.
namespace Daldaren.Shared
{
    public partial struct Vector2DStruct
    {
        public float Dot(Vector2DStruct other)
        {
            return X * other.X + Y * other.Y;
        }

        /// <summary>
        /// Makes the vector one long, keeping its direction (a zero vector stays zero).
        /// </summary>
        public void Normalize()
        {
            float length = (float)Math.Sqrt(X * X + Y * Y);
            if (length == 0)
                return;
            X /= length;
            Y /= length;
        }

        public static bool operator ==(Vector2DStruct a, Vector2DStruct b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator !=(Vector2DStruct a, Vector2DStruct b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is Vector2DStruct && this == (Vector2DStruct)obj;
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() * 397 ^ Y.GetHashCode();
        }
    }
}
