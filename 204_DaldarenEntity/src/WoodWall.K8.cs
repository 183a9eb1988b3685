using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// What the reports (part 186) and the structure integration (part 185) read of a wood wall
    /// beyond its own members: its weight, the bundle it is stacked in, and a plan point placed in
    /// its elevation.
    /// </summary>
    internal partial class WoodWall
    {
        /// <summary>The wall's weight as shipped (its total shipping weight, worked out from its
        /// framing, sheathing, bracing, shear panels and insulation).</summary>
        public float WallWeight
        {
            get { return TotalShippingWeight(); }
        }

        /// <summary>The name of the bundle the wall is stacked in, and the bundle's ID as text (both
        /// empty when the wall is not stacked).</summary>
        public string GetBundleName(out string bundleID)
        {
            IEntity bundle = (IsStacked && stackedPanel != null) ? stackedPanel.ParentBundleEx : null;
            bundleID = bundle != null ? bundle.ID.ToString() : string.Empty;
            return BundleName;
        }

        /// <summary>A plan point (a support's end on the wall) in the wall's elevation: x along the
        /// wall from its start, y the height of the wall's top there. As seen (asSeen, the
        /// configuration that numbers the elevation as drawn), x is measured from the elevation's
        /// left end: mirrored when the elevation starts at the wall's right end.</summary>
        public FPoint ConvertPointToElevationViewLocalCoordinates(FPoint planPoint, bool asSeen)
        {
            float x = PlanViewTransformer.Reverse(planPoint).X;
            float y = TopHeightLocal(x);
            if (asSeen && StartsAtRightEnd)
                x = MirrorElevation(x);
            return new FPoint(x, y);
        }
    }
}
