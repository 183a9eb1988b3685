using System;
using Daldaren.Materials;
using LormeNix.EntityTypes;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The rounding of member lengths for labels and label tokens (part 204's wood wall members):
    /// the increment a labelled length is rounded to, and the places that rounding applies.
    /// </summary>
    public partial class LengthRoundingSettings
    {
        /// <summary>
        /// The increment a labelled length is rounded up to; zero or less leaves lengths exact.
        /// </summary>
        public float LabelLengthRoundingIncrement { get; set; }

        /// <summary>
        /// The places where a labelled length is rounded (all by default).
        /// </summary>
        public DisplayLengthRoundingSettings.RoundingApplication LabelRoundingApplications { get; set; } =
            DisplayLengthRoundingSettings.RoundingApplication.Full | DisplayLengthRoundingSettings.RoundingApplication.OuterStudLength;
    }

    public partial class DisplayLengthRoundingSettings
    {
        /// <summary>
        /// Where a rounded length is used: a member's full length, or a corner post's (outer
        /// stud's) length.
        /// </summary>
        [Flags]
        public enum RoundingApplication
        {
            None = 0,
            Full = 1,
            OuterStudLength = 2
        }

        /// <summary>
        /// A length rounded to the job's label increment: the length times the factor, rounded up
        /// to the next whole increment (exact where no increment is set or the length is not
        /// positive). The material and the entity's kind are those the length belongs to.
        /// </summary>
        public float Round(MaterialSelectionBase materialSelection, IMaterial material, float length, float factor, Guid entityTypeID, EntityTypeMember entityTypeMember)
        {
            return RoundToIncrement(length * factor, false);
        }

        /// <summary>
        /// The length members are labelled and consolidated by: rounded to the job's label
        /// increment where the settings round lengths for this application (down where roundDown
        /// is set, else up), else the length itself.
        /// </summary>
        public float GetLabellingConsolidationLength(MaterialSelectionBase materialSelection, IMaterial material, RoundingApplication application, float length, bool roundDown, Guid entityTypeID, EntityTypeMember entityTypeMember)
        {
            if ((Props.LabelRoundingApplications & application) == 0)
                return length;
            return RoundToIncrement(length, roundDown);
        }

        private float RoundToIncrement(float length, bool roundDown)
        {
            float increment = Props.LabelLengthRoundingIncrement;
            if (increment <= 0.0f || length <= 0.0f)
                return length;
            double steps = length / increment;
            // A length within a thousandth of an increment of a whole step keeps that step.
            double nearest = Math.Round(steps);
            if (Math.Abs(steps - nearest) < 0.001)
                return (float)(nearest * increment);
            return (float)((roundDown ? Math.Floor(steps) : Math.Ceiling(steps)) * increment);
        }
    }
}
