using LormeNix.DisplayProperties.UnitDisplayTypes;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A line load (force per unit length) as the suite's display settings and rows show it (the
    /// ledger, post, beam and shear frame weights and shears; part 323's connector rows give a
    /// connector's stiffness in it): the display properties' line load.
    /// </summary>
    [System.Serializable]
    public class ForcePerUnitLength : LormeNix.DisplayProperties.UnitDisplayTypes.ForcePerUnitLength
    {
        public ForcePerUnitLength(float value)
            : base(value)
        {
        }

        public ForcePerUnitLength(float value, float minValue, float maxValue)
            : base(value, minValue, maxValue)
        {
        }

        /// <summary>A copy of the load's value and limits; none (a row not yet given one) is a zero load.</summary>
        public ForcePerUnitLength(LormeNix.DisplayProperties.UnitDisplayTypes.ForcePerUnitLength other)
            : base(other == null ? 0f : other.Value, other == null ? float.MinValue : other.MinValue, other == null ? float.MaxValue : other.MaxValue)
        {
            if (other != null)
                DisplayUnitSizeFormat = other.DisplayUnitSizeFormat;
        }
    }
}
