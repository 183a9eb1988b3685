/*
 * Builds a data table of the order transactions of a project, or of the tract quote project linked
 * to a master project. The service loads the saved query for a fixed grid settings id, replaces
 * its filters with a single filter on the project's database id, and runs the query against order
 * transaction metadata. It then reloads the project's tract quotes into a dictionary of clones
 * keyed by transaction id. Each result row whose entity key id matches a key gets its tract quote
 * in an added TractQuoteIsCurrent column.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace LormeNix.Projects.UI.Services
{
    public class TractQuotesService : ITractQuotesService
    {
        private readonly IProjectManagerBC _projectManagerBC;
        private readonly TractQuoteManagerBC _tractQuoteManagerBC;
        /// <summary>
        /// Settings key of the tract quote grid, used only to look up its saved query layout.
        /// </summary>
        private readonly Guid _tractQuoteGridId = Guid.Parse("528347A0-89B3-4F44-BF2B-5CD5A17E943B");

        public TractQuotesService(IProjectManagerBC projectManagerBC, TractQuoteManagerBC tractQuoteManagerBC)
        {
            _projectManagerBC = projectManagerBC;
            _tractQuoteManagerBC = tractQuoteManagerBC;
        }

        /// <summary>
        /// With getQuoteProject false, the given project itself is queried. With true, the linked
        /// tract quote project is found through the master's DatabaseId, which must then have a
        /// value. When there is no quote project, an empty table with no columns is returned.
        /// </summary>
        public DataTable CreateDataTableFromTractProject(Project tractProject, bool getQuoteProject = false)
        {
            Project project = tractProject;
            string packetXml;
            if (getQuoteProject)
            {
                var quoteProjectId = _tractQuoteManagerBC.GetTractQuoteProjectByMasterProjectId(tractProject.DatabaseId.Value);
                if (quoteProjectId == null)
                {
                    return new DataTable();
                }
                project = _projectManagerBC.Get(Guid.Empty, quoteProjectId, false);
            }

            var settingsBCFunctionType = SettingsBC.CustomFunction.GetMultipleSettings;
            // Only one settings id is requested. Only the Xml of the first returned setting is
            // used, and a null or blank result falls back to an empty QueryPacket.
            var parameterValues = new object[] { new Guid[] { _tractQuoteGridId }, new Guid?[] { Guid.Empty } };
            var settingDatas = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IEnumerable<SettingsData>, SettingsBC>(settingsBCFunctionType, parameterValues);
            packetXml = settingDatas?.FirstOrDefault()?.Xml;

            var queryPacket = new QueryPacket();
            if (!string.IsNullOrWhiteSpace(packetXml))
            {
                queryPacket = MetadataParser.GetPacketFromXML(packetXml);
            }

            // Saved filters are discarded here, so the table holds only the chosen project's
            // transactions.
            SetQueryFilters(queryPacket, project);

            // A new dictionary is passed in, so the loaded quote details serve only the added
            // column and are not handed back.
            return GetDataSource(queryPacket, project, new Dictionary<long, TractQuote>());
        }

        public void SetQueryFilters(QueryPacket queryPacket, Project quoteProject)
        {
            var quoteProjectBPM = MetadataHelper.GetBusinessPropertyMetadata(Metadata.OrderTransactionBusinessPropertyProjectDbId);

            queryPacket.Filters.Clear();

            // A null project, or one without a DatabaseId, gives a filter value of -1.
            queryPacket
                .QueryFilters
                .Add(new QueryFilter(QueryFilterOpenParenthesis.Choice0,
                                     quoteProjectBPM,
                                     QueryFilterCriterion.Choice0,
                                     (quoteProject?.DatabaseId ?? -1).ToString(),
                                     QueryFilterCloseParenthesis.Choice0,
                                     QueryFilterOperand.Choice0,
                                     false,
                                     false));
        }

        public DataTable GetDataSource(QueryPacket queryPacket, Project quoteProject, Dictionary<long, TractQuote> tractQuoteDetails, bool isEditable = true)
        {
            var businessObjectMetadata = Metadata.Instance.Lookup(Metadata.BusinessObjectOrderTransaction) as BusinessObjectMetadata;
            ParseXmlOutParameters outParams;
            string whereClauses;
            string havingClauses;
            // The packet is rebuilt as XML and parsed against the order transaction metadata, with
            // isEditable passed through. The out parameters produced here are required by the
            // search call below.
            string inputMetadataXml = MetadataParser.ParseXML(queryPacket.BuildXML(false), businessObjectMetadata, true, out outParams,
                                                              out whereClauses, out havingClauses, false, null, isEditable);

            DataTable projectTractQuotes = ManagerBCMapper.Instance
                                                            .GetManagerBC<Common.BusinessManagers.FilterConfiguration.QueryManagerBC, Common.BusinessEntities.FilterConfiguration.Query>()
                                                            .ExecuteSearchAndProcessResults(inputMetadataXml, outParams);

            // Fills the caller's dictionary before the column is populated.
            LoadTractQuotesDetails(quoteProject, tractQuoteDetails);

            var newDataColumn = new DataColumn("TractQuoteIsCurrent", typeof(TractQuote))
            {
                DefaultValue = null
            };
            projectTractQuotes.Columns.Add(newDataColumn);
            new DataColumnPropertyInfo(newDataColumn.ColumnName, new BusinessPropertyMetadata()).ApplyTo(newDataColumn);

            // Example: a row whose entity key id is 42 gets the clone of the tract quote whose
            // TransactionsId is 42. Rows with a null key, or with no matching quote, keep the
            // column default.
            foreach (DataRow row in projectTractQuotes.Rows)
            {
                TractQuote tractQuoteDetail;
                EntityKey entityKey = DataTableUtilities.GetEntityKey(row);
                if (entityKey != EntityKey.NullValue && tractQuoteDetails.TryGetValue(entityKey.Id, out tractQuoteDetail))
                {
                    row[newDataColumn] = tractQuoteDetail;
                }
            }

            if (quoteProject != null)
            {
                // After the search and the quote reload, the quote project is refreshed without
                // its children.
                _projectManagerBC.RefreshProjectWithoutChildren(quoteProject);
            }

            return projectTractQuotes;
        }

        public void LoadTractQuotesDetails(Project quoteProject, Dictionary<long, TractQuote> tractQuoteDetails = null)
        {
            // Does nothing when the project is null or has no DatabaseId.
            if (quoteProject?.DatabaseId != null)
            {
                if (tractQuoteDetails == null)
                {
                    tractQuoteDetails = new Dictionary<long, TractQuote>();
                }
                tractQuoteDetails.Clear();

                var tractQuotes = _tractQuoteManagerBC.GetTractQuotesByProject(quoteProject.DatabaseId.Value).ToList();

                //Remove exited quote
                for (int i = tractQuotes.Count - 1; i > -1; i--)
                {
                    // Each fetched quote is flushed, from last to first, before the quotes are
                    // read again from the manager.
                    _tractQuoteManagerBC.FlushTractQuote(tractQuotes[i]);
                }

                foreach (TractQuote tractQuote in _tractQuoteManagerBC.GetTractQuotesByProject(quoteProject.DatabaseId.Value))
                {
                    // Dictionary.Add throws if two quotes share a TransactionsId. The stored
                    // values are clones, not the fetched objects.
                    tractQuoteDetails.Add(tractQuote.TransactionsId, (TractQuote)tractQuote.Clone());
                }
            }
        }
    }
}
