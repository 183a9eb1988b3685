using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The shared settings of a step in a floor truss's top chord: where it sits, on which side of
    /// the detail the step floor lies, its length along the truss, and whether it runs to the truss
    /// end. Lengths are in display units. Interned: change it through the New_… methods.
    /// </summary>
    [Serializable]
    public class TopChordStepFloorDetailProperties : InternedDetailProperties<TopChordStepFloorDetailProperties>
    {
        /// <summary>How close (display units, inches) the step's far edge must come to a truss end to run to it.</summary>
        private const float NearTrussEndTolerance = 6f;

        private float? location;
        private bool leftDetail;
        private bool isNearTrussEnd;
        private float stepFloorLength;
        // The step floor's settings the detail takes, its inner side (towards the step floor) and
        // outer side told apart (part 006 flips the step floor's left and right for a left detail).
        private float stepDropDistance;
        private float pitch;
        private float innerRibbonWidth;
        private float outerRibbonWidth;
        private float innerOverlapDistance;
        private float outerOverlapDistance;
        private float innerShortChordLength;
        private float outerShortChordLength;
        private int innerVerticals;
        private int outerVerticals;
        private int innerCutShortTopChordByVerticals;
        private int outerCutShortTopChordByVerticals;
        private int fullVerticals;
        private float verticalWebOffset;
        private bool isDescriptiveTruss;

        protected override object[] Values => new object[] { location, leftDetail, isNearTrussEnd, stepFloorLength, stepDropDistance, pitch,
            innerRibbonWidth, outerRibbonWidth, innerOverlapDistance, outerOverlapDistance, innerShortChordLength, outerShortChordLength,
            innerVerticals, outerVerticals, innerCutShortTopChordByVerticals, outerCutShortTopChordByVerticals, fullVerticals,
            verticalWebOffset, isDescriptiveTruss };

        public float? Location => location;

        /// <summary>The step floor lies left of the detail (towards the truss start).</summary>
        public bool LeftDetail => leftDetail;

        public bool IsNearTrussEnd => isNearTrussEnd;

        public float StepFloorLength => stepFloorLength;

        /// <summary>How far the step floor drops below the truss's top, and its slope (rise over run).</summary>
        public float StepDropDistance => stepDropDistance;

        public float Pitch => pitch;

        /// <summary>The ribbons' widths on the step's inner and outer sides; a ribbon is there when the inner one has a width.</summary>
        public float InnerRibbonWidth => innerRibbonWidth;

        public float OuterRibbonWidth => outerRibbonWidth;

        public bool HasRibbon => innerRibbonWidth > 0;

        public float InnerOverlapDistance => innerOverlapDistance;

        public float OuterOverlapDistance => outerOverlapDistance;

        public float InnerShortChordLength => innerShortChordLength;

        public float OuterShortChordLength => outerShortChordLength;

        /// <summary>The verticals on the step's inner and outer sides, and those of the truss's full depth.</summary>
        public int InnerVerticals => innerVerticals;

        public int OuterVerticals => outerVerticals;

        public int FullVerticals => fullVerticals;

        public int InnerCutShortTopChordByVerticals => innerCutShortTopChordByVerticals;

        public int OuterCutShortTopChordByVerticals => outerCutShortTopChordByVerticals;

        /// <summary>The offset of the step's first vertical web from the detail.</summary>
        public float VerticalWebOffset => verticalWebOffset;

        /// <summary>Whether the settings are those of a described (descriptive) truss.</summary>
        public bool IsDescriptiveTruss => isDescriptiveTruss;

        public override void InitializeDefaultValues()
        {
        }

        public static TopChordStepFloorDetailProperties New()
        {
            var properties = new TopChordStepFloorDetailProperties();
            properties.InitializeDefaultValues();
            return Intern(properties);
        }

        /// <summary>The framing's settings for a described detail (interned: the instance itself, or the defaults for none).</summary>
        public static TopChordStepFloorDetailProperties NewDescriptive(TopChordStepFloorDetailProperties src)
        {
            TopChordStepFloorDetailProperties copy = (src ?? New()).Copy();
            copy.isDescriptiveTruss = true;
            return Intern(copy);
        }

        public static TopChordStepFloorDetailProperties New_Location(TopChordStepFloorDetailProperties src, float? value)
        {
            TopChordStepFloorDetailProperties copy = (src ?? New()).Copy();
            copy.location = value;
            return Intern(copy);
        }

        public static TopChordStepFloorDetailProperties New_LeftDetail(TopChordStepFloorDetailProperties src, bool value)
        {
            TopChordStepFloorDetailProperties copy = (src ?? New()).Copy();
            copy.leftDetail = value;
            return Intern(copy);
        }

        public static TopChordStepFloorDetailProperties New_IsNearTrussEnd(TopChordStepFloorDetailProperties src, bool value)
        {
            TopChordStepFloorDetailProperties copy = (src ?? New()).Copy();
            copy.isNearTrussEnd = value;
            return Intern(copy);
        }

        public static TopChordStepFloorDetailProperties New_StepFloorLength(TopChordStepFloorDetailProperties src, float value)
        {
            TopChordStepFloorDetailProperties copy = (src ?? New()).Copy();
            copy.stepFloorLength = value;
            return Intern(copy);
        }

        public static TopChordStepFloorDetailProperties New_StepDropDistance(TopChordStepFloorDetailProperties src, float value)
        {
            TopChordStepFloorDetailProperties copy = (src ?? New()).Copy();
            copy.stepDropDistance = value;
            return Intern(copy);
        }

        public static TopChordStepFloorDetailProperties New_Pitch(TopChordStepFloorDetailProperties src, float value)
        {
            TopChordStepFloorDetailProperties copy = (src ?? New()).Copy();
            copy.pitch = value;
            return Intern(copy);
        }

        public static TopChordStepFloorDetailProperties New_InnerRibbonWidth(TopChordStepFloorDetailProperties src, float value)
        {
            TopChordStepFloorDetailProperties copy = (src ?? New()).Copy();
            copy.innerRibbonWidth = value;
            return Intern(copy);
        }

        public static TopChordStepFloorDetailProperties New_OuterRibbonWidth(TopChordStepFloorDetailProperties src, float value)
        {
            TopChordStepFloorDetailProperties copy = (src ?? New()).Copy();
            copy.outerRibbonWidth = value;
            return Intern(copy);
        }

        public static TopChordStepFloorDetailProperties New_InnerOverlapDistance(TopChordStepFloorDetailProperties src, float value)
        {
            TopChordStepFloorDetailProperties copy = (src ?? New()).Copy();
            copy.innerOverlapDistance = value;
            return Intern(copy);
        }

        public static TopChordStepFloorDetailProperties New_OuterOverlapDistance(TopChordStepFloorDetailProperties src, float value)
        {
            TopChordStepFloorDetailProperties copy = (src ?? New()).Copy();
            copy.outerOverlapDistance = value;
            return Intern(copy);
        }

        public static TopChordStepFloorDetailProperties New_InnerShortChordLength(TopChordStepFloorDetailProperties src, float value)
        {
            TopChordStepFloorDetailProperties copy = (src ?? New()).Copy();
            copy.innerShortChordLength = value;
            return Intern(copy);
        }

        public static TopChordStepFloorDetailProperties New_OuterShortChordLength(TopChordStepFloorDetailProperties src, float value)
        {
            TopChordStepFloorDetailProperties copy = (src ?? New()).Copy();
            copy.outerShortChordLength = value;
            return Intern(copy);
        }

        public static TopChordStepFloorDetailProperties New_InnerVerticals(TopChordStepFloorDetailProperties src, int value)
        {
            TopChordStepFloorDetailProperties copy = (src ?? New()).Copy();
            copy.innerVerticals = value;
            return Intern(copy);
        }

        public static TopChordStepFloorDetailProperties New_OuterVerticals(TopChordStepFloorDetailProperties src, int value)
        {
            TopChordStepFloorDetailProperties copy = (src ?? New()).Copy();
            copy.outerVerticals = value;
            return Intern(copy);
        }

        public static TopChordStepFloorDetailProperties New_InnerCutShortTopChordByVerticals(TopChordStepFloorDetailProperties src, int value)
        {
            TopChordStepFloorDetailProperties copy = (src ?? New()).Copy();
            copy.innerCutShortTopChordByVerticals = value;
            return Intern(copy);
        }

        public static TopChordStepFloorDetailProperties New_OuterCutShortTopChordByVerticals(TopChordStepFloorDetailProperties src, int value)
        {
            TopChordStepFloorDetailProperties copy = (src ?? New()).Copy();
            copy.outerCutShortTopChordByVerticals = value;
            return Intern(copy);
        }

        /// <summary>
        /// A detail at <paramref name="detailLocation"/> is a left detail (its step floor on its left)
        /// when the truss start is nearer to it than the truss end.
        /// </summary>
        public static bool DetermineLeftDetailFromDetailLocation(float detailLocation, float stepFloorLength, float span)
        {
            return detailLocation <= span - detailLocation;
        }

        /// <summary>
        /// Whether the step's far edge (<paramref name="stepEnd"/>) lies within the tolerance of the truss
        /// end on its side: the start for a left detail, the span for a right one. The configuration
        /// flag the callers pass does not change the tolerance.
        /// </summary>
        public static bool DetermineIsNearTrussEndFromDetailLocation(float stepEnd, float span, bool isLeftDetail, bool internalUse)
        {
            return isLeftDetail ? stepEnd <= NearTrussEndTolerance : span - stepEnd <= NearTrussEndTolerance;
        }

        /// <summary>
        /// How close a step's edge must come to a truss end to run to it; the configuration flag the
        /// callers pass does not change it.
        /// </summary>
        public static float GetNearTrussEndTolerance(bool configurationFlag)
        {
            return NearTrussEndTolerance;
        }

        /// <summary>
        /// A step whose floor's centre is at <paramref name="stepFloorCenter"/> gets a left detail when
        /// the truss start is nearer to that centre than the truss end.
        /// </summary>
        public static bool DetermineLeftDetailFromStepFloorCenter(float stepFloorCenter, float stepFloorLength, float span)
        {
            return stepFloorCenter <= span - stepFloorCenter;
        }
    }
}
