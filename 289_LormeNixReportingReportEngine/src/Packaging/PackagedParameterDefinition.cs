using LormeNix.Reporting.ReportEngine.Core;

using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.Packaging
{
	/// <summary>
	/// Describes a single report parameter that can be supplied to the meta model.
	/// </summary>
	public class PackagedParameterDefinition : ReportParameter
	{
		#region Public Methods
		/// <summary>
		/// Initializes a new instance of the <see cref="PackagedParameterDefinition"/> class.
		/// </summary>
		/// <param name="xmlString">The XML string.</param>
		public PackagedParameterDefinition( string xmlString )
			: base( null, null, XmlHelper.CreateXmlFragment( xmlString ) )
		{ }
		#endregion Public Methods

		#region Public Properties
		/// <summary>
		/// The internal name of the parameter.
		/// Use this property's value as the value of a key in the 'Job Parameters' dictionary.
		/// </summary>
		public string Name
		{
			// Name and DisplayName both return the same base value, so they are always equal.
			get	{ return base.Name.Nm; }
		}

		/// <summary>
		/// The presentation name of the parameter.
		/// </summary>
		public string DisplayName
		{
			get	{ return base.Name.Nm; }
		}

		/// <summary>
		/// The type of the value source.
		/// </summary>
		public ValueSourceType ValuesSourceType
		{
			// A parameter without valid values reports None instead of throwing on null.
			get { return ValidValues == null ? ValueSourceType.None : ValidValues.ValuesSourceType; }
		}

		/// <summary>
		/// Gets or sets the current value.
		/// </summary>
		/// <value>The current value.</value>
		public string CurrentValue
        {
			get { return _currentValue; }
			// This value is held only by this wrapper and is not written back into the base
			// parameter.
			set { _currentValue = value; }
        }

		/// <summary>
		/// Get the name of the parameter.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return Name;
		}
		#endregion Public Properties

		private string _currentValue;
    }
}
