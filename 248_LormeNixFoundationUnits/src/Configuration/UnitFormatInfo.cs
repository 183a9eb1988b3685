namespace LormeNix.Foundation.Units.Configuration
{
	using System.Xml.Serialization;
	using Utilities;

	/// <summary>
	/// Represents a unit format.
	/// </summary>
	public class UnitFormatInfo
	{
		private string _id = string.Empty;

		private string _formatString = string.Empty;

		private string _unitFormatProvider = string.Empty;

		/// <summary>
		/// Defaults to false, so a format is the default only when the XML sets it.
		/// </summary>
		private bool _default;

		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		[XmlAttribute]
		public string Id
		{
			get { return this._id; }
			// Null is stored as an empty string, so an empty Id means none was given.
			set { this._id = value ?? string.Empty; }
		}

		/// <summary>
		/// Gets or sets the format string.
		/// </summary>
		[XmlAttribute]
		public string FormatString
		{
			get { return this._formatString; }
			set { this._formatString = value ?? string.Empty; }
		}

		/// <summary>
		/// Gets or sets the unit format provider.
		/// </summary>
		[XmlAttribute]
		public string UnitFormatProvider
		{
			get { return this._unitFormatProvider; }
			// Empty when no provider attribute is present.
			set { this._unitFormatProvider = value ?? string.Empty; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this should be the default option for a given scheme.
		/// </summary>
		[XmlAttribute]
		public bool Default
		{
			get { return this._default; }
			set { this._default = value; }
		}
	}
}
