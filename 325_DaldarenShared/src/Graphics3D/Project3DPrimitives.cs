using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.Shared.Graphics3D;

// The 3D buffer's projection on a view side and the buffer members part 323's fabrication view
// helper calls (FabricationViewHelper), written from that caller.
namespace Daldaren.Shared.Graphics3D
{
    /// <summary>
    /// What a projection of 3D primitives looks from: the view's orientation.
    /// </summary>
    public class Project3DPrimitiveArgs
    {
        public Project3DPrimitiveArgs(ViewOrientation orientation)
        {
            Orientation = orientation;
        }

        public ViewOrientation Orientation { get; }
    }
}

namespace Daldaren.Shared.DrawingPrimitives
{
    public static partial class DrawingPrimitiveUtility
    {
        /// <summary>
        /// The buffer's 3D primitives seen from the view: each face as a closed outline at its
        /// points' places in the view (ViewOrientation.Project); groups keep their place, 2D
        /// primitives are left out.
        /// </summary>
        public static PrimitiveBuffer Project3DPrimitives(this PrimitiveBuffer buffer, Project3DPrimitiveArgs args)
        {
            PrimitiveBuffer result = new PrimitiveBuffer();
            foreach (Primitive primitive in buffer)
            {
                if (primitive is GroupPrimitive group)
                {
                    GroupPrimitive projected = new GroupPrimitive(group.Name, group.ID, group.VisibilityMode) { Mask = group.Mask, ColorMask = group.ColorMask };
                    foreach (Primitive p in group.Primitives.Project3DPrimitives(args))
                        projected.Primitives.Add(p);
                    result.Add(projected);
                }
                else if (primitive is Primitive3D primitive3D)
                {
                    foreach (Polygon3D polygon in primitive3D.ExtractPolygons())
                    {
                        float[] x = polygon.X, y = polygon.Y, z = polygon.Z;
                        PointF[] points = Enumerable.Range(0, polygon.Count)
                            .Select(i => args.Orientation.Project(new Vector3DStruct(x[i], y[i], z[i]))).ToArray();
                        result.Add(new PolyLine(polygon.Mask, points, true) { ColorMask = polygon.ColorMask });
                    }
                }
            }
            return result;
        }
    }

    public partial class PrimitiveBuffer
    {
        /// <summary>
        /// The buffer's primitives with every group opened into its members, at any depth.
        /// </summary>
        public IEnumerable<Primitive> Flatten()
        {
            return FlattenPrimitives(this, false);
        }

        /// <summary>
        /// A buffer of copies of the primitives (groups copied with theirs).
        /// </summary>
        public PrimitiveBuffer CreateCopy()
        {
            PrimitiveBuffer copy = new PrimitiveBuffer();
            foreach (Primitive primitive in this)
                copy.Add(primitive.CreateCopy());
            return copy;
        }

        /// <summary>
        /// The box around the buffer's 3D primitives (Empty for none).
        /// </summary>
        public CubeF WorldBounds3D
        {
            get
            {
                CubeF bounds = CubeF.Empty;
                foreach (Primitive3D primitive in Flatten().OfType<Primitive3D>())
                    bounds = CubeF.Union(bounds, primitive.GetBounds3D());
                return bounds;
            }
        }
    }
}
