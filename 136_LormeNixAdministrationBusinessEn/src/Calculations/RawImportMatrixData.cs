using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace LormeNix.Administration.BusinessEntities.Calculations
{
	/// <summary>
	/// A class to contain the raw matrix data imported from a Spreadsheet or JSON file.  
	/// Each level represents a sub classification of the original imported data. It also
	/// associates the column, row and layer headers with their respective selection items.
	/// </summary>
	public class RawImportMatrixData
	{
		private readonly List<List<string>> _allColumnHeaders = new List<List<string>>();
		private readonly List<List<string>> _allRowHeaders = new List<List<string>>();
		private readonly List<string> _layerHeaders = new List<string>();

		//Outer Dictionary Key -- Layer Header (0-based) Uses Dictionary instead of List to preserve 0 - based counting throughout imported matrix data.
		//Middle Dictionary Key -- Row Header (0-based)
		//Inner Dictionary Key -- Column Header (0-based)
		//Inner Dictionary Value -- String value of the selection associated with the coordinates described above.
		private readonly Dictionary<int, Dictionary<int, Dictionary<int, string>>> _allCellValues = new Dictionary<int, Dictionary<int, Dictionary<int, string>>>();

		/// <summary>
		/// Class constructor
		/// </summary>
		/// <param name="dataTables">A list of DataTables created from parsing an imported spreadsheet file, or from a JSON file. Each DataTable represents a Layer.</param>
		public RawImportMatrixData(List<DataTable> dataTables)
		{
			PopulateHeadersAndCellValues(dataTables);
		}

		#region Public Properties

		/// <summary>
		/// Each inner <see cref="List{String}" /> represents the column headers for a layer
		/// </summary>
		public List<List<string>> AllColumnHeaders
		{
			get { return _allColumnHeaders; }
		}

		/// <summary>
		/// Each inner <see cref="List{String}" /> represents the row headers for a layer
		/// </summary>
		public List<List<string>> AllRowHeaders
		{
			get { return _allRowHeaders; }
		}

		/// <summary>
		/// The layer headers for the matrix
		/// </summary>
		public List<string> LayerHeaders
		{
			get { return _layerHeaders; }
		}

		/// <summary>
		/// Each outer <see cref="Dictionary{Int32,Dictionary{Int32,Dictionary{Int32,String}}}" />
		/// represents a layer
		/// Each middle <see cref="Dictionary{Int32,Dictionary{Int32,String}}" />
		/// represents a row for a layer
		/// Each inner <see cref="Dictionary{Int32,String}" />
		/// represents a column for a row / layer pairing
		/// </summary>
		public Dictionary<int, Dictionary<int, Dictionary<int, string>>> AllCellValues
		{
			get { return _allCellValues; }
		}
		#endregion Public Properties

		#region Private Methods

		private void PopulateHeadersAndCellValues(List<DataTable> dataTables)
		{
			var layerCounter = 0;
			foreach (var dataTable in dataTables)
			{
				PopulateLayerHeaders(dataTable);
				PopulateColumnHeaders(dataTable);
				PopulateRowHeaders(dataTable);
				// layerCounter is the key into AllCellValues and matches the index of the same
				// layer in the header lists.
				PopulateCellValues(dataTable, layerCounter);

				layerCounter++;
			}
		}

		private void PopulateLayerHeaders(DataTable dataTable)
		{
			_layerHeaders.Add(dataTable.TableName);
		}

		//Outer Dictionary Key -- Layer Counter (0 based)
		//Middle Dictionary Key -- Row Counter (0-based)
		//Inner Dictionary Key -- Column Counter (0-based)
		//Inner Dictionary Value -- String value of the selection associated with the coordinates described above.
		private void PopulateCellValues(DataTable dataTable, int layerKey)
		{
			// Row 0 is the header row. A table without rows throws here, and its width gives the
			// column count.
			var columnCount = dataTable.Rows[0].ItemArray.Length;
			var rowCount = dataTable.Rows.Count;

			var layerCellValues = new Dictionary<int, Dictionary<int, string>>();
			_allCellValues.Add(layerKey, layerCellValues);
			// Loops start at 1 to skip the header row and header column, and keys shift down by
			// one. For example, table row 3, column 2 is stored at key [2][1].
			for (var rowCounter = 1; rowCounter < rowCount; rowCounter++)
			{
				var rowCellValues = new Dictionary<int, string>();
				layerCellValues.Add(rowCounter - 1, rowCellValues);
				for (var columnCounter = 1; columnCounter < columnCount; columnCounter++)
				{
					rowCellValues.Add(columnCounter - 1, dataTable.Rows[rowCounter][columnCounter].ToString());
				}
			}
		}

		private void PopulateRowHeaders(DataTable dataTable)
		{
			var rowCount = dataTable.Rows.Count;
			var rowHeaders = new List<string>();
			for (var i = 1; i < rowCount; i++)
			{
				// Column 0 of each data row holds the row header.
				rowHeaders.Add(dataTable.Rows[i][0].ToString());
			}
			_allRowHeaders.Add(rowHeaders);
		}

		private void PopulateColumnHeaders(DataTable dataTable)
		{
			var columnHeaders = dataTable.Rows[0].ItemArray.Select(i => i.ToString()).ToList();
			// The first header cell is the corner above the row headers, so it is dropped.
			columnHeaders.RemoveAt(0);
			_allColumnHeaders.Add(columnHeaders);
		}

		#endregion Private Methods
	}
}
