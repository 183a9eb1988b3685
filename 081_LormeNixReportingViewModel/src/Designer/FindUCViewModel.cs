/*
 * Runs the report designer's find tool window, searching the current design report by name,
 * content, property, scope or item type. A static table pairs each FindMode with a FindModeInfo
 * that holds a shared searcher, whether the mode needs search text, and a localized hint key.
 * Changing the mode, the search text or any match option reruns DoSearch. DoSearch builds a
 * FindContext, runs the mode's searcher over the parent's DesignReport, and replaces
 * SearchResults. FindFragment lets other code start a search with one-off case and whole-text
 * options, which it restores afterwards. Result commands select the found item and, on
 * double-click, jump to the matching property or data entry in other tool windows.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Input;

using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.DesignerModel.Layout;

using LormeNix.Reporting.Controls;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.Resources;

using ActiproSoftware.Windows.Controls.Ribbon.Input;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;


namespace LormeNix.Reporting.ViewModel.Designer
{
	public class FindUCViewModel : BaseViewModel
	{
		#region Public Enums

		public enum FindMode
		{
			NameAndContent,
			NameOnly,
			ContentOnly,
			Properties,
			PropertyNames,
			AggregateScope,
			TextBoxItems,
			ImageItems,
			LineItems,
			SubreportItems,
			TableItems,
			ListItems,
			MatrixItems,
			ChartItems,
			PanelItems,
			CustomReportItems
		}

		#endregion //Public Enums

		#region Private Static Classes

		/// <summary>
		/// Ties one find mode to its searcher and hint text. The searchers come from static
		/// Instance members, so every view model instance uses the same searcher objects.
		/// </summary>
		private class FindModeInfo
		{
			#region Private Fields

			private FindMode _mode;
			private bool _needsSearchText;
			private string _hintTextKey;
			private string _hintDisplayText;

			private BaseSearcher _searcher;

			#endregion //Private Fields

			#region Public Properties

			public FindMode Mode
			{
				get { return _mode; }
			}

			public bool NeedsSearchText
			{
				get { return _needsSearchText; }
			}

			/// <summary>
			/// The hint is looked up from resources on first read and cached. If the lookup yields
			/// null, the lookup runs again on the next read.
			/// </summary>
			public string HintDisplayText
			{
				get
				{
					if (_hintDisplayText == null)
					{
						_hintDisplayText = ReportingResourceHelper.GetResourceString(_hintTextKey);
					}

					return _hintDisplayText;
				}
			}

			#endregion //Public Properties

			#region Constructors

			public FindModeInfo(FindMode mode, bool needsSearchText, String hintKey, BaseSearcher searcher)
			{
				_mode = mode;
				_needsSearchText = needsSearchText;
				_hintTextKey = hintKey;
				_hintDisplayText = null;

				_searcher = searcher;
			}

			#endregion //Constructors

			#region Public Methods

			/// <summary>
			/// The context is set on the searcher before the report walks it. The results are
			/// copied into a new list before ClearResults, so the returned list does not depend on
			/// the searcher's later state. A null report gives an empty list without touching the
			/// searcher.
			/// </summary>
			public List<SearchResult> DoSearch(DesignReport report, FindContext context)
			{
				List<SearchResult> results = new List<SearchResult>();
				if (report != null)
				{
					_searcher.FindContext = context;
					report.PerformSearch(_searcher);

					results.AddRange(_searcher.GetResults());
					_searcher.ClearResults();
				}
				return results;

			}

			public override string ToString()
			{
				return _mode.ToString();
			}

			#endregion //Public Methods
		}

		#endregion //Private Static Classes

		#region Private Static Metadata

		/// <summary>
		/// Filled once by the static constructor with one entry for each of the 16 FindMode values,
		/// so the indexer lookups in CurrentMode and FindFragment find every enum value.
		/// Dictionary.Add throws if a mode is listed twice.
		/// </summary>
		private static Dictionary<FindMode, FindModeInfo> _findModeMetadata =
			new Dictionary<FindMode, FindModeInfo>();

		static FindUCViewModel()
		{
			var modeMetaData = new FindModeInfo[] { 
                new FindModeInfo(FindMode.NameAndContent, true,
								 "FindModeHint_ItemNameOrContent", NameAndContentSearcher.FindNameAndContentInstance),
				new FindModeInfo(FindMode.NameOnly, true,
								 "FindModeHint_ItemName", NameAndContentSearcher.FindNameInstance),
				new FindModeInfo(FindMode.ContentOnly, true,
								 "FindModeHint_ItemContent", NameAndContentSearcher.FindContentInstance),
				new FindModeInfo(FindMode.Properties, true,
								 "FindModeHint_Properties", PropertySearcher.Instance),
				new FindModeInfo(FindMode.PropertyNames, true, 
								 "FindModeHint_PropertyNames", PropertyNameSearcher.Instance),
				new FindModeInfo(FindMode.AggregateScope, true,
								 "FindModeHint_ItemScope", ScopeSearcher.Instance),
				new FindModeInfo(FindMode.TextBoxItems, false,
								 "FindModeHint_TextBoxes", TypeSearcher<DesignTextbox>.Instance),
				new FindModeInfo(FindMode.ImageItems, false,
								 "FindModeHint_Images", TypeSearcher<DesignImage>.Instance),
				new FindModeInfo(FindMode.LineItems, false,
								 "FindModeHint_Lines", TypeSearcher<DesignLine>.Instance),
				new FindModeInfo(FindMode.SubreportItems, false,
								 "FindModeHint_Subreports", TypeSearcher<DesignSubreport>.Instance),
				new FindModeInfo(FindMode.TableItems, false,
								 "FindModeHint_Tables", TypeSearcher<DesignTable>.Instance),
				new FindModeInfo(FindMode.ListItems, false,
								 "FindModeHint_Lists", TypeSearcher<DesignList>.Instance),
				new FindModeInfo(FindMode.MatrixItems, false,
								 "FindModeHint_Matricies", TypeSearcher<DesignMatrix>.Instance),
                new FindModeInfo(FindMode.ChartItems, false,
								 "FindModeHint_Charts", TypeSearcher<DesignChart>.Instance),
				new FindModeInfo(FindMode.PanelItems, false,
								 "FindModeHint_Panels", TypeSearcher<DesignRectangle>.Instance),
                new FindModeInfo(FindMode.CustomReportItems, false,
								 "FindModeHint_Cris", TypeSearcher<DesignCustomReportItem>.Instance)
                                                    };

			foreach (FindModeInfo info in modeMetaData)
			{
				_findModeMetadata.Add(info.Mode, info);
			}
		}

		#endregion //Private Static Metadata

		#region Private Fields

		/// <summary>
		/// Its DesignReport is read on every search and every enable check, so all results reflect
		/// whatever report the parent holds at that moment.
		/// </summary>
		private DesignerMainViewModel _parentViewModel;

		// Related values
		private FindModeInfo _currentModeInfo;
		private string _searchText;
		private bool _isCaseSensitive;
		private bool _matchWholeText;
		private bool _ignoreDefaultPropertyValues;
		private List<SearchResult> _searchResults;

		#endregion //Private Fields

		#region Public Properties

		// Don't need event, our View is not bound
		public DesignerMainViewModel DesignerMainViewModel
		{
			get { return _parentViewModel; }
		}

		/// <summary>
		/// The setter swaps in the new mode's metadata and raises changes for the three properties
		/// that depend on it. Type-only modes such as TableItems take no text, so any leftover text
		/// is cleared before the search runs.
		/// </summary>
		public FindMode CurrentMode
		{
			get
			{
				return _currentModeInfo.Mode;
			}
			set
			{
				if (_currentModeInfo.Mode != value)
				{
					_currentModeInfo = _findModeMetadata[value];
					OnNonEntityPropertyChanged("CurrentMode");
					OnNonEntityPropertyChanged("EnableSearchText");
					OnNonEntityPropertyChanged("SearchHintText");
					OnNonEntityPropertyChanged("CanIgnoreDefaultPropertyValues");

					// Clear SearchText, if need be.
					if (!_currentModeInfo.NeedsSearchText)
					{
						SearchText = String.Empty;
					}

					DoSearch();
				}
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
				// The search reruns only when the update helper reports a change. The other option
				// setters below follow the same pattern.
				if (this.UpdateNonEntityProperty<String>("SearchText", ref _searchText, value))
				{
					DoSearch();
				}
			}
		}

		public bool IsCaseSensitive
		{
			get
			{
				return _isCaseSensitive;
			}
			set
			{
				if (this.UpdateNonEntityProperty("IsCaseSensitive", ref _isCaseSensitive, value))
				{
					DoSearch();
				}
			}
		}

		public bool MatchWholeText
		{
			get
			{
				return _matchWholeText;
			}
			set
			{
				if (this.UpdateNonEntityProperty("MatchWholeText", ref _matchWholeText, value))
				{
					DoSearch();
				}
			}
		}

		public bool IgnoreDefaultPropertyValues
		{
			get
			{
				return _ignoreDefaultPropertyValues;
			}
			set
			{
				if (this.UpdateNonEntityProperty("IgnoreDefaultPropertyValues", ref _ignoreDefaultPropertyValues, value))
				{
					DoSearch();
				}
			}
		}

		/// <summary>
		/// The text box is disabled when there is no report or when the current mode searches by
		/// item type only.
		/// </summary>
		public bool EnableSearchText
		{
			get
			{
				return ((_parentViewModel.DesignReport != null) &&
						_currentModeInfo.NeedsSearchText);
			}
		}

		public bool CanIgnoreDefaultPropertyValues
		{
			get
			{
				return ((_parentViewModel.DesignReport != null) &&
						(CurrentMode == FindMode.Properties));
			}
		}

		public string SearchHintText
		{
			get
			{
				return _currentModeInfo.HintDisplayText;
			}
		}

		/// <summary>
		/// DoSearch replaces this list with a new instance on each run instead of changing it in
		/// place, so a bound view sees a new collection after each change notification.
		/// </summary>
		public ICollection SearchResults
		{
			get { return _searchResults; }
		}

		public ICommand ResultSelectionChangedCommand
		{
			get;
			private set;
		}

		public ICommand ResultDoubleClickedCommand
		{
			get;
			private set;
		}

		public ICommand SelectFindModeCommand
		{
			get;
			private set;
		}

		#endregion //Public Properties

		#region Constructors

		/// <summary>
		/// The view model starts in NameAndContent mode with empty text and with default property
		/// values ignored. No search runs until a property changes or the parent calls
		/// RequestInvalidateRequery.
		/// </summary>
		public FindUCViewModel(DesignerMainViewModel parentViewModel)
		{
			_parentViewModel = parentViewModel;

			_searchResults = new List<SearchResult>();

			_currentModeInfo = _findModeMetadata[FindMode.NameAndContent];

			_searchText = String.Empty;

			_ignoreDefaultPropertyValues = true;

			ResultSelectionChangedCommand = new DelegateCommand(OnResultSelectionChanged);
			ResultDoubleClickedCommand = new DelegateCommand(OnResultDoubleClick);
			SelectFindModeCommand = new DelegateCommand(OnSelectFindMode, CanExecuteSelectFindMode);
		}

		#endregion //Constructors

		#region Public Methods

		/// <summary>
		/// The parent calls this when one of its properties changes. Only "DesignReport" refreshes
		/// the enable flags and clears the text when the report is gone, but a search is rerun for
		/// any property name.
		/// </summary>
		public void RequestInvalidateRequery(string property)
		{
			if (property == "DesignReport")
			{
				OnNonEntityPropertyChanged("EnableSearchText");
				OnNonEntityPropertyChanged("CanIgnoreDefaultPropertyValues");
				
				// Clear text box if designer has no report
				if (_parentViewModel.DesignReport == null)
				{
					SearchText = String.Empty;
				}
			}

			DoSearch();
		}

		public void FindFragment(FindMode mode, string fragment)
		{
			FindFragment(mode, fragment, _isCaseSensitive, _matchWholeText);
		}

		/// <summary>
		/// The case and whole-text flags apply to this one search only. For example, with
		/// IsCaseSensitive false, FindFragment(Properties, "Foo", true, false) searches
		/// case-sensitively, and IsCaseSensitive reads false again afterwards while "Foo" stays as
		/// SearchText. Fields are set directly instead of through the setters, so no intermediate
		/// searches run before the single DoSearch.
		/// </summary>
		public void FindFragment(FindMode mode, string fragment, bool isCaseSensitive, bool matchWholeText)
		{
			FindModeInfo info = _findModeMetadata[mode];
			bool caseSensitiveOrig = _isCaseSensitive;
			bool wholeTextOrig = _matchWholeText;

			// An empty fragment, or a mode that needs no text, clears the text and leaves the
			// match flags as they were.
			if (!String.IsNullOrEmpty(fragment) &&
				info.NeedsSearchText)
			{
				_searchText = fragment;
				_isCaseSensitive = isCaseSensitive;
				_matchWholeText = matchWholeText;
			}
			else
			{
				_searchText = String.Empty;
			}
			_currentModeInfo = info;

			OnNonEntityPropertyChanged("SearchText");
			OnNonEntityPropertyChanged("CurrentMode");
			OnNonEntityPropertyChanged("EnableSearchText");
			OnNonEntityPropertyChanged("SearchHintText");
			OnNonEntityPropertyChanged("CanIgnoreDefaultPropertyValues");
			OnNonEntityPropertyChanged("IsCaseSensitive");
			OnNonEntityPropertyChanged("MatchWholeText");

			DoSearch();

			_isCaseSensitive = caseSensitiveOrig;
			_matchWholeText = wholeTextOrig;

			OnNonEntityPropertyChanged("IsCaseSensitive");
			OnNonEntityPropertyChanged("MatchWholeText");

			_parentViewModel.ActivateFindToolWindow();
		}

		#endregion //Public Methods

		#region Private Methods

		/// <summary>
		/// The item is reselected only when it is not already the sole selection, so clicking the
		/// current result again does not re-scroll the designer.
		/// </summary>
		private void OnResultSelectionChanged(object parameter)
		{
			if (parameter is SearchResult result)
			{
				List<VisualDesignItem> selectedItems = _parentViewModel.SelectionManager.CurrentSelections;
				if ((selectedItems.Count != 1) ||
					(selectedItems[0] != result.DesignItem))
				{
					_parentViewModel.SelectionManager.SelectItem(result.DesignItem);
					_parentViewModel.BringSelectionIntoView();
				}
			}
		}

		/// <summary>
		/// DataSourceDefinitions and DataSetDefinitions hits on the report itself go to the data
		/// summary window and select the named entry when the result context names one. Other hits
		/// look for a property model whose NameKey ends with "_" plus the property name; for
		/// example, PropertyName "Color" matches a key ending in "_Color".
		/// </summary>
		private void OnResultDoubleClick(object parameter)
		{
			if (parameter is SearchResult result)
			{
				// On Double Click, select and show property
				OnResultSelectionChanged(result);
				if (!string.IsNullOrEmpty(result.PropertyName))
				{
					// Some property names only come from the text output driver, check for them.
					bool isDataSourceDefinitions = (result.PropertyName == "DataSourceDefinitions");
					bool isDataSetDefinitions = (result.PropertyName == "DataSetDefinitions");

					if ((isDataSourceDefinitions || isDataSetDefinitions) &&
						(result.DesignItem is DesignReport))
					{
						string contextKey = isDataSourceDefinitions ? "DataSourceName"
																	: "DataSetName";

						if (result.ResultContext.ContainsKey(contextKey))
						{
							var name = result.ResultContext[contextKey];
							_parentViewModel.DataSummaryUCViewModel.SelectTreeViewItemByName(name, isDataSourceDefinitions);
						}

						_parentViewModel.ActivateDataSummaryToolWindow();
						return;
					}
					else
					{
						var attributeToEdit = "_" + result.PropertyName;
						foreach (var dataItem in _parentViewModel.SelectedDesignItemsDataModels)
						{
							if (dataItem is DesignItemCategoryModel categoryModel)
							{
								foreach (DesignItemPropertyModel item in categoryModel.Children)
								{
									if (!string.IsNullOrEmpty(item.NameKey) && item.NameKey.EndsWith(attributeToEdit))
									{
										// Clearing the selection first makes the assignment of the
										// item a real change, even when that item was already
										// selected.
										_parentViewModel.SelectedPropertyDataModel = null;
										_parentViewModel.SelectedPropertyDataModel = item;
										_parentViewModel.ActivatePropertiesToolWindow();
										return;
									}
								}
							}
							else if ((dataItem is DesignItemPropertyModel div) &&
								!string.IsNullOrEmpty(div.NameKey) &&
								div.NameKey.EndsWith(attributeToEdit))
							{
								_parentViewModel.SelectedPropertyDataModel = null;
								_parentViewModel.SelectedPropertyDataModel = dataItem;
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Ribbon buttons pass a checkable parameter whose check state must follow the current
		/// mode. The command itself is never disabled.
		/// </summary>
		private bool CanExecuteSelectFindMode(object parameter)
		{
			// For ribbon commands we need to update the check parameter
			if ((parameter is ICheckableCommandParameter cop) &&
				(TryGetFindMode(parameter, out var findMode)))
			{
				// If successful, update check.
				cop.IsChecked = (_currentModeInfo.Mode == findMode);
				cop.Handled = true;
			}

			// Always allow.
			return true;
		}

		private void OnSelectFindMode(object parameter)
		{
			if (TryGetFindMode(parameter, out var findMode))
			{
				CurrentMode = findMode;
			}
		}

		/// <summary>
		/// The parameter's Tag text is parsed as a FindMode name, for example Tag "NameOnly" gives
		/// FindMode.NameOnly. On failure the out value is NameAndContent and false is returned, so
		/// callers leave the mode unchanged.
		/// </summary>
		private static bool TryGetFindMode(object parameter, out FindMode mode)
		{
			if ((parameter is ICheckableCommandParameter cop) &&
				(cop.Tag != null) &&
				(Enum.TryParse(cop.Tag.ToString(), out mode)))
			{
				return true;
			}

			mode = FindMode.NameAndContent;
			return false;
		}

		/// <summary>
		/// Three outcomes are possible: no report or missing required text gives an empty list
		/// without searching; a type-only mode searches with an empty string; any other mode
		/// searches with the current text and flags. Every outcome ends with the change
		/// notification.
		/// </summary>
		private void DoSearch()
		{
			List<SearchResult> searchResults = null;

			string searchText = null;
			if (_parentViewModel.DesignReport != null)
			{
				if (_currentModeInfo.NeedsSearchText)
				{
					if (String.IsNullOrEmpty(_searchText))
					{
						// If SearchText is empty, and this mode needs it, return no results.
						searchResults = new List<SearchResult>(0);
					}
					else
					{
						searchText = _searchText;
					}
				}
				else
				{
					searchText = string.Empty;
				}

				// Do Search
				if (searchResults == null)
				{
					var rootItem = _parentViewModel.DesignReport;
					var context = new FindContext(searchText, _matchWholeText, _isCaseSensitive, _ignoreDefaultPropertyValues);
					searchResults = _currentModeInfo.DoSearch(rootItem, context);
				}
			}
			else
			{
				// No DesignReport, no results.
				searchResults = new List<SearchResult>(0);
			}

			// Save Results, raise change.
			_searchResults = searchResults;
			OnNonEntityPropertyChanged("SearchResults");
		}

		#endregion //Private Methods
	}
}
