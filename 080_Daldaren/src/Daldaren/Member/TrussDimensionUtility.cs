using System;
using System.Collections.Generic;
using System.Linq;

using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.ModeledTruss;

// The automatic dimensions of a truss drawn from its design (part 204's truss header in elevation):
// written from its callers, with only the members called.
namespace Daldaren.Member
{
    /// <summary>
    /// Dimensions a designed truss in its elevation from its design's profile: the panel points of
    /// the top chord above it, those of the bottom chord below it, the overall length under those
    /// and the overall height at its left.
    /// </summary>
    public static class TrussDimensionUtility
    {
        /// <summary>
        /// Whether the truss is dimensioned from its design: it has a designed modeled truss whose
        /// profile gives at least two points.
        /// </summary>
        public static bool ShouldUseTrussDesignDimensions(ITrussProfile trussProfile)
        {
            return GetProfilePoints(trussProfile).Count >= 2;
        }

        /// <summary>
        /// The truss's elevation dimensions, with the dimension settings given; none where it is
        /// not dimensioned from its design.
        /// </summary>
        public static AutoDimensionProfile CreateDetailTrussAutoDimensionProfile(ITrussProfile trussProfile, IDimensionProperties dimensionProperties)
        {
            AutoDimensionProfile profile = new AutoDimensionProfile(dimensionProperties, 0f, 0f, 0f, 0f);

            List<FPoint> topChord;
            List<FPoint> bottomChord;
            GetStructureProfiles(trussProfile, out topChord, out bottomChord);
            List<FPoint> all = topChord.Concat(bottomChord).ToList();
            if (all.Count < 2)
                return profile;

            float minX = all.Min(p => p.X);
            float maxX = all.Max(p => p.X);
            float minY = all.Min(p => p.Y);
            float maxY = all.Max(p => p.Y);
            profile.ProfileBounds = new System.Drawing.RectangleF(minX, minY, maxX - minX, maxY - minY);

            // Panel points: the chain between each point and the next along each chord.
            AddChain(profile, topChord, 1);
            AddChain(profile, bottomChord, -1);

            // Overall length, outermost below the truss; overall height at its left.
            FPoint left = all.Where(p => Math.Abs(p.X - minX) < Units.ToleranceDistance).OrderBy(p => p.Y).First();
            FPoint right = all.Where(p => Math.Abs(p.X - maxX) < Units.ToleranceDistance).OrderBy(p => p.Y).First();
            if (right.X - left.X > Units.ToleranceDistance)
                profile.AddUnique(new AutoDimensionSegment(left, right, AutoDimensionOrientation.Horizontal, -2, true, default(Mask), default(Mask)));

            FPoint bottom = all.Where(p => Math.Abs(p.Y - minY) < Units.ToleranceDistance).OrderBy(p => p.X).First();
            FPoint top = all.Where(p => Math.Abs(p.Y - maxY) < Units.ToleranceDistance).OrderBy(p => p.X).First();
            if (top.Y - bottom.Y > Units.ToleranceDistance)
                profile.AddUnique(new AutoDimensionSegment(bottom, top, AutoDimensionOrientation.Vertical, -1));

            return profile;
        }

        /// <summary>
        /// Horizontal dimensions between each chord point and the next that stands apart from it,
        /// in the order of their places along the truss.
        /// </summary>
        private static void AddChain(AutoDimensionProfile profile, List<FPoint> chord, int nestLevel)
        {
            List<FPoint> ordered = chord.OrderBy(p => p.X).ToList();
            FPoint previous = null;
            foreach (FPoint point in ordered)
            {
                if (previous != null && point.X - previous.X > Units.ToleranceDistance)
                {
                    profile.AddUnique(new AutoDimensionSegment(previous, point, AutoDimensionOrientation.Horizontal, nestLevel));
                    previous = point;
                }
                else if (previous == null)
                {
                    previous = point;
                }
            }
        }

        /// <summary>
        /// The room (inches, as the sizes given) a truss report leaves above and below a truss
        /// profile of the given width and height for its dimension lines: as many rows as the
        /// elevation dimensions nest on each side (the top chord's panel chain above; the bottom
        /// chord's chain and the overall length below), each row a twentieth of the profile's larger
        /// side, and never under six inches.
        /// </summary>
        public static void GetDimensionLineBufferForReporting(float profileWidth, float profileHeight, out float bufferTop, out float bufferBottom)
        {
            float rowSpacing = Math.Max(MinimumDimensionRowSpacing, Math.Max(Math.Abs(profileWidth), Math.Abs(profileHeight)) / DimensionRowsPerProfileSide);
            bufferTop = TopDimensionRows * rowSpacing;
            bufferBottom = BottomDimensionRows * rowSpacing;
        }

        private const int TopDimensionRows = 1;
        private const int BottomDimensionRows = 2;
        private const float DimensionRowsPerProfileSide = 20f;
        private const float MinimumDimensionRowSpacing = 6f;

        private static List<FPoint> GetProfilePoints(ITrussProfile trussProfile)
        {
            List<FPoint> topChord;
            List<FPoint> bottomChord;
            GetStructureProfiles(trussProfile, out topChord, out bottomChord);
            return topChord.Concat(bottomChord).ToList();
        }

        /// <summary>
        /// The design's extended top and bottom chord profiles (suite units) in the elevation:
        /// internal units, moved by the truss's offset and its cap's. Empty without a design.
        /// </summary>
        private static void GetStructureProfiles(ITrussProfile trussProfile, out List<FPoint> topChord, out List<FPoint> bottomChord)
        {
            topChord = new List<FPoint>();
            bottomChord = new List<FPoint>();

            IModeledTruss modeledTruss = trussProfile == null ? null : trussProfile.ModeledTrussFrame() as IModeledTruss;
            if (modeledTruss == null || modeledTruss.TrussDesign == null)
                return;

            FPoint offset = (trussProfile.MessyOffset ?? new FPoint(0f, 0f)) + (trussProfile.CapOriginOffset ?? new FPoint(0f, 0f));
            Units units = UnitsFactory.DefaultInstance;
            if (modeledTruss.ExtendedTCProfile != null)
                topChord.AddRange(modeledTruss.ExtendedTCProfile.Select(p => new FPoint(units.DistanceFromSuite(p.X) + offset.X, units.DistanceFromSuite(p.Y) + offset.Y)));
            if (modeledTruss.ExtendedBCProfile != null)
                bottomChord.AddRange(modeledTruss.ExtendedBCProfile.Select(p => new FPoint(units.DistanceFromSuite(p.X) + offset.X, units.DistanceFromSuite(p.Y) + offset.Y)));
        }
    }
}
