/*
 * Builds a tree of tracking-point user entries grouped by business-object level, keeps track of
 * which entry is selected, and turns that selection to and from a settings string. The constructor
 * first builds the tree: BuildTrackingPointLevelList picks the levels,
 * BuildTrackingPointListForLevel adds root groups, and CreateWrapperForGroup recurses into
 * subgroups. While doing so it fills a flat list of entries, and all selection lookups go through
 * that list. GetSettings and GetSettingsDisplayRepresentation read the first selected entry.
 * GetValue maps a report context onto the selected entry's level through DataProviderBC calls and
 * returns the user value stored there. ClearSelection lets callers keep at most one entry
 * selected.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using DevExpress.Mvvm.Native;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.Entities.Enums;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
    public class TrackingPointUserList : ObservableObject
    {
        public IList<DisplayTrackingPointLevel> TrackingPointLevels
        {
            get
            {
                return _trackingPointLevels;
            }
        }

        /// <summary>
        /// Top nodes of the tree. A level is added only if it ends up with at least one group, and
        /// levels appear in the order of the BusinessObjectType enum values.
        /// </summary>
        private readonly List<DisplayTrackingPointLevel> _trackingPointLevels =
            new List<DisplayTrackingPointLevel>();

        // Simple list to keep all track points in a single list, so we don't have to traverse the whole
        // tree to find out which tracking point users are selected.
        private readonly List<DisplayTrackingPointUser> _trackingPoints =
            new List<DisplayTrackingPointUser>();

        /// <summary>
        /// initialSelection is the string GetSettings produces, a tracking point definition Guid.
        /// An empty, non-Guid or unknown value leaves nothing selected. The tree must be built
        /// first because the selection is looked up in the flat list it fills.
        /// </summary>
        public TrackingPointUserList(string initialSelection)
        {
            BuildTrackingPointLevelList();
            if (string.IsNullOrWhiteSpace(initialSelection) == false)
            {
                Guid trackingPointId;
                if (Guid.TryParse(initialSelection, out trackingPointId))
                {
                    var trackingPoint =
                        _trackingPoints.FirstOrDefault(tp => tp.DefinitionId == trackingPointId);

                    if (trackingPoint != null)
                    {
                        trackingPoint.IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the selected entry's DefinitionId in the default hyphenated 36-character Guid
        /// form, which the constructor's Guid.TryParse reads back. Returns an empty string when
        /// nothing is selected.
        /// </summary>
        public string GetSettings()
        {
            var result = new StringBuilder();

            var selectedUser =
                _trackingPoints.FirstOrDefault(tp => tp.IsSelected);

            if (selectedUser != null)
            {
                result.Append(selectedUser.DefinitionId.ToString());
            }

            return result.ToString();
        }

        /// <summary>
        /// Produces "level - entry". For example, an entry named "Receiving User" under a level
        /// shown as "Structure Group" gives "Structure Group - Receiving User". The level part is
        /// left out when the entry's parent chain does not reach a level. Returns an empty string
        /// when nothing is selected.
        /// </summary>
        public string GetSettingsDisplayRepresentation()
        {
            var result = new StringBuilder();

            var selectedUser =
                _trackingPoints.FirstOrDefault(tp => tp.IsSelected);

            if (selectedUser != null)
            {
                DisplayTrackingPointLevel parentLevel = FindParentLevelNode(selectedUser.ParentNode);

                if (parentLevel != null)
                {
                    result.Append(parentLevel.Name + " - ");
                }

                result.Append(selectedUser.Name);
            }

            return result.ToString();
        }

        /// <summary>
        /// Performs a lookup to retrieve tracking point data for the current context.
        /// </summary>
        public object GetValue(object valueKey)
        {
            // The only known keys are context IDs
            var result = string.Empty;

            // A key that is not a string gives an empty result.
            string key = valueKey as string;
            if (key != null)
            {
                IEnumerable<string> businessObjectList;
                // A null type means the key was not recognised as a context id, and the result
                // stays empty.
                CommonBusinessObjectType? contextBusinessObjectType =
                    ContextHelper.GetContextIdsInfo(new List<string> { key }, out businessObjectList);

                if (contextBusinessObjectType.HasValue)
                {
                    // Not sure how a multi-select context happened, but just in case we'll take the first one.
                    string boId = businessObjectList.FirstOrDefault();
                    long boDatabaseId;
                    (BusinessObjectType, long, Guid) trackingPointInfo;
                    // The id must parse as a long, and the selected entry must resolve to a
                    // business object at its own level; otherwise the result stays empty.
                    if (string.IsNullOrWhiteSpace(boId) == false &&
                        long.TryParse(boId, out boDatabaseId) &&
                        GetTrackingPointInstanceData(contextBusinessObjectType.Value, boDatabaseId, out trackingPointInfo))
                    {
                        // Fetches every value of that tracking point instance (level type,
                        // database id, definition id) as key/value pairs.
                        var bcResult =
                            TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object,
                                DataProviderBC>(DataProviderBC.CustomFunction.GetTrackingPointInstanceValues,
                                    trackingPointInfo.Item1, trackingPointInfo.Item2, trackingPointInfo.Item3);

                        IEnumerable<KeyValuePair<string, object>> trackingPointUsers =
                            bcResult as IEnumerable<KeyValuePair<string, object>>;

                        // Keeps the first pair whose key contains the user-type marker string, so
                        // only the user part of the tracking point is returned.
                        var result2 =
                            trackingPointUsers.FirstOrDefault(
                                tp => tp.Key.Contains(DataProviderDAC.GetTrackingPointTypeString(TrackingPointType.User)));

                        // A default KeyValuePair has a null Key, which marks "no match". A value
                        // that is not a string also gives an empty result.
                        if (result2.Key != null)
                        {
                            result = result2.Value as string ?? string.Empty;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Finds which business object the selected entry's tracking point lives on for the given
        /// context. It returns false, leaving (Unknown, 0, Empty), when nothing is selected, when
        /// the entry has no level, or when the context type cannot be mapped. If the types match,
        /// the context id is used as is. Otherwise a per-level helper translates it. Example:
        /// context OrderTransaction 42 with the entry under the Structure level calls
        /// GetStructureIdFromContext(OrderTransaction, 42); a single result of 7 yields (Structure,
        /// 7, definition id).
        /// </summary>
        private bool GetTrackingPointInstanceData(CommonBusinessObjectType contextBusinessObjectType, long contextDatabaseId,
            out (BusinessObjectType, long, Guid) trackingPointInfo)
        {
            // If we match the BO type and the context ID, great. If the group exists under
            // a different BO type, we must convert the context down.
            trackingPointInfo = (BusinessObjectType.Unknown, 0, Guid.Empty);

            var selectedUser = _trackingPoints.FirstOrDefault(tp => tp.IsSelected);
            if (selectedUser == null)
            {
                return false;
            }

            var parentLevel = FindParentLevelNode(selectedUser.ParentNode);
            if (parentLevel == null)
            {
                return false;
            }

            var trackingPointBO = parentLevel.BusinessObjectType;
            var convertedContextBOType = ConvertCommonBOTypeToBOType(contextBusinessObjectType);
            if (convertedContextBOType == null)
            {
                return false;
            }

            if (convertedContextBOType == trackingPointBO)
            {
                trackingPointInfo = (trackingPointBO, contextDatabaseId, selectedUser.DefinitionId);
                return true;
            }
            else
            {
                long currentDatabaseId = 0;
                // The cases cover all seven levels BuildTrackingPointLevelList can create. Any
                // other level leaves the id at 0 and returns false.
                switch (trackingPointBO)
                {
                    case BusinessObjectType.OrderTransaction:
                        {
                            currentDatabaseId = GetOrderTransactionIdFromContext(convertedContextBOType.Value, contextDatabaseId);
                            break;
                        } 
                    case BusinessObjectType.Structure:
                        {
                            currentDatabaseId = GetStructureIdFromContext(convertedContextBOType.Value, contextDatabaseId);
                            break;
                        }
                    case BusinessObjectType.StructureGroup:
                        {
                            currentDatabaseId = GetStructureGroupIdFromContext(GroupType.StructureGroup, 
                                                                               convertedContextBOType.Value, 
                                                                               contextDatabaseId);
                            break;
                        }
                    case BusinessObjectType.StructureMetaData:
                        {
                            currentDatabaseId = GetStructureGroupIdFromContext(GroupType.StructureMetaData,
                                                                               convertedContextBOType.Value,
                                                                               contextDatabaseId);
                            break;
                        }
                    case BusinessObjectType.Item:
                        {
                            currentDatabaseId = GetItemIdFromContext(convertedContextBOType.Value, contextDatabaseId);
                            break;
                        }
                    case BusinessObjectType.TransactionGroup:
                        {
                            currentDatabaseId = GetTransactionGroupIdFromContext(GroupType.OrderTransactionGroup,
                                                                                 convertedContextBOType.Value,
                                                                                 contextDatabaseId);
                            break;
                        } 
                    case BusinessObjectType.TransactionLineItemGroup:
                        {
                            currentDatabaseId = GetTransactionGroupIdFromContext(GroupType.TransactionLineItemGroup,
                                                                                 convertedContextBOType.Value,
                                                                                 contextDatabaseId);
                            break;
                        }
                }

                // Zero, meaning no object or more than one was found, leads to a false return.
                if (currentDatabaseId > 0)
                {
                    trackingPointInfo = (trackingPointBO, currentDatabaseId, selectedUser.DefinitionId);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Runs one business-layer function and accepts its answer only when exactly one id comes
        /// back. No match, or more than one, gives 0, so an ambiguous context never picks an object
        /// at random. The four helpers below follow the same rule.
        /// </summary>
        private long GetOrderTransactionIdFromContext(BusinessObjectType convertedContextBOType, long contextDatabaseId)
        {
            var bcResult =
                TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object,
                    DataProviderBC>(DataProviderBC.CustomFunction.GetOrderTransactionIdFromContext, convertedContextBOType, contextDatabaseId);

            IEnumerable<long> results = bcResult as IEnumerable<long>;
            if (results.Count() != 1)
            {
                return 0;
            }

            return results.First();
        }

        private long GetStructureIdFromContext(BusinessObjectType convertedContextBOType, long contextDatabaseId)
        {
            var bcResult =
                TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object,
                    DataProviderBC>(DataProviderBC.CustomFunction.GetStructureIdFromContext, convertedContextBOType, contextDatabaseId);

            IEnumerable<long> results = bcResult as IEnumerable<long>;
            if (results.Count() != 1)
            {
                return 0;
            }

            return results.First();
        }

        /// <summary>
        /// groupType tells structure groups apart from structure metadata, because both levels use
        /// the same business function.
        /// </summary>
        private long GetStructureGroupIdFromContext(GroupType groupType,
                                                    BusinessObjectType convertedContextBOType, 
                                                    long contextDatabaseId)
        {
            var bcResult =
                TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object,
                    DataProviderBC>(DataProviderBC.CustomFunction.GetStructureGroupIdFromContext, 
                                    groupType,
                                    convertedContextBOType, 
                                    contextDatabaseId);

            IEnumerable<long> results = bcResult as IEnumerable<long>;
            if (results.Count() != 1)
            {
                return 0;
            }

            return results.First();
        }

        private long GetItemIdFromContext(BusinessObjectType convertedContextBOType, long contextDatabaseId)
        {
            var bcResult =
                TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object,
                    DataProviderBC>(DataProviderBC.CustomFunction.GetItemIdFromContext, convertedContextBOType, contextDatabaseId);

            IEnumerable<long> results = bcResult as IEnumerable<long>;
            if (results.Count() != 1)
            {
                return 0;
            }

            return results.First();
        }

        /// <summary>
        /// groupType tells order transaction groups apart from line item groups, because both
        /// levels use the same business function.
        /// </summary>
        private long GetTransactionGroupIdFromContext(GroupType groupType, 
                                                      BusinessObjectType convertedContextBOType, 
                                                      long contextDatabaseId)
        {
            var bcResult =
                TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object,
                    DataProviderBC>(DataProviderBC.CustomFunction.GetTransactionGroupIdFromContext, 
                                    groupType, convertedContextBOType, contextDatabaseId);

            IEnumerable<long> results = bcResult as IEnumerable<long>;
            if (results.Count() != 1)
            {
                return 0;
            }

            return results.First();
        }

        /// <summary>
        /// Maps a context type onto the matching level type. Any type not listed returns null,
        /// which makes GetTrackingPointInstanceData return false.
        /// </summary>
        private BusinessObjectType? ConvertCommonBOTypeToBOType(CommonBusinessObjectType contextBusinessObjectType)
        {
            BusinessObjectType? result = null;

            switch (contextBusinessObjectType)
            {
                case CommonBusinessObjectType.OrderTransaction:
                    result = BusinessObjectType.OrderTransaction;
                    break;

                case CommonBusinessObjectType.Structure:
                    result = BusinessObjectType.Structure;
                    break;

                case CommonBusinessObjectType.Item:
                    result = BusinessObjectType.Item;
                    break;

                case CommonBusinessObjectType.StructureGroup:
                    result = BusinessObjectType.StructureGroup;
                    break;

                case CommonBusinessObjectType.StructureMetadata:
                    result = BusinessObjectType.StructureMetaData;
                    break;

                case CommonBusinessObjectType.TransactionGroup:
                    result = BusinessObjectType.TransactionGroup;
                    break;

                case CommonBusinessObjectType.TransactionLineItemGroup:
                    result = BusinessObjectType.TransactionLineItemGroup;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Deselects every entry. The view model calls this before setting a new selection, so that
        /// at most one entry is selected.
        /// </summary>
        public void ClearSelection()
        {
            _trackingPoints.Where(tp => tp.IsSelected).ForEach(tp => tp.IsSelected = false);
        }

        /// <summary>
        /// Walks every BusinessObjectType value in enum order. OrderTransaction, Structure and Item
        /// are always built. The four group kinds are built unless suppressed at the home facility
        /// for the ManagementAndRouter level. All other values are skipped.
        /// </summary>
        private void BuildTrackingPointLevelList()
        {
            TrackingPointDefinitionGroupManagerBC tpdgManager =
                ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionGroupManagerBC, TrackingPointDefinitionGroup>();

            // Maps a level's enum name to the feature-suppression kind that governs it, for
            // IsGroupTypeSuppressed.
            Dictionary<string, FeatureSuppressionTypes> featureSuppressionTypes = new Dictionary<string, FeatureSuppressionTypes>();
            featureSuppressionTypes.Add(BusinessObjectType.StructureSubGroup.ToString(), FeatureSuppressionTypes.StructureGroups);
            featureSuppressionTypes.Add(BusinessObjectType.StructureGroup.ToString(), FeatureSuppressionTypes.StructureGroups);
            featureSuppressionTypes.Add(BusinessObjectType.TransactionGroup.ToString(), FeatureSuppressionTypes.OrderTransactionGroups);
            featureSuppressionTypes.Add(BusinessObjectType.LineItemGroup.ToString(), FeatureSuppressionTypes.LineItemGroups);
            featureSuppressionTypes.Add(BusinessObjectType.StructureMetaData.ToString(), FeatureSuppressionTypes.LineItemGroups);
            featureSuppressionTypes.Add(BusinessObjectType.TransactionLineItemGroup.ToString(), FeatureSuppressionTypes.LineItemGroups);

            // When there is no home facility, Guid.Empty is passed on to the suppression check.
            Guid homeFacilityId = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().GetHomeFacility()?.Id ?? Guid.Empty;

            EnumToDisplayConverter converter = new EnumToDisplayConverter();

            foreach (BusinessObjectType businessObjectType in Enum.GetValues(typeof(BusinessObjectType)))
            {
                if (businessObjectType != BusinessObjectType.OrderTransaction && businessObjectType != BusinessObjectType.Structure && businessObjectType != BusinessObjectType.Item)
                {
                    switch (businessObjectType)
                    {
                        case BusinessObjectType.StructureGroup:
                        case BusinessObjectType.StructureMetaData:
                        case BusinessObjectType.TransactionGroup:
                        case BusinessObjectType.TransactionLineItemGroup:

                            if (new FeatureSuppressionSettingsHelper().IsGroupTypeSuppressed(homeFacilityId,
                                featureSuppressionTypes,
                                businessObjectType.ToString(),
                                FeatureSuppressionLevel.ManagementAndRouter))
                            {
                                // Skips a suppressed group level without building it.
                                continue;
                            }
                            // Leaves the switch, so the level is built below.
                            break;
                        default:
                            // Any other level type is never shown.
                            continue;
                    }
                }

                BuildTrackingPointListForLevel(businessObjectType, tpdgManager, converter);
            }
        }

        /// <summary>
        /// Names the level through EnumToDisplayConverter using the invariant culture. Root groups
        /// are read in ListOrder order, a group is kept only if it has children, and the level is
        /// kept only if it has groups, so empty branches never reach the tree.
        /// </summary>
        private void BuildTrackingPointListForLevel(BusinessObjectType businessObjectType,
                                                    TrackingPointDefinitionGroupManagerBC trackingPointDefinitionGroupManagerBC,
                                                    EnumToDisplayConverter enumToDisplayConverter)
        {
            string levelName = enumToDisplayConverter.Convert(businessObjectType, typeof(string),
                                                              typeof(BusinessObjectType), CultureInfo.InvariantCulture) as string;

            DisplayTrackingPointLevel trackingPointLevel = new DisplayTrackingPointLevel(businessObjectType, levelName);
            foreach (TrackingPointDefinitionGroup rootLevelDefinitionGroup in 
                     trackingPointDefinitionGroupManagerBC.GetParentGroupsForBusinessLevel(businessObjectType).OrderBy(x => x.ListOrder))
            {
                DisplayTrackingPointGroup displayRootGroup = CreateWrapperForGroup(rootLevelDefinitionGroup, trackingPointLevel);

                if (displayRootGroup.Children.Any())
                {
                    trackingPointLevel.Groups.Add(displayRootGroup);
                }
            }

            if (trackingPointLevel.Groups.Any())
            {
                _trackingPointLevels.Add(trackingPointLevel);
            }
        }

        /// <summary>
        /// Recursively wraps a definition group. Each definition that is active and has its user
        /// alias shown becomes an entry named with a resource suffix, and goes into both the group
        /// and the flat list. Subgroups are wrapped the same way and dropped when they have no
        /// children. The group returned keeps parentNode, which lets FindParentLevelNode climb back
        /// to the level.
        /// </summary>
        private DisplayTrackingPointGroup CreateWrapperForGroup(TrackingPointDefinitionGroup groupDefinition,
                                                                IDisplayTrackingPointGrouping parentNode)
        {
            DisplayTrackingPointGroup result = new DisplayTrackingPointGroup(groupDefinition.Id, groupDefinition.Name, parentNode);
            foreach (TrackingPointDefinition trackingPointDefinition in groupDefinition.TrackingPointDefinitions)
            {
                if (trackingPointDefinition.IsActive && trackingPointDefinition.IsUserAliasShown)
                {
                    string tpName = trackingPointDefinition.Name + " " + ResourceHelper.GetResourceString("TrackingPointField_User");
                    DisplayTrackingPointUser trackingPoint = new DisplayTrackingPointUser(trackingPointDefinition.Id,
                                                                                          tpName, 
                                                                                          result);
                    _trackingPoints.Add(trackingPoint);
                    result.TrackingPoints.Add(trackingPoint);
                }
            }

            foreach (TrackingPointDefinitionGroup childDefinitionGroup in groupDefinition.SubGroups)
            {
                DisplayTrackingPointGroup displayChildDefinition = CreateWrapperForGroup(childDefinitionGroup, result);
                if (displayChildDefinition.Children.Any())
                {
                    result.SubGroups.Add(displayChildDefinition);
                }
            }

            return result;
        }

        /// <summary>
        /// Climbs ParentNode links through groups until it reaches a level. Any other node type, or
        /// null, gives null. For an entry, the first parent is its group, and a root group's parent
        /// is the level.
        /// </summary>
        private DisplayTrackingPointLevel FindParentLevelNode(IDisplayTrackingPointGrouping parentNode)
        {
            DisplayTrackingPointLevel level = parentNode as DisplayTrackingPointLevel;
            if (level != null)
            {
                return level;
            }

            DisplayTrackingPointGroup group = parentNode as DisplayTrackingPointGroup;
            if (group != null)
            {
                return FindParentLevelNode(group.ParentNode);
            }

            return null;
        }
    }
}
