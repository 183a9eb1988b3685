/*
 * Holds fixed design tolerances, limits and drawing sizes as static values, grouped by nested
 * class. Each value is either converted into the internal unit system through
 * UnitsFactory.DefaultInstance or taken from a Units constant. Most values are static field
 * initializers, so they are computed once when their nested type is initialized and are then read
 * through getters. Some getters instead recompute on every read, choosing between imperial and
 * metric or between configurations at that moment. Two Walls getters compute on first read and
 * then cache. Values that depend on ProgramConfiguration or on the internal unit system therefore
 * reflect the state at the moment they were evaluated, which may not be the current state.
 */
using System;
using LormeNix.Settings;
using Daldaren.Utilities;

namespace Daldaren.Shared
{
    public partial class DefaultConstants
    {
        /// <summary>
        /// The constructor does nothing. Every value lives in static members of the nested classes,
        /// so an instance carries no state.
        /// </summary>
        public DefaultConstants()
        {
        }

        /// <summary>
        /// Both arrow angles are converted from radians once, at type initialization. PI/12 is 15
        /// degrees and PI/16 is 11.25 degrees, so the wide value always comes out larger than the
        /// narrow one.
        /// </summary>
        public static class Dimensions
        {
            /// <summary>
            /// Stored in internal angle units through AngleToInternal, so callers should not treat
            /// this value as raw radians.
            /// </summary>
            private static float arrowSegmentAngleWide = UnitsFactory.DefaultInstance.AngleToInternal((float)(Math.PI / 12), Units.AngleUnits.Radians);
            private static float arrowSegmentAngleNarrow = UnitsFactory.DefaultInstance.AngleToInternal((float)(Math.PI / 16), Units.AngleUnits.Radians);

            public static float ArrowSegmentAngleWide
            {
                get { return arrowSegmentAngleWide; }
            }

            public static float ArrowSegmentAngleNarrow
            {
                get { return arrowSegmentAngleNarrow; }
            }
        }

        /// <summary>
        /// Like most groups here, this class can be instantiated but holds only static members.
        /// Callers read it through the type name, and constructing one has no effect on any value.
        /// </summary>
        public class MidadorDesign
        {
            public MidadorDesign() { }

            /// <summary>
            /// This is 1.75 times the Units one-inch tolerance constant, fixed when the type is
            /// initialized.
            /// </summary>
            [NonSerialized]
            private static float intermediateReverseHangerBearingWidth = 1.75f*Units.TolInchToInternal;

            /// <summary>
            /// Always reports inches, whatever the current internal unit system is. It names a unit
            /// rather than holding a converted length.
            /// </summary>
            public static Units.LengthUnits PAELengthUnitType
            {
                get { return Units.LengthUnits.Inches; }
            }

            public static float IntermediateReverseHangerBearingWidth
            {
                get { return intermediateReverseHangerBearingWidth; }
            }
        }


        public class MemberDesign
        {
            public MemberDesign()
            {
            }

            /// <summary>
            /// This is a public static field rather than a getter, so any assignment changes the
            /// limit for every reader in the process. It is converted from 4 inches with
            /// DeflectionToInternal, not DistanceToInternal, so it follows the deflection
            /// conversion of the unit factory.
            /// </summary>
            public static float DefaultDeflectionLimit = UnitsFactory.DefaultInstance.DeflectionToInternal(4, Units.LengthUnits.Inches);
        }

        /// <summary>
        /// The cutoff percentages in this group are stored as fractions such as 0.75 and 0.50, with
        /// no unit conversion. Lengths are converted into internal distance units once, when the
        /// type is initialized.
        /// </summary>
        public class ConnectionsAndBearings
        {
            [NonSerialized]
            private static float wallToWallBearingTolerance = Units.TolSixteenthInchToInternal;

            [NonSerialized]
            private static float minimumSupportWidthCutoffPercentage = 0.75f;

            [NonSerialized]
            private static float minimumLongSupportWidthCutoffPercentage = 0.50f;

            /// <summary>
            /// A 14-inch length converted once; it stays fixed even if the unit factory's internal
            /// system changes later.
            /// </summary>
            [NonSerialized]
            private static float shortSupportCutoffLength = UnitsFactory.DefaultInstance.DistanceToInternal(14, Units.LengthUnits.Inches);

            [NonSerialized]
            private static float allowedDistanceForCombiningBearings = UnitsFactory.DefaultInstance.DistanceToInternal(1, Units.LengthUnits.Inches);

            /// <summary>
            /// Stored as a raw 0.3 with no unit conversion, unlike the distance fields around it,
            /// so its scale does not follow the internal unit system.
            /// </summary>
            private static float postProjectedBearingsMinimumAreaSum = 0.3f;

            /// <summary>
            /// A public mutable field converted from 1 inch. Assigning to it changes the value for
            /// every reader, unlike the getter-only values in this group.
            /// </summary>
            public static float WallProjectedBearingMinimumWidth = UnitsFactory.DefaultInstance.DistanceToInternal(1, Units.LengthUnits.Inches);


            [NonSerialized]
            private static float minimumSupportWidthCutoffPercentageForWalls = 0.60f;

            [NonSerialized]
            private static float minimumSupportWidthCutoffPercentageFromParallelBeams = 0.50f;

            /// <summary>
            /// This field must stay declared below minimumSupportWidthCutoffPercentage, because
            /// static initializers run in textual order. Outside designQPV9 it copies that field's
            /// 0.75. If it were moved above that field, it would read the field's default of 0
            /// instead. Under designQPV9 it is 0.60. The configuration is checked only once, at
            /// type initialization.
            /// </summary>
            [NonSerialized]
            private static float minimumSupportWidthCutoffPercentageFromWallsToBeams = ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.designQPV9) ? 0.60f : minimumSupportWidthCutoffPercentage;

            [NonSerialized]
            private static float minimumLongBearingLength = Units.TolFourteenInchToInternal;

            /// <summary>
            /// A 1-metre length kept alongside minimumLongBearingLength, which comes from a Units
            /// constant instead. The two are exposed separately and are not derived from each
            /// other.
            /// </summary>
            [NonSerialized]
            private static float minimumLongBearingLengthAP = UnitsFactory.DefaultInstance.DistanceToInternal(1, Units.LengthUnits.Meters);


            [NonSerialized]
            private static float distanceFromMemberEndForEndBearing = Units.TolSixteenthInchToInternal;

            /// <summary>
            /// Twice the Units sixteen-inch tolerance constant, summed once at initialization.
            /// </summary>
            [NonSerialized]
            private static float deckingBearingSpanningLimit = 2f * Units.TolSixteenInchToInternal;

            public static float WallToWallBearingTolerance
            {
                get { return wallToWallBearingTolerance; }
            }

            /// <summary>
            /// Unlike the configuration-dependent fields, this getter checks ProgramConfiguration
            /// on every read, so it follows a configuration change made after type initialization.
            /// Outside designQPV9 it returns a Units constant. Under designQPV9 it converts 10 mm
            /// on each call.
            /// </summary>
            public static float DeckingBearingCantileverLimit
            {
                get
                {
                    if (!ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.designQPV9))
                        return Units.TolTwentyFourInchToInternal;
                    else
                        return UnitsFactory.DefaultInstance.DistanceToInternal(10, Units.LengthUnits.MM);
                }
            }

            /// <summary>
            /// A public mutable field taken directly from a Units constant. An assignment replaces
            /// it for all readers.
            /// </summary>
            public static float RoofJoistMaxBirdsMouth = Units.TolHalfInchToInternal;

            public static float MinimumSupportWidthCutoffPercentage
            {
                get { return minimumSupportWidthCutoffPercentage; }
            }

            public static float MinimumLongSupportWidthCutoffPercentage
            {
                get { return minimumLongSupportWidthCutoffPercentage; }
            }

            public static float ShortSupportCutoffLength
            {
                get { return shortSupportCutoffLength; }
            }

            public static float AllowedDistanceForCombiningBearings
            {
                get { return allowedDistanceForCombiningBearings; }
            }

            public static float PostProjectedBearingsMinimumAreaSum
            {
                get { return postProjectedBearingsMinimumAreaSum; }
            }

            public static float MinimumSupportWidthCutoffPercentageForWalls
            {
                get { return minimumSupportWidthCutoffPercentageForWalls; }
            }

            public static float MinimumSupportWidthCutoffPercentageFromParallelBeams
            {
                get { return minimumSupportWidthCutoffPercentageFromParallelBeams; }
            }

            public static float MinimumSupportWidthCutoffPercentageFromWallsToBeams
            {
                get { return minimumSupportWidthCutoffPercentageFromWallsToBeams; }
            }


            public static float MinimumLongBearingLength
            {
                get { return minimumLongBearingLength; }
            }

            public static float MinimumLongBearingLengthAP
            {
                get { return minimumLongBearingLengthAP; }
            }


            public static float DistanceFromMemberEndForEndBearing
            {
                get { return distanceFromMemberEndForEndBearing; }
            }

            public static float DeckingBearingSpanningLimit
            {
                get { return deckingBearingSpanningLimit; }
            }


            #region QPV-9 and Truss Config added fields

            /// <summary>
            /// The four minimums that start here are fixed metric lengths (30, 60, 30 and 30 mm),
            /// converted whatever the configuration is. Only the valley-truss value below depends
            /// on designQPV9.
            /// </summary>
            [NonSerialized]
            private static float _minimumBCSupportWidthCloseToVertical = UnitsFactory.DefaultInstance.DistanceToInternal(30, Units.LengthUnits.MM);

            [NonSerialized]
            private static float _minimumVerticalConnectionLength = UnitsFactory.DefaultInstance.DistanceToInternal(60, Units.LengthUnits.MM);

            [NonSerialized]
            private static float _minimumVerticalConnectionLengthOnFlat = UnitsFactory.DefaultInstance.DistanceToInternal(30, Units.LengthUnits.MM);

            [NonSerialized]
            private static float _minimumRequiredStaggeredHeaderBearingWidth = UnitsFactory.DefaultInstance.DistanceToInternal(30, Units.LengthUnits.MM);

            /// <summary>
            /// Outside designQPV9 this is 0, a minimum that any non-negative width meets. Under
            /// designQPV9 it is 30 mm. The choice is made once, at type initialization.
            /// </summary>
            [NonSerialized]
            private static float _minimumSupportWidthForValleyTrussBCBearing = ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.designQPV9) ? UnitsFactory.DefaultInstance.DistanceToInternal(30, Units.LengthUnits.MM) : 0;

            /// <summary>
            /// Expression-bodied getters behave exactly like the block getters above: they return
            /// the stored field without recomputing it.
            /// </summary>
            public static float MinimumBCSupportWidthCloseToVertical => _minimumBCSupportWidthCloseToVertical;

            public static float MinimumVerticalConnectionLength => _minimumVerticalConnectionLength;

            public static float MinimumVerticalConnectionLengthOnFlat => _minimumVerticalConnectionLengthOnFlat;

            public static float MinimumRequiredStaggeredHeaderBearingWidth => _minimumRequiredStaggeredHeaderBearingWidth;

            public static float MinimumSupportWidthForValleyTrussBCBearing => _minimumSupportWidthForValleyTrussBCBearing;

            #endregion
        }

        /// <summary>
        /// Structure-check thresholds. Some are stored fields fixed at initialization, and others
        /// are getters that read a Units constant or convert a value on each call.
        /// </summary>
        public class StructureChecks
        {
            public StructureChecks()
            {
            }

            /// <summary>
            /// A Units constant captured once when the type is initialized.
            /// </summary>
            [NonSerialized]
            private static float unsupportedFloorContainerError = Units.TolFortyEightInchToInternal;

            /// <summary>
            /// Converted from 6 square feet with AreaToInternal, so it is an internal area value,
            /// not a length. Like AllowableHipLength below, it is a public mutable field.
            /// </summary>
            public static float AllowableUnsupportedDeckingArea = UnitsFactory.DefaultInstance.AreaToInternal(6f, Units.AreaUnits.ft2);

            public static float AllowableHipLength = UnitsFactory.DefaultInstance.DistanceToInternal(1, Units.LengthUnits.Feet);

            public static float UnsupportedFloorContainerError
            {
                get { return unsupportedFloorContainerError; }
            }

            /// <summary>
            /// Reads the Units constant on every access instead of caching it. It returns the same
            /// constant as NarrowBearingMaximumDistance, MinimumLongBearingLength and
            /// MinimumMemberLengthForConsolidation.
            /// </summary>
            public static float MinimumBearingLengthForFullSupport
            {
                get { return Units.TolFourteenInchToInternal; }
            }

            public static float MinimumBearingLengthForFullSupportSquashNog
            {
                get { return Units.TolInchQuarterInchToInternal; }
            }

            /// <summary>
            /// Converts 250 lb with MassToInternal on every read, so the result follows the unit
            /// factory's state at the time of the call.
            /// </summary>
            public static float SheathingLoadLimit
            {
                get { return UnitsFactory.DefaultInstance.MassToInternal(250f, Units.MassUnits.lb); }
            }

            /// <summary>
            /// The warning threshold is a Units constant added to itself, that is, twice the
            /// constant. The error threshold below is a separate 1.5 m value, so neither threshold
            /// is derived from the other.
            /// </summary>
            [NonSerialized]
            private static float maximumAllowedWallSpanWarning = Units.TolTwentyFourInchToInternal + Units.TolTwentyFourInchToInternal;

            public static float MaximumAllowedWallSpanWarning
            {
                get { return maximumAllowedWallSpanWarning; }
            }

            [NonSerialized]
            private static float maximumAllowedWallSpanError = UnitsFactory.DefaultInstance.DistanceToInternal(1.5f, Units.LengthUnits.Meters);

            public static float MaximumAllowedWallSpanError
            {
                get { return maximumAllowedWallSpanError; }
            }

            /// <summary>
            /// A 0.9 m cantilever limit, converted once and kept separate from the span limits
            /// above.
            /// </summary>
            [NonSerialized]
            private static float maximumAllowedWallCantileverError = UnitsFactory.DefaultInstance.DistanceToInternal(0.9f, Units.LengthUnits.Meters);

            public static float MaximumAllowedWallCantileverError
            {
                get { return maximumAllowedWallCantileverError; }
            }

            /// <summary>
            /// Adds Units.ToleranceDistance to the Units constant, which widens the distance by one
            /// tolerance.
            /// </summary>
            [NonSerialized]
            private static float distanceOfValidSupportWallBelow = Units.TolThirtySixInchToInternal + Units.ToleranceDistance;

            public static float DistanceOfValidSupportWallBelow
            {
                get { return distanceOfValidSupportWallBelow; }
            }


            [NonSerialized]
            private static float maxBirdsmouthCantileverDistance = Units.TolTwentyFourInchToInternal;

            public static float MaxBirdsmouthCantileverDistance
            {
                get { return maxBirdsmouthCantileverDistance; }
            }

            /// <summary>
            /// This field backs LDSC_E01_PostProximity. The property name differs from the field
            /// name, so searches need to cover both.
            /// </summary>
            [NonSerialized]
            private static float postProximity = Units.TolSixInchToInternal;
            public static float LDSC_E01_PostProximity
            {
                get { return postProximity; }
            }

            /// <summary>
            /// Stored as 30, which is on a different scale from the fractional cutoffs such as 0.75
            /// in ConnectionsAndBearings.
            /// </summary>
            [NonSerialized]
            private static float percentSupport = 30f;
            public static float LDSC_E01_PercentSupport
            {
                get { return percentSupport; }
            }


        }

        public class HangerSymbols
        {
            public HangerSymbols()
            {
            }

            /// <summary>
            /// WidthOffset of 0.03 ft and the two flange widths below are public mutable fields
            /// converted from feet at initialization. TopMountFlangeWidth, at 0.12 ft, stays below
            /// MaximumFlangeWidth, at 0.4375 ft (5.25 inches).
            /// </summary>
            public static float WidthOffset = UnitsFactory.DefaultInstance.DistanceToInternal(0.03f, Units.LengthUnits.Feet);

            [NonSerialized]
            private static float minimumFloorTrussFlangeHeight = Units.TolEightInchToInternal;

            public static float TopMountFlangeWidth = UnitsFactory.DefaultInstance.DistanceToInternal(0.12f, Units.LengthUnits.Feet);

            public static float MaximumFlangeWidth = UnitsFactory.DefaultInstance.DistanceToInternal(0.4375f, Units.LengthUnits.Feet);

            public static float MinimumFloorTrussFlangeHeight
            {
                get { return minimumFloorTrussFlangeHeight; }
            }

            /// <summary>
            /// Seven times the Units one-inch tolerance constant, multiplied once.
            /// </summary>
            [NonSerialized]
            private static float strapMinimumSupportReferenceLength = 7f*Units.TolInchToInternal;

            public static float StrapMinimumSupportReferenceLength
            {
                get { return strapMinimumSupportReferenceLength; }
            }

            [NonSerialized]
            private static float allowedDistanceToEndOfSupporter = Units.TolTwoInchToInternal;

            public static float AllowedDistanceToEndOfSupporter
            {
                get { return allowedDistanceToEndOfSupporter; }
            }

        }

        /// <summary>
        /// The diamond spacing of 0.5 ft is ten times the diamond size of 0.05 ft.
        /// DiamongSpacing2DView must be referenced by that exact spelling.
        /// </summary>
        public class BearingSymbols
        {
            public BearingSymbols()
            {
            }

            public static float DiamondSize2DView = UnitsFactory.DefaultInstance.DistanceToInternal(0.05f, Units.LengthUnits.Feet);

            public static float DiamongSpacing2DView = UnitsFactory.DefaultInstance.DistanceToInternal(0.5f, Units.LengthUnits.Feet);

        }

        /// <summary>
        /// All three load-conversion sizes start from the same Units constant. They are still
        /// separate fields, so changing one leaves the other two unchanged.
        /// </summary>
        public class LoadEquivalences
        {
            public LoadEquivalences()
            {
            }

            [NonSerialized]
            private static float pointLoadToAreaLoadSide = Units.TolHalfInchToInternal;

            [NonSerialized]
            private static float lineLoadToAreaLoadWidth = Units.TolHalfInchToInternal;

            [NonSerialized]
            private static float pointLoadToLineLoadLength = Units.TolHalfInchToInternal;

            public static float PointLoadToAreaLoadSide
            {
                get { return pointLoadToAreaLoadSide; }
            }

            public static float LineLoadToAreaLoadWidth
            {
                get { return lineLoadToAreaLoadWidth; }
            }

            public static float PointLoadToLineLoadLength
            {
                get { return pointLoadToLineLoadLength; }
            }
        }

        /// <summary>
        /// Several offsets in this group share a Units constant, but each has its own field.
        /// Changing one does not move the others.
        /// </summary>
        public class MemberSupportCreation
        {
            public MemberSupportCreation()
            {
            }

            /// <summary>
            /// Same Units constant as StructureChecks.MinimumBearingLengthForFullSupport, captured
            /// here once at initialization.
            /// </summary>
            [NonSerialized]
            private static float narrowBearingMaximumDistance = Units.TolFourteenInchToInternal;

            public static float NarrowBearingMaximumDistance
            {
                get { return narrowBearingMaximumDistance; }
            }

            [NonSerialized]
            private static float standardNarrowBearingLength = Units.TolThreeHalfInchToInternal;

            public static float StandardNarrowBearingLength
            {
                get { return standardNarrowBearingLength; }
            }

            /// <summary>
            /// A public mutable field converted from 0.0001 ft. It is the only value in this group
            /// given as a direct conversion rather than a Units constant.
            /// </summary>
            public static float DistanceComparisonTolerance = UnitsFactory.DefaultInstance.DistanceToInternal(0.0001f, Units.LengthUnits.Feet);

            [NonSerialized]
            private static float distanceFromEndForEndSupport = Units.TolHalfInchToInternal;

            public static float DistanceFromEndForEndSupport
            {
                get { return distanceFromEndForEndSupport; }
            }

            /// <summary>
            /// Taken from a Units constant once; it is separate from ParallelNodesProximity further
            /// down.
            /// </summary>
            [NonSerialized]
            private static float parallelBearingMinimumDistance = Units.TolSixtyInchToInternal;

            public static float ParallelBearingMinimumDistance
            {
                get { return parallelBearingMinimumDistance; }
            }

            [NonSerialized]
            private static float minimumEndParallelBearingLength = Units.TolFiveHalfInchToInternal;

            public static float MinimumEndParallelBearingLength
            {
                get { return minimumEndParallelBearingLength; }
            }

            /// <summary>
            /// ParallelEndNodeOffset, WideEndNodeOffset and ParallelNodeInterval all start from the
            /// same Units constant. They are kept as three separate fields.
            /// </summary>
            [NonSerialized]
            private static float parallelEndNodeOffset = Units.TolInchHalfInchToInternal;

            public static float ParallelEndNodeOffset
            {
                get { return parallelEndNodeOffset; }
            }

            [NonSerialized]
            private static float wideEndNodeOffset = Units.TolInchHalfInchToInternal;

            public static float WideEndNodeOffset
            {
                get { return wideEndNodeOffset; }
            }


            [NonSerialized]
            private static float parallelNodeInterval = Units.TolInchHalfInchToInternal;

            public static float ParallelNodeInterval
            {
                get { return parallelNodeInterval; }
            }

            [NonSerialized]
            private static float wideNodeBearingLength = Units.TolFiveHalfInchToInternal;

            public static float WideNodeBearingLength
            {
                get { return wideNodeBearingLength; }
            }


            /// <summary>
            /// This holds the same Units constant as
            /// ConnectionsAndBearings.WallToWallBearingTolerance and
            /// DistanceFromMemberEndForEndBearing. The copies are independent fields.
            /// </summary>
            [NonSerialized]
            private static float duplicateNodeTolerance = Units.TolSixteenthInchToInternal;

            public static float DuplicateNodeTolerance
            {
                get { return duplicateNodeTolerance; }
            }

            [NonSerialized]
            private static float narrowSupportDistanceToEnd = Units.TolTwoHalfInchToInternal;

            public static float NarrowSupportDistanceToEnd
            {
                get { return narrowSupportDistanceToEnd; }
            }

            /// <summary>
            /// Pairs with MinimumMemberLengthForConsolidation further down; the two come from
            /// different Units constants.
            /// </summary>
            [NonSerialized]
            private static float nodeConsolidationDistance = Units.TolEightInchToInternal;

            public static float NodeConsolidationDistance
            {
                get { return nodeConsolidationDistance; }
            }

            [NonSerialized]
            private static float parallelOrWideSupportDistanceToEnd = Units.TolTwoInchToInternal;

            public static float ParallelOrWideSupportDistanceToEnd
            {
                get { return parallelOrWideSupportDistanceToEnd; }
            }

            [NonSerialized]
            private static float parallelNodesProximity = Units.TolSixteenInchToInternal;

            public static float ParallelNodesProximity
            {
                get { return parallelNodesProximity; }
            }
       
            /// <summary>
            /// The four narrow-end node offsets that start here all use the one-inch Units
            /// constant. They are kept as separate fields, one for each member kind.
            /// </summary>
            [NonSerialized]
            private static float narrowEndBeamNodeOffset = Units.TolInchToInternal;

            public static float NarrowEndBeamNodeOffset
            {
                get { return narrowEndBeamNodeOffset; }
            }

            [NonSerialized]
            private static float narrowEndJoistAndHeaderNodeOffset = Units.TolInchToInternal;

            public static float NarrowEndJoistAndHeaderNodeOffset
            {
                get { return narrowEndJoistAndHeaderNodeOffset; }
            }

            [NonSerialized]
            private static float narrowEndParallelClosureNodeOffset = Units.TolInchToInternal;

            public static float NarrowEndParallelClosureNodeOffset
            {
                get { return narrowEndParallelClosureNodeOffset; }
            }

            [NonSerialized]
            private static float narrowEndDefaultNodeOffset = Units.TolInchToInternal;

            public static float NarrowEndDefaultNodeOffset
            {
                get { return narrowEndDefaultNodeOffset; }
            }

            [NonSerialized]
            private static float minimumMemberLengthForConsolidation = Units.TolFourteenInchToInternal;

            public static float MinimumMemberLengthForConsolidation
            {
                get { return minimumMemberLengthForConsolidation; }
            }

            [NonSerialized]
            private static float validParallelNodeInterval = Units.TolTwoInchToInternal;

            public static float ValidParallelNodeInterval
            {
                get { return validParallelNodeInterval; }
            }

            /// <summary>
            /// The parallel-node bearing minimum and the parallel-end-node maximum below come from
            /// two different Units constants.
            /// </summary>
            [NonSerialized]
            private static float minimumParallelNodeBearingLength = Units.TolFiveInchToInternal;

            public static float MinimumParallelNodeBearingLength
            {
                get { return minimumParallelNodeBearingLength; }
            }

            [NonSerialized]
            private static float maximumParallelEndNodeBearingLength = Units.TolSevenHalfInchToInternal;

            public static float MaximumParallelEndNodeBearingLength
            {
                get { return maximumParallelEndNodeBearingLength; }
            }

            /// <summary>
            /// The point-load node bearing length is chosen by section shape: rectangular and
            /// I-shaped each read their own Units constant.
            /// </summary>
            [NonSerialized]
            private static float pointLoadNodeBearingLengthForRectangular = Units.TolEightInchToInternal;

            public static float PointLoadNodeBearingLengthForRectangular
            {
                get { return pointLoadNodeBearingLengthForRectangular; }
            }

            [NonSerialized]
            private static float pointLoadNodeBearingLengthForIShape = Units.TolFiveQuarterInchToInternal;

            public static float PointLoadNodeBearingLengthForIShape
            {
                get { return pointLoadNodeBearingLengthForIShape; }
            }

        }

        /// <summary>
        /// This static class mixes three patterns: eager fields fixed at initialization, getters
        /// that pick imperial or metric on each call, and getters that compute once on first read
        /// and then cache.
        /// </summary>
        public static class Walls
        {
            private static float tolWallRegion = Units.TolSixtyFourthInchToInternal;
            /// <summary>
            /// The sum of twice one Units tolerance and half another, added once at type
            /// initialization.
            /// </summary>
            private static float tolStartOrEndComponent = Units.TolSixteenthInchToInternal * 2F + Units.TolSixtyFourthInchToInternal * 0.5F;
            private static float tolBreakLocationSnap = UnitsFactory.DefaultInstance.DistanceToInternal(2.0f, Units.LengthUnits.Feet);
            /// <summary>
            /// A fixed 8 ft template height, converted once.
            /// </summary>
            private static float subcomponentTemplateWallHeight = UnitsFactory.DefaultInstance.DistanceToInternal(8, Units.LengthUnits.Feet);
            private static float fortyFiveDegreeStudLabelOffset = Units.TolInchToInternal * 3;
            /// <summary>
            /// float.MinValue marks "not computed yet" for the lazy getters below. The first read
            /// therefore always computes the value and replaces this marker.
            /// </summary>
            private static float requiredMemberDepthForNailing = float.MinValue;
            private static float generalStudWidthForNailing = float.MinValue;
            /// <summary>
            /// Under designQPV9 this is 60 mm. Otherwise it is Units.ToleranceDistance. The
            /// configuration is read once, when the type is initialized.
            /// </summary>
            private static float _minimumTopPlateLength = ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.designQPV9) ? UnitsFactory.DefaultInstance.DistanceToInternal(60, Units.LengthUnits.MM) : Units.ToleranceDistance;

            public static float MinimumTopPlateLength => _minimumTopPlateLength;

            public static float TolWallRegion
            {
                get { return tolWallRegion; }
            }

            public static float TolStartOrEndComponent
            {
                get { return tolStartOrEndComponent; }
            }

            public static float TolBreakLocationSnap
            {
                get { return tolBreakLocationSnap; }
            }

            /// <summary>
            /// Recomputed on every read. In the imperial internal system it returns a Units
            /// constant; otherwise it converts 35 mm. It uses the same split as
            /// RequiredMemberDepthForNailing but does not cache the result.
            /// </summary>
            public static float TolMidBreakJunctionOverlap
            {
                get
                {
                    if (UnitsFactory.DefaultInstance.IsCurrentInternalInImperial)
                        return Units.TolInchHalfInchToInternal;
                    else
                        return UnitsFactory.DefaultInstance.DistanceToInternal(35, Units.LengthUnits.MM);
                }
            }

            /// <summary>
            /// Chosen on every call: a Units constant in the imperial system, or 70 mm converted
            /// otherwise. The result follows a unit-system change immediately.
            /// </summary>
            public static float MinimumLength
            {
                get
                {
                    if (UnitsFactory.DefaultInstance.IsCurrentInternalInImperial)
                        return Units.TolThreeInchToInternal;
                    else
                        return UnitsFactory.DefaultInstance.DistanceToInternal(70, Units.LengthUnits.MM);
                }
            }

            public static float SubcomponentTemplateWallHeight
            {
                get { return subcomponentTemplateWallHeight; }
            }

            public static float FortyFiveDegreeStudLabelOffset
            {
                get { return fortyFiveDegreeStudLabelOffset; }
            }

            /// <summary>
            /// The first read picks a value based on the unit system at that moment and stores it.
            /// Later reads return the stored value even if the internal system changes. For
            /// example, if the first read happens in metric, 35 mm is converted and cached, and a
            /// later switch to imperial still returns that cached value.
            /// </summary>
            public static float RequiredMemberDepthForNailing
            {
                get
                {
                    if (requiredMemberDepthForNailing == float.MinValue)
                    {
                        if (UnitsFactory.DefaultInstance.IsCurrentInternalInImperial)
                            requiredMemberDepthForNailing = Units.TolInchHalfInchToInternal;
                        else
                            requiredMemberDepthForNailing = UnitsFactory.DefaultInstance.DistanceToInternal(35, Units.LengthUnits.MM);
                    }

                    return requiredMemberDepthForNailing;
                }
            }

            /// <summary>
            /// Same lazy pattern and the same two branches as RequiredMemberDepthForNailing, but
            /// cached in its own field, so the two can be fixed at different times.
            /// </summary>
            public static float GeneralStudWidthForNailing
            {
                get
                {
                    if(generalStudWidthForNailing == float.MinValue)
                    {
                        if (UnitsFactory.DefaultInstance.IsCurrentInternalInImperial)
                            generalStudWidthForNailing = Units.TolInchHalfInchToInternal;
                        else
                            generalStudWidthForNailing = UnitsFactory.DefaultInstance.DistanceToInternal(35, Units.LengthUnits.MM);
                    }

                    return generalStudWidthForNailing;
                }
            }
        }

        /// <summary>
        /// Outlooker limits: a fixed minimum length and a configuration-dependent maximum overhang.
        /// </summary>
        public class Outlooker
        {
            public Outlooker()
            {
            }

            [NonSerialized]
            private static float minimumLength = Units.TolInchToInternal;

            public static float MinimumLength
            {
                get { return minimumLength; }
            }

            /// <summary>
            /// A public field that the MaximumOverhangLength getter also returns, so an assignment
            /// to it changes what the getter reports. Under designQPV9 it is 450 mm. Otherwise it
            /// is float.MaxValue, which every finite length is below.
            /// </summary>
            [NonSerialized]
            public static float maximumOverhangLength = ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.designQPV9) ? UnitsFactory.DefaultInstance.DistanceToInternal(450, Units.LengthUnits.MM) : (float.MaxValue);

            public static float MaximumOverhangLength
            {
                get { return maximumOverhangLength; }
            }
        }

        /// <summary>
        /// The static members of this class are shared by RoofJoists and RoofBeams through
        /// inheritance. RoofJoists.MinLength and RoofBeams.MinLength read the same field, so there
        /// is one value for both.
        /// </summary>
        public class RoofSolids
        {
            /// <summary>
            /// 0.04 times the Units twelve-inch constant, multiplied once.
            /// </summary>
            [NonSerialized]
            private static float birdsmouthTransitionLength = Units.TolTwelveInchToInternal * .04f;

            [NonSerialized]
            private static float minLength = Units.TolInchToInternal * 3f;

            public static float BirdsmouthTransitionLength
            {
                get { return birdsmouthTransitionLength; }
            }
            public static float MinLength
            {
                get { return minLength; }
            }
        }

        /// <summary>
        /// Adds nothing of its own. Its static members resolve to the RoofSolids fields.
        /// </summary>
        public class RoofJoists : RoofSolids
        {
            public RoofJoists() { }
        }

        public class RoofBeams : RoofSolids
        {
            public RoofBeams() { }
        }

        /// <summary>
        /// Roof truss limits. Several of them are min/max pairs that bound a range, and one
        /// percentage is keyed to the designQuickRoof configuration.
        /// </summary>
        public class RoofTrusses
        {
            /// <summary>
            /// 23.999 inches, just under 24 inches, converted once into a public mutable field.
            /// </summary>
            public static float MinimumStructuralGableSpan = UnitsFactory.DefaultInstance.DistanceToInternal(23.999f, Units.LengthUnits.Inches);

            [NonSerialized]
            private static float minimumStructuralGablePercentage = 0.249f;
            /// <summary>
            /// This is the only value in the file chosen by designQuickRoof rather than designQPV9.
            /// It is 0.899 under that configuration and 0.779 otherwise, and it is fixed at type
            /// initialization.
            /// </summary>
            [NonSerialized]
            private static float supportedGablePercentage = ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.designQuickRoof) ? 0.899f : 0.779f;

            /// <summary>
            /// Both side-bearing values are fixed metric lengths, 235 mm and 100 mm, converted once
            /// at initialization.
            /// </summary>
            [NonSerialized]
            private static float minimumSideBearingLength = UnitsFactory.DefaultInstance.DistanceToInternal(235, Units.LengthUnits.MM);
            [NonSerialized]
            private static float sideBearingEndMargin = UnitsFactory.DefaultInstance.DistanceToInternal(100, Units.LengthUnits.MM);

            [NonSerialized]
            private static float gableTrussOverlap = UnitsFactory.DefaultInstance.DistanceToInternal(300, Units.LengthUnits.MM);

            /// <summary>
            /// The truss-spacing range runs from a Units tolerance constant up to 20 times the
            /// twelve-inch constant.
            /// </summary>
            [NonSerialized]
            private static float trussSpacingDistanceMin = Units.TolSixteenthInchToInternal;
            [NonSerialized]
            private static float trussSpacingDistanceMax = Units.TolTwelveInchToInternal * 20f;

            /// <summary>
            /// The tributary-width range starts at 0 and shares its maximum with the truss-spacing
            /// range.
            /// </summary>
            [NonSerialized]
            private static float bottomChordTributaryWidthMin = 0;
            [NonSerialized]
            private static float bottomChordTributaryWidthMax = Units.TolTwelveInchToInternal * 20f;

            /// <summary>
            /// The eave-distance range runs from -1 ft to 100 ft, so a small negative distance lies
            /// inside it.
            /// </summary>
            public static float TrussDistanceToEaveMin = UnitsFactory.DefaultInstance.DistanceToInternal(-1, Units.LengthUnits.Feet);

            public static float TrussDistanceToEaveMax = UnitsFactory.DefaultInstance.DistanceToInternal(100, Units.LengthUnits.Feet);

            /// <summary>
            /// Public mutable drawing offsets converted from feet and inches once.
            /// </summary>
            public static float TrussDimensionLabelOffset = UnitsFactory.DefaultInstance.DistanceToInternal(0.75f, Units.LengthUnits.Feet);

            public static float AlternativeBottomHeightOffset = UnitsFactory.DefaultInstance.DistanceToInternal(0.5f, Units.LengthUnits.Inches);


            public static float MinimumStructuralGablePercentage => minimumStructuralGablePercentage;

            public static float SupportedGablePercentage => supportedGablePercentage;
            /// <summary>
            /// The length of the bearing required for a side bearing.
            /// </summary>
            public static float MinimumSideBearingLength => minimumSideBearingLength;
            /// <summary>
            /// The distance that the side bearing will be placed from the top and bottom of the host
            /// </summary>
            public static float SideBearingEndMargin => sideBearingEndMargin;

            public static float GableTrussOverlap => gableTrussOverlap;

            public static float TrussSpacingDistanceMin => trussSpacingDistanceMin;
            public static float TrussSpacingDistanceMax => trussSpacingDistanceMax;

            public static float BottomChordTributaryWidthMin => bottomChordTributaryWidthMin;

            public static float BottomChordTributaryWidthMax => bottomChordTributaryWidthMax;
        }

        /// <summary>
        /// Both pitches come from Units degree constants, so they are already in internal angle
        /// units.
        /// </summary>
        public class Planes
        {
            public Planes()
            {
            }

            [NonSerialized]
            private static float verticalPitch = Units.TolNinetyDegreesToInternal;

            public static float VerticalPitch
            {
                get { return verticalPitch; }
            }

            [NonSerialized]
            private static float horizontalPitch = Units.TolZeroDegreesToInternal;

            public static float HorizontalPitch
            {
                get { return horizontalPitch; }
            }
        }

        /// <summary>
        /// Reporting pass/fail tolerance.
        /// </summary>
        public class Reporting
        {
            public Reporting()
            {
            }

            /// <summary>
            /// Stored as a raw 1.005 with no unit conversion.
            /// </summary>
            [NonSerialized]
            private static float tolPassFail = 1.005f;

            public static float TolPassFail
            {
                get { return tolPassFail; }
            }
        }

        public partial class Materials
        {
            /// <summary>
            /// Material spacing values: a default spacing, a tolerance for treating two spacings as
            /// equal, and a minimum spacing. Each comes from a Units constant.
            /// </summary>
            [NonSerialized]
            private static float defaultSpacing = Units.TolSixteenInchToInternal;
            public static float DefaultSpacing => defaultSpacing;

            [NonSerialized]
            private static float spacingEqualityTol = Units.TolSixteenthInchToInternal;
            public static float SpacingEqualityTol
            {
                get { return spacingEqualityTol; }
            }

            [NonSerialized]
            private static float minimumSpacing = Units.TolInchToInternal;
            public static float MinimumSpacing
            {
                get { return minimumSpacing; }
            }

        }

        /// <summary>
        /// User-load tolerances: a height tolerance and a point-coincidence tolerance.
        /// </summary>
        public class UserLoads
        {
            [NonSerialized]
            private static float zHeightTolerance = Units.TolSixteenthInchToInternal;
            
            /// <summary>
            /// Reuses the Units connection-manager uniqueness tolerance, so it moves with that
            /// constant.
            /// </summary>
            [NonSerialized]
            private static float coincidentPointTolerance = Units.TolConnectionManagerPointsUnique;

            public static float ZHeightTolerance
            {
                get { return zHeightTolerance; }
            }

            public static float CoincidentPointTolerance
            {
                get { return coincidentPointTolerance; }

            }

        }

        /// <summary>
        /// Infrastructure values: two integers exposed read-only through getters, plus drawing and
        /// symbol sizes. OriginPointSize is a public mutable field.
        /// </summary>
        public class Infrastructure
        {
            [NonSerialized]
            private static int lormenixMajorVersion = 6;

            [NonSerialized]
            private static int lormenixMinorVersion = 3;

            [NonSerialized]
            private static float hoverPopupEndOffsetDistance = Units.TolSixInchToInternal;

            [NonSerialized]
            private static float planCheckerSymbolSize = Units.TolNineHalfInchToInternal;

            public static float OriginPointSize = UnitsFactory.DefaultInstance.DistanceToInternal(0.5f, Units.LengthUnits.Feet);
            
            public static int LormenixMajorVersion
            {
                get { return lormenixMajorVersion; }
            }

            public static int LormenixMinorVersion
            {
                get { return lormenixMinorVersion; }
            }

            public static float HoverPopupEndOffsetDistance
            {
                get { return hoverPopupEndOffsetDistance; }
            }

            public static float PlanCheckerSymbolSize
            {
                get { return planCheckerSymbolSize; }
            }
        }

        /// <summary>
        /// Both are public mutable fields converted from feet once: a 0.06 ft margin and a 12 ft
        /// adjustment.
        /// </summary>
        public class MaterialLists
        {
            public MaterialLists()
            {
            }

            public static float DefaultMargin = UnitsFactory.DefaultInstance.DistanceToInternal(0.06f, Units.LengthUnits.Feet);
            public static float LayoutSheetAdjustment = UnitsFactory.DefaultInstance.DistanceToInternal(12, Units.LengthUnits.Feet);
        }

        /// <summary>
        /// Floor truss detail limits.
        /// </summary>
        public static class FloorTrusses
        {
            private static float maximumKeyDetailOverlap = UnitsFactory.DefaultInstance.DistanceToInternal(1.5f, Units.LengthUnits.Feet);
            /// <summary>
            /// Under designQPV9 this is 35 mm. Otherwise it is 1.5 inches. The choice is made once,
            /// when the type is initialized.
            /// </summary>
            private static float minimumDetailWidthForOverlapCheck = ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.designQPV9) ? UnitsFactory.DefaultInstance.DistanceToInternal(35, Units.LengthUnits.MM) : UnitsFactory.DefaultInstance.DistanceToInternal(1.5f, Units.LengthUnits.Inches);

            public static float MaximumKeyDetailOverlap
            {
                get { return maximumKeyDetailOverlap; }
            }

            public static float MinimumDetailWidthForOverlapCheck
            {
                get { return minimumDetailWidthForOverlapCheck; }
            }
        }

        public class FloorSupports
        {
            public FloorSupports()
            {
            }

            /// <summary>
            /// Held as a raw 20. It is not passed through AngleToInternal, unlike the angles in
            /// Dimensions.
            /// </summary>
            [NonSerialized]
            private static float minimumSupporterAngle = 20;

            public static float MinimumSupporterAngle
            {
                get { return minimumSupporterAngle; }
            }

        }

        /// <summary>
        /// Both getters choose the unit system on every call. In each system the minimum stays
        /// below the maximum: 2 to 3 ft in imperial, 1200 to 1300 mm otherwise. The metric pair is
        /// not a conversion of the imperial pair, since 2 ft is about 610 mm.
        /// </summary>
        public class JunctionTemplates
        {
            public static float VariableMinSpacing
            {
                get
                {
                    if (UnitsFactory.DefaultInstance.IsCurrentInternalInImperial)
                        return UnitsFactory.DefaultInstance.DistanceToInternal(2, Units.LengthUnits.Feet);
                    else
                        return UnitsFactory.DefaultInstance.DistanceToInternal(1200, Units.LengthUnits.MM);
                }
            }

            public static float VariableMaxSpacing
            {
                get
                {
                    if (UnitsFactory.DefaultInstance.IsCurrentInternalInImperial)
                        return UnitsFactory.DefaultInstance.DistanceToInternal(3, Units.LengthUnits.Feet);
                    else
                        return UnitsFactory.DefaultInstance.DistanceToInternal(1300, Units.LengthUnits.MM);
                }
            }
        }

        public class Drawing3D
        {
            public Drawing3D()
            {
            }

            /// <summary>
            /// 0.2 times Units.ToleranceDistance, recomputed on each read.
            /// </summary>
            public static float ProjectionOffset => Units.ToleranceDistance*0.2f;
        }
    }
}
