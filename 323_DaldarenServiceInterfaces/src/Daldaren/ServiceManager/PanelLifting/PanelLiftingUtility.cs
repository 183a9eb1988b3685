using System;
using Daldaren.Geometry;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.ServiceManager.PanelLifting
{
    /// <summary>
    /// What the lifting points of a panel are worked out from. Written from its callers (part
    /// 204's wall, which finds its centre of gravity from its parts' 3D drawings, each part's
    /// centre weighted by its weight).
    /// </summary>
    public static class PanelLiftingUtility
    {
        /// <summary>
        /// The centre of what a 3D drawing takes up: the middle of the box round the corners of
        /// its faces (a group's, of all its 3D primitives); null for a primitive with nothing in
        /// 3D.
        /// </summary>
        public static Point3D FindCenterFromPrimitive(Primitive primitive)
        {
            float minX = float.MaxValue, minY = float.MaxValue, minZ = float.MaxValue;
            float maxX = float.MinValue, maxY = float.MinValue, maxZ = float.MinValue;
            if (!Extend(primitive, ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ))
            {
                return null;
            }
            return new Point3D((minX + maxX) / 2f, (minY + maxY) / 2f, (minZ + maxZ) / 2f);
        }

        private static bool Extend(Primitive primitive, ref float minX, ref float minY, ref float minZ, ref float maxX, ref float maxY, ref float maxZ)
        {
            bool any = false;
            if (primitive is GroupPrimitive group)
            {
                foreach (Primitive child in group.Primitives)
                {
                    any |= Extend(child, ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ);
                }
            }
            else if (primitive is Primitive3D solid)
            {
                foreach (Polygon3D face in solid.ExtractPolygons())
                {
                    float[] xs = face.X, ys = face.Y, zs = face.Z;
                    for (int i = 0; i < face.Count; i++)
                    {
                        minX = Math.Min(minX, xs[i]); maxX = Math.Max(maxX, xs[i]);
                        minY = Math.Min(minY, ys[i]); maxY = Math.Max(maxY, ys[i]);
                        minZ = Math.Min(minZ, zs[i]); maxZ = Math.Max(maxZ, zs[i]);
                        any = true;
                    }
                }
            }
            return any;
        }
    }
}
