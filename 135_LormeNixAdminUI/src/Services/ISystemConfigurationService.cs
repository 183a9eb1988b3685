using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Utilities.ActiveDirectory;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security;
using System.Windows.Data;

namespace LormeNix.Admin.UI.Services
{
    /// <summary>
    /// This interface contains the dialogs and lookups used by the system configuration screens.
    /// </summary>
    public interface ISystemConfigurationService
    {
        /// <summary>
        /// Display Numbering System Dialog.
        /// </summary>
        /// <param name="numberingScheme">numberingScheme</param>
        /// <param name="transactionStatusesView">sample file contents for how the views will be shown</param>
        void ShowNumberingSystemDialog(NumberingSystem numberingScheme, ListCollectionView transactionStatusesView);

        /// <summary>
        /// Shows the password switcher dialog in Security settings. Requires both sync and async methods as he dialog may be modal/non-modal
        /// depending upon the context in which the Security settings window is being opened.
        /// </summary>
        /// <param name="isPasswordChangedAtLogin">Out variable to check whether password changed at login</param>
        /// <param name="isPasswordUsername">Out variable to check whether password changed at username</param>
        /// <param name="isPasswordSpecified">Out variable to check whether password is specified</param>
        /// <param name="givenPassword">Out variable to capture password</param>
        /// <returns>UI result of the dialog</returns>
        bool? ShowAuthenticationSwitcherDialog(out bool isPasswordChangedAtLogin, out bool isPasswordUsername, out bool isPasswordSpecified, out SecureString givenPassword);

        /// <summary>
        /// Shows the SecurityMappingDialog in User Account settings.
        /// </summary>
        /// <param name="isPasswordChangedAtLogin">Is password changed at login</param>
        /// <param name="securityMode">Current Security Mode</param>
        /// <param name="userList">fills datagrid with database users</param>
        /// <param name="modifedUsers">Collection of Users which are modified in data grid</param>
        /// <returns>result if dialog is OK
        /// Ture: User confirmed record already exist. Proceed to update records
        /// False: User chose not to proceed and to close dialog</returns>
        bool? ShowSecurityMappingDialog(bool isPasswordChangedAtLogin, SecurityMode securityMode, IEnumerable<UserEmployee> userList, out User[] modifedUsers);

        /// <summary>
        /// Shows Dialog to create a new group
        /// </summary>
        /// <param name="applicationGroups">Application Groups</param>
        /// <param name="appGroup">Out Variable containing new group to be created</param>
        /// <returns>To create a new group or not, if group is created, we need to refresh the grid with latest record</returns>
        bool ShowNewGroupDialog(ICollection<ApplicationGroup> applicationGroups, out ApplicationGroup appGroup);

        /// <summary>
        /// Shows Detail Edit Group Dialog
        /// </summary>
        /// <param name="appGroup">Application group containing detail of group to be edited</param>
        /// <param name="applicationGroups">Application Groups</param>
        /// <returns>To edit a group or not, if the group detail is modified, we need to refresh the grid with latest record</returns>
        bool ShowEditGroupDialog(ApplicationGroup appGroup, ICollection<ApplicationGroup> applicationGroups);

        /// <summary>
        /// Dialog to add user to an ad group
        /// </summary>
        /// <param name="selectedUsers">Selected users from lormenix</param>
        /// <param name="selectedADUsers">Selected users from active directory</param>
        /// <returns>true if users are added else false</returns>
        bool? ShowAddUserDialog(out IEnumerable<User> selectedUsers, out IEnumerable<ADEntry> selectedADUsers);

        /// <summary>
        /// Shows the AD Group Selection Dialog
        /// </summary>
        /// <param name="selectedADGroups">Selected AD Groups for a Lormenix group</param>
        void ShowADGroupSelectionDialog(out IEnumerable<ADEntry> selectedADGroups);

        /// <summary>
        /// Launches the dialog to get the attachment subfolder path to which attachments will be uploaded for the currently selected setting.
        /// </summary>
        /// <returns>the attachment subfolder path</returns>
        string ShowAddAttachmentSubfolderDialog();

        /// <summary>
        /// Gets the categories with the specified category type.
        /// </summary>
        /// <param name="categoryType">Type of the category.</param>
        /// <returns></returns>
        ListCollectionView GetCategories(ApplicationSelectionListCategoryType categoryType);

        /// <summary>
        /// Gets the application selection list items given the category.
        /// </summary>
        /// <param name="categoryType">Type of the category.</param>
        /// <returns></returns>
        ObservableCollection<ApplicationSelectionListItem> GetAppSelectionListItems(ApplicationSelectionListCategoryType categoryType);
    }
}
