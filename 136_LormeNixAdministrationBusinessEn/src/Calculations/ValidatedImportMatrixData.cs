using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Administration.BusinessEntities.Calculations
{
	/// <summary>
	/// A class to contain the validated matrix data imported from a Spreadsheet or JSON file.  Encapsylates a 'successfully' validated 
	/// user imported set of data.
	/// </summary>
	public class ValidatedImportMatrixData
	{
		private readonly AxisDataType _rowDataType;
		private readonly AxisDataType _columnDataType;
		private readonly AxisDataType? _layerDataType;

		private readonly Dictionary<int, Dictionary<int, Dictionary<int, string>>> _cellValues;

		private readonly List<string> _rowHeaders;
		private readonly List<string> _columnHeaders;
		private readonly List<string> _layerHeaders;

		private readonly int _columnCount;
		private readonly int _rowCount;
		private readonly int _layerCount;

		/// <summary>
		/// Class constructor
		/// </summary>
		/// <param name="rawData">The raw data from the imported data source.</param>
		/// <param name="matrix">The corresponding <see cref="Matrix"/> for the <paramref name="rawData"/>, packaged into a <see cref="ValidatedImportMatrixData"/> to ensure that the conversion has been vetted.</param>
		public ValidatedImportMatrixData(RawImportMatrixData rawData, Matrix matrix)
		{
			// Row and column headers are taken from the first layer only, and an empty import
			// throws here. Cell values still cover every layer.
			_rowHeaders = rawData.AllRowHeaders.First();
			_columnHeaders = rawData.AllColumnHeaders.First();
			_layerHeaders = rawData.LayerHeaders;
			// This is the raw data's own dictionary, not a copy, so changes to one show in the
			// other.
			_cellValues = rawData.AllCellValues;

			// Row and column definitions must exist. The layer type is null when the matrix has no
			// layer axis.
			_rowDataType = matrix.RowDefinition.DataType;
			_columnDataType = matrix.ColumnDefinition.DataType;
			_layerDataType = matrix.LayerDefinition?.DataType;

			// Counts are fixed at construction from the first layer's headers.
			_columnCount = _columnHeaders.Count;
			_rowCount = _rowHeaders.Count;
			_layerCount = _layerHeaders.Count;
		}

		#region Public Properties

		/// <summary>
		/// The row <see cref="AxisDataType"/> to be imported
		/// </summary>
		public AxisDataType RowDataType
		{
			get { return _rowDataType; }
		}

		/// <summary>
		/// The column <see cref="AxisDataType"/> to be imported
		/// </summary>
		public AxisDataType ColumnDataType
		{
			get { return _columnDataType; }
		}

		/// <summary>
		/// The layer <see cref="AxisDataType"/> to be imported
		/// </summary>
		public AxisDataType? LayerDataType
		{
			get { return _layerDataType; }
		}

		/// <summary>
		/// The number of columns imported from the source
		/// </summary>
		public int ColumnCount
		{
			get { return _columnCount; }
		}

		/// <summary>
		/// The number of rows imported from the source
		/// </summary>
		public int RowCount
		{
			get { return _rowCount; }
		}

		/// <summary>
		/// The number of layers imported from the source
		/// </summary>
		public int LayerCount
		{
			get { return _layerCount; }
		}

		/// <summary>
		/// The list of row headers imported from the source
		/// </summary>
		public List<String> RowHeaders
		{
			get { return _rowHeaders; }
		}

		/// <summary>
		/// The list of column headers imported from the source
		/// </summary>
		public List<String> ColumnHeaders
		{
			get { return _columnHeaders; }
		}

		/// <summary>
		/// The list of layer headers imported from the source
		/// </summary>
		public List<String> LayerHeaders
		{
			get { return _layerHeaders; }
		}

		/// <summary>
		/// Each outer <see cref="Dictionary{Int32,Dictionary{Int32,Dictionary{Int32,String}}}" /> represents a layer
		/// Each middle <see cref="Dictionary{Int32,Dictionary{Int32,String}}" /> represents a row for a layer
		/// Each inner <see cref="Dictionary{Int32,String}" /> represents a column for a row / layer pairing
		/// </summary>
		public Dictionary<int, Dictionary<int, Dictionary<int, string>>> CellValues
		{
			get { return _cellValues; }
		}

		#endregion Public Properties
	}
}
