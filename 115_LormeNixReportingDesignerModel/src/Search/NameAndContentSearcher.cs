/*
 * Finds design items whose layout name matches, or whose textbox Value or data region or subreport
 * NoRows expression matches, through three shared instances: names and content, names only, or
 * content only. Search keeps one name result and one content result per item, keyed by item, and
 * records the order in which items first matched. GetResults appends these to the base list in
 * that order, name before content for each item. Because each GetResults call appends them again
 * and the instances are static, ClearResults is needed between searches and between repeated
 * GetResults calls.
 */
namespace LormeNix.Reporting.DesignerModel.Search
{
	using System.Collections.Generic;

	using LormeNix.Reporting.DesignerModel.Facade;
	using LormeNix.Reporting.DesignerModel.Layout;

	/// <summary>
	/// NameAndContentSearcher is a singleton that provides pre-configured searchers.
	/// </summary>
	public class NameAndContentSearcher : BaseSearcher
	{
		#region Private Variables
		private static NameAndContentSearcher _findNameAndContentInstance;
		private static NameAndContentSearcher _findNameInstance;
		private static NameAndContentSearcher _findContentInstance;

		/// <summary>
		/// Order in which items first matched; GetResults walks this list.
		/// </summary>
		private List<VisualDesignItem> _matchedItems;
		private Dictionary<VisualDesignItem, SearchResult> _nameResults;
		private Dictionary<VisualDesignItem, SearchResult> _contentResults;
		private bool _findNames;
		private bool _findContent;
		#endregion
		#region Constructors

		static NameAndContentSearcher()
		{
			_findNameAndContentInstance = new NameAndContentSearcher(true, true);
			_findNameInstance = new NameAndContentSearcher(true, false);
			_findContentInstance = new NameAndContentSearcher(false, true);
		}

		private NameAndContentSearcher(bool findNames, bool findContent)
		{
			_findNames = findNames;
			_findContent = findContent;
			_matchedItems = new List<VisualDesignItem>();
			_nameResults = new Dictionary<VisualDesignItem, SearchResult>();
			_contentResults = new Dictionary<VisualDesignItem, SearchResult>();
		}

		#endregion
		#region Public Properties

		/// <summary>
		/// Instance for searching names and content
		/// </summary>
		public static NameAndContentSearcher FindNameAndContentInstance
		{
			get { return _findNameAndContentInstance; }
		}

		/// <summary>
		/// Instance for searching names
		/// </summary>
		public static NameAndContentSearcher FindNameInstance
		{
			get { return _findNameInstance; }
		}

		/// <summary>
		/// Instance for searching content
		/// </summary>
		public static NameAndContentSearcher FindContentInstance
		{
			get { return _findContentInstance; }
		}

		#region public methods

		/// <summary>
		/// Both dictionaries are checked before either is written, so an item is listed once even
		/// when it matches on name and content; this must therefore run before the result is
		/// stored.
		/// </summary>
		private void AddToMatchedItems(VisualDesignItem item)
		{
			if (!_nameResults.ContainsKey(item) &&
				!_contentResults.ContainsKey(item))
				_matchedItems.Add(item);
		}

		/// <summary>
		/// A null property name and value is the call for the item itself, where the name is
		/// tested; content is tested only for the Value property of textboxes and the NoRows
		/// property of data regions and subreports.
		/// </summary>
		public override void Search(VisualDesignItem item, string propertyName, object property)
		{
			// Check for name search result
			if (_findNames && propertyName == null && property == null)
			{
				LayoutDesignItem layoutItem = item as LayoutDesignItem;
				if (layoutItem != null && FindContext.IsMatching(layoutItem.Name))
				{
					AddToMatchedItems(item);
					// Indexer assignment keeps only the latest name match for an item. Context is
					// applied now, so the result carries the context values set at this call, not
					// those present when GetResults runs.
					_nameResults[item] = ApplyResultContext(new SearchResult(item, FindContext.SearchText, layoutItem.Name));
				}
			}

			// Check for content search result
			if (_findContent && (
				(propertyName == "Value" && item is DesignTextbox) ||
				(propertyName == "NoRows" && (item is DesignDataRegion || item is DesignSubreport))))
			{
				DesignExpression expression = property as DesignExpression;
				if (expression != null && FindContext.IsMatching(expression.Expression))
				{
					AddToMatchedItems(item);
					// A later content match on the same item replaces the earlier one; for
					// example, a data region matching on NoRows twice keeps only the second
					// result.
					_contentResults[item] = ApplyResultContext(new SearchResult(item, FindContext.SearchText, expression.Expression, propertyName));
				}
			}
		}

		public override List<SearchResult> GetResults()
		{
			foreach (VisualDesignItem item in _matchedItems)
			{
				// These results already received context in Search, so they are added without
				// applying it again.
				if (_findNames && _nameResults.ContainsKey(item))
					AddResultWithoutContext(_nameResults[item]);

				if (_findContent && _contentResults.ContainsKey(item))
					AddResultWithoutContext(_contentResults[item]);
			}

			return base.GetResults();
		}

		public override void ClearResults()
		{
			_matchedItems.Clear();
			_nameResults.Clear();
			_contentResults.Clear();

			base.ClearResults();
		}

		#endregion
		#endregion
	}
}
