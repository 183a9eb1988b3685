/*
 * Holds the settings for creating a new matrix: name, dataset, filters, the textboxes for the
 * corner, cell, group headers and subtotal headers, row and column grouping, sorting, and a style.
 * Only Filters is given a value in the constructor, as an empty list exposed through a get-only
 * property, so filters are added to that list in place. Every other member, including both string
 * names, is null until a caller sets it, so any reader of these options must handle null.
 * RowSorting and ColumnSorting have setters and may be replaced with any ICollection, including
 * null.
 */
namespace LormeNix.Reporting.DesignerModel.Layout
{
	using System.Collections.Generic;
	using LormeNix.Reporting.DesignerModel.Facade;

	/// <summary>
	/// Exposes the available options for creating a new Matrix.
	/// </summary>
	public class MatrixCreationOptions
	{
	    #region Private Fields Region
		private string _name;
		private string _dataSetName;
        /// <summary>
        /// Filters is the only member created in the constructor, and it has no setter, so it is
        /// never null.
        /// </summary>
        private List<DesignFilter> _filters;
		private DesignTextbox _cornerItem;
		private DesignTextbox _cellItem;
		private DesignGrouping _rowGrouping;
		private DesignGrouping _columnGrouping;
        private ICollection<DesignSortBy> _rowSorting;
        private ICollection<DesignSortBy> _columnSorting;
		private DesignTextbox _rowSubtotalHeader;
		private DesignTextbox _columnSubtotalHeader;
		private DesignTextbox _rowGroupHeader;
		private DesignTextbox _columnGroupHeader;
		private DesignStyle _style;
		#endregion
		#region Properties Region
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string DataSetName
		{
			get { return _dataSetName; }
			set { _dataSetName = value; }
		}

        public List<DesignFilter> Filters
        {
            get { return this._filters; }
        }

		public DesignTextbox CornerItem
		{
			get { return _cornerItem; }
			set { _cornerItem = value; }
		}

		public DesignTextbox CellItem
		{
			get { return _cellItem; }
			set { _cellItem = value; }
		}

        /// <summary>
        /// Unlike Filters, both sorting collections are null by default and can be replaced
        /// wholesale.
        /// </summary>
        public ICollection<DesignSortBy> RowSorting
        {
            get { return this._rowSorting; }
            set { this._rowSorting = value; }
        }

        public ICollection<DesignSortBy> ColumnSorting
        {
            get { return this._columnSorting; }
            set { this._columnSorting = value; }
        }

		public DesignGrouping RowGrouping
		{
			get { return _rowGrouping; }
			set { _rowGrouping = value; }
		}

		public DesignGrouping ColumnGrouping
		{
			get { return _columnGrouping; }
			set { _columnGrouping = value; }
		}

		public DesignTextbox RowGroupHeader
		{
			get { return _rowGroupHeader; }
			set { _rowGroupHeader = value; }
		}

		public DesignTextbox ColumnGroupHeader
		{
			get { return _columnGroupHeader; }
			set { _columnGroupHeader = value; }
		}

		public DesignTextbox RowSubtotalHeader
		{
			get { return _rowSubtotalHeader; }
			set { _rowSubtotalHeader = value; }
		}

		public DesignTextbox ColumnSubtotalHeader
		{
			get { return _columnSubtotalHeader; }
			set { _columnSubtotalHeader = value; }
		}

		/// <summary>
		/// Null unless set; nothing here supplies a default style.
		/// </summary>
		public DesignStyle Style
		{
			get { return _style; }
			set { _style = value; }
		}
		#endregion
		/// <summary>
		/// Initializes a new instance of the <see cref="MatrixCreationOptions"/> class.
		/// </summary>
		public MatrixCreationOptions()
		{
            this._filters = new List<DesignFilter>();
		}
	}
}
