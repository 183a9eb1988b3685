/*
 * Holds one fixed set of find options and decides whether a candidate string matches them;
 * searchers call IsMatching on every piece of text they test.
 */
namespace LormeNix.Reporting.DesignerModel.Search
{
	using System;

	using LormeNix.Reporting.BusinessManagers;
	using LormeNix.Reporting.DesignerModel.Layout;
	using LormeNix.Reporting.DesignerModel.Facade;

	public class FindContext
	{
		private string _searchText;
		private string _upperCaseSearchText;
		private bool _matchWholeText;
		private bool _isCaseSensitive;
		private bool _ignoreDefaultPropertyValues;

		#region Public Properties

		public string SearchText
		{
			get { return _searchText; }
		}

		public bool HasSearchText
		{
			get { return !string.IsNullOrEmpty(_searchText); }
		}

		public bool IgnoreDefaultPropertyValues
		{
			get { return _ignoreDefaultPropertyValues; }
		}

		#endregion

		#region Public Methods

		public FindContext(string matchText, bool matchWholeText, bool isCaseSensitive, bool ignoreDefaultPropertyValues)
		{
			_searchText = matchText;
			// Upper-cased once here, so case-insensitive calls to IsMatching reuse it; matchText
			// must not be null, or this call throws.
			_upperCaseSearchText = matchText.ToUpperInvariant();
			_matchWholeText = matchWholeText;
			_isCaseSensitive = isCaseSensitive;
			_ignoreDefaultPropertyValues = ignoreDefaultPropertyValues;
		}

		/// <summary>
		/// Null or empty source never matches. Example: search text "tot", case-insensitive, not
		/// whole-text: "Total" becomes "TOTAL", which contains "TOT", so it matches; with
		/// whole-text on it does not. An empty search text matches any non-empty source unless
		/// whole-text is on.
		/// </summary>
		public bool IsMatching(string source)
		{
			if (String.IsNullOrEmpty(source))
				return false;

			string sourceString;
			string compareString;

			if (_isCaseSensitive)
			{
				sourceString = source;
				compareString = _searchText;
			}
			else
			{
				sourceString = source.ToUpperInvariant();
				compareString = _upperCaseSearchText;
			}

			if (_matchWholeText)
				return sourceString == compareString;

			return sourceString.Contains(compareString);
		}

		public override string ToString()
		{
			return _searchText;
		}

		#endregion
	}
}
