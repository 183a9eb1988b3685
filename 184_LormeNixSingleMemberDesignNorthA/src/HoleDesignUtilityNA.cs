/*
 * Checks the holes in a horizontal member and turns the problems it finds into design notes. The
 * constructor reads the payload's holes once and, when there are any, runs the member-wide checks.
 * These checks store their results in fields: generalNotes, maximumHoleHeight,
 * holesOverLongSupports and closestDistanceFromHoleCenterToLargeLoad. AddHoleConsiderationNotes
 * later copies those notes into a builder and adds product-specific checks that read the same
 * fields, so it relies on the constructor having run against the same payload. All diameter checks
 * go through one shape-based effective-diameter helper scaled by a factor, and HoleNotes holds the
 * shared note instances the checks emit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.LoadingDefinitions;
using LormeNix.Foundation.Utilities;
using LormeNix.LoadingDefinitions.Implementations;
using LormeNix.Support;
using Lormenix.Design;
using LormeNix.Foundation.Units;
using Lormenix.Design.Resources;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    public class HoleDesignUtility
    {
        #region private methods

        /// <summary>
        /// Runs the general checks first, then either the long-support checks alone (fully
        /// supported member) or the spanning checks followed by the long-support checks when long
        /// supports were given; generalNotes keeps that order.
        /// </summary>
        public HoleDesignUtility(IHorizontalMemberPayload payload, IEnumerable<ISupport> longSupports)
        {
            this.payload = payload;
            // A null argument becomes an empty list, so the later Any() calls on longSupports stay
            // valid.
            this.longSupports = longSupports ?? new System.Collections.Generic.List<ISupport>();

            // ToList takes a snapshot, so holes added to the payload afterwards are not seen by
            // this instance.
            holes = payload.Holes.ToList();
            generalNotes = new List<Note>();

            // With no holes nothing is initialised: generalNotes stays empty, maximumHoleHeight
            // stays 0 and holesOverLongSupports stays null, and AddHoleConsiderationNotes returns
            // without adding anything under the same condition.
            if (holes.Count > 0)
            {
                InitializeGeneralHoleConsiderations();
                if (payload.FullySupported)
                {
                    InitializeGeneralLongSupportHoleConsiderations();
                }
                else
                {
                    InitializeGeneralSpanningHoleConsiderations();
                    
                    if (this.longSupports.Any())
                    {
                        InitializeGeneralLongSupportHoleConsiderations();
                    }
                }
            }
        }
        /// <summary>
        /// Tests each pair of holes once; the pair is flagged when hole2, widened on both sides by
        /// twice the larger of the two effective diameters, overlaps hole1's extent. For example,
        /// circular holes 0.5 ft wide at x = 2 and x = 3.2 give a widening of 1.0; hole2's lower
        /// edge is 3.2 - 0.25 - 1.0 = 1.95, which is below hole1's right edge of 2.25, so they are
        /// flagged. Moving hole2 to x = 4 gives 2.75, which is not flagged.
        /// </summary>
        private void InitializeGeneralHoleConsiderations()
        {
            bool doHolesOverlap = false;

            // check for overlapping holes
            for (int i = 0; i < holes.Count; i++)
            {
                IHole hole1 = holes[i];
                float x1 = hole1.X(LengthMeasurementUnit.Feet);
                float width1 = hole1.Width(LengthMeasurementUnit.Feet);
                float left1 = x1 - .5f * width1;
                float right1 = x1 + .5f * width1;
                var hole1Effective = EffectiveHoleDiameter_100PercentOfLongSide(hole1);

                // After the first flagged pair the inner loop is skipped, so at most one
                // separation note is added however many pairs are too close.
                if (!doHolesOverlap)
                {
                    for (int j = i + 1; j < holes.Count; j++)
                    {
                        IHole hole2 = holes[j];

                        float x2 = hole2.X(LengthMeasurementUnit.Feet);
                        float halfWidth2 = hole2.Width(LengthMeasurementUnit.Feet) * .5f;
                        var hole2Effective = EffectiveHoleDiameter_100PercentOfLongSide(hole2);
                        float effectiveDistance = 2 * Math.Max(hole1Effective, hole2Effective);

                        if (x2 + halfWidth2 + effectiveDistance > left1 && x2 - halfWidth2 - effectiveDistance < right1)
                        {
                            doHolesOverlap = true;
                            break;
                        }
                    }
                }
            }

            if (doHolesOverlap)
            {
                generalNotes.Add(HoleNotes.InsufficientHoleSeparation);
            }
        }
        /// <summary>
        /// Runs only for members that are not fully supported, so maximumHoleHeight is set only
        /// here and stays 0 on the fully supported path, where nothing reads it.
        /// </summary>
        private void InitializeGeneralSpanningHoleConsiderations()
        {
            generalNotes.Add(HoleNotes.HolePatternLoadingNotPerformed);

            if(NumberOfHolesPerSpanExceedsLimit())
            {
                generalNotes.Add(HoleNotes.ExcessiveHolesPerSpan);
            }

            maximumHoleHeight = holes.Max( hole => hole.Height(LengthMeasurementUnit.Feet) );

            // Only the widest hole is compared with the limit, so one note covers any number of
            // over-wide holes.
            if(holes.Max(hole => hole.Width(LengthMeasurementUnit.Feet)) > MaximumAllowedHoleWidthInFeet)
            {
                generalNotes.Add(HoleNotes.HoleWidthExceeded);
            }
        }
        /// <summary>
        /// A hole counts as over a long support only when its center lies strictly between that
        /// support's start and end. For such holes it checks member length against eight effective
        /// diameters and looks for user-defined loads near the hole. It also lowers
        /// closestDistanceFromHoleCenterToLargeLoad, which AddSpecificLongSupportHoleSolutions
        /// reads later.
        /// </summary>
        private void InitializeGeneralLongSupportHoleConsiderations()
        {
            float memberLength = payload.Length(LengthMeasurementUnit.Feet);
            IEnumerable<IConcentratedLoad> concentratedLoads = payload.Loads.GetConcentratedLoads();

            bool holeCanExceedLimit = false;
            bool isHoleTooCloseToLoad = false;
            holesOverLongSupports = new List<IHole>();

            foreach (IHole hole in holes)
            {
                float holeX = hole.X(LengthMeasurementUnit.Feet);
                // A hole whose center sits exactly on a support's start or end is not counted.
                if (longSupports.Any(support => support.Start(LengthMeasurementUnit.Feet) < holeX && support.End(LengthMeasurementUnit.Feet) > holeX))
                {
                    holesOverLongSupports.Add(hole);

                    var width = hole.Width(LengthMeasurementUnit.Feet);
                    var holeLeft = holeX - 0.5f * width;
                    var holeRight = holeX + 0.5f * width;

                    float effectiveDiameter = EffectiveHoleDiameter_100PercentOfLongSide(hole);

                    // For example, a circular hole 1.5 ft wide in a 10 ft member gives 8 × 1.5 =
                    // 12 > 10, so the note is raised.
                    if (8 * effectiveDiameter > memberLength)
                    {
                        holeCanExceedLimit = true;
                    }

                    float loadBuffer = 1f / 12f; // 1 inch

                    foreach (var load in concentratedLoads)
                    {
                        float loadLocation = load.Location(LengthMeasurementUnit.Feet);

                        if (!isHoleTooCloseToLoad)
                        {
                            // Only user-defined loads that are neither Floating nor Hanging count,
                            // and only when they fall within the hole's extent widened by one inch
                            // on each side; the strict comparisons leave a load exactly one inch
                            // beyond an edge unflagged.
                            if (load.Origin == LoadOriginType.UserDefined && load.LoadApplication.LoadLocation != MemberLoadLocation.Floating && load.LoadApplication.LoadLocation != MemberLoadLocation.Hanging && loadLocation > holeLeft - loadBuffer && loadLocation < holeRight + loadBuffer)
                            {
                                isHoleTooCloseToLoad = true;
                            }
                        }

                        // The absolute value counts large loads of either sign. The distance is
                        // measured to the hole center, not to its edge, and it is tracked for
                        // every load over 1000 lb, even after a nearby load has already been
                        // flagged.
                        if (Math.Abs(load.Magnitude(ForceMeasurementUnit.Pounds)) > 1000f)
                        {
                            float distanceToLoad = Math.Abs(loadLocation - holeX);
                            if (distanceToLoad < closestDistanceFromHoleCenterToLargeLoad)
                            {
                                closestDistanceFromHoleCenterToLargeLoad = distanceToLoad;
                            }
                        }
                    }
                }
            }
            if(holeCanExceedLimit) { generalNotes.Add(HoleNotes.InsufficientMemberLength); }
            if(isHoleTooCloseToLoad) { generalNotes.Add(HoleNotes.HoleAtConnection); }
            
            if(payload.FullySupported)
            {
                generalNotes.Add(HoleNotes.WallOpeningsNotChecked);
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// If the material does not allow holes, only HolesAreNotAllowed is added, and both the
        /// stored general notes and the specific checks are skipped.
        /// </summary>
        internal void AddHoleConsiderationNotes(
            ProductProperties materialProperties, 
            bool isDefaultProduct,
            bool isSloped,
            ProductDesignSolutionBuilder builder,
            List<ISupport> allSupports = null)
        {
            if (holes.Count > 0)
            {
                if (!materialProperties.AreHolesAllowed)
                {
                    builder.AddNote(HoleNotes.HolesAreNotAllowed);
                    return;
                }

                foreach (var holeNote in generalNotes)
                {
                    builder.AddNote(holeNote);
                }

                if (payload.FullySupported)
                {
                    AddSpecificLongSupportHoleSolutions(materialProperties.Product, builder);
                }
                else
                {
                    // allSupports is used only for the joist hole-on-support test in the spanning
                    // path; when it is null or empty, that test is skipped.
                    AddSpecificSpanningHoleSolutions(materialProperties, isDefaultProduct, isSloped, builder as HorizontalSpanningSolutionBuilder, allSupports);

                    if (longSupports.Any())
                    {
                        AddSpecificLongSupportHoleSolutions(materialProperties.Product, builder);
                    }
                }
            }
        }

        /// <summary>
        /// The list is built on the first call and cached, so later calls return the same list even
        /// if the payload changes.
        /// </summary>
        public IEnumerable<IHole> GetHolesWithReducedCapacity()
        {
            if (holesWithReducedCapacity == null)
                holesWithReducedCapacity = holes
                    .Where(hole => ConsiderReducedCapacityAtHoleLocation(hole))
                    .ToList();

            return holesWithReducedCapacity;
        }

        /// <summary>
        /// A hole reduces capacity when 75% of its effective diameter is over 0.125 ft, the member
        /// is not fully supported, and the hole is not over a long support. For example, a 0.2 ×
        /// 0.1 ft square hole gives 0.15 and qualifies. When no long-support check ran, the list is
        /// null and no hole is excluded.
        /// </summary>
        private bool ConsiderReducedCapacityAtHoleLocation(IHole hole) => EffectiveHoleDiameter_75PercentOfLongSide(hole) > .125f && !payload.FullySupported && (holesOverLongSupports == null || !holesOverLongSupports.Contains(hole));

        /// <summary>
        /// Adds notes for spanning members. Flange damage is reported once for all holes, the
        /// cross-section test uses the tallest hole stored by the constructor, and joist products
        /// get a separate hole-near-support test.
        /// </summary>
        private void AddSpecificSpanningHoleSolutions(ProductProperties product, bool isDefaultProduct, bool isSloped, HorizontalSpanningSolutionBuilder builder, List<ISupport> allSupports)
        {
            IMaterialInfo materialInfo = product.Product.MaterialDetails;

            bool flangeCompromized = false;
            foreach (IHole hole in holes)
            {
                // Once one hole compromises the flange, the remaining holes are not tested.
                if (!flangeCompromized)
                {
                    if (IsFlangeCompromizedByHole(hole, materialInfo, isDefaultProduct, isSloped))
                    {
                        flangeCompromized = true;
                    }
                }
            }
            if (flangeCompromized)
            {
                builder.AddNote(HoleNotes.InvalidHoleGeometrySpanning);
            }

            // The quarter-depth cross-section test applies only to materials that are not
            // IJoistEwpInfo.
            if (!(materialInfo is IJoistEwpInfo) && maximumHoleHeight > 0.25 * product.Depth)
                builder.AddNote(HoleNotes.RemainingCrossSectionIsTooSmall);

            if (materialInfo is IJoistEwpInfo && allSupports != null && allSupports.Any())
            {
                foreach (var hole in holes)
                {
                    // Only joist holes wider than 1.5 inches are compared with supports.
                    if(hole.Width(LengthMeasurementUnit.Inches) > 1.5)
                    {
                        foreach (var support in allSupports)
                        {
                            var holeCenter = hole.X(LengthMeasurementUnit.Feet);
                            // Hole and support positions are converted to internal units so they
                            // can be compared with the 6-inch threshold, which is converted the
                            // same way.
                            var holeHalfWidth = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>((float)(hole.Width(LengthMeasurementUnit.Feet) / 2.0), LengthMeasurementUnit.Feet);
                            var holeStart = (UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(holeCenter, LengthMeasurementUnit.Feet)) - holeHalfWidth;
                            var holeEnd = holeStart + (holeHalfWidth * 2);
                            var supportStart = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(support.Start(LengthMeasurementUnit.Feet), LengthMeasurementUnit.Feet);
                            var supportEnd = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(support.End(LengthMeasurementUnit.Feet), LengthMeasurementUnit.Feet);

                            // A note is raised when the hole's start is within 6 inches of the
                            // support's end, its end is within 6 inches of the support's start, or
                            // the hole lies wholly inside the support. For example, with a support
                            // from 10 to 10.5 ft and a 3-inch hole centered at 11 ft, the hole
                            // starts at 10.875 and is 4.5 inches from the support's end. AddNote
                            // runs once for each matching hole and support pair.
                            if (Math.Abs((holeStart) - (supportEnd)) < UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(6, LengthMeasurementUnit.Inches) || Math.Abs((holeEnd) - (supportStart)) < UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(6, LengthMeasurementUnit.Inches) || (holeStart > supportStart && holeEnd < supportEnd))
                            {
                                builder.AddNote(HoleNotes.HoleOnSupport);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// holesOverLongSupports is not null here, because the caller takes this path under the
        /// same conditions in which the constructor filled the list. For example, with a depth of 1
        /// ft the diameter limit is 0.667 ft, so a 0.7 ft circular hole raises the note once. A
        /// large load 0.8 ft from a hole center raises the concentrated-load note because 1 &gt;
        /// 0.8.
        /// </summary>
        private void AddSpecificLongSupportHoleSolutions(IProduct product, ProductDesignSolutionBuilder builder)
        {
            float depth = product.MaterialDetails.MaterialDepth(LengthMeasurementUnit.Feet);
            float effectiveDiameterLimit = .667f * depth;
            foreach (IHole hole in holesOverLongSupports)
            {
                if (EffectiveHoleDiameter_100PercentOfLongSide(hole) > effectiveDiameterLimit)
                {
                    builder.AddNote(HoleNotes.InvalidHoleGeometryFullySupported);
                    break;
                }
            }

            // When no load over 1000 lb was near a hole over a long support, the distance stays at
            // float.MaxValue and this note is never raised.
            if (depth > closestDistanceFromHoleCenterToLargeLoad)
            {
                builder.AddNote(HoleNotes.HoleAtConcentratedLoad);
            }
        }
        /// <summary>
        /// For default, non-sloped products, y is the hole center measured down from the top face,
        /// and each hole edge must clear the flange plus 1/8 inch. Other products compare only the
        /// hole height with the clear web depth, whatever the hole's position. For example, with a
        /// depth of 1 ft and a flange of 0.125 ft, a 0.75 ft hole centered at y = 0.5 has its top
        /// at 0.125, which is above 0.1354, so it fails. For non-joist materials the flange depth
        /// is 0, leaving only the 1/8-inch clearance.
        /// </summary>
        private bool IsFlangeCompromizedByHole(IHole hole, IMaterialInfo materialInfo, bool isDefaultProduct, bool isSloped)
        {
            float height = hole.Height(LengthMeasurementUnit.Feet);
            float depth = materialInfo.MaterialDepth(LengthMeasurementUnit.Feet);
            float flangeDepth = materialInfo is IJoistEwpInfo ? ((IJoistEwpInfo)materialInfo).FlangeDepth(LengthMeasurementUnit.Feet) : 0;
            float smallOffset = (1f / 12f) / 8f; // an eighth of an inch

            // considerations limited to default products in non-sloped members
            if (isDefaultProduct && !isSloped)
            {
                float y = hole.Y(LengthMeasurementUnit.Feet);
                float top = y - .5f * height;
                float bottom = y + .5f * height;

                if (top < flangeDepth + smallOffset) { return true; }
                if (bottom > depth - flangeDepth - smallOffset) { return true; }
            }
            else if (height > depth - 2 * (flangeDepth + smallOffset))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Builds one more span than there are supports: from 0 to the first support's start,
        /// between each pair of sorted supports, and from the last support's end to the member
        /// length. With no supports the whole member is one span. A hole is counted in every span
        /// its extent enters, so a hole across a support edge can count twice, and four holes in
        /// one span return true.
        /// </summary>
        private bool NumberOfHolesPerSpanExceedsLimit()
        {
            List<ISupport> sortedSupports = payload.Supports.OrderBy(support => support.Start(LengthMeasurementUnit.Feet)).ToList();

            for (int i = 0; i < sortedSupports.Count + 1; i++)
            {
                float spanStart = i == 0 ? 0 : sortedSupports[i - 1].End(LengthMeasurementUnit.Feet);
                float spanEnd = i == sortedSupports.Count ? payload.Length(LengthMeasurementUnit.Feet) : sortedSupports[i].Start(LengthMeasurementUnit.Feet);

                //Checks to see who the number of holes between the 2 supports
                if (holes.Count(hole => hole.X(LengthMeasurementUnit.Feet) - .5f * hole.Width(LengthMeasurementUnit.Feet) < spanEnd && hole.X(LengthMeasurementUnit.Feet) + .5f * hole.Width(LengthMeasurementUnit.Feet) > spanStart) > 3)
                    return true;
            }

            return false;
        }
        #endregion

        #region static methods
        /// <summary>
        /// Circular holes and shapes not listed use the width alone. The other listed shapes use
        /// the factor times the longer of width and height, so a 0.3 × 0.2 ft oval at factor 0.75
        /// gives 0.225.
        /// </summary>
        private static float EffectiveHoleDiameter(IHole hole, float longSideFactor)
        {
            switch(hole.Shape)
            {
                case HoleShape.Circular:
                    return hole.Width(LengthMeasurementUnit.Feet);
                case HoleShape.Tapered:
                case HoleShape.Oval:
                case HoleShape.TruncatedTriangular:
                case HoleShape.Square:
                    
                    return longSideFactor * Math.Max(hole.Width(LengthMeasurementUnit.Feet), hole.Height(LengthMeasurementUnit.Feet));
                default:
                    return hole.Width(LengthMeasurementUnit.Feet);
            }
        }
        private static float EffectiveHoleDiameter_75PercentOfLongSide(IHole hole) => EffectiveHoleDiameter(hole, .75f);
        private static float EffectiveHoleDiameter_100PercentOfLongSide(IHole hole) => EffectiveHoleDiameter(hole, 1f);

        /// <summary>
        /// Tapered holes use 1.33 times the longer side and the other listed shapes use the plain
        /// effective diameter; a shape not listed returns 0.
        /// </summary>
        internal static float EffectiveHoleDiameter_MaxPercentOfLongSide(IHole hole)
        {
            switch (hole.Shape)
            {
                case HoleShape.Tapered:
                    return EffectiveHoleDiameter(hole, 1.33f); //33% greater than the longest side
                case HoleShape.Circular:
                case HoleShape.Oval:
                case HoleShape.TruncatedTriangular:
                case HoleShape.Square:
                    return EffectiveHoleDiameter(hole, 1); //Diameter is the longest size for these shapes
                default:
                    break;
            }

            return 0;
        }
        #endregion

        #region private fileds

        private const float MaximumAllowedHoleWidthInFeet = 1.0026041f;
        private IHorizontalMemberPayload payload;
        private IEnumerable<ISupport> longSupports;
        /// <summary>
        /// float.MaxValue means no load over 1000 lb was found near a hole over a long support.
        /// </summary>
        private float closestDistanceFromHoleCenterToLargeLoad = float.MaxValue;
        private float maximumHoleHeight;
        private List<Note> generalNotes;    
        List<IHole> holes;
        /// <summary>
        /// Stays null until the first call to GetHolesWithReducedCapacity fills it.
        /// </summary>
        List<IHole> holesWithReducedCapacity;

        //These need to be shared amongst the members and cannot be stored separetly
        List<IHole> holesOverLongSupports;
        #endregion
    }

    /// <summary>
    /// Shared note instances, created once when the class is first used and added by reference each
    /// time a check fires. The text comes from resource strings, and each note is marked as either
    /// Details or MaterialError.
    /// </summary>
    internal static class HoleNotes
    {
        #region Notes
        internal static Note HolePatternLoadingNotPerformed = Note.NewInstance(Strings.Text(MemberDesignStrings.NA_HolePatternLoadingNotPerformed), true, true, DesignNoteMessageType.Details);
        internal static Note WallOpeningsNotChecked = Note.NewInstance(Strings.Text(MemberDesignStrings.NA_WallOpeningsNotChecked), true, true, DesignNoteMessageType.Details);
        internal static Note HoleDimensionExceeds = Note.NewInstance(Strings.Text(MemberDesignStrings.NA_HoleDimensionExceeds), true, true, DesignNoteMessageType.Details);
        internal static Note HolesAreNotAllowed = Note.NewInstance(Strings.Text(MemberDesignStrings.NA_HolesAreNotAllowed), true, true, DesignNoteMessageType.MaterialError);

        internal static Note InvalidHoleGeometrySpanning = Note.NewInstance(Strings.Text(MemberDesignStrings.NA_InvalidHoleGeometrySpanning), true, true, DesignNoteMessageType.MaterialError);
        internal static Note ExcessiveHolesPerSpan = Note.NewInstance(Strings.Text(MemberDesignStrings.NA_ExcessiveHolesPerSpan), true, true, DesignNoteMessageType.MaterialError);
        internal static Note InsufficientHoleSeparation = Note.NewInstance(Strings.Text(MemberDesignStrings.NA_InsufficientHoleSeparation), true, true, DesignNoteMessageType.MaterialError);

        internal static Note InvalidHoleGeometryFullySupported = Note.NewInstance(Strings.Text(MemberDesignStrings.NA_InvalidHoleGeometryFullySupported), true, true, DesignNoteMessageType.MaterialError);
        internal static Note InsufficientMemberLength = Note.NewInstance(Strings.Text(MemberDesignStrings.NA_InsufficientMemberLength), true, true, DesignNoteMessageType.MaterialError);
        internal static Note HoleAtConnection = Note.NewInstance(Strings.Text(MemberDesignStrings.NA_HoleAtConnection), true, true, DesignNoteMessageType.MaterialError);
        internal static Note HoleAtConcentratedLoad = Note.NewInstance(Strings.Text(MemberDesignStrings.NA_HoleAtConcentratedLoad), true, true, DesignNoteMessageType.MaterialError);
        internal static Note RemainingCrossSectionIsTooSmall = Note.NewInstance(Strings.Text(MemberDesignStrings.NA_RemainingCrossSectionIsTooSmall), true, true, DesignNoteMessageType.MaterialError);
        internal static Note HoleWidthExceeded = Note.NewInstance(Strings.Text(MemberDesignStrings.NA_HoleWidthExceeded), true, true, DesignNoteMessageType.MaterialError);
        internal static Note HoleOnSupport = Note.NewInstance(Strings.Text(MemberDesignStrings.NA_HoleOnSupport), true, true, DesignNoteMessageType.MaterialError);
        #endregion
    }
}
