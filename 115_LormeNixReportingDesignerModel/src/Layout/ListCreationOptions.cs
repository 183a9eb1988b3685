/*
 * Holds the settings for creating a flow list: name, dataset, fields, labels, flow direction,
 * repeat sizes, sorting, filtering and grouping. The constructor gives every field except the two
 * grouping page-break expressions a starting value. Names are empty strings, labels are off and
 * use the FieldName style, vertical orientation is off, flow runs LeftRight, and both repeat sizes
 * are "0pt". The six collections are each created once and exposed through get-only properties, so
 * callers add items to the existing lists rather than replacing them. GroupingPageBreakAtStart and
 * GroupingPageBreakAtEnd stay null until a caller assigns them.
 */
using System;

namespace LormeNix.Reporting.DesignerModel.Layout
{
    using System.Collections.Generic;

    using LormeNix.Reporting.DesignerModel.Facade;
	using LormeNix.Reporting.ReportEngine.Core;

	/// <summary>
	/// Configures creation of a design <see cref="DesignFlowList"/>.
	/// </summary>
    public class ListCreationOptions
    {
		#region Private Fields Region
		private string _name;
		private string _dataSetName;
        private List<DesignField> _fields;
		private Boolean _addLabels;
		private DesignDataRegion.LabelStyle _labelStyle;
        private List<DesignSortBy> _sorts;
        private string _groupingName;
        private List<DesignGroupExpression> _groupExpressions;
        private List<DesignFilter> _groupFilterExpressions;
        private List<DesignFilter> _filters;
		private Boolean _applyVerticalOrientation;
		private FlowListDirectionEnum _flowDirection;
		/// <summary>
		/// Repeat sizes are kept as size strings with a unit, starting at "0pt", not as numbers.
		/// </summary>
		private string _repeatWidth;
		private string _repeatHeight;
        private DesignExpression _groupingPageBreakAtStart;
        private DesignExpression _groupingPageBreakAtEnd;
		#endregion
		#region Constructor
		public ListCreationOptions()
		{
		    // Starting with empty strings rather than null means Name and DataSetName can be read
		    // without a null check until a caller sets them to null.
		    _name = String.Empty;
		    _dataSetName = String.Empty;
		    _fields = new List<DesignField>();
		    _addLabels = false;
		    _labelStyle = DesignDataRegion.LabelStyle.FieldName;
		    _applyVerticalOrientation = false;
		    _flowDirection = FlowListDirectionEnum.LeftRight;
		    _repeatWidth = "0pt";
		    _repeatHeight = "0pt";
		    _sorts = new List<DesignSortBy>();
		    _filters = new List<DesignFilter>();
		    _groupingName = String.Empty;
		    _groupExpressions = new List<DesignGroupExpression>();
		    // No default is given for the grouping page-break expressions, so they stay null here.
		    _groupFilterExpressions = new List<DesignFilter>();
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
            // There is no setter; the list created in the constructor is the one the caller fills.
            get { return _fields; }
        }

		public Boolean AddLabels
		{
			get { return _addLabels; }
			set { _addLabels = value; }
		}

		public DesignDataRegion.LabelStyle LabelStyle
		{
			get { return _labelStyle; }
			set { _labelStyle = value; }
		}

		public Boolean ApplyVerticalOrientation
		{
			get { return _applyVerticalOrientation; }
			set { _applyVerticalOrientation = value; }
		}

		public FlowListDirectionEnum FlowDirection
		{
			get { return _flowDirection; }
			set { _flowDirection = value; }
		}

		public string RepeatWidth
		{
			get { return _repeatWidth; }
			set { _repeatWidth = value; }
		}

		public string RepeatHeight
		{
			get { return _repeatHeight; }
			set { _repeatHeight = value; }
		}

        public List<DesignSortBy> Sorts
        {
            // Get-only like Fields; sort entries are added to this list in place.
            get { return this._sorts; }
        }

        public List<DesignFilter> Filters
        {
            get { return this._filters; }
        }

        public string GroupingName
        {
            get { return this._groupingName; }
            set { this._groupingName = value; }
        }

        /// <summary>
        /// Grouping expressions and grouping filters are separate lists from the list-level Sorts
        /// and Filters.
        /// </summary>
        public List<DesignGroupExpression> GroupingExpressions
        {
            get { return this._groupExpressions; }
        }

        public List<DesignFilter> GroupingFilters
        {
            get { return this._groupFilterExpressions; }
        }

        // Grouping properties
        public DesignExpression GroupingPageBreakAtStart
        {
            get { return this._groupingPageBreakAtStart; }
            set { this._groupingPageBreakAtStart = value; }
        }
        public DesignExpression GroupingPageBreakAtEnd
        {
            get { return this._groupingPageBreakAtEnd; }
            set { this._groupingPageBreakAtEnd = value; }
        }
		#endregion
	}
}
