namespace LormeNix.Foundation.Units.Configuration
{
	using System.Xml.Serialization;
	using Utilities;

	/// <summary>
	/// This class represents an internal unit.
	/// </summary>
	public class InternalUnitInfo
	{
		/// <summary>
		/// Non-nullable, so a missing attribute yields the enum's zero value and is always
		/// serialized.
		/// </summary>
		private MeasurementType _measurementType;

		private string _measurementUnit = string.Empty;

		/// <summary>
		/// Gets or sets the measurement type.
		/// </summary>
		[XmlAttribute]
		public MeasurementType MeasurementType
		{
			get { return this._measurementType; }
			set { this._measurementType = value; }
		}

		/// <summary>
		/// Gets or sets the measurement unit.
		/// </summary>
		[XmlAttribute]
		public string MeasurementUnit
		{
			get { return this._measurementUnit; }
			// Null is stored as an empty string.
			set { this._measurementUnit = value ?? string.Empty; }
		}
	}
}
