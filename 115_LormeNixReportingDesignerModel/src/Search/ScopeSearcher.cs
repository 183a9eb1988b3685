/*
 * Finds scope names that match the find text. These include data region names with their dataset
 * names, list and table group names, chart titles, table group and row or column grouping names,
 * report parameter dataset references, and scope names referenced from expressions. Data regions
 * go through one branch keyed by property name, and every other item goes through the second
 * branch. One shared instance serves all callers, so FindContext must be set before Search.
 */
namespace LormeNix.Reporting.DesignerModel.Search
{
	using LormeNix.Reporting.DesignerModel.Facade;
	using LormeNix.Reporting.DesignerModel.Layout;

	public class ScopeSearcher : BaseSearcher
	{
		#region Private Variables

		private static ScopeSearcher _instance;

		#endregion

		#region Constructors

		static ScopeSearcher()
		{
			_instance = new ScopeSearcher();
		}
		
		private ScopeSearcher()
		{

		}
		
		#endregion

		#region Public Properties

		/// <summary>
		/// Singleton instance
		/// </summary>
		public static ScopeSearcher Instance
		{
			get { return _instance; }
		}

		#endregion

		#region Public Overrides

		public override void Search(VisualDesignItem item, string propertyName, object property)
		{
			DesignDataRegion dataRegion = item as DesignDataRegion;
			if (dataRegion != null)
			{
				// A null name and value is the call for the data region itself, so its own name is
				// compared.
				if (propertyName == null && property == null)
				{
					// Search against name first if it is a DesignDataRegion marker
					if (FindContext.IsMatching(dataRegion.Name))
						AddResultWithContext(new SearchResult(item, FindContext.SearchText, dataRegion.Name));
				}
				else if (propertyName == "DataSetName")
				{
					// Just do a plain string search on the dataset name
					if (FindContext.IsMatching(property.ToString()))
						AddResultWithContext(new SearchResult(item, FindContext.SearchText, property.ToString()));
				}
				else if ((propertyName == "ListGrouping" && item is DesignList) || (propertyName == "RowGrouping" && item is DesignTable))
				{
					// List and Table may have a group with a name
					string groupName = property as string;
					// The group name must arrive as a string; a value of any other type becomes
					// null and is skipped.
					if (!string.IsNullOrEmpty(groupName) && FindContext.IsMatching(groupName))
						AddResultWithContext(new SearchResult(item, FindContext.SearchText, groupName, propertyName));
				}
				else if (propertyName == "ChartTitle" && item is DesignChart)
				{
					// Chart has a title property
					string chartTitle = property as string;
					if (!string.IsNullOrEmpty(chartTitle) && FindContext.IsMatching(chartTitle))
						AddResultWithContext(new SearchResult(item, FindContext.SearchText, chartTitle, propertyName));
				}
			}
			else
			{
				// These group items are not data regions, so they are tested here; like the data
				// region name result, this result carries no property name, so its display text
				// shows only the item name.
				if (propertyName == "Name" && ((item is DesignTableGroup) || (item is DesignRowGrouping) || (item is DesignColumnGrouping)))
				{
					// Table Groups have name
					string groupName = property as string;
					if (!string.IsNullOrEmpty(groupName) && FindContext.IsMatching(groupName))
						AddResultWithContext(new SearchResult(item, FindContext.SearchText, groupName));
				}
				else if (propertyName == "DesignReportParameters" &&
					(item is DesignReport && property is DesignDataSetReference))
				{
					// Report parameters, just do a plain string search on DataSetReference name
					DesignDataSetReference dataSetReference = (DesignDataSetReference)property;
					if (FindContext.IsMatching(dataSetReference.DataSetName))
						AddResultWithContext(new SearchResult(item, FindContext.SearchText, dataSetReference.DataSetName, propertyName));
				}
				else
				{
					// Check for scope names referenced by expressions
					DesignExpression expression = property as DesignExpression;
					// Expression scope references are tested only for items that are not data
					// regions; a data region's expressions are not examined by this searcher.
					if (expression != null && expression.ReferencedScopeNames != null)
					{
						foreach (string scopeName in expression.ReferencedScopeNames)
						{
							if (FindContext.IsMatching(scopeName))
							{
								// The whole expression text is reported, not the scope name, and
								// the loop stops at the first matching scope; an expression that
								// references "A" and "AB", searched for "A", gives one result.
								AddResultWithContext(new SearchResult(item, FindContext.SearchText, expression.Expression, propertyName));
								break;
							}
						}
					}
				}
			}
		}

		#endregion
	}
}
