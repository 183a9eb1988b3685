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

        protected override object[] Values => new object[] { location, leftDetail, isNearTrussEnd, stepFloorLength };

        public float? Location => location;

        /// <summary>The step floor lies left of the detail (towards the truss start).</summary>
        public bool LeftDetail => leftDetail;

        public bool IsNearTrussEnd => isNearTrussEnd;

        public float StepFloorLength => stepFloorLength;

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
            return src == null ? New() : Intern(src);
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
    }
}
