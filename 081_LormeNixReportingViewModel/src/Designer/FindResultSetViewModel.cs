using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Media;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.QueryScript;
using LormeNix.Reporting.DesignerModel.Services;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.ViewModel.Viewer;
using LormeNix.Reporting.Resources;


namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// View Model for the FindResultSetView
    /// </summary>
    public class FindResultSetViewModel : BaseViewModel
    {
        #region Fields (13)

        private string _searchText;
        private bool _includeDisplayName;
        private bool _includeInternalName;
        private bool _includeDataType;
        private bool _includeDescription;
        private bool _isCaseSensitive;
        private bool _matchWholeWord;
        private bool _matchAllText;
        private Dictionary<string, List<SearchableData>> _searchableData;
        private List<SearchResult> _searchResults;
        private SearchResult _selectedResult;
        private DesignDataSourceDefn _dataSourceParent;
        private List<DataCommandDescriptor> _availableCommands;
        #endregion

        #region Constructors (1)
        /// <summary>
        /// Default constructor from parent and list if available commands for the connection associated with parent
        /// </summary>
        /// <param name="dataSourceParent">Parent DataSource</param>
        /// <param name="availableCommands">List of available commands for connection and commands managerment</param>
        public FindResultSetViewModel(DesignDataSourceDefn dataSourceParent, List<DataCommandDescriptor> availableCommands)
        {
            _dataSourceParent = dataSourceParent;
            // The list is copied before sorting, so the caller's list keeps its order. The sorted
            // copy determines the order of results in DoSearch.
            _availableCommands = new List<DataCommandDescriptor>(availableCommands);
            _availableCommands.Sort(new DataCommandDescriptorByDisplayNameComparer());

            // Must run after _availableCommands is set, because one searchable list is built per
            // command.
            PopulateSearchableData();

            // The option fields are assigned directly rather than through the properties, so no
            // change notification or search fires during construction. _searchText must be
            // non-null before any setter calls DoSearch.
            SearchOptions options = SearchOptions.LoadSavedOptions();
            _includeDisplayName = options.IncludeDisplayName;
            _includeInternalName = options.IncludeInternalName;
            _includeDataType = options.IncludeDataType;
            _includeDescription = options.IncludeDescription;
            _isCaseSensitive = options.CaseSensitive;
            _matchWholeWord = options.WholeWord;
            _matchAllText = options.AllText;

            _searchResults = new List<SearchResult>();
            _searchText = string.Empty;

            this.ResultSelectionChangedCommand = new DelegateCommand(ResultSelectionChanged);
            // Both commands can execute only while a result is selected, so closing with true
            // always has a command to return.
            this.ResultDoubleClickedCommand = new DelegateCommand(ProcessResultDoubleClick, CanSelectResultSet);
            this.SelectResultSetCommand = new DelegateCommand(SelectResultSet, CanSelectResultSet);

        }
        #endregion

        #region Properties (11)
        /// <summary>
        /// String that contains data to search for
        /// </summary>
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                // Any change to the text or to an option reruns the full search right away. An
                // unchanged value does nothing.
                if (_searchText != value)
                {
                    _searchText = value;
                    OnNonEntityPropertyChanged("SearchText");
                    DoSearch();
                }
            }
        }

        /// <summary>
        /// Indicates if display name should be included in the search
        /// </summary>
        public bool IncludeDisplayName
        {
            get
            {
                return _includeDisplayName;
            }
            set
            {
                if (_includeDisplayName != value)
                {
                    _includeDisplayName = value;
                    OnNonEntityPropertyChanged("IncludeDisplayName");
                    DoSearch();
                }
            }
        }

        /// <summary>
        /// Indicates if internal name should be included in the search
        /// </summary>
        public bool IncludeInternalName
        {
            get
            {
                return _includeInternalName;
            }
            set
            {
                if (_includeInternalName != value)
                {
                    _includeInternalName = value;
                    OnNonEntityPropertyChanged("IncludeInternalName");
                    DoSearch();
                }
            }
        }

        /// <summary>
        /// Indicates if data type should be included in the search
        /// </summary>
        public bool IncludeDataType
        {
            get
            {
                return _includeDataType;
            }
            set
            {
                if (_includeDataType != value)
                {
                    _includeDataType = value;
                    OnNonEntityPropertyChanged("IncludeDataType");
                    DoSearch();
                }
            }
        }

        /// <summary>
        /// Indicates if description should be included in the search
        /// </summary>
        public bool IncludeDescription
        {
            get
            {
                return _includeDescription;
            }
            set
            {
                if (_includeDescription != value)
                {
                    _includeDescription = value;
                    OnNonEntityPropertyChanged("IncludeDescription");
                    DoSearch();
                }
            }
        }

        /// <summary>
        /// Indicates if the search text should be a case sensitive search
        /// </summary>
        public bool IsCaseSensitive
        {
            get
            {
                return _isCaseSensitive;
            }
            set
            {
                if (_isCaseSensitive != value)
                {
                    _isCaseSensitive = value;
                    OnNonEntityPropertyChanged("IsCaseSensitive");
                    DoSearch();
                }
            }
        }

        /// <summary>
        /// Indicates if the search text should be matched on whole word match rather than having the search text
        /// occur within a search string
        /// </summary>
        public bool MatchWholeWord
        {
            get
            {
                return _matchWholeWord;
            }
            set
            {
                if (_matchWholeWord != value)
                {
                    _matchWholeWord = value;
                    OnNonEntityPropertyChanged("MatchWholeWord");
                    DoSearch();
                }
            }
        }

        /// <summary>
        /// Indicates teh search text should be match from beginning to end of the string being searched
        /// </summary>
        public bool MatchAllText
        {
            get
            {
                return _matchAllText;
            }
            set
            {
                if (_matchAllText != value)
                {
                    _matchAllText = value;
                    OnNonEntityPropertyChanged("MatchAllText");
                    DoSearch();
                }
            }
        }

        /// <summary>
        /// List of name data that was found as a result of the last search performed
        /// </summary>
        public List<SearchResult> SearchResults
        {
            get
            {
                return _searchResults;
            }
            set
            {
                _searchResults = value;
                OnNonEntityPropertyChanged("SearchResults");
            }
        }

        /// <summary>
        /// The search result that is currently selected in the list of search results
        /// </summary>
        private SearchResult SelectedResult
        {
            get
            {
                return _selectedResult;
            }
            set
            {
                if (_selectedResult != value)
                {
                    _selectedResult = value;
                    OnNonEntityPropertyChanged("SelectedResult");
                }
            }
        }
        
        /// <summary>
        /// Gets the selected command descriptor. 
        /// </summary>
        public DataCommandDescriptor SelectedCommandDescriptor
        {
            get
            {
                // Returns null while nothing is selected.
                return _selectedResult != null ? _selectedResult.Command : null;
            }
        }
        #endregion

        #region Commands (3)
        /// <summary>
        /// Command that will be executed when selection changes in the result list
        /// </summary>
        public ICommand ResultSelectionChangedCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Command that will be executed when a result item is selection
        /// </summary>
        public ICommand ResultDoubleClickedCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Command that will be executed when a result item is selection
        /// </summary>
        public ICommand SelectResultSetCommand
        {
            get;
            private set;
        }

        #endregion

        #region override

        /// <summary>
        /// When the form is closed preserve the search settings for the next time they search
        /// </summary>
        /// <param name="closeResult"></param>
        public override void Close(bool closeResult)
        {
            // Preserve the search settings for the next time they search
            SearchOptions.Save(new SearchOptions(this.SearchText, 
                                                  this.IncludeDisplayName, 
                                                  this.IncludeInternalName, 
                                                  this.IncludeDataType, 
                                                  this.IncludeDescription,
                                                  this.IsCaseSensitive,
                                                  this.MatchWholeWord,
                                                  this.MatchAllText));

            base.Close(closeResult);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Build list of searchable data for each available command
        /// There is one list for each command
        /// </summary>
        private void PopulateSearchableData()
        {
            // Keyed by command name. If two commands share a name, the later one overwrites the
            // earlier one's list, and DoSearch then reads that list for both commands.
            _searchableData = new Dictionary<string, List<SearchableData>>(_availableCommands.Count);
            List<SearchableData> commandData = null;
            foreach (DataCommandDescriptor command in _availableCommands)
            {
                commandData = new List<SearchableData>();

                // Add command to searchable data
                commandData.Add(new SearchableData(
                                DesignerUtility.ResultSetSearchableItemType.Command,
                                command.DisplayName,
                                command.Name,
                                typeof(ReportDefn),
                                command.Description));

                //Add columns for this command to searchable data
                List<DesignerUtility.QueryColumn> columns = DesignerUtility.GetQueryColumns(_dataSourceParent.ConnectionProperties.DataProvider, _dataSourceParent.ConnectionProperties.ConnectString.Expression.ToString(),
                                                                            command.Name, null, true, false);
                if (columns != null && columns.Count > 0)
                {
                    for (int index = 0; index < columns.Count; index++)
                    {
                        commandData.Add(new SearchableData(
                                DesignerUtility.ResultSetSearchableItemType.Column,
                                columns[index].DisplayName,
                                columns[index].Name,
                                columns[index].DataType,
                                columns[index].Description));
                    }
                }

                // Add parameters for this command to searchable data
                if (command.Parameters != null && command.Parameters.Count > 0)
                {
                    foreach (QueryParameterDescriptor parameter in command.Parameters)
                    {
                        commandData.Add(new SearchableData(
                                DesignerUtility.ResultSetSearchableItemType.Parameter,
                                parameter.DisplayName,
                                parameter.Name,
                                parameter.ExpectedType,
                                parameter.Description));
                    }
                }
                _searchableData[command.Name] = commandData;

            }
        }

        /// <summary>
        /// Handle the results selection being changed
        /// </summary>
        /// <param name="parameter">data context of the selection</param>
        private void ResultSelectionChanged(object parameter)
        {
            SearchResult chosenSelection = parameter as SearchResult;
            if (chosenSelection != null)
            {
                // Indicate which search result is the actual selection because the selection 
                // may contain results from multiple result sets
                foreach (SearchResult result in SearchResults)
                {
                    result.IsSelectedResultSet = object.ReferenceEquals(result.Command, chosenSelection.Command);
                }

            }
            // Runs even when the parameter is not a SearchResult. Selection then becomes null, and
            // selecting a result set is disabled.
            SelectedResult = chosenSelection;
        }

        /// <summary>
        /// Determines if a result set can be selection 
        /// </summary>
        /// <param name="parameter">data for the action</param>
        /// <returns>true if a result set is available</returns>
        private bool CanSelectResultSet(object parameter)
        {
            return SelectedResult != null;
        }

        /// <summary>
        /// Handles selecting the result so the search window can be closed and the results processed
        /// </summary>
        /// <param name="parameter">data for the action</param>
        private void SelectResultSet(object parameter)
        {
            Close(true);
        }

        /// <summary>
        /// Handles double clicking of a search result item and closes the window if one can be found at the location of the double click
        /// </summary>
        /// <param name="parameter">The data which the user double clicked on</param>
        private void ProcessResultDoubleClick(object parameter)
        {
            if (parameter != null)
            {
                SelectResultSet(parameter);
            }
        }

        /// <summary>
        /// Scour each result set for possible matches based on the search text
        /// </summary>
        private void DoSearch()
        {
            List<SearchResult> searchResults = new List<SearchResult>();
            // Empty search text clears the results rather than matching everything.
            if (SearchText.Length > 0)
            {
                SearchOptions searchOptions = new SearchOptions(this.SearchText, 
                                                                  this.IncludeDisplayName, 
                                                                  this.IncludeInternalName, 
                                                                  this.IncludeDataType, 
                                                                  this.IncludeDescription, 
                                                                  this.IsCaseSensitive,
                                                                  this.MatchWholeWord,
                                                                  this.MatchAllText);
                                                                  
                foreach (DataCommandDescriptor command in _availableCommands)
                {
                    // Every command in _availableCommands has a list, because
                    // PopulateSearchableData builds one per command.
                    List<SearchableData> commandData = _searchableData[command.Name];
                    foreach (SearchableData data in commandData)
                    {
                        if (data.HasMatch(searchOptions))
                        {
                            // Found a match create a new search result
                            searchResults.Add(new SearchResult(command, data, searchOptions));
                        }
                    }
                }
            }
            SearchResults = searchResults;
        }
        #endregion

        #region Sub-Classes

        internal class SearchOptions
        {
            private const string SearchOptionsTag = "SearchOption";
            private const string IncludeDisplayNameTag = "IncludeDisplayName";
            private const string IncludeInternalNameTag = "IncludeInternalName";
            private const string IncludeDataTypeTag = "IncludeDataType";
            private const string IncludeDescriptionTag = "IncludeDescription";
            private const string CaseSensitiveTag = "CaseSensitive";
            private const string WholeWordTag = "WholeWord";
            private const string AllTextTag = "AllText";

            private string _searchText;
            private bool _includeDisplayName;
            private bool _includeInternalName;
            private bool _includeDataType;
            private bool _includeDescription;
            private bool _caseSensitive;
            private bool _wholeWord;
            private bool _allText;

             internal  string SearchText
            {
                get
                {
                    return _searchText;
                }
            }

            public bool IncludeDisplayName
            {
                get
                {
                    return _includeDisplayName;
                }
                private set
                {
                    _includeDisplayName = value;
                }
            }

            public bool IncludeInternalName
            {
                get
                {
                    return _includeInternalName;
                }
                private set
                {
                    _includeInternalName = value;
                }
            }

            public bool IncludeDataType
            {
                get
                {
                    return _includeDataType;
                }
                private set
                {
                    _includeDataType = value;
                }
            }

            public bool IncludeDescription
            {
                get
                {
                    return _includeDescription;
                }
                private set
                {
                    _includeDescription = value;
                }
            }

            internal bool CaseSensitive
            {
                get
                {
                    return _caseSensitive;
                }
                private set
                {
                    _caseSensitive = value;
                }
            }

            internal bool WholeWord
            {
                get
                {
                    return _wholeWord;
                }
                private set
                {
                    _wholeWord = value;
                }
            }

            internal bool AllText
            {
                get
                {
                    return _allText;
                }
                private set
                {
                    _allText = value;
                }
            }

            /// <summary>
            /// Defaults used when nothing has been saved: every field is searched, and case, whole
            /// word and all text are off.
            /// </summary>
            internal SearchOptions()
                :this(string.Empty, true, true, true, true, false, false, false)
            {
            }

            internal SearchOptions(string searchText, bool includeDisplayName, bool includeInternalName, bool includeDataType, bool includeDescription, bool caseSensitive,
                                   bool wholeWord, bool allText)
            {
                // The search text is normalised only once, here. When case is ignored it is stored
                // upper-cased, so every comparer has to upper-case the text being searched in the
                // same way.
                if (caseSensitive)
                {
                    _searchText = searchText;
                }
                else
                {
                    _searchText = searchText.ToUpperInvariant();
                }
                _includeDisplayName = includeDisplayName;
                _includeInternalName = includeInternalName;
                _includeDataType = includeDataType;
                _includeDescription = includeDescription;
                _caseSensitive = caseSensitive;
                _wholeWord = wholeWord;
                _allText = allText;

            }

            /// <summary>
            /// Reads the Result set search options from the logged in user's settings. 
            /// </summary>
            /// <returns>default search options if no search options have been saved</returns>
            internal static SearchOptions LoadSavedOptions()
            {
                // Settings are stored per logged-in user under the fixed result-set search-options
                // target id, and Save uses that same key. If no row is found, the defaults are
                // used.
                ReportingSettings backupData = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>()
                                                   .GetByTargetAndOwnerIds(ReportingSettingsManagerBC.ResultSetSearchOptionsTargetId, LoggedInUserHelper.UserId);

                SearchOptions searchOptions;
                if (backupData != null)
                {
                    searchOptions = LoadFromXml(backupData.SettingsXml);
                }
                else
                {
                    searchOptions = new SearchOptions();
                }
                return searchOptions;
            }

            /// <summary>
            /// Persists the current result set searching options to the logged in user's settings
            /// </summary>
            internal static void Save(SearchOptions options)
            {
                Guid userId = LoggedInUserHelper.UserId;
                Guid targetId = ReportingSettingsManagerBC.ResultSetSearchOptionsTargetId;
                string settingsXml = SaveToXml(options);

                ReportingSettingsManagerBC settingsManager = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();
                ReportingSettings settings = settingsManager.GetByTargetAndOwnerIds(targetId, userId);
                List<BrokenRule> brokenRules = null;
                // Inserts a new user-owned row the first time; later saves update that row. The
                // update goes through a clone with only SettingsXml changed, rather than editing
                // the fetched instance. Any broken rules are shown to the user, and the dialog
                // still closes.
                if (settings == null)
                {
                    settings = new ReportingSettings(Guid.NewGuid(), true, ReportingSettingsOwnerType.User, userId,
                                                     SettingsTargetType.UserConfiguration, targetId, settingsXml,
                                                     default(Guid?), default(SqlBinary));
                    brokenRules = settingsManager.Insert(settings);
                }
                else
                {
                    ReportingSettings updatedSettings = settings.Clone() as ReportingSettings;
                    updatedSettings.SettingsXml = settingsXml;
                    brokenRules = settingsManager.Update(updatedSettings);
                }

                if (brokenRules != null && brokenRules.Count > 0)
                {
                    BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, "ReportingSettings_ErrorUpdatingTitle");
                }
            }

            /// <summary>
            /// Starts from the defaults and overrides only attributes whose names it recognises and
            /// whose values parse as booleans. Missing, unknown or malformed attributes leave the
            /// default in place. The search text is never read back, so every new dialog opens with
            /// an empty search box.
            /// </summary>
            private static SearchOptions LoadFromXml(string xmlString)
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xmlString);

                SearchOptions options = new SearchOptions();

                // SelectSingleNode with the bare tag matches only when SearchOption is the
                // document element.
                XmlNode optionsNode = xmlDoc.SelectSingleNode(SearchOptionsTag);
                if (optionsNode != null)
                {
                    bool bValue;
                    foreach (XmlAttribute attribute in optionsNode.Attributes)
                    {
                        if (bool.TryParse(attribute.Value, out bValue))
                        {
                            switch (attribute.Name)
                            {
                                case IncludeDisplayNameTag:
                                    options.IncludeDisplayName = bValue;
                                    break;
                                case IncludeInternalNameTag:
                                    options.IncludeInternalName = bValue;
                                    break;
                                case IncludeDataTypeTag:
                                    options.IncludeDataType = bValue;
                                    break;
                                case IncludeDescriptionTag:
                                    options.IncludeDescription = bValue;
                                    break;
                                case CaseSensitiveTag:
                                    options.CaseSensitive = bValue;
                                    break;
                                case WholeWordTag:
                                    options.WholeWord = bValue;
                                    break;
                                case AllTextTag:
                                    options.AllText = bValue;
                                    break;
                            }
                        }
                    }
                }
                return options;
            }

            private static string SaveToXml(SearchOptions options)
            {
                XmlDocument xmlDoc = new XmlDocument();

                // Only the option flags are written. SearchText is passed to Save but is not
                // serialised.
                xmlDoc.AppendChild(SaveToXml(options, xmlDoc));

                StringBuilder returnString = new StringBuilder();
                using (XmlWriter xmlWriter = XmlWriter.Create(returnString))
                {
                    xmlDoc.WriteTo(xmlWriter);
                }
                return returnString.ToString();
            }

            private static XmlNode SaveToXml(SearchOptions options, XmlDocument xmlDoc)
            {
                XmlNode optionsNode = xmlDoc.CreateNode(XmlNodeType.Element, SearchOptionsTag, string.Empty);

                optionsNode.Attributes.Append(MakeAttribute(xmlDoc, IncludeDisplayNameTag, options.IncludeDisplayName));
                optionsNode.Attributes.Append(MakeAttribute(xmlDoc, IncludeInternalNameTag, options.IncludeInternalName));
                optionsNode.Attributes.Append(MakeAttribute(xmlDoc, IncludeDataTypeTag, options.IncludeDataType));
                optionsNode.Attributes.Append(MakeAttribute(xmlDoc, IncludeDescriptionTag, options.IncludeDescription));
                optionsNode.Attributes.Append(MakeAttribute(xmlDoc, CaseSensitiveTag, options.CaseSensitive));
                optionsNode.Attributes.Append(MakeAttribute(xmlDoc, WholeWordTag, options.WholeWord));
                optionsNode.Attributes.Append(MakeAttribute(xmlDoc, AllTextTag, options.AllText));

                return optionsNode;
            }

            private static XmlAttribute MakeAttribute(XmlDocument xmlDoc, string tag, bool value)
            {
                XmlAttribute attribute = xmlDoc.CreateAttribute(tag);
                // bool.ToString produces "True" or "False", which bool.TryParse in LoadFromXml
                // accepts. The two sides therefore round-trip.
                attribute.InnerText = value.ToString();
                return attribute;
            }
        }

        /// <summary>
        /// Lookup for results of commands to join with the searchable data. 
        /// </summary>
        public class SearchableData
        {
            private DesignerUtility.ResultSetSearchableItemType _itemType;
            private string _displayName;
            private string _internalName;
            private Type _dataType;
            private string _description;

            public SearchableData(DesignerUtility.ResultSetSearchableItemType itemType, string displayName, string internalName, Type dataType, string description)
            {
                _itemType = itemType;
                // An empty or null display name falls back to the internal name, so searching and
                // display always have a display-name value.
                _displayName = string.IsNullOrEmpty(displayName) ? internalName : displayName;
                _internalName = internalName;
                _dataType = dataType;
                _description = description;
            }

            /// <summary>
            /// Type of the searchable item
            /// </summary>
            public DesignerUtility.ResultSetSearchableItemType ItemType
            {
                get
                {
                    return _itemType;
                }
            }


            /// <summary>
            /// Display name of the item
            /// </summary>
            public string DisplayName
            {
                get
                {
                    return _displayName;
                }
            }

            /// <summary>
            /// Internal name of the item
            /// </summary>
            public string InternalName
            {
                get
                {
                    return _internalName;
                }
            }

            /// <summary>
            /// Data type of the item
            /// </summary>
            public Type DataType
            {
                get
                {
                    return _dataType;
                }
            }

            /// <summary>
            /// Data type of the item
            /// </summary>
            public string DataTypeName
            {
                get
                {
                    // An item without a data type is searched and shown as "Object".
                    return _dataType != null ? _dataType.Name : typeof(Object).Name;
                }
            }

            /// <summary>
            /// Description of the item
            /// </summary>
            public string Description
            {
                get
                {
                    return _description;
                }
            }

            /// <summary>
            /// Determine if there is an instance of the search text in this data
            /// </summary>
            /// <param name="searchOptions">text to search for</param>
            /// <returns>true if search text was found in one or more of the columns to search...else false if not found</returns>
            internal bool HasMatch(SearchOptions searchOptions)
            {
                // Search each column against the full search text

                if (searchOptions.IncludeDisplayName && SearchResult.HasMatch(DisplayName, searchOptions))
                {
                    return true;
                }
                if (searchOptions.IncludeInternalName && SearchResult.HasMatch(InternalName, searchOptions))
                {
                    return true;
                }
                if (searchOptions.IncludeDataType && SearchResult.HasMatch(DataTypeName, searchOptions))
                {
                    return true;
                }
                if (searchOptions.IncludeDescription && SearchResult.HasMatch(Description, searchOptions))
                {
                    return true;
                }
                return false;
            }
        }


        /// <summary>
        /// Each search result has its category a source text for each column and fields for an inline (formatted sentence)
        /// version of each column
        /// </summary>
        public class SearchResult : BaseObservable
        {
            /// <summary>
            /// Word-break set used by the whole-word checks. It holds the space and common
            /// punctuation. Adding or removing a character here changes both which items match and
            /// which text is highlighted.
            /// </summary>
            const string allowedWordBreakCharacters = " .,;:-()/\\#!";

            #region Fields
            private DataCommandDescriptor _command;
            private SearchableData _searchableData;
            private bool _isSelectedResultSet;
            private List<Inline> _displayNameInlines;
            private List<Inline> _internalNameInlines;
            private List<Inline> _dataTypeInlines;
            private List<Inline> _descriptionInlines;
            #endregion

            #region Constructor
            /// <summary>
            /// Default constructorn
            /// </summary>
            /// <param name="command">The command this search result refers to</param>
            /// <param name="searchableData">l,ist of searchable data</param>
            /// <param name="searchOptions">search terms used when searching for results</param>
            internal SearchResult(DataCommandDescriptor command, SearchableData searchableData, SearchOptions searchOptions)
            {
                _command = command;
                _searchableData = searchableData;
                _isSelectedResultSet = false;
                _displayNameInlines = GenerateInlines(searchableData.DisplayName, searchOptions, searchOptions.IncludeDisplayName);
                _internalNameInlines = GenerateInlines(searchableData.InternalName, searchOptions, searchOptions.IncludeInternalName);
                _dataTypeInlines = GenerateInlines(searchableData.DataTypeName, searchOptions, searchOptions.IncludeDataType);
                // Highlighting is produced for every field that was included in the search, not
                // just the field that caused the match.
                _descriptionInlines = GenerateInlines(searchableData.Description, searchOptions, searchOptions.IncludeDescription);
            }
            #endregion

            #region Properties
            /// <summary>
            /// Command the result refers to
            /// </summary>
            public DataCommandDescriptor Command
            {
                get
                {
                    return _command;
                }
            }

            /// <summary>
            /// The data used for searching
            /// </summary>
            public SearchableData SearchableData
            {
                get
                {
                    return _searchableData;
                }
            }

            /// <summary>
            /// If external being binded is set to true then highlight this result set
            /// </summary>
            public bool IsSelectedResultSet
            {
                get 
                { 
                    return _isSelectedResultSet; 
                }
                set 
                {
                    if (_isSelectedResultSet != value)
                    {
                        _isSelectedResultSet = value;
                        OnPropertyChanged("IsSelectedResultSet");
                    }
                }
            }

            /// <summary>
            /// Gets a list of inlines for the Display name
            /// </summary>
            public List<Inline> DisplayNameInlines
            {
                get
                {
                    return _displayNameInlines;
                }
            }

            /// <summary>
            /// Gets a list of inlines for the Internal name
            /// </summary>
            public List<Inline> InternalNameInlines
            {
                get
                {
                    return _internalNameInlines;
                }
            }

            /// <summary>
            /// Gets a list of inlines for the Data Type name
            /// </summary>
            public List<Inline> DataTypeInlines
            {
                get
                {
                    return _dataTypeInlines;
                }
            }

            /// <summary>
            /// Gets a list of inlines for the DescriptionName
            /// </summary>
            public List<Inline> DescriptionInlines
            {
                get
                {
                    return _descriptionInlines;
                }
            }
            #endregion

            /// <summary>
            /// Check if the text string has any matches to search for
            /// </summary>
            /// <param name="textToSearch">text to search in</param>
            /// <param name="searchOptions">text to search for</param>
            /// <returns>true if search text was found else false</returns>
            internal static bool HasMatch(string textToSearch, SearchOptions searchOptions)
            {
                // The options are checked in a fixed order. AllText takes precedence over
                // WholeWord, and WholeWord takes precedence over a plain substring search. The
                // string.Compare here ignores case when CaseSensitive is false, so the upper-cased
                // search text still compares equal to text of any casing.
                if (textToSearch == null)
                {
                    return false;
                }
                if (searchOptions.AllText)
                {
                    return string.Compare(textToSearch, searchOptions.SearchText, !searchOptions.CaseSensitive) == 0;
                }
                else if (searchOptions.WholeWord)
                {
                    // SearchText is already upper-cased when the search ignores case, so only the
                    // text being searched is upper-cased here.
                    string haystack = searchOptions.CaseSensitive ? textToSearch : textToSearch.ToUpperInvariant();
                    int searchLength = searchOptions.SearchText.Length;
                    int start = haystack.IndexOf(searchOptions.SearchText);
                    while (start != -1)
                    {
                        if (IsWholeWordMatch(haystack, start, searchLength))
                        {
                            return true;
                        }
                        // Negate out the offending match
                        haystack = BlankOutBadMatch(haystack, start, searchLength);
                        start = haystack.IndexOf(searchOptions.SearchText);
                    }
                    return false;
                }
                else
                {
                    if (searchOptions.CaseSensitive)
                    {
                        return textToSearch.Contains(searchOptions.SearchText);
                    }
                    else
                    {
                        return textToSearch.ToUpperInvariant().Contains(searchOptions.SearchText);
                    }
                }
            }

            /// <summary>
            /// Determines if the data text sent in is a match to the search text
            /// </summary>
            /// <param name="text">text to check against</param>
            /// <param name="start">lexical starting point of the discovered match</param>
            /// <param name="searchLength">length of the search text</param>
            /// <returns>true if the data text matches the search text</returns>
            private static bool IsWholeWordMatch(string text, int start, int searchLength)
            {
                // A match at the very start or very end of the text counts as bounded on that
                // side. Only a neighbour that actually exists must be one of
                // allowedWordBreakCharacters. For example, "ID" in "ID.NAME" has no left
                // neighbour, and its right neighbour '.' is a break, so it matches.
                bool isWholeWord = true;
                if (start > 0)
                {
                    isWholeWord = IsWordBreak(text[start - 1]);
                }
                if (isWholeWord && start + searchLength < text.Length)
                {
                    isWholeWord = IsWordBreak(text[start + searchLength]);
                }
                return isWholeWord;
            }

            /// <summary>
            /// Determines if the character is considered a word break
            /// </summary>
            /// <param name="value">character entered</param>
            /// <returns>true if character indicates the end of a word</returns>
            private static bool IsWordBreak(char value)
            {
                // Only the characters listed in allowedWordBreakCharacters separate words.
                // Letters, digits, '_', '~' and tabs all count as part of a word.
                return allowedWordBreakCharacters.IndexOf(value) != -1;
            }

            /// <summary>
            /// Replaces invalid characters as a word break character so it doesn't accidently get found in
            /// the match text
            /// </summary>
            /// <param name="text">Text to search against</param>
            /// <param name="start">Starting index</param>
            /// <param name="length">Length of the match</param>
            /// <returns>text that has had an invalid character replaced with a valid word break character</returns>
            private static string BlankOutBadMatch(string text, int start, int length)
            {
                // The returned string always has the same length as the input, so indexes keep
                // their meaning from one pass to the next.
                StringBuilder uglyString = new StringBuilder(text);
                for (int pos = start; pos < start + length; pos++)
                {
                    uglyString[pos] = '~'; // Made up character that almost certainly won't actually be part of the search for text
                }
                return uglyString.ToString();
            }
            /// <summary>
            /// For WPF display lets make inlines automatically so that the program
            /// doesn't have to handle all of the logic for each search box
            /// </summary>
            /// <param name="text">text to evaluate</param>
            /// <param name="searchOptions">text to search for</param>
            /// <param name="lookForMatches">determines if this produces inlines for source text or just plain vanilla inlines</param>
            /// <returns>list of inlines...if the source text is goign to be shown then it will highlight text matches</returns>
            private List<Inline> GenerateInlines(string text, SearchOptions searchOptions, bool lookForMatches)
            {
                List<Inline> inlines = new List<Inline>();
                // Fields that are excluded from the search are shown as a single plain run, so
                // only the searched fields get highlighting.
                if (!lookForMatches)
                {
                    inlines.Add(new Run(text));
                }
                else if (HasMatch(text, searchOptions))
                {
                    // Matching runs against an upper-cased copy when the search ignores case,
                    // because SearchOptions already stores the search text upper-cased in that
                    // case. The displayed runs are still cut from the original text.
                    string matchText = searchOptions.CaseSensitive ? text : text.ToUpperInvariant();
                    int start = 0;
                    while (start >= 0)
                    {
                        start = AddMatch(inlines, start, matchText, text, searchOptions);
                    }

                }
                else
                {
                    inlines.Add(new Run(text));
                }
                return inlines;
            }

            /// <summary>
            /// This method inserts a specified number of runs into the inlines parameter.  The first run contains the 
            /// not-matched text from the original search text (from start to matchStart), the second run contains the 
            /// match to the search text, the third run (if needed) contains the not matched remainder of the original 
            /// search text.  If the match starts at the beginning of the search text then the first run will be not
            /// included since it contains no data.
            /// </summary>
            /// <param name="inlines">list of inlines to add to</param>
            /// <param name="start">beginning of the match sequence</param>
            /// <param name="matchText">text to search in ... may or may not be the same as search text depending on case sensitivity</param>
            /// <param name="text">search text</param>
            /// <param name="searchOptions">search options including textr to search for</param>
            /// <returns>the next index to search from or -1 if there are no more matches to be found</returns>
            private int AddMatch(List<Inline> inlines, int start, string matchText, string text, SearchOptions searchOptions)
            {
                // Walks the text left to right. Each call emits the plain text before the next
                // match, then the highlighted match, and returns the index just after the match so
                // the next call continues from there. When no match is left, the remaining text is
                // added as one plain run.
                int matchStart = FindMatchStart(matchText, start, searchOptions);
                if (matchStart == -1)
                {
                    inlines.Add(new Run(text.Substring(start))); // No more matches just add the rest of the text
                    return -1;
                }

                // Get the length of the actual match from the original search text because it may contain different case
                int matchLength = searchOptions.SearchText.Length;

                if (matchStart > start)
                {
                    inlines.Add(new Run(text.Substring(start, matchStart - start)));
                }
                Run matchTextRun = new Run(text.Substring(matchStart, matchLength))
                {
                    FontWeight = FontWeights.Bold,
                    Background = Brushes.Yellow,
                };
                inlines.Add(matchTextRun);
                // A match that ends exactly at the end of the text returns -1. This stops the loop
                // in GenerateInlines without adding an empty trailing run.
                if (matchStart + matchLength < text.Length)
                {
                    return matchStart + matchLength;
                }
                return -1;  // No more matches
            }

            /// <summary>
            /// Find the matching text based on the current search options
            /// </summary>
            /// <param name="matchText">Text to match</param>
            /// <param name="start">starting point to search from</param>
            /// <param name="searchOptions">settings used for searching</param>
            /// <returns>start of the match or -1 if not found</returns>
            private int FindMatchStart(string matchText, int start, SearchOptions searchOptions)
            {
                // Loops until a usable start is found or none is left. Under whole-word matching,
                // a hit that sits inside a longer word is skipped by moving start just past it, so
                // "ID" in "VALID ID" is passed over at 3 and then found at 6. Without whole-word
                // matching the first hit is taken.
                int matchStart = -1;
                bool somethingFound = false;
                while (!somethingFound)
                {
                    matchStart = matchText.IndexOf(searchOptions.SearchText, start);
                    if (matchStart == -1)
                    {
                        somethingFound = true;
                    }
                    else if (!searchOptions.WholeWord)
                    {
                        somethingFound = true;
                    }
                    else if (IsWholeWordMatch(matchText, matchStart, searchOptions.SearchText.Length))
                    {
                        // Found whole word search string
                        somethingFound = true;
                    }
                    else
                    {
                        start = matchStart + searchOptions.SearchText.Length;
                    }
                }

                return matchStart;
            }
        }

        private class DataCommandDescriptorByDisplayNameComparer : IComparer<DataCommandDescriptor>
        {
            private static readonly string NoCategoryCategory = ReportingResourceHelper.GetResourceString("DataSet_NoCategory");
            public int Compare(DataCommandDescriptor lhs, DataCommandDescriptor rhs)
            {
                // Categories are ordered ordinally, and display names are ordered ordinally within
                // a category. When two categories differ, the no-category bucket is always ranked
                // last, whichever side it is on.
                int result = string.CompareOrdinal(lhs.Category, rhs.Category);
                if (result == 0)
                {
                    return string.CompareOrdinal(lhs.DisplayName, rhs.DisplayName);
                }
                else
                {
                    if (string.CompareOrdinal(lhs.Category, NoCategoryCategory) == 0)
                    {
                        result = 1;
                    }
                    else if (string.CompareOrdinal(rhs.Category, NoCategoryCategory) == 0)
                    {
                        result = -1;
                    }
                }
                return result;
            }
        }
        #endregion
    }
}
