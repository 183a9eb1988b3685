using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    public partial class WallMemberProperties
    {
        /// <summary>
        /// A member's size across the wall and in the wall's elevation from a material (not a
        /// selection of one) as the orientation turns it (0 when no material is given).
        /// </summary>
        public static void CalculateThinnedDimensions(IMaterial material, OrientationModification orientation, out float thinDepth, out float thinWidth)
        {
            float depth = material == null ? 0f : material.ActualDepth;
            float width = material == null ? 0f : material.ActualWidth;
            thinDepth = IsTurned(orientation) ? width : depth;
            thinWidth = IsTurned(orientation) ? depth : width;
        }
    }
}
