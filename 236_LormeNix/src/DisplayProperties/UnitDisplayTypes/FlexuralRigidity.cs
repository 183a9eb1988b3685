using System;
using System.ComponentModel;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    #region Class

    /// <summary>
    ///  FlexuralRigidity represents the FlexuralRigidity.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(FlexuralRigidityConverter))]
    public class FlexuralRigidity : DisplayPropertiesTypeBase<FlexuralRigidityMeasurementUnit>
    {
        /// <summary>
        /// This type is used to represent FlexuralRigidity.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        public FlexuralRigidity(float value, float minValue, float maxValue)
            : base(value, minValue, maxValue)
        {
        }

        /// <summary>
        /// This type is used to represent FlexuralRigidity.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        /// <param name="dataUnits">Measurement unit.</param>
        public FlexuralRigidity(float value, float minValue, float maxValue, FlexuralRigidityMeasurementUnit dataUnits)
            : base(value, minValue, maxValue, dataUnits)
        {
        }

        /// <summary>
        /// Gets the display UnitSize string of the type object.
        /// </summary>
        public override string ExternalUnitType
        {
            get
            {
                // Always returns "FlexuralRigidity", a format name of its own rather than one of
                // the size names. No converter is shown alongside this type, though its
                // TypeConverter attribute names FlexuralRigidityConverter.
                return "FlexuralRigidity";
            }
        }
    }
    #endregion Class
}
