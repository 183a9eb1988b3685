using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.MetaData;
using System;
using System.Windows.Controls;

namespace LormeNix.Admin.UI.SystemConfig
{
    /// <summary>
    /// View contract for the business hierarchy.
    /// </summary>
    public interface IBusinessHierarchy
    {
        ///<summary>
        /// ViewModel property of type BusinessHierarchyViewModel
        ///</summary>
        BusinessHierarchyViewModel ViewModel { get; set; }

        /// <summary>
        /// Is fired when the selection in the tree list changes.
        /// </summary>
        event EventHandler<SelectedCellsChangedEventArgs>
            SelectedCellChanged;

        /// <summary>
        /// Gets the selected organization.
        /// </summary>
        Organization SelectedOrganization { get; }

        /// <summary>
        /// Gets the selected cell column.
        /// </summary>
        string SelectedColumnIdentifier { get; }

        /// <summary>
        /// Defines the columns that are present in the treelist.
        /// </summary>
        void InitializeColumns();

        /// <summary>
        /// Gets the MetaData that's bound to the selected column. 
        /// </summary>
        Block SelectedBlockMetadata { get; }

        /// <summary>
        /// Selects the operating company in the hierarchy.
        /// </summary>
        void SelectOperatingCompany();
    }
}
