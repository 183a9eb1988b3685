/*
 * Adapts a chart's dynamic series to IEditableGrouping. It matches the categories adapter, except
 * that colour is supported. HasColour is true, ColourExpression is the series' Colour, and the
 * colour label passed to the constructor is kept and editable here. Sorting and filter updates are
 * passed to the series and its Grouping.
 */
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Resources;
using System.Collections.Generic;

namespace LormeNix.Reporting.ViewModel.Designer
{
	public class EditableDynamicSeries : IEditableGrouping
	{
		private DesignDynamicSeries _dynamicSeries;
		private string _colourLabel;
		public EditableDynamicSeries(DesignDynamicSeries dynamicSeries, string colourLabel)
		{
			_dynamicSeries = dynamicSeries;
			_colourLabel = colourLabel;
		}

		public DesignReport ParentReport
		{
			get { return _dynamicSeries.GetDesignReport(); }
		}

		public DesignerModel.BaseDesignItem DesignItem
		{
			get { return _dynamicSeries; }
		}

		public string ScopeGroupName
		{
			get { return "SeriesGroupingScopeName"; }
		}

		public string HeaderLabel
		{
			get { return ReportingResourceHelper.GetResourceString("Chart_GroupHeader_Label"); }
		}

		public DesignExpression HeaderExpression
		{
			get { return _dynamicSeries.Label; }
		}

		public bool HasSubtotal
		{
			get { return false; }
		}

		/// <summary>
		/// The setter discards the value, so this stays false.
		/// </summary>
		public bool IsSubtotalDefined
		{
			get { return false; }
			set { }
		}

		public DesignExpression SubtotalHeaderExpression
		{
			get { return null; }
		}

		public bool IsExpressionRequired
		{
			get { return false; }
		}

		public bool HasColour
		{
			get { return true; }
		}

		/// <summary>
		/// The label lives only in this wrapper; setting it does not write to the series.
		/// </summary>
		public string ColourLabel
		{
			get { return _colourLabel; }
			set { _colourLabel = value; }
		}

		public DesignExpression ColourExpression
		{
			get { return _dynamicSeries.Colour; }
		}

		public ICollection<DesignSortBy> Sorting
		{
			get { return _dynamicSeries.Sorting; }
		}

		public DesignGrouping Grouping
		{
			get { return _dynamicSeries.Grouping; }
		}

		public void UpdateSorting(ICollection<DesignSortBy> sorting)
		{
			_dynamicSeries.UpdateSorts(sorting);
		}

		/// <summary>
		/// Filters go to the series' Grouping, while sorts in UpdateSorting go to the series
		/// itself.
		/// </summary>
		public void UpdateGroupingFilters(ICollection<DesignFilter> groupFilters)
		{
			_dynamicSeries.Grouping.UpdateFilters(groupFilters);
		}
	}
}
