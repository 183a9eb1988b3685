namespace LormeNix.Foundation.Units.Configuration
{
	using System.Xml.Serialization;
	using Utilities;

	/// <summary>
	/// Represents UnitConfiguration.xml.
	/// </summary>
	public class UnitConfiguration
	{
		/// <summary>
		/// Every array starts empty and setters replace null with an empty array, so callers can
		/// iterate any section without a null check.
		/// </summary>
		private UnitFormatInfo[] _unitFormats = new UnitFormatInfo[0];

		private ValidInputFormatInfo[] _validInputFormats = new ValidInputFormatInfo[0];

		private ExternalUnitGroupInfo[] _imperialExternalUnitGroups = new ExternalUnitGroupInfo[0];

		private ExternalUnitGroupInfo[] _metricExternalUnitGroups = new ExternalUnitGroupInfo[0];

		private UnitSchemeInfo[] _unitSchemes = new UnitSchemeInfo[0];

		/// <summary>
		/// Gets or sets unit formats.
		/// </summary>
		[XmlArrayItem("UnitFormat")]
		public UnitFormatInfo[] UnitFormats
		{
			get { return this._unitFormats; }
			set { this._unitFormats = value ?? new UnitFormatInfo[0]; }
		}

		/// <summary>
		/// Gets or sets valid input formats.
		/// </summary>
		[XmlArrayItem("ValidInputFormat")]
		public ValidInputFormatInfo[] ValidInputFormats
		{
			get { return this._validInputFormats; }
			set { this._validInputFormats = value ?? new ValidInputFormatInfo[0]; }
		}

		/// <summary>
		/// Gets or sets imperial external unit groups.
		/// </summary>
		[XmlArrayItem("ExternalUnitGroup")]
		public ExternalUnitGroupInfo[] ImperialExternalUnitGroups
		{
			get { return this._imperialExternalUnitGroups; }
			set { this._imperialExternalUnitGroups = value ?? new ExternalUnitGroupInfo[0]; }
		}

		/// <summary>
		/// Gets or sets metric external unit groups.
		/// </summary>
		[XmlArrayItem("ExternalUnitGroup")]
		public ExternalUnitGroupInfo[] MetricExternalUnitGroups
		{
			get { return this._metricExternalUnitGroups; }
			set { this._metricExternalUnitGroups = value ?? new ExternalUnitGroupInfo[0]; }
		}

		/// <summary>
		/// Gets or sets unit schemes.
		/// </summary>
		[XmlArrayItem("UnitScheme")]
		public UnitSchemeInfo[] UnitSchemes
		{
			get { return this._unitSchemes; }
			// A missing UnitSchemes section deserializes to an empty array, not null.
			set { this._unitSchemes = value ?? new UnitSchemeInfo[0]; }
		}
	}
}
