/*
 * Builds and caches display labels for a project's tree nodes, per business object type, from
 * label settings stored as XML in the facility configuration that matches the project's category.
 * CreateLabelData must run first: it resets all state, parses the XML into per-type property
 * definitions and runs one query per type to fill the label cache. TryGetDisplayValue and
 * GetTreeDataForGroupLevel read that cache. On a miss they call RefreshGroupTypeLevel, which
 * re-runs the query for that one type using the stored definitions and project id.
 * CreateConfiguration and ProcessConfigurationItemResult turn query rows into TreeLabelData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Xml;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Fusion.Model.Order_Entry;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Admin.UI.SystemConfig
{
    public class TreeLabelHelper : ITreeLabelHelper
    {
        #region Variables

        /// <summary>
        /// Set by CreateLabelData even when inactive; TryGetDisplayValue returns nothing unless it
        /// is non-null and active.
        /// </summary>
        private FacilityConfiguration _currentfacilityConfiguration;
        private OrderTransactionViewSetting _selectedMode;
        /// <summary>
        /// Project id from the last CreateLabelData call, reused when a group type is re-queried on
        /// a cache miss.
        /// </summary>
        private Guid _projectId;
        
        /// <summary>
        /// Per group type, the configured label properties keyed by business property id; filled in
        /// step with _projectTreeValues, so both always hold the same keys.
        /// </summary>
        private readonly Dictionary<TreeBusinessObjectType, Dictionary<Guid, TreeLabelPropertyInfo>> _treeLabelDefinitions = new Dictionary<TreeBusinessObjectType, Dictionary<Guid, TreeLabelPropertyInfo>>();
        /// <summary>
        /// Per group type, label data keyed by entity id, as returned by the last query for that
        /// type.
        /// </summary>
        private readonly Dictionary<TreeBusinessObjectType, Dictionary<Guid, TreeLabelData>> _projectTreeValues = new Dictionary<TreeBusinessObjectType, Dictionary<Guid, TreeLabelData>>();

        #endregion Variables

        #region Xml Node Names

        private const string PropertyValueNodeName = "PropertyValue";
        private const string SelectedOrderNodeName = "SelectedOrder";
        private const string SortDirectionNodeName = "SortDirection";
        private const string DisplayNodeName = "Display";

        #endregion Xml Node Names

        #region Properties

        public OrderTransactionViewSetting SelectedMode
        {
            get { return _selectedMode; }
            set { _selectedMode = value; }
        }

        public Dictionary<TreeBusinessObjectType, Dictionary<Guid, TreeLabelData>> ProjectTreeValues
        {
            get { return _projectTreeValues; }
        }

        #endregion Properties

        #region ITreeLabelHelper Members

        /// <summary>
        /// Only types loaded by CreateLabelData can be refreshed; others return false. Single
        /// throws unless exactly one metadata entry matches the type name, compared
        /// case-insensitively.
        /// </summary>
        public bool RefreshGroupTypeLevel(TreeBusinessObjectType groupType, Guid projectId)
        {
            Dictionary<Guid, TreeLabelData> treeValues;
            if (_projectTreeValues.TryGetValue(groupType, out treeValues))
            {
                var info = MetadataHelper.GetAllBusinessObjectMetadata().SourceCollection.Cast<BusinessObjectMetadata>().Single(s => string.Equals(s.Name, groupType.ToString(), StringComparison.InvariantCultureIgnoreCase));
                _projectTreeValues[groupType] = CreateConfiguration(projectId, info, _treeLabelDefinitions[groupType]);
                return true;
            }
            return false;
        }

        public bool TryGetDisplayValue(TreeBusinessObjectType groupType, Guid currentNodeId, out string label)
        {
            label = string.Empty;
            var returnValue = false;
            // Labels are produced only in the ProjectDetail view mode; any other mode returns
            // false with an empty label.
            if (_selectedMode == OrderTransactionViewSetting.ProjectDetail)
            {
                Dictionary<Guid, TreeLabelData> treeValues;
                if ((_currentfacilityConfiguration?.IsActive ?? false) && _projectTreeValues.TryGetValue(groupType, out treeValues))
                {
                    TreeLabelData data;
                    // A node missing from the cache, for example one added after loading, triggers
                    // a full re-query of its group type before a second lookup.
                    if (!_projectTreeValues[groupType].TryGetValue(currentNodeId, out data))
                    {
                        RefreshGroupTypeLevel(groupType, _projectId);

                        _projectTreeValues[groupType].TryGetValue(currentNodeId, out data);
                    }
                    label = data?.GetTreeLabel();
                    // GetTreeLabel never returns null, so this is true exactly when label data was
                    // found for the node.
                    returnValue = label != null;
                }
            }
            return returnValue;
        }

        public void CreateLabelData(Project project)
        {
            CreateLabelData(project.Id, project.FacilityId, project.CategoryId);
        }

        public void CreateLabelData(Guid projectId, Guid facilityId, Guid projectCategoryId)
        {
            _projectId = projectId;
            // Both caches are cleared first; if no active configuration matches, they stay empty
            // and every later lookup fails.
            _projectTreeValues.Clear();
            _treeLabelDefinitions.Clear();

            var facilityConfigurations = ManagerBCMapper.Instance.GetManagerBC<FacilityConfigurationManagerBC, FacilityConfiguration>().GetFacilityConfigurationsByFacilityId(facilityId);
            var doc = new XmlDocument();

            //Get the list of business object metadata
            var allBusinessObjectMetadata = MetadataHelper.GetAllBusinessObjectMetadata();

            // The first configuration whose ApplicationSelectionListsId equals the project
            // category is used.
            _currentfacilityConfiguration = facilityConfigurations.FirstOrDefault(fc => fc.ApplicationSelectionListsId == projectCategoryId);

            if (_currentfacilityConfiguration != null && _currentfacilityConfiguration.IsActive)
            {
                doc.LoadXml(_currentfacilityConfiguration.Attributes);

                // Takes the children of each top-level node, so every group node sits under the
                // document root; its name must exactly match a business object metadata name.
                foreach (var groupNode in doc.ChildNodes.OfType<XmlNode>().SelectMany(x => x.ChildNodes.OfType<XmlNode>()))
                {
                    var metadataForType = allBusinessObjectMetadata.SourceCollection.Cast<BusinessObjectMetadata>().Single(s => s.Name == groupNode.Name);
                    var result = 0;
                    // Each item node needs PropertyValue, SelectedOrder, SortDirection and Display
                    // children. A non-numeric SelectedOrder becomes 0, SortDirection parses
                    // case-insensitively (e.g. "descending"), and Display uses Convert.ToBoolean
                    // ("True" or "false").
                    var treeLabelItem = groupNode.ChildNodes.OfType<XmlNode>()
                        .Select(x => new TreeLabelPropertyInfo(
                            metadataForType.Properties.Single(bo => MetadataHelper.GetBusinessPropertyInvariantName(bo) == x[PropertyValueNodeName].InnerText),
                            int.TryParse(x[SelectedOrderNodeName].InnerText, out result) ? result : 0,
                            (ListSortDirection)Enum.Parse(typeof(ListSortDirection), x[SortDirectionNodeName].InnerText, true),
                            Convert.ToBoolean(x[DisplayNodeName].InnerText)))
                        .DistinctBy(i => i.BusinessProperty.Id)
                        .ToDictionary(i => i.BusinessProperty.Id);

                    // The group node name parses into TreeBusinessObjectType case-insensitively; a
                    // repeated group name makes the following Add calls throw.
                    var treeType = (TreeBusinessObjectType)Enum.Parse(typeof(TreeBusinessObjectType), groupNode.Name, true);
                    var itemValues = CreateConfiguration(projectId, metadataForType, treeLabelItem);
                    _treeLabelDefinitions.Add(treeType, treeLabelItem);
                    _projectTreeValues.Add(treeType, itemValues);
                }
            }
        }

        public TreeLabelData GetTreeDataForGroupLevel(TreeBusinessObjectType groupType, Guid entityId)
        {
            TreeLabelData result = null;
            // Returns null when the group type was never loaded; on a miss, it refreshes the type
            // and looks again.
            if (_projectTreeValues.ContainsKey(groupType) && !_projectTreeValues[groupType].TryGetValue(entityId, out result))
            {
                RefreshGroupTypeLevel(groupType, _projectId);
                _projectTreeValues[groupType].TryGetValue(entityId, out result);
            }
            return result;
        }

        #endregion

        #region Query

        /// <summary>
        /// Runs one query for the type and keys each row's label data by entity id; two rows with
        /// the same id make Add throw.
        /// </summary>
        private Dictionary<Guid, TreeLabelData> CreateConfiguration(Guid projectGuid, BusinessObjectMetadata metadataForType, Dictionary<Guid, TreeLabelPropertyInfo> itemInfos)
        {
            var retval = new Dictionary<Guid, TreeLabelData>();

            var result = CreateConfigurationItemResult(projectGuid, metadataForType, itemInfos);

            foreach (DataRow row in result.Rows)
            {
                var dataItem = ProcessConfigurationItemResult(result, row, itemInfos);
                retval.Add(dataItem.BaseEntityId, dataItem);
            }

            return retval;
        }

        private TreeLabelData ProcessConfigurationItemResult(DataTable result, DataRow row, Dictionary<Guid, TreeLabelPropertyInfo> itemInfos)
        {
            var entityId = Guid.Empty;
            var labelValues = new List<TreeLabelValue>();

            // Label values are added in result column order; SelectedOrder is not applied here.
            foreach (DataColumn column in result.Columns)
            {
                var propInfo = DataTableUtilities.GetPropertyMetadata(column);

                // There are three items that handle the data response from the query...
                // 1. Determine if this is the propertyinfo value that represents the id
                // 2. Determine if this is a property we are wanting to get values for or not
                // 3. Get the data from the responsey

                // Is this header the item that maps to the id of the business item
                if (Guid.Empty == entityId && propInfo.DataType == typeof(Guid))
                {
                    entityId = new Guid(row[column].ToString());
                    continue;
                }

                // Is this a metadata property that we are trying to create a label for
                TreeLabelPropertyInfo labelInfo;
                // Columns for properties not configured in the label settings are ignored.
                if (!itemInfos.TryGetValue(propInfo.Id, out labelInfo)) continue;

                // Now deal with the data contained in the row for the property
                var outPutValue = row[column];
                string displayString;

                if (outPutValue is decimal)
                {
                    var dataValue = (decimal)outPutValue;
                    if (propInfo.IsCurrency || propInfo.IsPercentage)
                    {
                        // Formats with the current culture: 0.25 as a percentage becomes a 25
                        // percent string, and currency adds the culture's symbol and two decimals.
                        displayString = propInfo.IsCurrency ? dataValue.ToString("c") : dataValue.ToString("p");
                    }
                    else
                    {
                        displayString = string.IsNullOrEmpty(row[column].ToString()) ? " " : row[column].ToString();
                    }
                }
                else
                {
                    // Null or empty values, including DBNull, become a single space, so the entry
                    // keeps its place between separators.
                    displayString = string.IsNullOrEmpty(row[column].ToString()) ? " " : row[column].ToString();
                }

                var item = new TreeLabelValue(labelInfo, displayString);
                labelValues.Add(item);
            }

            return new TreeLabelData(entityId, labelValues);
        }

        private DataTable CreateConfigurationItemResult(Guid projectGuid, BusinessObjectMetadata metadataForType, Dictionary<Guid, TreeLabelPropertyInfo> itemInfo)
        {
            // The project's "GuidID" property is the filter column; First throws if the project
            // metadata lacks it.
            var guidId = (Metadata.Instance.Lookup(Metadata.BusinessObjectProject) as BusinessObjectMetadata)
                            .Properties.First(p => p.Name == "GuidID");

            var qPacket = new QueryPacket();

            // Selects one query column per configured label property of this type.
            foreach (var bpmItem in itemInfo.Values.Select(i => i.BusinessProperty))
            {
                qPacket.QueryProperties.Add(new QueryProperty(bpmItem, true));
            }

            // Restricts rows to the current project by comparing GuidID with the quoted project
            // guid.
            qPacket.QueryFilters.Add(new QueryFilter(QueryFilterOpenParenthesis.None, guidId, QueryFilterCriterion.Equals, "'" + projectGuid + "'", QueryFilterCloseParenthesis.None, QueryFilterOperand.None, false, false));

            ParseXmlOutParameters outParams;

            // The query XML is parsed against the requested type's metadata; outParams returns the
            // enum columns that ConvertEnumData then converts in the search result.
            var query = MetadataParser.ParseXML(qPacket.BuildXML(), metadataForType, true, out outParams, true);
            var result = QueryBuilderService.ConvertEnumData(ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().ExecuteSearchAndProcessResults(query, outParams), outParams.EnumColumnsList);
            return result;
        }

        #endregion
    }
}
