namespace LormeNix.Foundation.Units.Configuration
{
	using System.Xml.Serialization;
	using Utilities;

	/// <summary>
	/// This class represents an external unit.
	/// </summary>
	public class ExternalUnitInfo
	{
		private string _name = string.Empty;

		private string _measurementUnit = string.Empty;

		private string _unitFormat = string.Empty;

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		[XmlAttribute]
		public string Name
		{
			// Empty string stands for an absent name; null is never stored.
			get { return this._name; }
			set { this._name = value ?? string.Empty; }
		}

		/// <summary>
		/// Gets or sets the measurement unit.
		/// </summary>
		[XmlAttribute]
		public string MeasurementUnit
		{
			get { return this._measurementUnit; }
			// A missing attribute leaves an empty string rather than null, so comparisons need no
			// null check.
			set { this._measurementUnit = value ?? string.Empty; }
		}

		/// <summary>
		/// Gets or sets the unit format.
		/// </summary>
		[XmlAttribute]
		public string UnitFormat
		{
			get { return this._unitFormat; }
			set { this._unitFormat = value ?? string.Empty; }
		}
	}
}
