/*
 * Property-grid object that holds three load duration factors (lumber, plate grip, plate metal)
 * sharing one min/max range. In the grid it shows as one text value and expands into per-factor
 * editors, and application settings decide which editors are shown. Edits made through the
 * DecimalQuantity properties store the factor and then call the owner's callback.
 * ExpandableDurationOfLoadConverter handles typed text: it reads the current instance by
 * reflection through the grid context, then returns either a copy of it or a new instance with the
 * parsed value applied to every visible factor. Values outside the range are rejected.
 */
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace LormeNix.Engineering.BuildingCode.Display
{
	[global::System.SerializableAttribute(), TypeConverter(typeof(ExpandableDurationOfLoadConverter)), UIAutoTypeEditor(true)]
	public class ExpandableDurationOfLoad : DisplayPropertiesBase
	{
		private float ldfLumber;
		private float ldfPlateGrip;
		private float ldfPlateMetal;
		private float minValue;
		private float maxValue;
		/// <summary>
		/// Owner callback; it may be null, and NotifyOfChange checks for that.
		/// </summary>
		private DurationOfLoadChangedDelegate notifyOwnerOfChange;

		/// <summary>
		/// Precision used both for the "F3" text formats and for the DecimalQuantity editors, so
		/// 1.6 is shown as "1.600".
		/// </summary>
		[Browsable(false)]
		public const int DecimalPlaces = 3;

		/// <summary>
		/// Stores the values as given; nothing here checks that min &lt;= max or that the factors
		/// lie inside that range.
		/// </summary>
		public ExpandableDurationOfLoad(float ldfLumber, float ldfPlateGrip, float ldfPlateMetal, float min, float max, DurationOfLoadChangedDelegate notifyOwnerOfChange)
		{
			this.ldfLumber = ldfLumber;
			this.ldfPlateGrip = ldfPlateGrip;
			this.ldfPlateMetal = ldfPlateMetal;
			this.notifyOwnerOfChange = notifyOwnerOfChange;
			this.minValue = min;
			this.maxValue = max;
		}

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get
			{
				return this.GetType().Name;
			}
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
				return this.GetType().ToString();
			}
		}

		public override PropertiesBase GetBaseProperties()
		{
			return null;
		}

		[Browsable(false)]
		public float LdfLumber { get { return this.ldfLumber;} set {this.ldfLumber = value;} }

		[Browsable(false)]
		public float LdfPlateGrip { get { return this.ldfPlateGrip; } set { this.ldfPlateGrip = value; } }

		[Browsable(false)]
		public float LdfPlateMetal { get { return this.ldfPlateMetal; } set { this.ldfPlateMetal = value; } }

		[Browsable(false)]
		public float MinValue { get { return this.minValue; } }

		[Browsable(false)]
		public float MaxValue { get { return this.maxValue; } }

		/// <summary>
		/// The plate-metal editor needs both truss integration support and system trace to be on.
		/// </summary>
		[Browsable(false)]
		public bool BrowsablePlateMetal { get { return this.BrowsableExpansion && ApplicationSettings.IsSystemTrace; } }

		[Browsable(false)]
		public bool BrowsableExpansion { get { return ApplicationSettings.ApplicationSupportsTrussIntegration; } }

		[Browsable(false)]
		public DurationOfLoadChangedDelegate NotifyOwnerOfChange { get { return this.notifyOwnerOfChange; } }

		/// <summary>
		/// Gives the "uneven" label when the visible factors differ; otherwise it gives the lumber
		/// factor alone to three decimals. The converter recognises that label, so committing the
		/// text unchanged keeps all three values.
		/// </summary>
		public override string ToString()
		{
			string str;
			if (this.ValuesVary())
			{
				str = Infrastructure.Resources.Strings.Strings.Text(PropertyStrings.Uneven);
			}
			else
			{
				str = this.ldfLumber.ToString("F" + ExpandableDurationOfLoad.DecimalPlaces.ToString());
			}
			return str;
		}

		/// <summary>
		/// The getter builds a new DecimalQuantity on each read, carrying the bounds. The setter
		/// stores value.Value without clamping it and then notifies the owner. Repaint makes the
		/// grid redraw the summary text.
		/// </summary>
		[SortHint(1)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocDisplayName(BuildingCodeStrings.DurationFactor3)]
		[DynamicBrowsable("BrowsableExpansion")]
		public DecimalQuantity LdfLumberDecimalQuantity
		{
			get
			{
                return new DecimalQuantity(this.ldfLumber, this.MinValue, this.MaxValue, DecimalPlaces);
			}
			set
			{
				this.ldfLumber = value.Value;
				this.NotifyOfChange();
			}
		}

        [RefreshProperties(RefreshProperties.Repaint)]
        [SortHint(2)]
        [LocDisplayName(BuildingCodeStrings.DurationFactor4)]
		[DynamicBrowsable("BrowsableExpansion")]
		public DecimalQuantity LdfPlateGripDecimalQuantity
		{
			get
			{
                return new DecimalQuantity(this.ldfPlateGrip, this.MinValue, this.MaxValue, DecimalPlaces);
			}
			set
			{
				this.ldfPlateGrip = value.Value;
				this.NotifyOfChange();
			}
		}

        [RefreshProperties(RefreshProperties.Repaint)]
        [SortHint(3)]
        [LocDisplayName(BuildingCodeStrings.DurationFactor5)]
		[DynamicBrowsable("BrowsablePlateMetal")]
		public DecimalQuantity LdfPlateMetalDecimalQuantity
		{
			get
			{
                return new DecimalQuantity(this.ldfPlateMetal, this.MinValue, this.MaxValue, DecimalPlaces);
			}
			set
			{
				this.ldfPlateMetal = value.Value;
				this.NotifyOfChange();
			}
		}

		/// <summary>
		/// Passes the instance itself so the owner can read all three factors at once.
		/// </summary>
		private void NotifyOfChange()
		{
			if (this.notifyOwnerOfChange != null)
			{
				this.notifyOwnerOfChange(this);
			}
		}

		/// <summary>
		/// Compares only the factors the user can see, using exact float equality. Example: with
		/// plate metal hidden, lumber 1.15, grip 1.15 and metal 1.0, the result is false and the
		/// text reads "1.150".
		/// </summary>
		private bool ValuesVary()
		{
			if (this.BrowsablePlateMetal)
			{
				return this.ldfLumber != this.ldfPlateGrip
					|| this.ldfLumber != this.ldfPlateMetal;
			}
			else if (this.BrowsableExpansion)
			{
				return this.ldfLumber != this.ldfPlateGrip;
			}
			return false;
		}

		/// <summary>
		/// Signature for the owner callback that is fired after an editor changes a factor.
		/// </summary>
		[Serializable()]
		public delegate void DurationOfLoadChangedDelegate(ExpandableDurationOfLoad durationOfLoad);
	}


	/// <summary>
	/// Lets the property grid accept typed text for an ExpandableDurationOfLoad property while
	/// keeping the expandable sub-editors.
	/// </summary>
	public class ExpandableDurationOfLoadConverter : ExpandableObjectConverter
	{
		/// <summary>
		///		Gets the ability to convert a value of the given <see cref="Type"/> to an <see cref="ExpandableDurationOfLoad"/>
		/// </summary>
		/// <param name="context">A <see cref="ITypeDescriptorContext"/>.</param>
		/// <param name="sourceType">The <see cref="Type"/> to convert from.</param>
		/// <returns><code>True </code> if this converter can perform the conversion; otherwise, <code> false</code>.</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Accepting string sends text edits in the grid to ConvertFrom.
			if (sourceType == typeof(string)) return true;

			// Always call the base to see if it can perform the conversion.
			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Finds the component that owns the property: the Component of a
		/// CompositePropertyDescriptor, or else the PropertiesBase taken from the context. It then
		/// reads the property named by the descriptor through reflection and returns null if that
		/// value is not an ExpandableDurationOfLoad.
		/// </summary>
		private ExpandableDurationOfLoad GetExpandableDurationOfLoad(ITypeDescriptorContext context)
		{
			Type type;
			var descriptor = context.PropertyDescriptor as CompositePropertyDescriptor;
			if (descriptor != null)
			{
				type = descriptor.Component.GetType();
			}
			else
			{
				type = DisplayTypeConverter.GetPropertiesBaseFromContext(context).GetType();
			}

			string name = context.PropertyDescriptor.Name;
			PropertyInfo pi = type.GetProperty(name);

			object expandableDurationOfLoad;
			if (descriptor != null)
			{
				expandableDurationOfLoad = pi.GetValue(descriptor.Component, null);
			}
			else
			{
				expandableDurationOfLoad = pi.GetValue(DisplayTypeConverter.GetPropertiesBaseFromContext(context), null);
			}

			return expandableDurationOfLoad as ExpandableDurationOfLoad;
		}
		/// <summary>
		///		Attempts to convert a value from a <see cref="Type"/> of one thing
		///		from another <see cref="Type"/> of something else.
		/// </summary>
		/// <param name="context">
		///		A <see cref="ITypeDescriptorContext"/> containing all of the
		///		relevant contextual information of this property.
		/// </param>
		/// <param name="info">A <see cref="CultureInfo"/> for the context.</param>
		/// <param name="value">The value to convert.</param>
		/// <returns>
		///		An <see cref="ExpandableDurationOfLoad"/> containing the
		///		converted values.
		/// </returns>
		/// <exception cref="NotSupportedException">
		///		Thrown when the <code>Convert</code> method is unable to
		///		convert the values specified.
		/// </exception>
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo info, object value)
		{
			if (value is string)
			{
				var strValue = (string)value;
				ExpandableDurationOfLoad result = null;

				var ldfSettings = this.GetExpandableDurationOfLoad(context);
				if (ldfSettings != null)
				{
					// Case-insensitive match with the "uneven" label returns an unchanged copy, so
					// re-entering the displayed text does not flatten differing factors.
					if (string.Compare(strValue, Infrastructure.Resources.Strings.Strings.Text(PropertyStrings.Uneven), true) == 0)
					{
						result = new ExpandableDurationOfLoad(ldfSettings.LdfLumber, ldfSettings.LdfPlateGrip, ldfSettings.LdfPlateMetal, ldfSettings.MinValue, ldfSettings.MaxValue, ldfSettings.NotifyOwnerOfChange);
					}
					else
					{
						// Text that is not a number throws FormatException from float.Parse
						// instead of reaching the NotSupportedException below.
						var tempValue = float.Parse(strValue);
						var minValue = ldfSettings.MinValue;
						var maxValue = ldfSettings.MaxValue;
						// Both bounds are inclusive. Example with min 0.5 and max 2.0: "2.0" is
						// accepted, while "2.1" leaves result null.
						if (tempValue >= minValue && tempValue <= maxValue)
						{
							float lumber = tempValue;
							// The typed value replaces grip and metal only when their editors are
							// visible; a hidden factor keeps its earlier value.
							float grip = ldfSettings.BrowsableExpansion
								? tempValue
								: ldfSettings.LdfPlateGrip;
							float metal = ldfSettings.BrowsablePlateMetal
								? tempValue
								: ldfSettings.LdfPlateMetal;

							// The new instance carries the same owner callback; the converter
							// itself never calls it.
							result = new ExpandableDurationOfLoad(lumber, grip, metal, ldfSettings.MinValue, ldfSettings.MaxValue, ldfSettings.NotifyOwnerOfChange);
						}
					}
				}
				// Reached when no current instance was found or the value was out of range.
				if (result == null)
				{
					throw new NotSupportedException(this.CreateConversionMessage(ldfSettings, strValue));
				}
				return result;
			}
			return base.ConvertFrom(context, info, value);
		}

		/// <summary>
		/// Fills the out-of-range text with the typed value and the bounds at three decimals; when
		/// no instance was found the message is empty.
		/// </summary>
		private string CreateConversionMessage(ExpandableDurationOfLoad ldfSettings, string newValue)
		{
			if (ldfSettings != null)
			{
				return string.Format(Infrastructure.Resources.Strings.Strings.Text(PropertyStrings.DisplayProps_OutOfRange)
						, newValue, this.ToString(ldfSettings.MinValue), this.ToString(ldfSettings.MaxValue));
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Uses the same "F3" format as ExpandableDurationOfLoad.ToString so the bounds in the
		/// message match the grid text.
		/// </summary>
		private string ToString(float value)
		{
			return value.ToString("F" + ExpandableDurationOfLoad.DecimalPlaces.ToString());
		}
	}
}
