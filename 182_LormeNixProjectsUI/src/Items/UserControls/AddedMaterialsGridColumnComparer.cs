/*
 * Orders added-material rows by one grid column chosen by name. The columns are project tree
 * hierarchy text looked up by item Id, a Material or Application category label, or a report group
 * name looked up by Id. Null rows sort before non-null rows, and the whole result, null placement
 * included, is negated for descending order. Any other column name yields 0 for every pair of
 * non-null rows.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.Entity;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;

namespace LormeNix.Projects.UI.Items.UserControls
{
    public class AddedMaterialsGridColumnComparer : Comparer<AddedItemModel>
    {
        #region members

        private readonly string _columnToSort;
        private readonly IDictionary<Guid, string> _itemProjectTreeHierarchies;
        private readonly ObservableCollection<IdValuePair> _reportGroupList;
        private readonly ListSortDirection _direction;
        /// <summary>
        /// Column keys are matched by exact string equality against the name passed to the
        /// constructor.
        /// </summary>
        private readonly string _projectTreeHierarchyColumnName = "_projectTreeHierarchyColumn";
        private readonly string _categoryTypeColumnName = "_categoryTypeColumn";
        private readonly string _reportGroupColumnName = "_reportGroupColumn";

        #endregion

        #region constructors

        public AddedMaterialsGridColumnComparer(string columnToSort, IDictionary<Guid, string> itemProjectTreeHierarchies, ObservableCollection<IdValuePair> reportGroupList, ListSortDirection direction)
        {
            _columnToSort = columnToSort;
            _itemProjectTreeHierarchies = itemProjectTreeHierarchies;
            _reportGroupList = reportGroupList;
            _direction = direction;
        }

        #endregion

        #region public methods

        public override int Compare(AddedItemModel x, AddedItemModel y)
        {
            // These flags are true when the value is NOT null; only two non-null items reach
            // the column branches, and two null items compare equal.
            bool bXNull = x != null;
            bool bYNull = y != null;
            int nResult = 0;

            if (bXNull && bYNull)
            {
                var xItem = x.Item;
                var yItem = y.Item;

                if (_columnToSort == _projectTreeHierarchyColumnName)
                {
                    string sXHierarchy = string.Empty;
                    string sYHierarchy = string.Empty;

                    // Rows with no hierarchy entry sort before mapped rows and compare equal to
                    // each other, so unmapped rows do not move relative to each other.
                    _itemProjectTreeHierarchies.TryGetValue(xItem.Id, out sXHierarchy);
                    _itemProjectTreeHierarchies.TryGetValue(yItem.Id, out sYHierarchy);
                    nResult = string.Compare(sXHierarchy, sYHierarchy);

                }
                else if (_columnToSort == _categoryTypeColumnName)
                {
                    // The category defaults to the Material label; either an application category
                    // id or a non-blank manual category makes it Application. The labels are
                    // compared as resource text, so the order between the two follows a
                    // culture-sensitive comparison of the localized strings.
                    string sXCategory = Resource.MaterialCategoryType_Material;
                    string sYCategory = Resource.MaterialCategoryType_Material;

                    if (xItem.ApplicationCategoryId != null)
                    {
                        sXCategory = Resource.MaterialCategoryType_Application;
                    }
                    else if (!string.IsNullOrWhiteSpace(xItem.ManualCategory))
                    {
                        sXCategory = Resource.MaterialCategoryType_Application;
                    }

                    if (yItem.ApplicationCategoryId != null)
                    {
                        sYCategory = Resource.MaterialCategoryType_Application;
                    }
                    else if (!string.IsNullOrWhiteSpace(yItem.ManualCategory))
                    {
                        sYCategory = Resource.MaterialCategoryType_Application;
                    }

                    nResult = sXCategory.CompareTo(sYCategory);
                }
                else if (_columnToSort == _reportGroupColumnName)
                {
                    string sXReportGroup = string.Empty;
                    string sYReportGroup = string.Empty;

                    if (xItem.ReportGroupId != null)
                    {
                        // A group id absent from the list is treated like no group: it gets the
                        // empty string, which sorts before any named group.
                        var xReportGroupFound = _reportGroupList.FirstOrDefault(rg => rg.Id == xItem.ReportGroupId.Value);
                        if (xReportGroupFound != null)
                        {
                            sXReportGroup = xReportGroupFound.Value;
                        }
                    }

                    if (yItem.ReportGroupId != null)
                    {
                        var yReportGroupFound = _reportGroupList.FirstOrDefault(rg => rg.Id == yItem.ReportGroupId.Value);
                        if (yReportGroupFound != null)
                        {
                            sYReportGroup = yReportGroupFound.Value;
                        }
                    }

                    nResult = sXReportGroup.CompareTo(sYReportGroup);
                }
            }
            else if (bXNull && !bYNull)
            {
                // When x is present and y is null, x sorts after y.
                nResult = 1;
            }
            else if (!bXNull && bYNull)
            {
                nResult = -1;
            }

            if (_direction == ListSortDirection.Descending)
            {
                // Descending negates every result, so null rows move to the end as well.
                nResult *= -1;
            }

            return nResult;
        }

        #endregion
    }
}
