using LormeNix.Foundation.UI.Converters;
using System;

namespace LormeNix.Common.UI
{
	/// <summary>
	/// Class representing an item in a enumeration combo box. Contains a link
	/// to an enumeration value, its database value (Int16, Int32), and its
	/// display string.
	/// </summary>
	public class EnumItem
	{
		/// <summary>
		/// Immutable after construction; DisplayText is computed once, so later changes to the
		/// display conversion are not reflected in an existing item.
		/// </summary>
		private readonly Enum _value;
		private readonly Type _dbType;
		private readonly string _displayText;

		/// <summary>
		/// Creates a Enum ComboBox Item instance.
		/// </summary>
		/// <param name="value">The enumeration value.</param>
		/// <param name="dbType">The type to convert this value to for saving to the database. See <see cref="Int16"/>,
		/// <see cref="Int32"/>.</param>
		public EnumItem(Enum value, Type dbType)
		{
			if(null == value) throw new ArgumentNullException("value");
			if(dbType == null) throw new ArgumentNullException("dbType");

			_value = value;
			_dbType = dbType;

			// Computed here so ToString and bindings never run the converter again.
			_displayText = EnumToDisplayConverter.ToDisplayString(value);
		}
		/// <summary>
		/// The enumeration value.
		/// </summary>
		public Enum Value
		{
			get { return _value; }
		}
		/// <summary>
		/// The display text.
		/// </summary>
		public string DisplayText
		{
			get { return _displayText; }
		}
		/// <summary>
		/// The value converted to the actual type specified in the constructor.
		/// </summary>
		public object DbValue
		{
			// Converted on every read rather than cached; the enum must fit in the target type, or
			// Convert.ChangeType throws OverflowException.
			get { return Convert.ChangeType(_value, _dbType); }
		}

		/// <summary>
		/// Returns the display text.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return this.DisplayText;
		}
	}
}
