using System;
using System.ComponentModel;
using System.Diagnostics;

namespace LormeNix.DisplayProperties
{
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// TypeConverter for the <see cref="DecimalQuantityPicker"/>.
	/// </summary>
	internal class DecimalQuantityPickerConverter : DecimalQuantityConverter
	{
		#region Implementation

		/// <summary>
		/// Filled by ConvertTo from the last picker it formatted, or by CreateNewType from the
		/// picker being edited; CreateNewType uses the last limits only when the context gives no
		/// picker.
		/// </summary>
		private List<float> _defaultQuantities;

		/// <summary>
		/// Get the <see cref="DecimalQuantityPicker"/> object that is the base for our converter.
		/// </summary>
		/// <param name="context">The <see cref="ITypeDescriptorContext"/>.</param>
		/// <returns>The <see cref="DecimalQuantityPicker"/> base for this converter.</returns>
		private DecimalQuantityPicker GetDecimalQuantityPicker(ITypeDescriptorContext context)
		{
			return DisplayTypeConverter.GetValueFromContext(context) as DecimalQuantityPicker; 
		}

		/// <summary>
		/// Overriding so that we return the correctly typed version of the base class.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="newValue">The value to create a type for.</param>
		/// <returns>The newl created value.</returns>
		protected override object CreateNewType(ITypeDescriptorContext context, string newValue)
		{
			DecimalQuantityPicker current = this.GetDecimalQuantityPicker(context);
			if (current != null)
			{
				this._minValue = current.MinValue;
				this._maxValue = current.MaxValue;
				this._decimalPlaces = current.DecimalPlaces;
				this._defaultQuantities = new List<float>(current.DefaultQuantities);
			}
			DecimalQuantityPicker dPicker = null;
			// float.Parse uses the current culture and throws on text that is not a number.
			float value = float.Parse(newValue);
			// Both bounds are inclusive. A value outside them returns null instead of a picker.
			if (value >= this._minValue && value <= this._maxValue)
			{
				dPicker = new DecimalQuantityPicker(value, this._minValue, this._maxValue, this._defaultQuantities, this._decimalPlaces);
			}

			return dPicker;
		}

		#endregion Implementation

		#region TypeConverter

		/// <summary>
		/// Convert the current instance of <see cref="DecimalQuantityPicker"/> into a string. 
		/// </summary>
		/// <param name="context">The <see cref="ITypeDescriptorContext"/> for the current item.</param>
		/// <param name="culture">The <see cref="System.Globalization.CultureInfo"/>.</param>
		/// <param name="value">The current value.</param>
		/// <param name="destType">The type to convert to.</param>
		/// <returns>A string representation of the <see cref="DecimalQuantityPicker"/>.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
		{
			if (destType == typeof(string) && value is DecimalQuantityPicker)
			{
				DecimalQuantityPicker dPicker = (DecimalQuantityPicker)value;
				// CreateNewType reads these fields when its context gives no picker.
				this._minValue = dPicker.MinValue;
				this._maxValue = dPicker.MaxValue;
				this._decimalPlaces = dPicker.DecimalPlaces;
				// The list is copied, so later changes to the picker's list do not alter the
				// converter's snapshot.
				this._defaultQuantities = new List<float>(dPicker.DefaultQuantities);
				// Fixed-point format with the picker's places, e.g. 1.5 with 2 places gives
				// "1.50". The current culture chooses the decimal separator.
				return dPicker.Value.ToString("F" + dPicker.DecimalPlaces.ToString());
			}
			
			return base.ConvertTo(context, culture, value, destType);
		}

		/// <summary>
		/// Gets a value indicating if this object supports a standard set of values that can be picked from a list.
		/// </summary>
		/// <param name="context">The <see cref="ITypeDescriptorContext"/> for the current instance.</param>
		/// <returns>true if StandardValuesCollection exists; false otherwise.</returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) 
		{
			return true;
		}

		/// <summary>
		/// Gets a value indicating if the list of standard values returned let the user choose other values
		/// or limits them to the list.
		/// </summary>
		/// <param name="context">The context of the current instance.</param>
		/// <returns>false since the standard values are only a limited set.</returns>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) 
		{
			// False lets the user type values that are not in the drop-down list.
			return false;
		}

		/// <summary>
		/// Gets the collection of standard values that are allowed for this object.
		/// </summary>
		/// <param name="context">The <see cref="ITypeDescriptorContext"/> for the current instance.</param>
		/// <returns>A collection of valid values in the form of the <see cref="StandardValuesCollection"/>.</returns>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) 
		{
			DecimalQuantityPicker dPicker = this.GetDecimalQuantityPicker(context);
			if (dPicker != null)
			{
				List<DecimalQuantityPicker> newPickerList = new List<DecimalQuantityPicker>();
				foreach (float number in dPicker.DefaultQuantities)
				{
					// Each choice is a full picker built from the context picker's limits, list and
					// places.
					newPickerList.Add(
						new DecimalQuantityPicker(number, dPicker.MinValue, dPicker.MaxValue, dPicker.DefaultQuantities, dPicker.DecimalPlaces));
				}
				return new StandardValuesCollection(newPickerList);
			}
			
			// Without a picker in the context, the base converter supplies the list.
			return base.GetStandardValues(context);
		}
		
		#endregion TypeConverter
	}
	
	/// <summary>
	/// A display properties class for a decimal number that has optional default values
	/// which can be selected from a combo box.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(DecimalQuantityPickerConverter))]
	[UIAutoTypeEditor(false)]
    public class DecimalQuantityPicker : DisplayPropertiesTypeBase
    {
		#region Fields 

		/// <summary>
		/// The number of decimal places for the display of the floating point number.
		/// </summary>
		private int _decimalPlaces;

		/// <summary>
		/// The numbers that we will attempt to convert to the drop-down list for selection.
		/// </summary>
		private List<float> _defaultQuantities;

		#endregion Fields
	
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DecimalQuantityPicker"/> class.
		/// Set the default values for the decimalPlaces.
		/// </summary>
		/// <param name="value">The value to initialize this parent class with.</param>
		/// <param name="minValue">The minimum value to allow the user to select.</param>
		/// <param name="maxValue">The max value to allow the user to select.</param>
		/// <param name="pickerQuantities">The values to be allowed for selection from a drop-down list.</param>
        public DecimalQuantityPicker(float value, float minValue, float maxValue, IEnumerable<float> pickerQuantities)
			: this(value, minValue, maxValue, pickerQuantities, 2)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DecimalQuantityPicker"/> class.
		/// </summary>
		/// <param name="value">The value to initialize this parent class with.</param>
		/// <param name="minValue">The minimum value to allow the user to select.</param>
		/// <param name="maxValue">The max value to allow the user to select.</param>
		/// <param name="pickerQuantities">The values to be allowed for selection from a drop-down list.</param>
		/// <param name="decimalPlaces">The amount of decimal places to display for the floating point number.</param>
        public DecimalQuantityPicker(float value, float minValue, float maxValue, IEnumerable<float> pickerQuantities, int decimalPlaces)
			: base(value, minValue, maxValue)
		{
			// The shorter constructor passes 2 places.
			this._decimalPlaces = decimalPlaces;
			// A null list is accepted. DefaultQuantities then creates an empty list on first read.
			if (pickerQuantities != null)
			{
				this._defaultQuantities = new List<float>(pickerQuantities);
			}
		}

		#endregion Constructors

		#region Validation

		/// <summary>
		/// Debug-only hook for validating the DefaultQuantities.
		/// </summary>
		[Conditional("DEBUG")]
		private void ValidateDefaultQuantities()
		{
		}

		#endregion Validation

		/// <summary>
		/// Gets the number of decimal places for the floating point number.
		/// </summary>
		internal int DecimalPlaces
		{
			get { return this._decimalPlaces; }
		}

		/// <summary>
		/// Gets the numbers that we will attempt to convert to the drop-down list for selection.
		/// </summary>
		internal IEnumerable<float> DefaultQuantities
		{
			get
			{
				// Created lazily so callers never see null.
				if (this._defaultQuantities == null)
				{
					this._defaultQuantities = new List<float>();
				}

				return this._defaultQuantities;
			}
		}
    }
}
