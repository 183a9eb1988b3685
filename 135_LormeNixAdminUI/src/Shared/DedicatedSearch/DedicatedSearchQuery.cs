/*
 * Describes one dedicated search: its type, its window title and a set of filter criteria. It runs
 * the search through SearchManagerBC to produce a DataTable. Criteria are added to the same
 * SearchCriteria instance that Execute passes along, so everything added before a call shapes that
 * call's result.
 */
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessManagers.DataManagementTools;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Fusion.Model;
using System.Data;

namespace LormeNix.Admin.UI.Shared.DedicatedSearch
{
    public class DedicatedSearchQuery
    {
        private readonly DedicatedSearchType _searchType;
        private readonly string _title;
        /// <summary>
        /// One instance per query. FilterCriteria returns this same object, so callers add to it in
        /// place.
        /// </summary>
        private readonly SearchCriteria _filterCriteria = new SearchCriteria();

        public DedicatedSearchQuery(DedicatedSearchType searchType, string title)
        {
            _searchType = searchType;
            _title = title;
        }

        public string Title
        {
            get { return _title; }
        }

        public DedicatedSearchType SearchType
        {
            get { return _searchType; }
        }

        public SearchCriteria FilterCriteria
        {
            get { return _filterCriteria; }
        }

        public void AddConfigurationBlockCriteria(IOrganization organization)
        {
            var blockService = new ConfigurationBlockManagerBC(ApplicationModel.Instance, ApplicationModel.Instance);
            IConfigurationBlock block = blockService.GetBlock<CompanyConfigurationBlockElement>(organization);
            // When no company configuration block is found for the organization, Guid.Empty is
            // added as the criterion instead.
            var configurationBlockId = block?.Id ?? System.Guid.Empty;

            FilterCriteria.Add(configurationBlockId);
        }

        public DataTable Execute()
        {
            // Every call runs the search again. Both view models call it to get fresh tables.
            return SearchManagerBC.ExecuteDedicatedSearch(SearchType, FilterCriteria);
        }
    }
}
