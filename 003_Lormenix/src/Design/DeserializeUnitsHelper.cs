using LormeNix.Foundation.Units;

namespace Lormenix.Design
{
    /// <summary>
    /// The units that older serialized design data was written in, read back by the legacy
    /// branches of the deserialization constructors.
    /// </summary>
    internal static class DeserializeUnitsHelper
    {
        /// <summary>Older data held its lengths in the structure's internal unit, the inch.</summary>
        internal static LengthMeasurementUnit LengthUnits_StructureInternal
        {
            get { return LengthMeasurementUnit.Inch; }
        }
    }
}
