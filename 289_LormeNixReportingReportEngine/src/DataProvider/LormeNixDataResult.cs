namespace LormeNix.Reporting.ReportEngine.DataProvider
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using LormeNix.Reporting.ReportEngine.DataContext;

	/// <summary>
	/// This class is used as a base class for data results of data providers that
	/// implement IOutputDataProvider.  The subclass must implement overrides for the
	/// ProcessCommand and GetRecordData methods.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This class holds typed lists of field names, types, display names, descriptions and
	/// the data of the current record. Subclasses are required to load the schema and data.
	/// </para>
	/// </remarks>
	public abstract class LormeNixDataResult
	{
		/// <summary>
		/// Gets the list of field names.
		/// </summary>
		public List<string> FieldNames
		{
			get { return _fieldNames; }
		}

		/// <summary>
		/// Get the list of field data types.
		/// </summary>
		public List<Type> FieldTypes
		{
			get { return _fieldTypes; }
		}

		/// <summary>
		/// Gets the field data.
		/// </summary>
		/// <value>The field data.</value>
		public List<object> FieldData
		{
			get { return _fieldData; }
		}

		/// <summary>
		/// Get the display name for each field.
		/// </summary>
		public List<string> FieldDisplayNames
		{
			get { return _fieldDisplayNames; }
		}

		/// <summary>
		/// Get the description of each field.
		/// </summary>
		public List<string> FieldDescriptions
		{
			get { return _fieldDescriptions; }
		}

		/// <summary>
		/// Gets or sets the current record in the state of this data result.
		/// </summary>
		/// <value>The record. -1 if no records have been loaded.</value>
		protected int CurrentRecord
		{
			get { return _currentRecord; }
			set { _currentRecord = value; }
		}

		/// <summary>
		/// Gets or sets the data provider associated with this data result.
		/// </summary>
		/// <value>The data provider.</value>
		protected IOutputDataProvider DataProvider
		{
			get { return _dataProvider; }
			set { _dataProvider = value; }
		}

		/// <summary>
		/// Constructor. Initializes the empty field lists 
		/// and sets the current row index to -1.
		/// </summary>
		/// <param name="dataProvider">The data provider associated with this data result.</param>
		protected LormeNixDataResult(IOutputDataProvider dataProvider)
		{
			_dataProvider = dataProvider;
			_fieldNames = new List<string>();
			_fieldTypes = new List<Type>();
			_fieldDisplayNames = new List<string>();
			_fieldDescriptions = new List<string>();
			_currentRecord = -1;
		}

		/// <summary>
		/// Invoked to process the command.
		/// </summary>
		/// <param name="command">Command associated with this result.</param>
		/// <param name="schemaOnly">if set to <c>true</c> [schema only].</param>
		/// <param name="currentDataSelection">The current data selection contexts being used by the report.</param>
		protected abstract void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection);

		/// <summary>
		/// Invoked to fetch each row of data from the result.
		/// </summary>
		/// <returns><c>True</c> if there is another row of data, <c>false</c> if there are no more rows.</returns>
		public abstract bool GetRecordData();

		/// <summary>
		/// Sets up the field data with an empty value for each field.
		/// </summary>
		protected void CreateEmptyData()
		{
			if (_fieldNames.Count > 0)
			{
				_fieldData = new List<object>(_fieldNames.Count);
				for (int fldCount = 0; fldCount < _fieldNames.Count; fldCount++)
				{
					FieldData.Add(null);
				}
			}
		}

		/// <summary>
		/// Holds the list of field names.
		/// </summary>
		private List<string> _fieldNames;

		/// <summary>
		/// Holds the list of field types.
		/// </summary>
		private List<Type> _fieldTypes;

		/// <summary>
		/// Holds the list of field data.
		/// </summary>
		private List<object> _fieldData;

		/// <summary>
		/// Holds the list of field display names (column headings), typically still system names.
		/// </summary>
		private List<string> _fieldDisplayNames;

		/// <summary>
		/// Holds the list of field descriptions
		/// </summary>
		private List<string> _fieldDescriptions;

		/// <summary>
		/// The current record in the result, or -1 if before the first entry (call GetRecordData)
		/// </summary>
		private int _currentRecord;

		/// <summary>
		/// The data provider object associated with this result.
		/// </summary>
		private IOutputDataProvider _dataProvider;
	}
}
