// Written from part 202's roof truss, which asks whether a plane's slope runs along a truss.
namespace Daldaren.Geometry
{
    public static partial class GlobalGeometry
    {
        /// <summary>
        /// The cross product of two plan vectors (the Z of their 3D cross product): zero when they are
        /// parallel, positive when the second turns counterclockwise from the first.
        /// </summary>
        public static float CrossProduct(FPoint first, FPoint second)
        {
            return first.X * second.Y - first.Y * second.X;
        }
    }
}
