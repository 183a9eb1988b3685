using LormeNix.Reporting.Controls;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.View.Enumerations;
using LormeNix.Reporting.View.ReportViewer;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services.PageProcessingService.Processing;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using OutputStreamAlias = LormeNix.Reporting.Services.PageProcessingService.Processing.OutputStream;
using OutputStreamGroupAlias = LormeNix.Reporting.Services.PageProcessingService.Processing.OutputStreamGroup;
using Matrix = System.Windows.Media.Matrix;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    public class ViewerFindViewModel : BaseViewModel
    {
        #region Private Constants

        // this scale factor is referenced elsewhere in the code, which are marked with 'Transform scale'
        private static readonly Matrix _wpfUnitsTransform = new Matrix(96.0 / 72.27, 0, 0, 96.0 / 72.27, 0, 0);

        #endregion

        #region Private Fields
        private ViewerMainViewModel _viewerMainViewModel;

        private string _searchText;
        private bool _caseSensitive;
        private bool _matchAllText;

        // 2 way reference to the main collection that drives both the main viewer and the find dialog. the find dialog reverse refs this through the
        // FilteredPageThumbnails ICollectionView to limit results
        private List<PageThumbnail> _pageThumbnails;

        // collection of the subset of pages that have find results
        private ICollectionView _filteredPageThumbnails;

        private PageThumbnail _selectedPageThumbnail;

        // find (search) results for the currently selected search
        private ViewerFindViewModel.HighlightMap _findHighlights;
        private ObservableCollection<ViewerFindViewModel.FindResult> _findResults;
        private ViewerFindViewModel.FindResult _selectedFindResult;

        // save and restore copies for this instance
        private ViewerFindViewModel.HighlightMap _savedFindHighlights;
        private List<ViewerFindViewModel.FindResult> _savedFindResults;

        // options menu expanded state
        private bool _optionsMenuExpanded;
        private bool _showReportNames;

        // message texts
        private string _noResultsText;
        private string _noPagesText;
        #endregion

        #region Constructors

        public ViewerFindViewModel(ViewerMainViewModel viewerMainViewModel, List<PageThumbnail> pageThumbnails)
        {
            _viewerMainViewModel = viewerMainViewModel;

            // persisted state settings in the search dialog
            _optionsMenuExpanded = ReportViewerSettings.Instance.FindOptionsMenuExpanded;
            _showReportNames = ReportViewerSettings.Instance.ShowReportNamesInFind;
            _caseSensitive = ReportViewerSettings.Instance.FindCaseSensitive;
            _matchAllText = ReportViewerSettings.Instance.FindMatchAllText;

            _findResults = new ObservableCollection<FindResult>();
            _findHighlights = new HighlightMap();
            _pageThumbnails = pageThumbnails;

            // set up the page thumbnail collection with filtering
            _filteredPageThumbnails = CollectionViewSource.GetDefaultView(pageThumbnails);
            // GetDefaultView returns the view shared by every binding to this same list, so this
            // filter applies wherever that default view is bound.
            _filteredPageThumbnails.Filter = PageHasFindResults;

            // Both message texts start as the search prompt until a search has run.
            string noResultsText = ReportingResourceHelper.GetResourceString("ViewerFindViewModel_SearchPromptText");
            _noResultsText = noResultsText;
            _noPagesText = noResultsText;

            this.SelectedResultChangedCommand = new DelegateCommand(this.SelectedResultChanged);
            this.SelectedThumbnailChangedCommand = new DelegateCommand(this.SelectedPageThumbnailChanged);
        }

        #endregion

        #region Public Properties

        public ViewerMainViewModel ViewerMainViewModel
        {
            get
            {
                return _viewerMainViewModel;
            }
        }

        // find (search) text typed by the user and used as the find key (search) value
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (_searchText != value)
                {
                    _searchText = value;
                    OnPropertyChanged("SearchText");
                    // An empty or null text clears the results and goes back to the prompt text
                    // instead of searching.
                    if (!string.IsNullOrEmpty(_searchText))
                    {
                        this.Search();
                    }
                    else
                    {
                        this.ClearSearch();
                    }
                }
            }
        }

        // both the main collection of page thumbnails, which drives the main viewer and the thumbnail viewer, and the filtered collection
        public List<PageThumbnail> PageThumbnails
        {
            get
            {
                return _pageThumbnails;
            }
            set
            {
                if (_pageThumbnails != value)
                {
                    _pageThumbnails = value;

                    // recreate the thumbnail view
                    _filteredPageThumbnails = CollectionViewSource.GetDefaultView(_pageThumbnails);
                    _filteredPageThumbnails.Filter = PageHasFindResults;

                    OnPropertyChanged("PageThumbnails");
                    OnPropertyChanged("FilteredPageThumbnails");
                }
            }
        }

        // filtered collection of the subset of pages with find highlights. reverse references back to the main thumbnail collection
        public ICollectionView FilteredPageThumbnails
        {
            get
            {
                return _filteredPageThumbnails;
            }
        }

        // collection containing preview definitions for the result rows
        public ObservableCollection<FindResult> FindResults
        {
            get
            {
                return _findResults;
            }
            set
            {
                if (_findResults != value)
                {
                    _findResults = value;
                    OnPropertyChanged("FindResults");
                }
            }
        }

        public ViewerFindViewModel.FindResult SelectedFindResult
        {
            get { return _selectedFindResult; }
            set
            {
                if (_selectedFindResult != value)
                {
                    // The static selected highlight is set before the overlays are redrawn.
                    // UpdateFindOverlays gets the old selection, so it must run before the field
                    // is overwritten.
                    PageTextHighlight.SelectedTextHighlight = value != null ? value.PageTextHighlight : null;
                    UpdateFindOverlays(_selectedFindResult, value);
                    _selectedFindResult = value;
                    OnPropertyChanged("SelectedFindResult");
                }
            }
        }

        // page thumbnail selected by the user. note this drives both the main viewer and the thumbnail viewer
        public PageThumbnail SelectedPageThumbnail
        {
            get { return _selectedPageThumbnail; }
            set
            {
                if (_selectedPageThumbnail != value)
                {
                    _selectedPageThumbnail = value;
                    OnPropertyChanged("SelectedPageThumbnail");
                }
                // set this after we do the compare above so we don't loop back around
                if (_selectedPageThumbnail != null)
                {
                    // This is pushed to the main view model even when the value is unchanged, so
                    // the main viewer follows a reselection. The compare above only guards the
                    // property notification.
                    _viewerMainViewModel.SelectedPageThumbnail = _selectedPageThumbnail;
                }
            }
        }

        public string NoResultsText
        {
            get { return _noResultsText; }
            set
            {
                if (_noResultsText != value)
                {
                    _noResultsText = value;
                    OnPropertyChanged("NoResultsText");
                }
            }
        }

        public string NoPagesText
        {
            get { return _noPagesText; }
            set
            {
                if (_noPagesText != value)
                {
                    _noPagesText = value;
                    OnPropertyChanged("NoPagesText");
                }
            }
        }

        public bool CanShowReportName
        {
            get
            {
                // Report names only apply when the viewer shows selected reports.
                return _viewerMainViewModel != null &&
                    _viewerMainViewModel.ViewWhatState == ViewWhat.SelectedReports;
            }
        }

        public bool ReportNamesVisible
        {
            get
            {
                return this.CanShowReportName && this.ShowReportNames;
            }
        }

        public bool OptionsMenuExpanded
        {
            get { return _optionsMenuExpanded; }
            set
            {
                if (_optionsMenuExpanded != value)
                {
                    _optionsMenuExpanded = value;

                    // save the settings immediately on expand/collapse of the menu
                    ReportViewerSettings.Instance.FindOptionsMenuExpanded = _optionsMenuExpanded;
                    OnPropertyChanged("OptionsMenuExpanded");
                }
            }
        }

        public bool ShowReportNames
        {
            get { return _showReportNames; }
            set
            {
                if (_showReportNames != value)
                {
                    _showReportNames = value;

                    // save the setting immediately on change
                    ReportViewerSettings.Instance.ShowReportNamesInFind = _showReportNames;
                    OnPropertyChanged("ShowReportNames");
                    // ReportNamesVisible depends on this value, so it is notified as well.
                    OnPropertyChanged("ReportNamesVisible");
                }
            }
        }

        public bool CaseSensitive
        {
            get { return _caseSensitive; }
            set
            {
                if (_caseSensitive != value)
                {
                    _caseSensitive = value;

                    // save the setting immediately on change
                    ReportViewerSettings.Instance.FindCaseSensitive = _caseSensitive;
                    OnPropertyChanged("CaseSensitive");
                    // A changed option only re-runs the search when there is text to search for.
                    if (!string.IsNullOrEmpty(_searchText))
                    {
                        this.Search();
                    }
                }
            }
        }

        public bool MatchAllText
        {
            get { return _matchAllText; }
            set
            {
                if (_matchAllText != value)
                {
                    _matchAllText = value;

                    // save the setting immediately on change
                    ReportViewerSettings.Instance.FindMatchAllText = _matchAllText;
                    OnPropertyChanged("MatchAllText");
                    // A changed option only re-runs the search when there is text to search for.
                    if (!string.IsNullOrEmpty(_searchText))
                    {
                        this.Search();
                    }
                }
            }
        }

        internal ViewerFindViewModel.HighlightMap FindHighlights
        {
            get
            {
                return _findHighlights;
            }
        }

        #endregion

        #region Public Commands

        public ICommand SelectedResultChangedCommand
        {
            get;
            private set;
        }

        public ICommand SelectedThumbnailChangedCommand
        {
            get;
            private set;
        }

        #endregion

        #region Public Mathods

        public void SaveOrRestoreSearch(bool closing)
        {
            if (closing)
            {
                // save off and clear the search, so reverting to a previously completed pagination works
                if (!string.IsNullOrEmpty(_searchText))
                {
                    this.SaveSearch();
                }
                this.ClearSearch();
            }
            else if (!string.IsNullOrEmpty(_searchText))
            {
                this.RestoreSearch();
            }
        }

        #endregion

        #region Private Commands

        // execute handler for SelectedResultChangedCommand
        private void SelectedResultChanged(object obj)
        {
            var findResult = obj as FindResult;
            if (findResult != null)
            {
                // set the current selected page thumbnail
                this.SelectedPageThumbnail = this.PageThumbnails[findResult.PageNumber - 1];
                this.ScrollResultOntoScreen(findResult);
            }
        }

        // execute handler for SelectedThumbnailChangedCommand
        private void SelectedPageThumbnailChanged(object obj)
        {
            var thumbnail = obj as PageThumbnail;
            if (thumbnail != null)
            {
                _viewerMainViewModel.SelectedPageThumbnail = thumbnail;

                // A missing Sequence is treated as 0, the same value Search uses when building
                // results. Only the first result on the page is selected.
                int pageNumber = thumbnail.Sequence ?? 0;
                if (_selectedFindResult == null || pageNumber != _selectedFindResult.PageNumber)
                {
                    foreach (FindResult result in this.FindResults)
                    {
                        if (result.PageNumber == pageNumber)
                        {
                            this.SelectedFindResult = result;
                            break;
                        }
                    }
                }
            }
        }

        #endregion

        #region Private Methods
        private void Search()
        {
            this.FindResults.Clear();
            // Highlights are built into a new map and only swapped in once the whole search
            // finishes.
            var highlights = new HighlightMap();

            using (var timer = InstrumentationManager.Instance.CreateTimer(
                InstrumentationManager.Category.Search, "Finding \"" + _searchText + "\""))
            {
                var findContext = new FindContext(_searchText, _caseSensitive, _matchAllText);

                foreach (PageThumbnail thumbnail in _pageThumbnails)
                {
                    // we can't match for separators, alerts, crossed-out reports, etc., so exclude unpaged output
                    if (this.IsPagedOutput(thumbnail))
                    {
                        var pageResults = findContext.GetResultsForPage(thumbnail.OrgPage, thumbnail.Sequence ?? 0, highlights);
                        if (pageResults.Count > 0)
                        {
                            // A non-null ImportedPageCount marks an imported page, which skips the
                            // page number reordering.
                            this.AddPageResults(pageResults, thumbnail.OrgPage, thumbnail.ImportedPageCount != null);
                        }
                    }
                }
            }

            // set the hightlights and trigger the collection to refresh (null == no match found by filter)
            _findHighlights = highlights;
            // The filter reads _findHighlights, so the view has to be refreshed after the map is
            // replaced or the thumbnails show the old hits.
            _filteredPageThumbnails.Refresh();

            // update the message text strings
            NoResultsText = ReportingResourceHelper.GetResourceString("ViewerFindViewModel_NoResultsText");
            NoPagesText = ReportingResourceHelper.GetResourceString("ViewerFindViewModel_NoPagesText");

            if (this.FindResults.Count > 0)
            {
                // The first hit is selected automatically, which updates the overlays through the
                // SelectedFindResult setter.
                this.SelectedFindResult = this.FindResults[0];
            }
            OnPropertyChanged("FindHighlights");
        }

        private bool IsPagedOutput(PageThumbnail thumbnail)
        {
            if (thumbnail.OrgPage != null)
            {
                OutputScheme currentScheme = this.ViewerMainViewModel.CurrentPreviewScheme;
                OutputReport outputReport = OutputSchemeBC.GetOutputReportById(currentScheme, thumbnail.OutputReportId);
                if (outputReport == null)
                {
                    // A page whose report is not found in the current scheme is treated as paged,
                    // so it is still searched.
                    return true;
                }
                DeliveryDefinition targetDelivery;
                if (OutputReportBC.TryGetDeliveryDefinition(outputReport, out targetDelivery))
                {
                    // if targetDelivery is one of the 'use scheme delivery' definitions, use the scheme delivery definition instead
                    if (targetDelivery.TargetType == TargetType.Inherit)
                    {
                        // On failure the out value can be null, which the check below handles.
                        OutputSchemeBC.TryGetDeliveryDefinition(currentScheme, out targetDelivery);
                    }
                    if (targetDelivery != null)
                    {
                        // if all of the output is paged, PageNumber values will be sequential (given that page removal isn't determined)
                        // yet, until we run delivery logic in the surrogate process,we don't know anything about page removal, so we have
                        // to use the target type as an imperfect indicator
                        return PageNumbering<OutputStreamAlias, OutputStreamGroupAlias>.IsPagedOutput(targetDelivery);
                    }
                }
            }
            // Pages without an OrgPage, or whose report has no delivery definition, are never
            // searched.
            return false;
        }

        private void AddPageResults(List<FindResult> results, Page page, bool isImportedPage)
        {
            // when page numbers are added, they override find results that start within the same x,y location, which means we have
            // to show page numbers in the Find UI if all results exist within that location. to make this easy, 
            // any sequential results (assuming that the text is sorted, which it appears to be) are added as one group.
            bool hasNoPageNumberMatches = false;
            int noPageNumbersStart = -1;
            int noPageNumbersEnd = -1;
            if (!isImportedPage)
            {
                // The scan walks backwards from the last result. A Body result fixes the end of
                // the range on its first hit and moves the start back on every later hit. A Bottom
                // result stops the scan. Any other region is passed over, so the range can include
                // results that lie between Body hits.
                for (int index = results.Count - 1; index >= 0; --index)
                {
                    PageRegion pageRegion = page.GetParentPageRegion(results[index].PageText);
                    // back up the list looking for the first result with no page number. break out if we find any result with a page number.
                    if (pageRegion == PageRegion.Body)
                    {
                        if (!hasNoPageNumberMatches)
                        {
                            hasNoPageNumberMatches = true;
                            noPageNumbersEnd = index;
                        }
                        noPageNumbersStart = index;
                    }
                    else if (pageRegion == PageRegion.Footer)
                    {
                        break;
                    }
                }
            }
            else
            {
                // imported documents can't possibly overlap with the left and right margins that page numbers can be placed in, so we
                // set this false here
                hasNoPageNumberMatches = false;
            }

            // Example: with five results where indices 3 and 4 fall in the Body region, the order
            // added is 3, 4, 0, 1, 2. The Body range comes first, then the front, then the rest.
            if (hasNoPageNumberMatches)
            {
                // first, add all of the matches with no page number overlaps
                for (int index = noPageNumbersStart; index <= noPageNumbersEnd; ++index)
                {
                    this.FindResults.Add(results[index]);
                }

                // next, add the matches from the front, up to where the no page number matches started
                for (int index = 0; index < noPageNumbersStart; ++index)
                {
                    this.FindResults.Add(results[index]);
                }

                // next, add anything after the no page number matches, to the end
                for (int index = noPageNumbersEnd + 1; index < results.Count; ++index)
                {
                    this.FindResults.Add(results[index]);
                }
            }
            else
            {
                // if we don't have any results to rearrange, just add them all
                for (int index = 0; index < results.Count; ++index)
                {
                    this.FindResults.Add(results[index]);
                }
            }
        }

        private void SaveSearch()
        {
            // save the current find highlights and results
            _savedFindResults = new List<FindResult>(_findResults);
            // The results list is copied, but the highlight map is kept by reference. ClearSearch
            // replaces _findHighlights rather than emptying it, so the saved map survives.
            _savedFindHighlights = _findHighlights;
        }

        private void RestoreSearch()
        {
            // restore previously made find highlights and results
            if (_savedFindResults != null && _savedFindHighlights != null)
            {
                foreach (FindResult result in _savedFindResults)
                {
                    _findResults.Add(result);
                }

                _findHighlights = _savedFindHighlights;

                // refresh the filtered view
                _filteredPageThumbnails.Refresh();

                // raise event for highlight update
                OnPropertyChanged("FindHighlights");

                // The saved copies are dropped after one restore, so a second restore with no save
                // in between runs a fresh search instead.
                _savedFindResults = null;
                _savedFindHighlights = null;
            }
            else if (!string.IsNullOrEmpty(_searchText))
            {
                // if no state saved, try to restart the search
                Search();
            }
        }

        private void ClearSearch()
        {
            this.FindResults.Clear();

            // clear the highlights
            _findHighlights = new HighlightMap();

            // refresh the filtered view
            _filteredPageThumbnails.Refresh();

            // reset message text strings
            string noResultsText = ReportingResourceHelper.GetResourceString("ViewerFindViewModel_SearchPromptText");
            NoResultsText = noResultsText;
            NoPagesText = noResultsText;

            // raise event for highlight update
            OnPropertyChanged("FindHighlights");
        }

        // this is a delegate that's plumbed into the collection view of PageThumbnails; check the resultant view for find results
        private bool PageHasFindResults(object filterItem)
        {
            var thumbnail = filterItem as PageThumbnail;
            // Pages without an OrgPage are always filtered out.
            if (thumbnail != null && thumbnail.OrgPage != null && _findHighlights.Contains(thumbnail.OrgPage))
            {
                return true;
            }
            return false;
        }

        private void ScrollResultOntoScreen(FindResult result)
        {
            // only for synchronous preview
            var previewView = _viewerMainViewModel.CurrentView as PreviewView;
            if (previewView != null)
            {
                // Nothing scrolls unless the highlight has bounds.
                if (result.PageTextHighlight.Bounds != null)
                {
                    Rect resultBounds;

                    // find result squares are invalid until the Page text items are updated, which happens in ApplyContainerToChildItems()
                    if (result.PageText.Container != null)
                    {
                        var textItem = result.PageText;
                        resultBounds = new Rect(
                            GetScaledOffset(textItem.X, textItem.Container.X, textItem.ScaleX),
                            GetScaledOffset(textItem.Y, textItem.Container.Y, textItem.ScaleY),
                            textItem.W * textItem.ScaleX,
                            textItem.H * textItem.ScaleY);

                        // Transform scale to WPF units
                        resultBounds.Transform(_wpfUnitsTransform);
                    }
                    else
                    {
                        resultBounds = result.PageTextHighlight.Bounds.Value;
                    }

                    // The shrink-to-fit transform is applied last, after the conversion to WPF
                    // units, so the bounds match the page as it is displayed.
                    Transform shrinkTransform = this.PageThumbnails[result.PageNumber - 1].ShrinkToFitTransform;
                    if (shrinkTransform != null)
                    {
                        resultBounds = shrinkTransform.TransformBounds(resultBounds);
                    }

                    previewView.ScrollResultIntoView(result.PageNumber - 1, resultBounds);
                }
            }
        }

        private double GetScaledOffset(double childOffset, double parentOffset, double scaleFactor)
        {
            // The child offset is scaled about the parent's origin. For example, child 110, parent
            // 100 and scale 0.5 give 100 + 10 * 0.5 = 105.
            return (parentOffset + ((childOffset - parentOffset) * scaleFactor));
        }

        private void UpdateFindOverlays(FindResult selectedResult, FindResult newSelectedResult)
        {
            var previewView = _viewerMainViewModel.CurrentView as PreviewView;
            if (previewView != null)
            {
                // -1 stands for "no page" when there is no old or new selection.
                int oldIndex = selectedResult != null ? selectedResult.PageNumber - 1 : -1;
                int newIndex = newSelectedResult != null ? newSelectedResult.PageNumber - 1 : -1;
                previewView.UpdateFindOverlays(oldIndex, newIndex);
            }
        }
        #endregion

        #region Private FindContext and HighlightMap Classes
        // context for matchcase/matchall searching parameters to avoid evaluating them continuously in a loop
        private class FindContext
        {
            private String _searchText;
            private Boolean _matchCase;
            private Boolean _matchAll;

            internal FindContext(String searchText, Boolean matchCase, Boolean matchAll)
            {
                _matchCase = matchCase;
                _matchAll = matchAll;
                // searchText must not be null. The callers only search when it is non-empty.
                _searchText = GetCompatibleText(searchText);
            }

            internal List<FindResult> GetResultsForPage(Page page, int pageNumber, HighlightMap highlightMap)
            {
                List<FindResult> findResults = new List<FindResult>();

                // get all the results from every item on the page
                if (page != null && page.Count > 0)
                {
                    // look one level down for child items, in support of nested or composite items, which TextHtml can be
                    foreach (PageItem pageItem in page)
                    {
                        PageTextHtml textHtml = pageItem as PageTextHtml;
                        if (textHtml != null)
                        {
                            // TextHtml where the child item is of a PageText type
                            foreach (PageItem item in textHtml.Items)
                            {
                                PageText pageText = item as PageText;
                                if (pageText != null)
                                {
                                    this.SearchPageTextItem(pageText, page, pageNumber, findResults, highlightMap);
                                }
                            }
                        }
                        else
                        {
                            PageText pageText = pageItem as PageText;
                            if (pageText != null)
                            {
                                this.SearchPageTextItem(pageText, page, pageNumber, findResults, highlightMap);
                            }
                        }
                    }
                }
                return findResults;
            }

            private string GetCompatibleText(string text)
            {
                // we have to convert the string to dump the case information from when we do IndexOf; the alternative is to keep converting
                // the text we're searching to a consistent case, which stalls the search when we have long rows of text, and is much less performant
                return _matchCase ? text : text.ToUpperInvariant();
            }

            private void SearchPageTextItem(PageText textItem, Page page, int pageNumber, List<FindResult> results, HighlightMap highlightMap)
            {
                // Both sides pass through the same conversion, so with matching case off they are
                // both upper-cased invariantly and compared by ordinal IndexOf.
                string itemText = GetCompatibleText(textItem.Text);
                if (!_matchAll)
                {
                    // NOTE: IndexOf(string, System.StringComparison) is available but throws an OutOfMemory exception on long strings,
                    // possibly due to lots of permutations data copies in that method
                    int textIndex = itemText.IndexOf(_searchText);
                    while (textIndex != -1)
                    {
                        FindResult findResult = new FindResult(page, textItem, pageNumber, textIndex, _searchText.Length);
                        results.Add(findResult);
                        highlightMap.Add(page, findResult);

                        // The next search starts one character after the last hit rather than
                        // after its end, so overlapping matches are all reported. For example,
                        // "AA" in "AAA" matches at offsets 0 and 1.
                        textIndex = itemText.IndexOf(_searchText, textIndex + 1);
                    }
                }
                else
                {
                    // match all; only add the result if we match at the beginning and the end of the string
                    if (itemText == _searchText)
                    {
                        FindResult findResult = new FindResult(page, textItem, pageNumber, 0, _searchText.Length);
                        results.Add(findResult);
                        highlightMap.Add(page, findResult);
                    }
                }
            }
        }

        // internal hashmap IDs written text blocks with matching search ("find") results on a per-page basis
        internal class HighlightMap
        {
            private Dictionary<Page, Dictionary<PageItem, List<PageTextHighlight>>> _map;

            internal HighlightMap()
            {
                _map = new Dictionary<Page, Dictionary<PageItem, List<PageTextHighlight>>>();
            }

            internal Dictionary<PageItem, List<PageTextHighlight>> this[Page page]
            {
                get
                {
                    if (_map.ContainsKey(page))
                    {
                        return _map[page];
                    }
                    // This returns null, not an empty dictionary, for a page without hits.
                    return null;
                }
            }

            internal void Add(Page page, FindResult result)
            {
                if (!_map.ContainsKey(page))
                {
                    _map.Add(page, new Dictionary<PageItem, List<PageTextHighlight>>());
                }

                if (!_map[page].ContainsKey(result.PageText))
                {
                    _map[page].Add(result.PageText, new List<PageTextHighlight>());
                }

                // One text item can hold several highlights, one for each match within it.
                _map[page][result.PageText].Add(result.PageTextHighlight);
            }

            internal bool Contains(Page page)
            {
                return _map.ContainsKey(page);
            }

            internal List<PageItem> GetItemsForPage(Page page)
            {
                if (_map.ContainsKey(page))
                {
                    return new List<PageItem>(_map[page].Keys);
                }
                // This returns null, not an empty list, for a page without hits.
                return null;
            }
        }
        #endregion

        #region FindResult Class
        public class FindResult
        {
            /// <summary>
            /// Number of context characters wanted on each side of a match. The preview totals
            /// about twice this.
            /// </summary>
            private const int _contextCharacters = 10;
            private Page _page;
            private PageText _pageText;
            private PageTextHighlight _pageTextHighlight;

            // PageNumber is 1-based for presentation purposes
            private int _pageNumber;
            private int _offset;
            private int _length;
            private string _text;
            private string _reportName;
            private string _rightContextText;
            private string _leftContextText;
            private Point? _position;

            public FindResult(Page page, PageText pageText, int pageNumber, int offset, int length)
            {
                _page = page;
                _pageText = pageText;
                _pageNumber = pageNumber;
                _offset = offset;
                _length = length;
                _text = _pageText.Text.Substring(_offset, _length);
                // A blank or whitespace report name is stored as an empty string, never as null.
                if (!string.IsNullOrWhiteSpace(_page.ReportName))
                {
                    _reportName = _page.ReportName;
                }
                else
                {
                    _reportName = string.Empty;
                }
                this.BuildDisplayText();
                _pageTextHighlight = new PageTextHighlight(_pageText, _offset, _length);
            }

            public PageText PageText
            {
                get
                {
                    return _pageText;
                }
            }

            public string Text
            {
                get
                {
                    return _text;
                }
            }

            public int Offset
            {
                get
                {
                    return _offset;
                }
            }

            public int Length
            {
                get
                {
                    return _length;
                }
            }

            public string LeftContextText
            {
                get
                {
                    return _leftContextText;
                }
            }

            public string RightContextText
            {
                get
                {
                    return _rightContextText;
                }
            }

            public int PageNumber
            {
                get
                {
                    return _pageNumber;
                }
            }

            public string ReportName
            {
                get
                {
                    return _reportName;
                }
            }

            public Point Position
            {
                get
                {
                    if (_position == null)
                    {
                        // The position is a fraction of the page size, computed on first use and
                        // then cached.
                        _position = new Point(_pageText.X / _page.PageWidth, _pageText.Y / _page.PageHeight);
                    }
                    return _position.Value;
                }
            }

            public PageTextHighlight PageTextHighlight
            {
                get
                {
                    return _pageTextHighlight;
                }
            }

            private void BuildDisplayText()
            {
                int leftContextSize = 0;
                int rightContextSize = 0;
                bool beginningOfText = false;
                bool endOfText = false;

                // find out what, if any, context we have to the left and right of the match
                if (_pageText.Text.Length <= (_contextCharacters * 2) + _length)
                {
                    // short text - just take all the characters to the left and right of the match
                    leftContextSize = _offset;
                    rightContextSize = _pageText.Text.Length - (_offset + _length);
                    beginningOfText = true;
                    endOfText = true;
                }
                else if (_offset <= _contextCharacters)
                {
                    leftContextSize = _offset;
                    rightContextSize = (_contextCharacters * 2) - leftContextSize;
                    beginningOfText = true;
                }
                else if ((_pageText.Text.Length - (_offset + _length)) <= _contextCharacters)
                {
                    rightContextSize = _pageText.Text.Length - (_offset + _length);
                    leftContextSize = (_contextCharacters * 2) - rightContextSize;
                    endOfText = true;
                }
                else
                {
                    leftContextSize = _contextCharacters;
                    rightContextSize = _contextCharacters;
                }

                // place ellipses, if any, on either side of the context
                _leftContextText = beginningOfText ? string.Empty : "...";
                // Example with the context size of 10: a 50 character text, a match at offset 5
                // with length 3 takes the second branch, so the left context is 5 characters with
                // no ellipsis and the right context is 20 - 5 = 15 characters followed by "...".
                // Both Substring calls rely on the branch above keeping offset - leftContextSize
                // and offset + length + rightContextSize inside the text.
                _leftContextText += _pageText.Text.Substring(_offset - leftContextSize, leftContextSize);

                _rightContextText = _pageText.Text.Substring(_offset + _length, rightContextSize);
                if (!endOfText)
                {
                    _rightContextText += "...";
                }
            }
        }
        #endregion
    }
}
