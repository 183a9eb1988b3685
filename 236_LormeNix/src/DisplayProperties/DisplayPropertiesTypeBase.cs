using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Settings;


namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Provides base properties for internal display property values
    /// </summary>
    [Serializable]
    public abstract class DisplayPropertiesTypeBase : ICloneable
    {
        /// <summary>
        /// Returns the display value of the type.
        /// </summary>
        public float Value { get { return val; } }

        /// <summary>
        /// Returns the maximum display value of the type.
        /// </summary>
        public float MaxValue { get { return maxVal; } }

        /// <summary>
        /// Returns the minimum display value of the type.
        /// </summary>
        public float MinValue { get { return minVal; } }

        /// <summary>
        /// Returns the internal value of the type.
        /// </summary>
        public virtual float InternalValue { get { return Value; } }

        /// <summary>
        /// The value in internal units.
        /// </summary>
        public static implicit operator float(DisplayPropertiesTypeBase value)
        {
            return value.InternalValue;
        }

        //--------------------------------------------
        #region Protected Constructors
        /// <summary>
        /// Creates a new instance of the <see cref="DisplayPropertiesTypeBase"/> class.
        /// </summary>
        /// <param name="value">The value of the type.</param>
        /// <param name="minValue">The minimum value allowed.</param>
        /// <param name="maxValue">The maximum value allowed.</param>
        protected DisplayPropertiesTypeBase(float value, float minValue, float maxValue)
        {
            // No clamping here: value may lie outside minValue..maxValue. Calling
            // SnapToBoundedValues is left to derived types.
            val = value;
            minVal = minValue;
            maxVal = maxValue;
        }
        #endregion

        //--------------------------------------------
        #region Protected Methods
        /// <summary>
        /// Snaps <paramref name="fValue"/> to the boundaries defined by <paramref name="minValue"/> and 
        /// <paramref name="maxValue"/>.
        /// </summary>
        /// <param name="fValue">Value to be snapped.</param>
        /// <param name="minValue">Lowest possible value.</param>
        /// <param name="maxValue">Highest possible value.</param>
        /// <returns>Snapped value.</returns>
        protected static float SnapToBoundedValues(float fValue, float minValue, float maxValue)
        {
            // Examples with range 0..10: -2 gives 0, 15 gives 10, 4 stays 4. NaN fails both
            // comparisons and is returned unchanged. If minValue exceeds maxValue, low values
            // still return minValue.
            if (fValue < minValue)
                return minValue;
            if (fValue > maxValue)
                return maxValue;

            return fValue;
        }
        #endregion

        //---------------------------------
        #region Object Implementation
        /// <summary>
        /// Determines whether the specified <see cref="Object"/> is equal to the current instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Requires an exact runtime type match, so a derived type never equals its base. Only
            // Value is compared, with exact float equality; ranges, units and precision are
            // ignored.
            if (obj == null || GetType() != obj.GetType())
                return false;

            DisplayPropertiesTypeBase val = (DisplayPropertiesTypeBase)obj;

            return (Value == val.Value);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="object.GetHashCode"/> is suitable for use in hashing
        /// algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>A hash code of the value of the value type object.</returns>
        public override int GetHashCode()
        {
            // Truncates toward zero, e.g. 2.1 and 2.9 both hash to 2. Equal Values always give
            // equal hashes, which keeps this consistent with Equals.
            return (int)this.Value;
        }
        #endregion

        #region ICloneable Members
        /// <summary>
        /// Creates a new <see cref="DisplayPropertiesTypeBase"/> with the same value as the current instance.
        /// </summary>
        /// <returns>A new <see cref="DisplayPropertiesTypeBase"/> object that is a copy of the current instance.</returns>
        public virtual object Clone()
        {
            // Shallow copy: reference fields, such as the standard values sequence in the generic
            // type, are shared with the clone.
            return MemberwiseClone();
        }
        #endregion

        //---------------------------------
        #region Member Declarations
        private float val = 0;
        private float maxVal = 0;
        private float minVal = 0;
        #endregion
    }

    /// <summary>
    /// Provides base type for all types suitable to be used as the display property for a display property
    /// control in system options dialog.
    /// </summary>
    /// <typeparam name="TMeasurementUnit">The <see cref="ApplicationDisplaySettings"/> property type that this <see cref="DisplayPropertiesTypeBase{TUnit}"/> is using.</typeparam>
    [Serializable]
    public abstract class DisplayPropertiesTypeBase<TMeasurementUnit>
        : DisplayPropertiesTypeBase, ICalculatorValue
        where TMeasurementUnit : struct, IComparable
    {
        private TMeasurementUnit dataMeasurementUnit;
        private bool convertFromDataMeasurementUnit;

        /// <summary>
        /// Gets the name of the external unit type used to look up the display style.
        /// </summary>
        public abstract string ExternalUnitType { get; }

        /// <summary>
        /// Initialises an instance of the <see cref="DisplayPropertiesTypeBase{TUnit}"/> class.
        /// </summary>
        /// <param name="value">The value of the property.</param>
        /// <param name="minValue">The minimum value of the property.</param>
        /// <param name="maxValue">The maximum value of the property.</param>
        /// <param name="dataMeasurementUnit">The unit the data is held in</param>
        protected DisplayPropertiesTypeBase(float value, float minValue, float maxValue, TMeasurementUnit dataMeasurementUnit)
            : base(value, minValue, maxValue)
        {
            this.dataMeasurementUnit = dataMeasurementUnit;
            // Only this constructor enables unit conversion. The other leaves DataMeasurementUnit
            // at its default and passes values through unchanged.
            convertFromDataMeasurementUnit = true;
        }

        /// <summary>
        /// Initialises an instance of the <see cref="DisplayPropertiesTypeBase{TUnit}"/> class.
        /// </summary>
        /// <param name="value">The value of the property.</param>
        /// <param name="minValue">The minimum value of the property.</param>
        /// <param name="maxValue">The maximum value of the property.</param>
        protected DisplayPropertiesTypeBase(float value, float minValue, float maxValue)
            : base(value, minValue, maxValue)
        {
            convertFromDataMeasurementUnit = false;
        }

        /// <summary>
        /// Returns the measurement property.
        /// </summary>
        public override float InternalValue
        {
            get
            {
                // Value is held in the data unit; this converts it on every read and never caches
                // the result.
                return ConvertToInternal(Value);
            }
        }

        /// <summary>
        /// Returns the maximum value of the measurement property for the 
        /// current measurement unit.
        /// </summary>
        public float InternalMaxValue
        {
            // Bounds go through the same conversion as the value, so all three internal numbers
            // share one unit and can be compared directly.
            get { return ConvertToInternal(MaxValue); }
        }

        /// <summary>
        /// Returns the minimum value of the measurement property for the 
        /// current measurement unit.
        /// </summary>
        public float InternalMinValue
        {
            get { return ConvertToInternal(MinValue); }
        }

        /// <summary>
        /// Converts the external date unit to the internal equivalent
        /// </summary>
        /// <param name="valueInDataUnits">The external value</param>
        /// <returns> The converted internal value</returns>
        public float ConvertToInternal(float valueInDataUnits)
        {
            if (convertFromDataMeasurementUnit)
            {
                return UnitsAPI.ConvertToInternal<TMeasurementUnit, float>(valueInDataUnits, DataMeasurementUnit);
            }
            return valueInDataUnits;
        }

        /// <summary>
        /// Converts the internal value to to the external data unit equivalent
        /// </summary>
        /// <param name="valueInInternalUnits">The internal value</param>
        /// <returns>The converted data unit type</returns>
        public float ConvertToExternal(float valueInInternalUnits)
        {
            if (convertFromDataMeasurementUnit)
            {
                return UnitsAPI.ConvertToExternal<TMeasurementUnit, float>(valueInInternalUnits, DataMeasurementUnit);
            }
            return valueInInternalUnits;
        }

        /// <summary>
        /// Determines if this value is a distance value
        /// </summary>
	    public virtual bool IsADistanceValue
        {
            get
            {
                // Depends only on the type argument, never on the stored value.
                return UnitsAPI.GetMeasurementType<TMeasurementUnit>() == MeasurementType.Length;
            }
        }

        /// <summary>
        /// Returns the system settings current ExternalUnit display style
        /// </summary>
        /// <remarks>Must be overridden with the correct ApplicationDisplayUnits property for the system</remarks>
	    public virtual ExternalUnit<TMeasurementUnit> DisplayStyle
        {
            get
            {
                // Looked up from the application-wide settings on every read, so changing the
                // display units changes ToString output without altering the stored value.
                return ApplicationDisplaySettings.DisplayUnits.GetExternalUnit<TMeasurementUnit>(ExternalUnitType);
            }
        }

        IExternalUnit ICalculatorValue.DisplayStyle
        {
            get
            {
                return DisplayStyle;
            }
        }

        /// <summary>
        /// Converts the value from the internal representation to a display value
        /// </summary>
        /// <remarks>Scalar values will not be converted</remarks>
        public string ConvertFromInternalToDisplay(float valueInInternalUnits)
        {
            // _precision stays null until OverrideDisplayPrecision is called. The bracketed format
            // is always requested.
            UnitFormatHint<TMeasurementUnit> formatHint = new UnitFormatHint<TMeasurementUnit> { UnitDisplayFormat = DisplayFormat.ValueWithMeasurementUnitSymbol, Precision = _precision };
            return UnitsAPI.ConvertToExternal<TMeasurementUnit, float>(valueInInternalUnits, DisplayStyle, formatHint);

        }

        /// <summary>
        /// Converts the display value to its internal represntation
        /// </summary>
        /// <remarks>Scalar values will not be converted</remarks>
        public float ConvertFromDisplayToInternal(string displayValue)
        {
            float valueInInternalUnit;

            // Unparsable input yields 0, which looks the same as a parsed zero, and no range check
            // is made here.
            if (UnitsAPI.ConvertToInternal<TMeasurementUnit, float>(displayValue, DisplayStyle, out valueInInternalUnit) == false)
            {
                valueInInternalUnit = 0;
            }
            return valueInInternalUnit;
        }

        /// <summary>
        /// The measurement unit of this property.
        /// </summary>
        public TMeasurementUnit DataMeasurementUnit { get { return dataMeasurementUnit; } }

        /// <summary>
        /// True if the value should be converted from or to its internal representation
        /// </summary>
        public bool ConvertFromMeasurementUnit { get { return convertFromDataMeasurementUnit; } }


        private int? _precision;
        /// <summary>
        /// Provides the ability to override the display precision. This may lead to confusion for
        /// editing properties or exporting information from the display.
        /// </summary>
        public void OverrideDisplayPrecision(int precision)
        {
            _precision = precision;
        }


        /// <summary>
        /// Starts empty so converters report no standard values; the setter also accepts null.
        /// </summary>
        IEnumerable<object> _standardValues = Enumerable.Empty<object>();
        /// <summary>
        /// Specifies a list of standard values that are to be displayed as a 
        /// drop down list.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<object> StandardValues
        {
            get
            {
                return _standardValues;
            }
            set
            {
                _standardValues = value;
            }
        }

        /// <summary>
        /// Returns the string representation of the value, expressed in the currently selected unit system.
        /// </summary>
        public override string ToString()
        {
            // The value goes from data unit to internal unit to display text, using the current
            // display style.
            return ConvertFromInternalToDisplay(InternalValue);
        }
    }

}
