using System;
using System.Drawing;

namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// Normals and interpolation shared by the projection and clipping code.
    /// </summary>
    internal static class GraphicsUtility
    {
        /// <summary>
        /// The unit normal of a polygon by Newell's method (right-hand rule on the vertex order);
        /// a degenerate polygon gives Vector3.Empty.
        /// </summary>
        public static Vector3 CalcNormal(Vector3[] vertices)
        {
            Vector3 normal = Vector3.Empty;
            for (int i = 0; i < vertices.Length; i++)
            {
                Vector3 a = vertices[i];
                Vector3 b = vertices[(i + 1) % vertices.Length];
                normal.X += (a.Y - b.Y) * (a.Z + b.Z);
                normal.Y += (a.Z - b.Z) * (a.X + b.X);
                normal.Z += (a.X - b.X) * (a.Y + b.Y);
            }

            normal.Normalize();
            return normal;
        }

        /// <summary>
        /// True when any colour is not fully opaque, so what lies behind shows through.
        /// </summary>
        public static bool HasTranslucentColor(Color[] colors)
        {
            foreach (Color c in colors)
            {
                if (c.A < 255)
                    return true;
            }
            return false;
        }

        public static Vector4 Lerp(Vector4 a, Vector4 b, float t)
        {
            return new Vector4(a.X + (b.X - a.X) * t, a.Y + (b.Y - a.Y) * t, a.Z + (b.Z - a.Z) * t, a.W + (b.W - a.W) * t);
        }

        public static Color Lerp(Color a, Color b, float t)
        {
            return Color.FromArgb(
                (int)Math.Round(a.A + (b.A - a.A) * t),
                (int)Math.Round(a.R + (b.R - a.R) * t),
                (int)Math.Round(a.G + (b.G - a.G) * t),
                (int)Math.Round(a.B + (b.B - a.B) * t));
        }
    }
}
