namespace LormeNix.Reporting.DesignerModel.Search
{
	using System;
	using System.Collections.Generic;

	using LormeNix.Reporting.DesignerModel.Helpers;
	using LormeNix.Reporting.DesignerModel.Layout;
	using LormeNix.Reporting.Resources;

	/// <summary>
	/// SearchResult holds all information pertaining to search results within the report tree
	/// </summary>
	public class SearchResult
	{
		#region Private Variables

		private VisualDesignItem _designItem;
		private string _resultText;
		private string _displayText;
		private string _propertyName;
		private string _localisedPropertyName;
		private bool _isTypeSearchResult;
		private Dictionary<string, string> _resultContext;

		#endregion

		#region Public Properties

		/// <summary>
		/// Design item the result was found
		/// </summary>
		public VisualDesignItem DesignItem
		{
			get { return _designItem; }
		}

		/// <summary>
		/// Value that was found that matched the search criteria
		/// </summary>
		public string ResultText
		{
			get { return _resultText; }
		}

		/// <summary>
		/// Value that can be displayed in a list or tool tip
		/// </summary>
		public string DisplayText
		{
			get { return _displayText; }
		}
		
		/// <summary>
		/// Name of property where the result was found
		/// </summary>
		public string PropertyName
		{
			get { return _propertyName; }
		}

		/// <summary>
		/// Localised name of property where the result was found
		/// </summary>
		public string LocalisedPropertyName
		{
			get { return _localisedPropertyName; }
		}

		/// <summary>
		/// Value that can be displayed in a list or tool tip
		/// </summary>
		public string ToolTip
		{
			// Type results have no result text, so the tooltip shows the item's display name
			// instead.
			get { return _isTypeSearchResult ? _displayText : _resultText; }
		}

		/// <summary>
		/// Should the tool tip include the name of the design item 
		/// </summary>
		public bool ShowItemNameInToolTip
		{
			// The item name is left out when it just repeats the type text.
			get { return !_isTypeSearchResult && _designItem != null && _designItem.DesignName != _designItem.ObjectTypeText; }
		}

		/// <summary>
		/// Contextual data about this search result (i.e. what collection index this result was found in)
		/// </summary>
		public Dictionary<string, string> ResultContext
		{
			get { return _resultContext; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor most appropriate when the result was to find a design item of matching type
		/// </summary>
		public SearchResult(VisualDesignItem designItem)
		{
			_designItem = designItem;
			_displayText = designItem.DesignName;
			_resultText = string.Empty;
			_isTypeSearchResult = true;
		}

		/// <summary>
		/// Constructor most appropriate when the result was for a design item's name or the content of a DesignTextbox
		/// or a DesignList recurring header
		/// </summary>
		/// <param name="designItem"></param>
		/// <param name="searchText"></param>
		/// <param name="resultText"></param>
		public SearchResult(VisualDesignItem designItem, string searchText, string resultText)
			: this(designItem, searchText, resultText, null)
		{
		}

		/// <summary>
		/// Constructor that includes the name of the property where the result was found
		/// </summary>
		/// <param name="designItem"></param>
		/// <param name="searchText"></param>
		/// <param name="resultText"></param>
		/// <param name="propertyName"></param>
		public SearchResult(VisualDesignItem designItem, string searchText, string resultText, string propertyName)
		{
			_designItem = designItem;
			_propertyName = propertyName;
			InitialiseItemDisplayFields();

			// Text shorter than 20 characters, or of the same length as the search text, is kept
			// whole; longer text is cut to an excerpt around the match.
			if (string.IsNullOrEmpty(searchText) || resultText.Length < 20 || resultText.Length == searchText.Length)
			{
				_resultText = resultText;
			}
			else
			{
				// A case-sensitive match is tried first, then an invariant upper-case one.
				int indexOf = resultText.IndexOf(searchText);

				if (indexOf < 0)
					indexOf = resultText.ToUpperInvariant().IndexOf(searchText.ToUpperInvariant());

				if (indexOf < 0)
				{
					_resultText = resultText;
				}
				else
				{
					int endMatch = indexOf + searchText.Length;
					// Up to 10 characters are kept on each side. Example: a 50-character text with
					// a 4-character match at 20 keeps characters 10 to 34, shown as "...(24
					// characters)...".
					indexOf = Math.Max(0, indexOf - 10);
					endMatch = Math.Min(resultText.Length, endMatch + 10);
					_resultText = string.Format("...{0}...", resultText.Substring(indexOf, endMatch - indexOf));
				}
			}

			// Line breaks are replaced with spaces so the text stays on one line in lists and
			// tooltips.
			_resultText = _resultText.Replace(Environment.NewLine, " ");
		}

		#endregion

		public override string ToString()
		{
			LayoutDesignItem layoutText = _designItem as LayoutDesignItem;
			string itemName = layoutText == null ? string.Empty : layoutText.Name;
			return string.Format("{0}({1}): {2}", _designItem.DesignName, itemName, _resultText);
		}
        
		internal void AddResultContextData(Dictionary<string, string> resultContextData)
		{
			if (resultContextData != null && resultContextData.Count > 0)
			{
				// The context is copied, and display fields are rebuilt so a collection item name
				// can appear in the property label.
				_resultContext = new Dictionary<string, string>(resultContextData);
				InitialiseItemDisplayFields();
			}
		}

		private void InitialiseItemDisplayFields()
		{
			_displayText = _designItem.DesignName;

			if (_propertyName != null)
			{
				string localisedProperty = DesignPropertyHelper.GetLocalisedPropertyName(_designItem, _propertyName);
				string collectionItemName;

				// The collection item name is used only when context has been applied; an earlier
				// call builds labels without it.
				if (_resultContext != null && _resultContext.TryGetValue("CollectionItemName", out collectionItemName))
					localisedProperty = string.Format(ReportingResourceHelper.GetResourceString("SearchResult_CollectionPropertyNameFormat"), localisedProperty, collectionItemName);

				_localisedPropertyName = string.Format(ReportingResourceHelper.GetResourceString("SearchResult_PropertyNameToolTipFormat"), localisedProperty);

				_displayText = string.Format(ReportingResourceHelper.GetResourceString("SearchResult_NameAndPropertyNameFormat"), _displayText, localisedProperty);
			}
		}
	}
}
