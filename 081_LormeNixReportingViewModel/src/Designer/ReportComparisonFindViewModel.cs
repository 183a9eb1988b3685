/*
 * Drives the find panel of a report comparison: it searches the comparison result for a text and
 * shows the hits in a filtered list. Typing into SearchText runs Search, which walks the result
 * tree through the private FindContext and fills _findResults, while _findResultsView shows only
 * the hits whose document and kind toggles are on. Changing case sensitivity or whole-text
 * matching reruns the search, whereas the document and kind toggles only refresh the filter. Every
 * option is read from ReportDesignerSettings in the constructor and written back when it changes,
 * and SaveOrRestoreSearch parks the hits while the panel is closed and brings them back when it
 * opens.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ViewModel.Designer.Toolbox;
using ComparisonEngine = LormeNix.Reporting.DesignerModel.ComparisonEngine;

#endregion

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class ReportComparisonFindViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// The comparison whose Result is searched and which scrolls to a chosen hit.
        /// </summary>
        private readonly ReportComparisonViewModel _reportComparisonViewModel;

        private string _searchText;
        private bool _caseSensitive;
        private bool _matchAllText;
        private bool _searchReferenceDocument;
        private bool _searchCurrentDocument;
        private bool _searchTypes;
        private bool _searchItemNames;
        private bool _searchPropertyNames;
        private bool _searchValues;

        /// <summary>
        /// Filtered view over _findResults; the list is changed in place, and the view only
        /// reflects those changes after Refresh.
        /// </summary>
        private ListCollectionView _findResultsView;
        private List<FindResult> _findResults;
        private FindResult _selectedFindResult;
        /// <summary>
        /// Hits parked by SaveSearch while the panel is closed, emptied again by RestoreSearch and
        /// ResetSearchPanel.
        /// </summary>
        private List<FindResult> _savedFindResults;

        /// <summary>
        /// Text shown for an empty view: the search prompt before a search and after clearing, the
        /// no-results text after a search.
        /// </summary>
        private string _noResultsText;
        private bool _optionsMenuExpanded;

        #endregion

        public ReportComparisonFindViewModel(ReportComparisonViewModel reportComparisonViewModel)
        {
            _reportComparisonViewModel = reportComparisonViewModel;
            // Every option starts from the persisted designer settings, and the setters below
            // write each change back.
            _optionsMenuExpanded = ReportDesignerSettings.Instance.ComparisonFindOptionsMenuExpanded;
            _caseSensitive = ReportDesignerSettings.Instance.ComparisonFindCaseSensitive;
            _matchAllText = ReportDesignerSettings.Instance.ComparisonFindMatchAllText;
            _searchReferenceDocument = ReportDesignerSettings.Instance.ComparisonFindSearchReferenceDocument;
            _searchCurrentDocument = ReportDesignerSettings.Instance.ComparisonFindSearchCurrentDocument;
            _searchTypes = ReportDesignerSettings.Instance.ComparisonFindSearchTypes;
            _searchItemNames = ReportDesignerSettings.Instance.ComparisonFindSearchItemNames;
            _searchPropertyNames = ReportDesignerSettings.Instance.ComparisonFindSearchPropertyNames;
            _searchValues = ReportDesignerSettings.Instance.ComparisonFindSearchValues;

            _findResults = new List<FindResult>();
            _findResultsView = new ListCollectionView(_findResults);
            // FilterResults decides per item which hits are visible; it reads the option fields
            // anew at each Refresh.
            _findResultsView.Filter = FilterResults;

            _savedFindResults = new List<FindResult>();

            _noResultsText = ReportingResourceHelper.GetResourceString("ReportComparisonFindViewModel_SearchPromptText");
            SelectedResultChangedCommand = new DelegateCommand(SelectedResultChanged);
        }

        #region Properties

        public ReportComparisonViewModel ReportComparisonViewModel
        {
            get
            {
                return _reportComparisonViewModel;
            }
        }

        public bool CanSearch
        {
            get
            {
                // Without a comparison result there is nothing to search; Search still runs but
                // leaves the result list empty.
                return _reportComparisonViewModel.Result != null;
            }
        }

        public string SearchText
        {
            get
            {
                return _searchText;
            }

            set
            {
                // Only an actual change reacts: a non-empty text reruns the full search on each
                // edit, while null or empty clears the hits and restores the prompt text.
                if (UpdateNonEntityProperty("SearchText", ref _searchText, value))
                {
                    if (!string.IsNullOrEmpty(_searchText))
                    {
                        Search();
                    }
                    else
                    {
                        ClearSearch();
                    }
                }
            }
        }

        public ListCollectionView FindResults
        {
            get
            {
                return _findResultsView;
            }
        }

        public FindResult SelectedFindResult
        {
            get
            {
                return _selectedFindResult;
            }

            set
            {
                UpdateProperty("SelectedFindResult", ref _selectedFindResult, value);
            }
        }

        public string NoResultsText
        {
            get
            {
                return _noResultsText;
            }

            set
            {
                UpdateNonEntityProperty("NoResultsText", ref _noResultsText, value);
            }
        }

        public bool OptionsMenuExpanded
        {
            get
            {
                return _optionsMenuExpanded;
            }

            set
            {
                // Only the expanded state is persisted here; it does not affect the results.
                if (UpdateNonEntityProperty("OptionsMenuExpanded", ref _optionsMenuExpanded, value))
                {
                    ReportDesignerSettings.Instance.ComparisonFindOptionsMenuExpanded = _optionsMenuExpanded;
                }
            }
        }

        public bool CaseSensitive
        {
            get { return _caseSensitive; }
            set
            {
                // Case sensitivity changes how FindContext matches, so the hits are recomputed
                // rather than re-filtered, and only when there is a text to search for.
                if (UpdateNonEntityProperty("CaseSensitive", ref _caseSensitive, value))
                {
                    ReportDesignerSettings.Instance.ComparisonFindCaseSensitive = _caseSensitive;

                    if (!string.IsNullOrEmpty(_searchText))
                    {
                        Search();
                    }
                }
            }
        }

        public bool MatchAllText
        {
            get
            {
                return _matchAllText;
            }

            set
            {
                // Whole-text matching also changes which hits exist, so it reruns the search the
                // same way.
                if (UpdateNonEntityProperty("MatchAllText", ref _matchAllText, value))
                {
                    ReportDesignerSettings.Instance.ComparisonFindMatchAllText = _matchAllText;

                    if (!string.IsNullOrEmpty(_searchText))
                    {
                        Search();
                    }
                }
            }
        }

        public bool SearchReferenceDocument
        {
            get
            {
                return _searchReferenceDocument;
            }

            set
            {
                // Search collects hits from both documents regardless of this toggle, so showing
                // or hiding them only needs a view refresh, which is skipped while there are no
                // hits.
                if (UpdateProperty("SearchReferenceDocument", ref _searchReferenceDocument, value))
                {
                    ReportDesignerSettings.Instance.ComparisonFindSearchReferenceDocument = _searchReferenceDocument;

                    if (_findResults.Count > 0)
                    {
                        _findResultsView.Refresh();
                    }
                }
            }
        }

        public bool SearchCurrentDocument
        {
            get
            {
                return _searchCurrentDocument;
            }

            set
            {
                if (UpdateProperty("SearchCurrentDocument", ref _searchCurrentDocument, value))
                {
                    ReportDesignerSettings.Instance.ComparisonFindSearchCurrentDocument = _searchCurrentDocument;

                    if (_findResults.Count > 0)
                    {
                        _findResultsView.Refresh();
                    }
                }
            }
        }

        public bool SearchTypes
        {
            get
            {
                return _searchTypes;
            }

            set
            {
                // Like the document toggles, each kind toggle only re-filters the hits Search
                // already found for all four kinds.
                if (UpdateProperty("SearchTypes", ref _searchTypes, value))
                {
                    ReportDesignerSettings.Instance.ComparisonFindSearchTypes = _searchTypes;

                    if (_findResults.Count > 0)
                    {
                        _findResultsView.Refresh();
                    }
                }
            }
        }

        public bool SearchItemNames
        {
            get
            {
                return _searchItemNames;
            }

            set
            {
                if (UpdateProperty("SearchItemNames", ref _searchItemNames, value))
                {
                    ReportDesignerSettings.Instance.ComparisonFindSearchItemNames = _searchItemNames;

                    if (_findResults.Count > 0)
                    {
                        _findResultsView.Refresh();
                    }
                }
            }
        }

        public bool SearchPropertyNames
        {
            get
            {
                return _searchPropertyNames;
            }

            set
            {
                if (UpdateProperty("SearchPropertyNames", ref _searchPropertyNames, value))
                {
                    ReportDesignerSettings.Instance.ComparisonFindSearchPropertyNames = _searchPropertyNames;

                    if (_findResults.Count > 0)
                    {
                        _findResultsView.Refresh();
                    }
                }
            }
        }

        public bool SearchValues
        {
            get
            {
                return _searchValues;
            }

            set
            {
                if (UpdateProperty("SearchValues", ref _searchValues, value))
                {
                    ReportDesignerSettings.Instance.ComparisonFindSearchValues = _searchValues;

                    if (_findResults.Count > 0)
                    {
                        _findResultsView.Refresh();
                    }
                }
            }
        }

        public ICommand SelectedResultChangedCommand { get; private set; }

        #endregion

        /// <summary>
        /// With closing true the hits are parked and the panel emptied, with false they come back;
        /// the search text itself is kept across the close, which is what lets an opening restore
        /// or redo the search.
        /// </summary>
        public void SaveOrRestoreSearch(bool closing)
        {
            if (closing)
            {
                // save the current search results and clear the panel
                if (!string.IsNullOrEmpty(_searchText))
                {
                    SaveSearch();
                }

                // ClearSearch runs even with no search text, so a closed panel keeps no visible
                // hits and shows the prompt text.
                ClearSearch();
            }
            else
            {
                // restore the last search results
                if (!string.IsNullOrEmpty(_searchText))
                {
                    RestoreSearch();
                }
            }
        }

        public void ResetSearchPanel()
        {
            // Assigning null goes through the SearchText setter, which clears the hits if a text
            // was set; the parked hits are dropped too, so a later opening has nothing to restore.
            SearchText = null;
            _savedFindResults.Clear();
        }

        #region Private methods

        private void Search()
        {
            // Old hits are dropped first, so a false CanSearch leaves an empty list rather than
            // stale hits.
            _findResults.Clear();

            if (CanSearch)
            {
                // A new FindContext is built per search so it captures the current text and
                // options, including the comparison's full-property-name choice.
                FindContext context = new FindContext(_searchText, _caseSensitive, _matchAllText, _reportComparisonViewModel.UseFullPropertyNames);
                _findResults.AddRange(context.PerformSearch(_reportComparisonViewModel.Result));
            }

            _findResultsView.Refresh();

            // Set after the search, so an empty view now reads as no results instead of the
            // prompt.
            NoResultsText = ReportingResourceHelper.GetResourceString("ReportComparisonFindViewModel_NoResultsText");

            // Checks the filtered view and selects its first item, so the selection is always a
            // visible hit.
            if (FindResults.Count > 0)
            {
                SelectedFindResult = FindResults.GetItemAt(0) as FindResult;
            }
        }

        private void SaveSearch()
        {
            // Moves the hits into the saved list and empties the visible list; the refresh makes
            // the panel show nothing.
            _savedFindResults.AddRange(_findResults);
            _findResults.Clear();
            _findResultsView.Refresh();
        }

        private void RestoreSearch()
        {
            // Parked hits are moved back as they were, without searching again and without
            // changing the selection; with none parked, the search reruns against the current
            // result.
            if (_savedFindResults != null && _savedFindResults.Count > 0)
            {
                _findResults.AddRange(_savedFindResults);
                _findResultsView.Refresh();
                _savedFindResults.Clear();
            }
            else if (!string.IsNullOrEmpty(_searchText))
            {
                // if we have no saved search results, just search again
                Search();
            }
        }

        /// <summary>
        /// Empties the hits and puts back the prompt text; the saved list is left untouched.
        /// </summary>
        private void ClearSearch()
        {
            _findResults.Clear();
            _findResultsView.Refresh();
            NoResultsText = ReportingResourceHelper.GetResourceString("ReportComparisonFindViewModel_SearchPromptText");
        }

        /// <summary>
        /// A hit is visible only if both its document toggle and its kind toggle are on; for
        /// example, a property value found in the reference document needs SearchReferenceDocument
        /// and SearchValues set. Items that are not FindResult are hidden.
        /// </summary>
        private bool FilterResults(object item)
        {
            FindResult result = item as FindResult;
            if (result != null)
            {
                bool show = true;

                if (result.FromReferenceDocument)
                {
                    show &= _searchReferenceDocument;
                }
                else
                {
                    show &= _searchCurrentDocument;
                }

                switch (result.Type)
                {
                    case ResultType.ItemType:
                        show &= _searchTypes;
                        break;
                    case ResultType.ItemName:
                        show &= _searchItemNames;
                        break;
                    case ResultType.PropertyName:
                        show &= _searchPropertyNames;
                        break;
                    case ResultType.PropertyValue:
                        show &= _searchValues;
                        break;
                }

                return show;
            }

            return false;
        }

        /// <summary>
        /// Bound to selection changes in the result list; a null or non-FindResult parameter is
        /// ignored.
        /// </summary>
        private void SelectedResultChanged(object parameter)
        {
            FindResult findResult = parameter as FindResult;
            if (findResult != null)
            {
                _reportComparisonViewModel.ScrollIntoView(findResult.Descriptor);
            }
        }

        #endregion

        #region Private class

        /// <summary>
        /// Holds one search's text and options and walks a comparison result tree, collecting hits.
        /// </summary>
        private class FindContext
        {
            #region Fields

            private readonly string _searchText;
            private readonly bool _matchCase;
            private readonly bool _matchAll;
            private readonly bool _useFullPropertyNames;

            #endregion

            internal FindContext(string searchText, bool matchCase, bool matchAll, bool useFullPropertyNames)
            {
                _matchCase = matchCase;
                _matchAll = matchAll;
                _useFullPropertyNames = useFullPropertyNames;
                // Set after _matchCase because GetCompatibleText reads it; when case is ignored
                // the search text is upper-cased once here and every candidate is upper-cased the
                // same way.
                _searchText = GetCompatibleText(searchText);
            }

            internal List<FindResult> PerformSearch(ComparisonEngine.ComparisonResult result)
            {
                List<FindResult> foundResults = new List<FindResult>();

                if (result != null)
                {
                    // Only the tree under LeftDescriptor is walked; the other side is reached
                    // through each node's BaseMapping.
                    SearchTree(result.LeftDescriptor, foundResults);
                }

                return foundResults;
            }

            /// <summary>
            /// Upper-cases with the invariant culture when case is ignored, so matching does not
            /// depend on the user's culture.
            /// </summary>
            private string GetCompatibleText(string text)
            {
                if (!_matchCase)
                {
                    return text.ToUpperInvariant();
                }
                else
                {
                    return text;
                }
            }

            /// <summary>
            /// Each node contributes up to two sets of hits, its own flagged as from the reference
            /// document and its BaseMapping's flagged as not, before its children are walked depth
            /// first in order.
            /// </summary>
            private void SearchTree(ComparisonEngine.ComparisonDescriptor leftDescriptor, List<FindResult> results)
            {
                // ignore empty descriptors, search the actual descriptor and the base mapping of existing objects
                if (!leftDescriptor.IsEmpty)
                {
                    SearchDescriptor(leftDescriptor, true, results);
                }

                var rightDescriptor = leftDescriptor.BaseMapping;

                if (!rightDescriptor.IsEmpty)
                {
                    SearchDescriptor(rightDescriptor, false, results);
                }

                // search children
                if (leftDescriptor.Children != null)
                {
                    foreach (var child in leftDescriptor.Children)
                    {
                        SearchTree(child, results);
                    }
                }
            }

            /// <summary>
            /// Item descriptors are searched by type name and name, property descriptors by name
            /// and display value; any other descriptor kind yields no hits.
            /// </summary>
            private void SearchDescriptor(ComparisonEngine.ComparisonDescriptor descriptor, bool fromReferenceDocument, List<FindResult> results)
            {
                ComparisonEngine.ComparisonItemDescriptor itemDescriptor = descriptor as ComparisonEngine.ComparisonItemDescriptor;
                if (itemDescriptor != null)
                {
                    SearchText(descriptor, itemDescriptor.TypeName, ResultType.ItemType, fromReferenceDocument, results);
                    SearchText(descriptor, itemDescriptor.Name, ResultType.ItemName, fromReferenceDocument, results);
                }
                else
                {
                    ComparisonEngine.ComparisonPropertyDescriptor propertyDescriptor = descriptor as ComparisonEngine.ComparisonPropertyDescriptor;
                    if (propertyDescriptor != null)
                    {
                        // The full or short property name is searched depending on the
                        // comparison's setting.
                        string propertyName = _useFullPropertyNames ? propertyDescriptor.FullName : propertyDescriptor.Name;
                        SearchText(descriptor, propertyName, ResultType.PropertyName, fromReferenceDocument, results);
                        SearchText(descriptor, propertyDescriptor.DisplayValue, ResultType.PropertyValue, fromReferenceDocument, results);
                    }
                }
            }

            private void SearchText(ComparisonEngine.ComparisonDescriptor descriptor, string textToSearch, ResultType type, bool fromReferenceDocument, List<FindResult> results)
            {
                // Null or empty candidates are skipped.
                if (!string.IsNullOrEmpty(textToSearch))
                {
                    string compatibleText = GetCompatibleText(textToSearch);
                    // Partial matching records only the first occurrence, at its offset in the
                    // candidate; for example, the search text NAM in ItemName, upper-cased to
                    // ITEMNAME, gives offset 4 and length 3.
                    if (!_matchAll)
                    {
                        // This is an ordinal IndexOf on text that is already upper-cased, like the
                        // ordinal comparison in the "match all" branch.
                        int offset = compatibleText.IndexOf(_searchText, StringComparison.Ordinal);
                        if (offset > -1)
                        {
                            results.Add(new FindResult(descriptor, textToSearch, offset, _searchText.Length, type, fromReferenceDocument));
                        }
                    }
                    else if (string.CompareOrdinal(compatibleText, _searchText) == 0)
                    {
                        results.Add(new FindResult(descriptor, textToSearch, 0, _searchText.Length, type, fromReferenceDocument));
                    }
                }
            }
        }

        #endregion

        #region FindResult

        /// <summary>
        /// Type of the search results
        /// </summary>
        public enum ResultType
        {
            ItemType,
            ItemName,
            PropertyName,
            PropertyValue
        }

        public class FindResult
        {
            #region Fields

            /// <summary>
            /// Number of context characters per side; BuildDisplayText spreads up to twice this
            /// many around the hit.
            /// </summary>
            private const int _contextCharacters = 10;
            private readonly ComparisonEngine.ComparisonDescriptor _descriptor;
            private readonly string _fullText;
            private readonly int _offset;
            private readonly int _length;
            private readonly ResultType _type;
            private readonly bool _fromReferenceDocument;
            /// <summary>
            /// Matched slice of _fullText, cut in the constructor from the original text rather
            /// than the upper-cased one.
            /// </summary>
            private string _text;
            private string _leftContextText;
            private string _rightContextText;

            #endregion

            public FindResult(ComparisonEngine.ComparisonDescriptor descriptor, string fullText, int offset, int length, ResultType type, bool fromReferenceDocument)
            {
                this._descriptor = descriptor;
                this._fullText = fullText;
                this._offset = offset;
                this._length = length;
                this._type = type;
                this._fromReferenceDocument = fromReferenceDocument;

                // The offset and length must lie inside fullText; SearchText passes the offset
                // found in the compared text and the search text's length.
                this._text = this._fullText.Substring(this._offset, this._length);

                BuildDisplayText();
            }

            public ComparisonEngine.ComparisonDescriptor Descriptor
            {
                get
                {
                    return this._descriptor;
                }
            }

            public ResultType Type
            {
                get
                {
                    return this._type;
                }
            }

            public bool FromReferenceDocument
            {
                get
                {
                    return this._fromReferenceDocument;
                }
            }

            public string Text
            {
                get
                {
                    return this._text;
                }
            }

            public string LeftContextText
            {
                get
                {
                    return this._leftContextText;
                }
            }

            public string RightContextText
            {
                get
                {
                    return this._rightContextText;
                }
            }

            /// <summary>
            /// Builds a text to display the search result in a list, containing some context around it
            /// </summary>
            private void BuildDisplayText()
            {
                int leftContextLength;
                int rightContextLength;
                bool fullLeftContext = false;
                bool fullRightContext = false;

                // Texts no longer than the hit plus 20 characters are shown whole with no dots.
                // Otherwise 20 context characters are split: for a 30-character text with a
                // 4-character hit at offset 5, the left gets 5 characters with no dots and the
                // right gets 15 followed by dots.
                if (this._fullText.Length <= (2 * _contextCharacters + this._length))
                {
                    // dots aren't necessary, because we will show all the text
                    leftContextLength = this._offset;
                    rightContextLength = this._fullText.Length - (this._offset + this._length);
                    fullLeftContext = true;
                    fullRightContext = true;
                }
                else if (this._offset <= _contextCharacters)
                {
                    // align the context text to the end of the string
                    leftContextLength = this._offset;
                    rightContextLength = (2 * _contextCharacters) - leftContextLength;
                    fullLeftContext = true;
                }
                else if ((this._fullText.Length - (this._offset + this._length)) <= _contextCharacters)
                {
                    // align the context text to the begin of the string
                    rightContextLength = this._fullText.Length - (this._offset + this._length);
                    leftContextLength = (2 * _contextCharacters) - rightContextLength;
                    fullRightContext = true;
                }
                else
                {
                    leftContextLength = _contextCharacters;
                    rightContextLength = _contextCharacters;
                }

                this._leftContextText = fullLeftContext ? string.Empty : "...";
                this._leftContextText += this._fullText.Substring(this._offset - leftContextLength, leftContextLength);
                this._rightContextText = this._fullText.Substring(this._offset + this._length, rightContextLength);
                if (!fullRightContext)
                {
                    this._rightContextText += "...";
                }
            }
        }

        #endregion
    }
}
