namespace LormeNix.Foundation.Units.Configuration
{
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using Utilities;

	/// <summary>
	/// This class represents a group of external units.
	/// </summary>
	public class ExternalUnitGroupInfo
	{
		/// <summary>
		/// Represents a nullable <see cref="MeasurementType"/> value storage. This value is used to determine whether to serialize the <see cref="MeasurementType"/> property.
		/// </summary>
		private MeasurementType? _measurementType;

		private string _defaultMeasurementUnit = string.Empty;

		private string _defaultUnitFormat = string.Empty;

		/// <summary>
		/// Groups inherit children unless the XML sets this attribute to false.
		/// </summary>
		private bool _inheritChildren = true;

		private List<ExternalUnitInfo> _externalUnits = new List<ExternalUnitInfo>();

		/// <summary>
		/// Gets or sets the measurement type.
		/// </summary>
		[XmlAttribute]
		public MeasurementType MeasurementType
		{
			// When the attribute is absent the stored value stays null and the getter reports
			// Length, so an unset group reads as a length group.
			get { return this._measurementType ?? MeasurementType.Length; }
			set { this._measurementType = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="MeasurementType"/> value is specified appropriately for serialization.
		/// </summary>
		[XmlIgnore]
		public bool MeasurementTypeSpecified
		{
			// XmlSerializer reads this as the Specified pattern, so MeasurementType is written
			// only when it was set explicitly.
			get { return this._measurementType != null; }
		}

		/// <summary>
		/// Gets or sets the default measurement unit.
		/// </summary>
		[XmlAttribute]
		public string DefaultMeasurementUnit
		{
			get { return this._defaultMeasurementUnit; }
			// A null assignment, as from a missing attribute, is stored as an empty string, so
			// readers never see null.
			set { this._defaultMeasurementUnit = value ?? string.Empty; }
		}

		/// <summary>
		/// Gets or sets the default unit format.
		/// </summary>
		[XmlAttribute]
		public string DefaultUnitFormat
		{
			get { return this._defaultUnitFormat; }
			set { this._defaultUnitFormat = value ?? string.Empty; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to inherit children.
		/// </summary>
		[XmlAttribute]
		public bool InheritChildren
		{
			get { return this._inheritChildren; }
			set { this._inheritChildren = value; }
		}

		/// <summary>
		/// Gets or sets external units.
		/// </summary>
		[XmlElement("ExternalUnit")]
		public List<ExternalUnitInfo> ExternalUnits
		{
			get { return this._externalUnits; }
			// Assigning null yields an empty list, so callers can enumerate without a null check.
			set { this._externalUnits = value ?? new List<ExternalUnitInfo>(); }
		}
	}
}
