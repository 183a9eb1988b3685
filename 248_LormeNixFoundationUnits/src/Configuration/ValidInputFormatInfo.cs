namespace LormeNix.Foundation.Units.Configuration
{
	using System.Xml.Serialization;
	using Utilities;

	/// <summary>
	/// Represents valid input formats.
	/// </summary>
	public class ValidInputFormatInfo
	{
		/// <summary>
		/// Represents a nullable <see cref="MeasurementType"/> value storage. This value is used to determine whether to serialize the <see cref="MeasurementType"/> property.
		/// </summary>
		private MeasurementType? _measurementType;

		private string _measurementUnit = string.Empty;

		private string[] _unitFormats = new string[0];

		private string _unitFormatId = string.Empty;

		/// <summary>
		/// Gets or sets the measurement type.
		/// </summary>
		[XmlAttribute]
		public MeasurementType MeasurementType
		{
			// An unset type reads as Length; MeasurementTypeSpecified still tells set from unset.
			get { return this._measurementType ?? MeasurementType.Length; }
			set { this._measurementType = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="MeasurementType"/> value is specified appropriately for serialization.
		/// </summary>
		[XmlIgnore]
		public bool MeasurementTypeSpecified
		{
			// Lets XmlSerializer leave MeasurementType out when it was never assigned.
			get { return this._measurementType != null; }
		}

		/// <summary>
		/// Gets or sets the measurement unit.
		/// </summary>
		[XmlAttribute]
		public string MeasurementUnit
		{
			get { return this._measurementUnit; }
			set { this._measurementUnit = value ?? string.Empty; }
		}

		/// <summary>
		/// Gets or sets formats for port dimension.
		/// </summary>
		[XmlElement("UnitFormat")]
		public string[] UnitFormats
		{
			get { return this._unitFormats; }
			// Null becomes an empty array, so an entry without UnitFormat elements has zero
			// formats.
			set { this._unitFormats = value ?? new string[0]; }
		}

		/// <summary>
		/// Gets or sets the unit format ID.
		/// </summary>
		[XmlAttribute]
		public string UnitFormatId
		{
			get { return this._unitFormatId; }
			// Empty when no UnitFormatId attribute is present.
			set { this._unitFormatId = value ?? string.Empty; }
		}
	}
}
