/*
 * Abstract base for searchers that a caller drives by calling Search for each design item and
 * property, with matches gathered in a private result list. Subclasses read the options from
 * FindContext, so it has to be set before Search on any searcher that compares text. A shared
 * dictionary of context values is copied into each result that goes through AddResultWithContext
 * or ApplyResultContext. Callers therefore set context values before the matching Search call and
 * replace or remove them afterwards.
 */
namespace LormeNix.Reporting.DesignerModel.Search
{
	using System.Collections.Generic;

	public abstract class BaseSearcher
	{
		#region Private Variables

		private FindContext _findContext;
		private Dictionary<string, string> _resultContextData;
		private readonly List<SearchResult> _searchResults;

		#endregion

		/// <summary>
		/// The keys of the context values a result carries, by their names.
		/// </summary>
		public enum ResultContext
		{
			CollectionItemName,
			DataSetName
		}

		#region Public Properties

		public FindContext FindContext
		{
			get { return _findContext; }
			set { _findContext = value; }
		}

		#endregion

		#region Public Methods

		public abstract void Search(VisualDesignItem item, string propertyName, object property);

		public virtual List<SearchResult> GetResults()
		{
			// Returns a new list, so callers can change it without touching the stored results;
			// the SearchResult objects themselves are shared with it.
			return new List<SearchResult>(_searchResults);
		}

		public virtual void ClearResults()
		{
			_searchResults.Clear();
		}

		public void AddResultContextValue(string valueKey, string value)
		{
			// An existing key keeps its first value; ReplaceResultContextValue is the way to
			// overwrite it.
			if (!_resultContextData.ContainsKey(valueKey))
				_resultContextData.Add(valueKey, value);
		}

		public void ReplaceResultContextValue(string valueKey, string value)
		{
			_resultContextData[valueKey] = value;
		}

		public bool TryRemoveResultContextValue(string valueKey)
		{
			return _resultContextData.Remove(valueKey);
		}

		#endregion

		#region Constructors

		protected BaseSearcher()
		{
			_searchResults = new List<SearchResult>();
			_resultContextData = new Dictionary<string, string>();
		}

		#endregion

		protected void AddResultWithContext(SearchResult result)
		{
			ApplyResultContext(result);
			_searchResults.Add(result);
		}

		protected void AddResultWithoutContext(SearchResult result)
		{
			_searchResults.Add(result);
		}

		/// <summary>
		/// The context is copied onto the result only when at least one value is set; with an empty
		/// context the result's ResultContext stays as it was.
		/// </summary>
		protected SearchResult ApplyResultContext(SearchResult result)
		{
			result.AddResultContextData(_resultContextData);
			return result;
		}
	}
}
