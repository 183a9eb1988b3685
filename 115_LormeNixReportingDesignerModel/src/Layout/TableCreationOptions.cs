/*
 * Holds the settings for creating a table on top of ContainerCreationOptions. The constructor sets
 * Name and DataSetName to empty strings and LabelStyle to FieldName. Fields, Sorts and Filters
 * start as empty lists behind get-only properties, so callers fill them in place rather than
 * replacing them.
 */
namespace LormeNix.Reporting.DesignerModel.Layout
{
    using System;
    using System.Collections.Generic;
    using LormeNix.Reporting.DesignerModel.Facade;

    public class TableCreationOptions : ContainerCreationOptions
    {
		#region Private Fields Region
		private string _name;
		private string _dataSetName;
        private List<DesignField> _fields;
		private DesignDataRegion.LabelStyle _labelStyle;
        private List<DesignSortBy> _sorts;
        private List<DesignFilter> _filters;
		#endregion
		#region Constructor
		public TableCreationOptions()
		{
		    _name = String.Empty;
		    _dataSetName = String.Empty;
		    _fields = new List<DesignField>();
		    // FieldName is the same starting label style that ListCreationOptions uses.
		    _labelStyle = DesignDataRegion.LabelStyle.FieldName;
		    _sorts = new List<DesignSortBy>();
		    _filters = new List<DesignFilter>();
		}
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

        /// <summary>
        /// Gets the fields.
        /// </summary>
        /// <value>The fields.</value>
        public List<DesignField> Fields
        {
            get { return _fields; }
        }

		public DesignDataRegion.LabelStyle LabelStyle
		{
			get { return _labelStyle; }
			set { _labelStyle = value; }
		}

        public List<DesignSortBy> Sorts
        {
            get { return this._sorts; }
        }

        public List<DesignFilter> Filters
        {
            get { return this._filters; }
        }

		#endregion
    }
}
