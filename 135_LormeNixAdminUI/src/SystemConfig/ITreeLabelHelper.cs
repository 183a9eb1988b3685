using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using System;
using System.Collections.Generic;

namespace LormeNix.Admin.UI.SystemConfig
{
    /// <summary>
    /// Determines which entries are shown for order transactions in the tree.
    /// </summary>
    public enum OrderTransactionViewSetting
    {
        /// <summary>
        /// Show Category and Reference Field Entries
        /// </summary>
        CategorySetting,

        /// <summary>
        /// Only Displays Reference Field Entries
        /// </summary>
        Reference,
        /// <summary>
        /// Shows the project detail labels of the project tree
        /// </summary>
        ProjectDetail,
        CategoryView,
        Normal
    }

    /// <summary>
    /// Provides labels for tree view items, such as buildings and trusses.
    /// </summary>
    public interface ITreeLabelHelper
    {
        #region Project Tree

        /// <summary>
        /// Chooses whether order transactions show category and reference entries or reference
        /// entries only.
        /// </summary>
        OrderTransactionViewSetting SelectedMode { get; set; }

        /// <summary>
        /// Dictionary to holds the label name of Project Tree. 
        /// </summary>
        Dictionary<TreeBusinessObjectType, Dictionary<Guid, TreeLabelData>> ProjectTreeValues { get; }
        #endregion

        /// <summary>
        /// Rebuilds the labels for one group level of the given project. The result reports whether
        /// the refresh succeeded.
        /// </summary>
        bool RefreshGroupTypeLevel(TreeBusinessObjectType groupType, Guid projectId);
        /// <summary>
        /// Follows the Try pattern: when it returns false, the label should not be used.
        /// </summary>
        bool TryGetDisplayValue(TreeBusinessObjectType groupType, Guid currentNodeId, out string label);

        /// <summary>
        /// Builds label data for a project that is already loaded.
        /// </summary>
        void CreateLabelData(Project project);

        /// <summary>
        /// Builds label data from ids alone, for when no project object is at hand.
        /// </summary>
        void CreateLabelData(Guid projectId, Guid facilityId, Guid projectCategoryId);

        /// <summary>
        /// Returns the label data for one entity at the given group level, keyed as in
        /// ProjectTreeValues.
        /// </summary>
        TreeLabelData GetTreeDataForGroupLevel(TreeBusinessObjectType groupType,
            Guid entityId);
    }
}
