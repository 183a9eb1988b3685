/*
 * Bundles the starting values for a quick search (the selected query id, the input text, whether
 * to search at once, the user settings and an optional query packet and primary data source) into
 * one object. The constructor fills every field except SearchResults. Two display texts fall back
 * to resource strings. PerformSearch and the two texts are fixed at construction, while the other
 * values stay settable afterwards.
 */
using System;
using System.CodeDom;
using System.Data;

using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.Resources;


namespace LormeNix.Common.UI.FilterConfiguration
{
    public class QuickSearchViewModelInitializeArguments
    {
        private Guid? _selectedQueryId;
        private QueryPacket _queryPacket;
        private BusinessObjectMetadata _primaryDatasource;
        private string _queryInput;
        private bool _performSearch;
        /// <summary>
        /// The constructor never assigns this field, so SearchResults stays null until a caller
        /// sets it.
        /// </summary>
        private DataTable _searchResults;

        private readonly string _openResultInNewWindowText;
        private readonly string _keepSearchResultsOpenText;

        private ApplicationUserSettings _userSettings;


        public Guid? SelectedQueryId
        {
            get { return _selectedQueryId; }
            set { _selectedQueryId = value; }
        }

        public QueryPacket QueryPacket
        {
            get { return _queryPacket; }
            set { _queryPacket = value; }
        }

        public BusinessObjectMetadata PrimaryDatasource
        {
            get { return _primaryDatasource; }
            set { _primaryDatasource = value; }
        }

        public string QueryInput
        {
            get { return _queryInput; }
            set { _queryInput = value; }
        }

        /// <summary>
        /// PerformSearch has no setter, so the flag passed to the constructor is the only way to
        /// set it.
        /// </summary>
        public bool PerformSearch
        {
            get { return _performSearch; }
        }

        public DataTable SearchResults
        {
            get { return _searchResults; }
            set { _searchResults = value; }
        }

        public ApplicationUserSettings UserSettings
        {
            get { return _userSettings; }
            set { _userSettings = value; }
        }

        public string OpenResultInNewWindowText
        {
            get { return _openResultInNewWindowText; }
        }

        public string KeepSearchResultsOpenText
        {
            get { return _keepSearchResultsOpenText; }
        }


        /// <summary>
        /// Only selectedQueryId, queryInput, performSearch and userSettings are required; the
        /// remaining three parameters default to null.
        /// </summary>
        public QuickSearchViewModelInitializeArguments(Guid? selectedQueryId, string queryInput, bool performSearch, 
                                                      ApplicationUserSettings userSettings, 
                                                      string openResultInNewWindowText = null,
                                                      QueryPacket queryPacket = null,
                                                      BusinessObjectMetadata primaryDatasource = null)
        {
            _selectedQueryId = selectedQueryId;
            _queryInput = queryInput;
            _performSearch = performSearch;
            _userSettings = userSettings;
            // The ?? operator replaces only null with the resource text, so an empty string passed
            // in is kept as it is.
            _openResultInNewWindowText = openResultInNewWindowText ?? Resource.QuickSearch_OpenInNewWindowText;
            // This text has no constructor parameter and always comes from the resource.
            _keepSearchResultsOpenText = Resource.QuickSearch_KeepSearchResultsOpen;
            _queryPacket = queryPacket;
            _primaryDatasource = primaryDatasource;
        }
    }
}
