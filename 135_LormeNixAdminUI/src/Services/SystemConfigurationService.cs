/*
 * Opens the system configuration dialogs and loads selection list items for them. Most dialogs are
 * resolved from the Unity container given to the constructor, owned by the window FindActiveWindow
 * returns, shown modally, and then have their view model read into out parameters or a return
 * value. The group dialogs are instead created directly around a new UserGroupViewModel. Selection
 * list items are fetched by category, sorted by ItemOrder and handed out as a read-only
 * collection, a copy, or a view.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security;
using System.Windows.Data;
using LormeNix.Admin.UI.Dialogs;
using LormeNix.Admin.UI.Dialogs.Numbering;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.Utilities.ActiveDirectory;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using Unity;


namespace LormeNix.Admin.UI.Services
{
  public sealed class SystemConfigurationService : DialogService, ISystemConfigurationService
  {
    private readonly IUnityContainer _container;
    public SystemConfigurationService(IUnityContainer container)
    {
      _container = container;
    }

    public void ShowNumberingSystemDialog(NumberingSystem numberingScheme, ListCollectionView transactionStatusesView)
    {
      // The ParameterOverride names must match the constructor parameter names of the type
      // registered for INumberingSystemWindowView, or Unity does not use these values.
      var dlg = _container.Resolve<INumberingSystemWindowView>(new Unity.Resolution.ParameterOverride("numberingScheme", numberingScheme),
                                                                new Unity.Resolution.ParameterOverride("transactionStatusesView", transactionStatusesView));
      // The mode is set before ShowDialog, so the view model is already in add-new mode when the
      // window opens.
      dlg.ViewModel.Mode = LormeNix.Foundation.UI.ViewModel.Mode.AddNew;
      dlg.Owner = FindActiveWindow();

      dlg.ShowDialog();
    }

    public bool? ShowAuthenticationSwitcherDialog(out bool isPasswordChangedAtLogin, out bool isPasswordUsername, out bool isPasswordSpecified, out SecureString givenPassword)
    {
      var dlg = _container.Resolve<IAuthenticationSwitcherWindow>();
      dlg.Owner = FindActiveWindow();
      var dialogResult = dlg.ShowDialog();
      // The out values are read from the view model after the dialog closes, whatever dialogResult
      // is, so a cancelled dialog still fills them.
      isPasswordChangedAtLogin = dlg.ViewModel.IsPasswordChangedAtLogin;
      isPasswordUsername = dlg.ViewModel.IsPasswordUserName;
      isPasswordSpecified = dlg.ViewModel.IsPasswordSpecified;
      givenPassword = dlg.GivenPassword;
      return dialogResult;
    }

    public bool? ShowSecurityMappingDialog(bool isPasswordChangedAtLogin, SecurityMode securityMode, IEnumerable<UserEmployee> userList, out User[] modifedUsers)
    {
      var dlg = _container.Resolve<SecurityMappingDialog>();
      // Both settings are assigned before Initialize receives the user list and before the dialog
      // is shown.
      dlg.ViewModel.ConvertingToSecurityMode = securityMode;
      dlg.ViewModel.RequirePasswordChange = isPasswordChangedAtLogin;
      dlg.ViewModel.Initialize(userList);
      dlg.Owner = FindActiveWindow();
      var dialogResult = dlg.ShowDialog();
      modifedUsers = dlg.ViewModel.ModifiedUsers;
      return dialogResult;
    }

    public bool ShowNewGroupDialog(System.Collections.Generic.ICollection<ApplicationGroup> applicationGroups, out ApplicationGroup appGroup)
    {
      // A fresh group is created before the dialog opens, so appGroup is non-null even when the
      // user cancels; a null dialog result counts as false.
      appGroup = new ApplicationGroup();
      var model = new UserGroupViewModel(appGroup, applicationGroups);
      var dlg = new UserGroupDialog { ViewModel = model, Owner = FindActiveWindow() };
      var dialogResult = dlg.ShowDialog();

      return dialogResult ?? false;
    }

    public bool ShowEditGroupDialog(ApplicationGroup appGroup, System.Collections.Generic.ICollection<ApplicationGroup> applicationGroups)
    {
      var model = new UserGroupViewModel(appGroup, applicationGroups);
      var dlg = new UserGroupDialog { ViewModel = model, Owner = FindActiveWindow() };
      var dialogResult = dlg.ShowDialog();

      return dialogResult ?? false;

    }

    public bool? ShowAddUserDialog(out System.Collections.Generic.IEnumerable<User> selectedUsers, out System.Collections.Generic.IEnumerable<ADEntry> selectedADUsers)
    {
      var dlg = _container.Resolve<UserListWindow>();
      dlg.Owner = FindActiveWindow();
      // Both selections are read after closing regardless of the result.
      var dialogResult = dlg.ShowDialog();
      selectedUsers = dlg.ViewModel.SelectedUsers;
      selectedADUsers = dlg.ViewModel.SelectedADUsers;
      return dialogResult;
    }

    public void ShowADGroupSelectionDialog(out System.Collections.Generic.IEnumerable<ADEntry> selectedADGroups)
    {
      var dlg = _container.Resolve<Dialogs.ADGroupSearch.ADGroupSearchWindow>();
      dlg.Owner = FindActiveWindow();
      // The dialog result is discarded; the caller only gets the groups the view model holds when
      // it closes.
      dlg.ShowDialog();
      selectedADGroups = dlg.ViewModel.SelectedADGroups;
    }

    public string ShowAddAttachmentSubfolderDialog()
    {
      var dlg = _container.Resolve<AddAttachmentSubfolderDialog>();
      dlg.Owner = FindActiveWindow();
      dlg.ShowDialog();

      // Returned whether the dialog was accepted or not.
      return dlg.ViewModel.AttachmentSubfolder;
    }

    /// <summary>
    /// The selection lists' editor (the common dialog service's), opened at the category.
    /// </summary>
    public void ShowSelectionListsDialog(ApplicationSelectionListCategoryType categoryType)
    {
      _container.Resolve<ICommonDialogService>().ShowSelectionListsDialog(categoryType);
    }

    public ListCollectionView GetCategories(ApplicationSelectionListCategoryType categoryType)
    {
      // The view wraps the read-only collection, so it presents the items in the ItemOrder
      // sequence they were fetched in.
      return new ListCollectionView(GetReadOnlyAppSelectionListItems(categoryType));
    }

    public ObservableCollection<ApplicationSelectionListItem> GetAppSelectionListItems(ApplicationSelectionListCategoryType categoryType)
    {
      // The ObservableCollection constructor copies the items, so callers may add or remove
      // entries without touching the read-only source.
      return new ObservableCollection<ApplicationSelectionListItem>(GetReadOnlyAppSelectionListItems(categoryType));
    }

    private ReadOnlyObservableCollection<ApplicationSelectionListItem> GetReadOnlyAppSelectionListItems(ApplicationSelectionListCategoryType category)
    {
      // OrderBy sorts ascending by ItemOrder and keeps the fetched order among items with equal
      // values.
      return new ReadOnlyObservableCollection<ApplicationSelectionListItem>(new EntityCollection<ApplicationSelectionListItem>(ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(category).OrderBy(x => x.ItemOrder)));
    }
  }
}
