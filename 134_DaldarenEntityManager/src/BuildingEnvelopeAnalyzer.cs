using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// The spacing and limits the envelope generator works to: how far apart the horizontal slices
    /// are taken, the smallest envelope polygon kept, and how deep an overhang's framing is taken to be.
    /// </summary>
    internal static class BuildingEnvelopeAnalyzer
    {
        private static float Inches(float inches)
        {
            return UnitsFactory.DefaultInstance.DistanceToInternal(inches, Units.LengthUnits.Inches);
        }

        /// <summary>How far a slice is taken above or below a height where the building changes.</summary>
        internal static float HorizontalSliceOffset => Inches(0.5f);

        /// <summary>The largest step between two slices.</summary>
        internal static float HorizontalSliceMaxDistBetween => Inches(12f);

        internal static float MinAreaOfEnvelopePolygon => Inches(1f) * Inches(1f);

        internal static float MinHeightOfVerticalEnvelopePolygon => Inches(1f);

        /// <summary>The overhang's framing depth where no truss under the deck gives one.</summary>
        internal static float DefaultOverhangDepth => Inches(3.5f);

        /// <summary>How far below the framing the overhang is cut.</summary>
        internal static float OverhangAdjustmentDepth => Inches(0.5f);

        internal static float MaximumRoofFramingMemberSpacing => Inches(48f);

        /// <summary>Only a side made by a structural bears the walls of the envelope.</summary>
        internal static bool ProvidesStructuralSupport(BuildingSliceType type)
        {
            return type == BuildingSliceType.Structural;
        }
    }
}
