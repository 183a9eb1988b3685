/*
 * Orders SortInfo entries in a project tree, first by a fixed precedence of kinds and then by the
 * configured SortType. Compare checks, in order, order transactions, Logistics/Installation
 * groups, structures, Prod/Manufacture groups, sets, items and
 * Piece/TransportBundle/MaterialProcessingList groups. At the first step that applies, the side of
 * that step's kind sorts first. When both sides share the kind, the pair goes to a kind-specific
 * comparison. In ProjectDetail mode, such pairs are ordered by tree label values from
 * ITreeLabelHelper; otherwise the order comes from created time, name, external sort order or
 * none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessModel;
using LormeNix.Foundation.Utilities.Comparers;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Sorting;

namespace LormeNix.Admin.UI.SystemConfig
{
    public class SortInfoComparer : IComparer<SortInfo>
    {
        private readonly SortType _sortType;
        /// <summary>
        /// Case is ignored under current-culture rules, both for label values and for name order.
        /// </summary>
        private readonly IntelligentStringComparer _stringComparer = new IntelligentStringComparer(StringComparison.CurrentCultureIgnoreCase);
        /// <summary>
        /// Created empty for each comparer instance and keyed by a Guid plus object and property
        /// metadata.
        /// </summary>
        private Dictionary<Tuple<Guid, BusinessObjectMetadata, BusinessPropertyMetadata>, Dictionary<Guid, string>> _valueListLookup;
        private readonly ITreeLabelHelper _treeLabelHelper;

        /// <summary>
        /// treeLabelHelper is read on every same-kind comparison in CompareObjectsOfType, so it has
        /// to be non-null.
        /// </summary>
        public SortInfoComparer(SortType sortType, ITreeLabelHelper treeLabelHelper)
        {
            _sortType = sortType;
            _treeLabelHelper = treeLabelHelper;
            _valueListLookup = new Dictionary<Tuple<Guid, BusinessObjectMetadata, BusinessPropertyMetadata>, Dictionary<Guid, string>>();
        }

        public int Compare(SortInfo lhs, SortInfo rhs)
        {
            // If both parameters are null, then lhs == rhs Return indicator that both are equal.
            if (lhs == null && rhs == null) { return 0; }
            // If LHS is null then it is smaller than the RHS. Return indicator RHS is larger.
            if (lhs == null && rhs != null) { return -1; }
            // If RHS is null then LHS is heavier than RHS. Return indicator LHS is larger.
            if (lhs != null && rhs == null) { return 1; }

            // Entries from different projects report equal, so no order is set between projects.
            if (rhs.ProjectDbId != lhs.ProjectDbId)
            {
                return 0;
            }

            // The order of the steps below sets precedence: for example, an order transaction
            // against a structure returns -1 here, before structures are checked.
            bool lhsIsOrderTrans = lhs is OrderTransactionSortInfo;
            bool rhsIsOrderTrans = rhs is OrderTransactionSortInfo;

            if (lhsIsOrderTrans || rhsIsOrderTrans)
            {
                return CompareObjects(lhs, rhs, lhsIsOrderTrans, rhsIsOrderTrans, TreeBusinessObjectType.Job);
            }

            bool lhsIsGroup = lhs is GroupSortInfo;
            bool rhsIsGroup = rhs is GroupSortInfo;
            if (lhsIsGroup && rhsIsGroup)
            {
                // This applies only when both are Logistics or Installation groups. Logistics
                // sorts before Installation. Two Logistics groups compare by Group labels and two
                // Installation groups by Component labels.
                if (lhs.OwnerType == SortOwnerType.Logistics || lhs.OwnerType == SortOwnerType.Installation)
                {
                    if (rhs.OwnerType == SortOwnerType.Logistics || rhs.OwnerType == SortOwnerType.Installation)
                    {
                        bool lhsIsLogistics = lhs.OwnerType == SortOwnerType.Logistics;
                        bool rhsIsLogistics = rhs.OwnerType == SortOwnerType.Logistics;
                        if (lhsIsLogistics || rhsIsLogistics)
                        {
                            return CompareObjects(lhs, rhs, lhsIsLogistics, rhsIsLogistics, TreeBusinessObjectType.Group);
                        }

                        return CompareObjectsOfType(lhs, rhs, TreeBusinessObjectType.Component);
                    }
                }
            }

            // Pairs of Logistics/Installation groups have already returned, so they never reach
            // this step. A structure sorts ahead of any other kind that gets this far.
            bool lhsIsStructure = lhs is StructureSortInfo;
            bool rhsIsStructure = rhs is StructureSortInfo;
            if (lhsIsStructure || rhsIsStructure)
            {
                return CompareObjects(lhs, rhs, lhsIsStructure, rhsIsStructure, TreeBusinessObjectType.Structure);
            }

            // Prod sorts before Manufacture. Two Prod groups use ProductionItem labels, and two
            // Manufacture groups use ManufacturedItem labels.
            if (lhsIsGroup && rhsIsGroup)
            {
                if (lhs.OwnerType == SortOwnerType.Prod || lhs.OwnerType == SortOwnerType.Manufacture)
                {
                    if (rhs.OwnerType == SortOwnerType.Prod || rhs.OwnerType == SortOwnerType.Manufacture)
                    {
                        bool lhsIsProd = lhs.OwnerType == SortOwnerType.Prod;
                        bool rhsIsProd = rhs.OwnerType == SortOwnerType.Prod;
                        if (lhsIsProd || rhsIsProd)
                        {
                            return CompareObjects(lhs, rhs, lhsIsProd, rhsIsProd, TreeBusinessObjectType.ProductionItem);
                        }

                        return CompareObjectsOfType(lhs, rhs, TreeBusinessObjectType.ManufacturedItem);
                    }
                }
            }

            // A set sorts before any remaining non-set, and two sets go to CompareSets.
            bool lhsIsSet = lhs is SetSortInfo;
            bool rhsIsSet = rhs is SetSortInfo;
            if (lhsIsSet && !rhsIsSet) { return -1; }
            if (!lhsIsSet && rhsIsSet) { return 1; }
            if (lhsIsSet && rhsIsSet)
            {
                return CompareSets((SetSortInfo)lhs, (SetSortInfo)rhs);
            }

            // Items follow the same rule, so they land after sets and before the groups handled
            // below.
            bool lhsIsItem = lhs is ItemSortInfo;
            bool rhsIsItem = rhs is ItemSortInfo;
            if (lhsIsItem && !rhsIsItem) { return -1; }
            if (!lhsIsItem && rhsIsItem) { return 1; }
            if (lhsIsItem && rhsIsItem)
            {
                return CompareSortInfos(lhs, rhs);
            }

            if (lhsIsGroup && rhsIsGroup)
            {
                // Piece sorts first (Group labels), then MaterialProcessingList (Level labels).
                // Two TransportBundle groups use Component labels.
                if (lhs.OwnerType == SortOwnerType.Piece || lhs.OwnerType == SortOwnerType.TransportBundle || lhs.OwnerType == SortOwnerType.MaterialProcessingList)
                {
                    if (rhs.OwnerType == SortOwnerType.Piece || rhs.OwnerType == SortOwnerType.TransportBundle || rhs.OwnerType == SortOwnerType.MaterialProcessingList)
                    {
                        bool lhsIsPiece = lhs.OwnerType == SortOwnerType.Piece;
                        bool rhsIsPiece = rhs.OwnerType == SortOwnerType.Piece;
                        if (lhsIsPiece || rhsIsPiece)
                        {
                            return CompareObjects(lhs, rhs, lhsIsPiece, rhsIsPiece, TreeBusinessObjectType.Group);
                        }

                        bool lhsIsMaterialProcessingList = lhs.OwnerType == SortOwnerType.MaterialProcessingList;
                        bool rhsIsMaterialProcessingList = rhs.OwnerType == SortOwnerType.MaterialProcessingList;
                        if (lhsIsMaterialProcessingList || rhsIsMaterialProcessingList)
                        {
                            return CompareObjects(lhs, rhs, lhsIsMaterialProcessingList, rhsIsMaterialProcessingList, TreeBusinessObjectType.Level);
                        }

                        return CompareObjectsOfType(lhs, rhs, TreeBusinessObjectType.Component);
                    }
                }
            }

            // Everything else ends up here, such as groups from different owner families
            // (Logistics against Prod, say) or non-group kinds not matched above.
            return CompareSortInfos(lhs, rhs);
        }

        /// <summary>
        /// The flagged side sorts first. Two flagged sides compare as treeBusinessObjectType, and
        /// two unflagged sides by plain SortType.
        /// </summary>
        private int CompareObjects(SortInfo lhs, SortInfo rhs, bool left, bool right, TreeBusinessObjectType treeBusinessObjectType)
        {
            if (left && !right) { return -1; }
            if (!left && right) { return 1; }
            if (left && right)
            {
                return CompareObjectsOfType(lhs, rhs, treeBusinessObjectType);
            }

            return CompareSortInfos(lhs, rhs);
        }

        private int CompareObjectsOfType(SortInfo lhs, SortInfo rhs, TreeBusinessObjectType boType)
        {
            // Configured tree labels only decide the order in the mode that shows them (project
            // detail). Every other mode uses the plain sort type.
            if (_treeLabelHelper.SelectedMode == OrderTransactionViewSetting.ProjectDetail)
            {
                return CompareTreeBusinessObjectType(lhs, rhs, boType);
            }

            return CompareSortInfos(lhs, rhs);
        }

        /// <summary>
        /// Model-level sets come before ordinary sets.
        /// </summary>
        private int CompareSets(SetSortInfo lhs, SetSortInfo rhs)
        {
            // Model-level sets should always be higher than others
            if (lhs.IsAModelLevelSet && !rhs.IsAModelLevelSet) return -1;
            if (!lhs.IsAModelLevelSet && rhs.IsAModelLevelSet) return 1;

            // For two model-level sets, the lower DatumHeight sorts first (0.0 before 3.0). Equal
            // heights, or two ordinary sets, fall through to SortType order.
            if (lhs.IsAModelLevelSet && rhs.IsAModelLevelSet)
            {
                if (lhs.DatumHeight < rhs.DatumHeight)
                    return -1;
                if (lhs.DatumHeight > rhs.DatumHeight)
                    return 1;
            }
            return CompareSortInfos(lhs, rhs);
        }
        
        /// <summary>
        /// Plain order by _sortType. UserDefined and any unlisted value report 0, which leaves the
        /// pair's order to the caller's sort.
        /// </summary>
        private int CompareSortInfos(SortInfo lhs, SortInfo rhs)
        {
            switch (_sortType)
            {
                case SortType.UserDefined:
                    return 0;
                
                case SortType.ByCreatedTime:
                    return lhs.CreatedTime.CompareTo(rhs.CreatedTime);

                case SortType.ByName:
                    // Name order breaks ties by CreatedTime.
                    return CompareAlphanumeric(lhs, rhs);
                
                case SortType.ByExternalRead:
                    // Ascending SortOrder, so 1 comes before 2.
                    return lhs.SortOrder.CompareTo(rhs.SortOrder);
            }

            return 0;
        }

        /// <summary>
        /// Label-aware variant of CompareSortInfos. ByName reads tree labels. Unlike
        /// CompareSortInfos, ByExternalRead reports 0 here, just as UserDefined does.
        /// </summary>
        private int CompareTreeBusinessObjectType(SortInfo lhs, SortInfo rhs, TreeBusinessObjectType boType)
        {
            switch (_sortType)
            {
                case SortType.ByCreatedTime:
                    return lhs.CreatedTime.CompareTo(rhs.CreatedTime);
                
                case SortType.ByName:
                    return CompareTreeLabelData(lhs, rhs, boType);
                
                case SortType.ByExternalRead:
                case SortType.UserDefined:
                    return 0;
            }

            return 0;
        }

        /// <summary>
        /// The first configured label whose values differ decides the result; ties then fall back
        /// to CreatedTime.
        /// </summary>
        private int CompareTreeLabelData(SortInfo lhs, SortInfo rhs, TreeBusinessObjectType boType)
        {
            int compare = 0;
            TreeLabelData lhsData = _treeLabelHelper.GetTreeDataForGroupLevel(boType, lhs.OwnerId);
            TreeLabelData rhsData = _treeLabelHelper.GetTreeDataForGroupLevel(boType, rhs.OwnerId);
            if (lhsData != null && rhsData != null)
            {
                // The right side's labels are keyed by business property Id so each left label can
                // find its match, and only the first value per Id is used.
                var rhsLabels = rhsData.LabelValues.ToLookup(x => x.TreeInfoItem.BusinessProperty.Id, x => x.LabelValue);

                // Only the left side's label settings choose which properties count, in what order
                // and in which direction. Labels with SortOrder 0 are left out.
                var labelValues = lhsData.LabelValues
                    .Where(x => x.TreeInfoItem.SortOrder != 0)
                    .OrderBy(x => x.TreeInfoItem.SortOrder)
                    .ToList();
                foreach (var labelValue in labelValues)
                {
                    var rhsLabel = rhsLabels[labelValue.TreeInfoItem.BusinessProperty.Id].FirstOrDefault();
                    // A property the right side lacks is skipped and does not decide the order.
                    if (rhsLabel != null)
                    {
                        compare = _stringComparer.Compare(labelValue.LabelValue, rhsLabel);
                        if (compare != 0)
                        {
                            // Descending flips the sign: "A" against "B" gives a negative result,
                            // which becomes positive, so "B" sorts first.
                            if (labelValue.TreeInfoItem.SortDirection == System.ComponentModel.ListSortDirection.Descending)
                            {
                                compare = compare * -1;
                            }

                            break;
                        }
                    }
                }

                // If every compared label was equal, or none could be compared, the earlier
                // CreatedTime comes first.
                if (compare == 0)
                {
                    compare = lhs.CreatedTime.CompareTo(rhs.CreatedTime);
                }
            }
            else
            {
                // When either side has no label data, the pair falls back to name order.
                return CompareAlphanumeric(lhs, rhs);
            }

            return compare;
        }

        private int CompareAlphanumeric(SortInfo lhs, SortInfo rhs)
        {
            // The shared comparer gets the two SortInfo objects themselves. A tie falls back to
            // CreatedTime, earlier first.
            var compare = _stringComparer.Compare(lhs, rhs);

            if (compare == 0)
            {
                compare = lhs.CreatedTime.CompareTo(rhs.CreatedTime);
            }

            return compare;
        }
    }
}
