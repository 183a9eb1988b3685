using System;
using System.Collections.Generic;
using System.Drawing;
using Daldaren.Geometry;

// What the PDF trace commands (part 212) call of the drawing buffers: copying, moving, flattening
// and clipping their primitives.
namespace Daldaren.Shared.DrawingPrimitives
{
    public partial class DrawingBuffer
    {
        public DrawingBuffer()
        {
        }

        /// <summary>
        /// A buffer of copies of the primitives, so that moving or clipping it leaves them as they are.
        /// </summary>
        public DrawingBuffer(PrimitiveBuffer primitives)
        {
            foreach (Primitive primitive in primitives)
                _primitives.Add(primitive.CreateCopy());
        }

        public void GeometricTransform(Transform xform)
        {
            _primitives.GeometricTransform(xform);
        }
    }

    public partial class PrimitiveBuffer
    {
        /// <summary>
        /// The buffer's primitives with every group opened into its members; the groups themselves
        /// too when keepGroups.
        /// </summary>
        public static PrimitiveCollection FlattenPrimitives(PrimitiveBuffer buffer, bool keepGroups)
        {
            PrimitiveCollection flat = new PrimitiveCollection();
            foreach (Primitive primitive in buffer)
            {
                GroupPrimitive group = primitive as GroupPrimitive;
                if (group == null)
                    flat.Add(primitive);
                else
                {
                    if (keepGroups)
                        flat.Add(group);
                    flat.AddRange(FlattenPrimitives(group.Primitives, keepGroups));
                }
            }
            return flat;
        }

        public void GeometricTransform(Transform xform)
        {
            foreach (Primitive primitive in _items)
                primitive.GeometricTransform(xform);
        }
    }

    public static partial class DrawingPrimitiveUtility
    {
        /// <summary>
        /// The part of the primitives inside the bounds: lines and outlines cut at the bounds' edges
        /// (what lies outside dropped), texts kept whole where they lie inside, groups
        /// clipped member by member.
        /// </summary>
        public static PrimitiveBuffer ClipToBounds(PrimitiveBuffer primitives, RectangleF bounds)
        {
            PrimitiveBuffer clipped = new PrimitiveBuffer();
            foreach (Primitive primitive in primitives)
            {
                GroupPrimitive group = primitive as GroupPrimitive;
                if (group != null)
                {
                    GroupPrimitive clippedGroup = new GroupPrimitive(group, false);
                    clippedGroup.Primitives.AddRange(ClipToBounds(group.Primitives, bounds));
                    if (clippedGroup.Primitives.Count > 0)
                        clipped.Add(clippedGroup);
                }
                else if (primitive is TextString)
                {
                    if (bounds.Contains(primitive.WorldBounds()))
                        clipped.Add(primitive.CreateCopy());
                }
                else
                {
                    bool closed;
                    foreach (Line line in primitive.ConvertToLines(out closed))
                    {
                        PointF start, end;
                        if (ClipLine(line.Start, line.End, bounds, out start, out end))
                            clipped.Add(new Line(primitive.Mask, start, end) { ColorMask = primitive.ColorMask, ColorLineStyle = primitive.ColorLineStyle });
                    }
                }
            }
            return clipped;
        }

        /// <summary>
        /// The part of the segment inside the bounds (Liang-Barsky); false when none is.
        /// </summary>
        private static bool ClipLine(PointF a, PointF b, RectangleF bounds, out PointF start, out PointF end)
        {
            float dx = b.X - a.X, dy = b.Y - a.Y;
            float t0 = 0f, t1 = 1f;
            float[] p = { -dx, dx, -dy, dy };
            float[] q = { a.X - bounds.Left, bounds.Right - a.X, a.Y - bounds.Top, bounds.Bottom - a.Y };
            for (int i = 0; i < 4; i++)
            {
                if (p[i] == 0f)
                {
                    if (q[i] < 0f)
                    {
                        start = end = PointF.Empty;
                        return false;
                    }
                    continue;
                }
                float t = q[i] / p[i];
                if (p[i] < 0f)
                    t0 = Math.Max(t0, t);
                else
                    t1 = Math.Min(t1, t);
            }
            start = new PointF(a.X + t0 * dx, a.Y + t0 * dy);
            end = new PointF(a.X + t1 * dx, a.Y + t1 * dy);
            return t0 <= t1;
        }
    }
}
