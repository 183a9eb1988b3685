namespace LormeNix.Foundation.Units.Configuration
{
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using Utilities;

	/// <summary>
	/// Represents a unit scheme.
	/// </summary>
	public class UnitSchemeInfo
	{
		/// <summary>
		/// Represents a nullable <see cref="bool"/> value storage. This value is used to determine whether to serialize the <see cref="Metric"/> property.
		/// </summary>
		private bool? _metric;

		/// <summary>
		/// Starts at 1, so a missing OldExternalUnits attribute reads as 1, while OldUseFIE reads
		/// as 0.
		/// </summary>
		private int _oldExternalUnits = 1;

		private int _oldUseFIE;

		private string _name = string.Empty;

		private bool _default;

		private List<ExternalUnitGroupInfo> _externalUnitGroups = new List<ExternalUnitGroupInfo>();

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		[XmlAttribute]
		public string Name
		{
			get { return this._name; }
			set { this._name = value ?? string.Empty; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether metric units are used.
		/// </summary>
		[XmlAttribute]
		public bool Metric
		{
			// An unset value reads as false, but MetricSpecified stays false, so it is left out
			// when serialized.
			get { return this._metric ?? false; }
			set { this._metric = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="Metric"/> value is specified appropriately for serialization.
		/// </summary>
		[XmlIgnore]
		public bool MetricSpecified
		{
			// Follows the XmlSerializer Specified pattern; assigning Metric, even to false, makes
			// it serialize.
			get { return this._metric != null; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this is the default unit scheme.
		/// </summary>
		[XmlAttribute]
		public bool Default
		{
			get { return this._default; }
			set { this._default = value; }
		}

		/// <summary>
		/// Gets or sets the old external units.
		/// </summary>
		[XmlAttribute]
		public int OldExternalUnits
		{
			get { return this._oldExternalUnits; }
			set { this._oldExternalUnits = value; }
		}

		/// <summary>
		/// Gets or sets the old use FIE.
		/// </summary>
		[XmlAttribute]
		public int OldUseFIE
		{
			get { return this._oldUseFIE; }
			set { this._oldUseFIE = value; }
		}

		/// <summary>
		/// Gets or sets external units.
		/// </summary>
		[XmlArrayItem("ExternalUnitGroup")]
		public List<ExternalUnitGroupInfo> ExternalUnits
		{
			get { return this._externalUnitGroups; }
			// Null becomes an empty list, so the property never returns null.
			set { this._externalUnitGroups = value ?? new List<ExternalUnitGroupInfo>(); }
		}
	}
}
