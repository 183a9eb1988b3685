/*
 * Adapts chart dynamic categories to IEditableGrouping. The label, sorting and grouping come from
 * the wrapped categories. The subtotal and colour members return fixed false or null, and their
 * setters discard values. Sorting updates go to the categories themselves, and filter updates go
 * to their Grouping.
 */
using LormeNix.Reporting.BusinessEntities.DesignLayout;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Resources;
using System.Collections.Generic;

namespace LormeNix.Reporting.ViewModel.Designer
{
	public class EditableDynamicCategories : IEditableGrouping
	{
		private DesignDynamicCategories _dynamicCategories;
		public EditableDynamicCategories(DesignDynamicCategories dynamicCategories)
		{
			_dynamicCategories = dynamicCategories;
		}

		public DesignReport ParentReport
		{
			get { return _dynamicCategories.GetDesignReport(); }
		}

		public DesignerModel.BaseDesignItem DesignItem
		{
			get { return _dynamicCategories; }
		}

		public string ScopeGroupName
		{
			get { return "CategoryGroupingScopeName"; }
		}

		public string HeaderLabel
		{
			get { return ReportingResourceHelper.GetResourceString("Chart_GroupHeader_Label"); }
		}

		public DesignExpression HeaderExpression
		{
			get { return _dynamicCategories.Label; }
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
			get { return false; }
		}

		/// <summary>
		/// No colour applies here: the getter returns null and assignments are dropped.
		/// </summary>
		public string ColourLabel
		{
			get { return null; }
			set { }
		}

		public DesignExpression ColourExpression
		{
			get { return null; }
		}

		public ICollection<DesignSortBy> Sorting
		{
			get { return _dynamicCategories.Sorting; }
		}

		public DesignGrouping Grouping
		{
			get { return _dynamicCategories.Grouping; }
		}

		public void UpdateSorting(ICollection<DesignSortBy> sorting)
		{
			_dynamicCategories.UpdateSorts(sorting);
		}

		/// <summary>
		/// Filters are applied to the grouping object, while sorts in UpdateSorting go to the
		/// categories.
		/// </summary>
		public void UpdateGroupingFilters(ICollection<DesignFilter> groupFilters)
		{
			_dynamicCategories.Grouping.UpdateFilters(groupFilters);
		}
	}
}
