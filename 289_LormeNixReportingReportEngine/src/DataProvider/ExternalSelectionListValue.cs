namespace LormeNix.Reporting.ReportEngine.DataProvider
{
	/// <summary>
	/// This class supports the external data providers that are external to this DLL.
	/// It provides a way for external data providers to convey the list of named parameter
	/// values without exposing internal types.  This is the value part.  For each named
	/// parameter there may be one or more values.
	/// </summary>
	public class ExternalSelectionListValue
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="name">Unique identifier for this value.</param>
		/// <param name="displayName">The parameter value displayed in the UI.</param>
		/// <param name="value">The value of the parameter.</param>
		public ExternalSelectionListValue(string name, string displayName, object value)
		{
			_name = name;
			_displayName = displayName;
			_value = value;
		}

		/// <summary>
		/// Unique ID for this parameter value.
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// The parameter value displayed in the UI.
		/// </summary>
		public string DisplayName
		{
			get { return _displayName; }
		}

		/// <summary>
		/// The parameter value.
		/// </summary>
		public object Value
		{
			get { return _value; }
		}

		/// <summary>
		/// Holds the unique ID of the value.
		/// </summary>
		private string _name;

		/// <summary>
		/// Holds the display name of the value.
		/// </summary>
		private string _displayName;

		/// <summary>
		/// Holds the value.
		/// </summary>
		private object _value;
	}
}
