namespace LormeNix.Reporting.ReportEngine.DataProvider
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

	/// <summary>
	/// Provide a description of a data set in a report.
	/// </summary>
	public class DataSetDescriptor
	{
		/// <summary>
		/// Gets or sets the dataset name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return _name; }
			internal set { _name = value; }
		}

		/// <summary>
		/// Gets or sets the name of the data source used by this data set.
		/// </summary>
		/// <value>The name of the data source.</value>
		public string DataSourceName
		{
			get { return _dataSourceName; }
			internal set { _dataSourceName = value; }
		}

		/// <summary>
		/// Gets or sets the data provider for this data set.
		/// </summary>
		/// <value>The data provider.</value>
		public string DataProvider
		{
			get { return _dataProvider; }
			internal set { _dataProvider = value; }
		}

		/// <summary>
		/// Gets or sets the connection string for the data set.
		/// </summary>
		/// <value>The connection string.</value>
		public string ConnectionString
		{
			get { return _connectionString; }
			internal set { _connectionString = value; }
		}

		/// <summary>
		/// Gets or sets the command text of the data set.
		/// </summary>
		/// <value>The command text.</value>
		public string CommandText
		{
			get { return _commandText; }
			internal set { _commandText = value; }
		}

		/// <summary>
		/// Gets the field descriptors.
		/// </summary>
		/// <value>The fields.</value>
		public IReadOnlyList<FieldDescriptor> Fields
		{
			get
			{
				// Create the read-only wrapper on first use.
				if (_readOnlyFields == null)
					_readOnlyFields = _fields.AsReadOnly();
				return _readOnlyFields;
			}
		}

		/// <summary>
		/// Internal API: Adds a field.
		/// </summary>
		/// <param name="fieldDescriptor">The field descriptor.</param>
		internal void AddField(FieldDescriptor fieldDescriptor)
		{
			_fields.Add(fieldDescriptor);
		}

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="DataSetDescriptor"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		public DataSetDescriptor(string name)
		{
			_name = name;
			_fields = new List<FieldDescriptor>();
		}
		#endregion

		#region Member variables
		/// <summary>
		/// Holds the name.
		/// </summary>
		string _name;

		/// <summary>
		/// Holds the name of the data source associated with this descriptor.
		/// </summary>
		string _dataSourceName;

		/// <summary>
		/// Holds the name of data provider.
		/// </summary>
		string _dataProvider;

		/// <summary>
		/// Holds the connection string.
		/// </summary>
		string _connectionString;

		/// <summary>
		/// Holds the command text.
		/// </summary>
		string _commandText;

		/// <summary>
		/// Holds the set of field descriptors.
		/// </summary>
		List<FieldDescriptor> _fields;

		/// <summary>
		/// Holds the read-only collection of field descriptors.
		/// </summary>
		ReadOnlyCollection<FieldDescriptor> _readOnlyFields;
		#endregion

	}
}
