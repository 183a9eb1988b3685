/*
 * Serves the admin UI for user and personnel work: it opens employee and skill dialogs, edits
 * contact–company links and copies user settings between users. Windows are resolved from the
 * Unity container and parented to the active window, and entity changes are passed to business
 * components looked up through ManagerBCMapper or called statically. CopyUserSettings is the main
 * flow. It first calls UpdateCurrentUserSettings and then, for each flag set in the option value,
 * copies one category from a source user to every target user. The dashboard category also remaps
 * gadget identifiers inside the stored layout string, so each target's layout refers to its own
 * gadgets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.SecurityFramework.BC;
using LormeNix.Infrastructure.ManagerBC;

using LormeNix.Administration.BusinessLogic.UserManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using System.Windows;
using LormeNix.Admin.UI.Dialogs.Personnel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Reporting.UI.Configuration;
using LormeNix.Common.UI;
using LormeNix.Common.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Admin.UI.Dialogs;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using Unity;
using Unity.Resolution;
using System.Windows.Controls;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessLogic.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Infrastructure.BusinessEntities.Administration.UserManagement;
using System.Windows.Documents;

namespace LormeNix.Admin.UI.Services
{
  // Service for the management of users used through the application
  public sealed class UserManagementService : LormeNix.Common.UI.Services.DialogService
  {
    /// <summary>
    /// Resolves every dialog window this service opens, including per-shell resolution through a
    /// "shellId" parameter override.
    /// </summary>
    private readonly IUnityContainer _container;
    /// <summary>
    /// Used both to update the current user's settings and to read and write per-user management
    /// settings while copying.
    /// </summary>
    private readonly LormeNix.Management.Settings.ManagementUserSettingsManager _managementUserSettingsManager;

    /// <summary>
    /// Initializes a new instance of the UserManagementService class.
    /// </summary>
    /// <param name="container"></param>
    /// <param name="managementUserSettingsManager"></param>
    public UserManagementService(IUnityContainer container, LormeNix.Management.Settings.ManagementUserSettingsManager managementUserSettingsManager)
    {
      _container = container;
      _managementUserSettingsManager = managementUserSettingsManager;
    }

    /// <summary>
    /// Creates a Contact by Company Profile.
    /// </summary>
    /// <param name="company"></param>
    /// <returns></returns>
    public Contact CreateContactByCompanyProfile(CompanyProfile company)
    {
      return ContactBC.CreateContactWithCompanyProfile(company);
    }

    /// <summary>
    /// Generates the alias for a contact.
    /// </summary>
    /// <param name="contact"></param>
    public void GenerateAlias(Contact contact)
    {
      contact.Alias = PersonnelBC.GenerateAlias(contact.FirstName, contact.MiddleName, contact.LastName);
    }

    /// <summary>
    /// Removes the contact from the company profile.
    /// </summary>
    /// <param name="companyProfile"></param>
    /// <param name="contact"></param>
    public void RemoveContactFromCompanyProfile(CompanyProfile companyProfile, Contact contact)
    {
      // The as-cast yields null if the mapper returns another type; in that case the call quietly
      // does nothing, and AddContactToCompanyProfile below behaves the same way.
      ContactManagerBC contactManager = ManagerBCMapper.Instance.GetManagerBC<ContactManagerBC,Contact>() as ContactManagerBC;
      if (contactManager != null)
      {
        contactManager.RemoveContactFromCompanyProfile(companyProfile, contact);
      }
    }

    /// <summary>
    /// Adds the contact to the company profile.
    /// </summary>
    /// <param name="companyProfile"></param>
    /// <param name="contact"></param>
    public void AddContactToCompanyProfile(CompanyProfile companyProfile, Contact contact)
    {
      ContactManagerBC contactManager = ManagerBCMapper.Instance.GetManagerBC<ContactManagerBC,Contact>() as ContactManagerBC;
      if (contactManager != null)
      {
        contactManager.AddContactToCompanyProfile(companyProfile, contact);
      }
    }

    /// <summary>
    /// Determines whether the alias is unique.
    /// </summary>
    /// <param name="contact"></param>
    /// <returns>
    /// 	<c>true</c> if [is alias unique] [the specified contact]; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsAliasUnique(Contact contact)
    {
      // The result is unboxed directly to bool, so a null or non-bool return from the custom
      // function throws instead of being read as false.
      return (bool)TransactionManager.DefaultInstance.ExecuteCustomFunction(ContactBC.CustomFunction.IsAliasUnique, typeof(Contact), contact);
    }

    /// <summary>
    /// Shows the add employee dialog.
    /// </summary>
    /// <param name="facility"></param>
    /// <param name="shellId"></param>
    /// <param name="allEmployees"></param>
    public void ShowAddEmployeeDialog(Facility facility, Guid shellId, IEnumerable<Employee> allEmployees)
    {
      // A null facility gives a null employee, and then no dialog is shown.
      Employee emp = CreateEmployeeByFacility(facility);
      if (emp != null)
      {
        // Unity matches a ParameterOverride by constructor parameter name, so the window's
        // constructor must take a parameter named exactly "shellId".
        EmployeeWindow window = _container.Resolve<EmployeeWindow>(new ParameterOverride("shellId", shellId));
        window.ViewModel.Mode = Foundation.UI.ViewModel.Mode.AddNew;
        window.ViewModel.Initialize(emp,  allEmployees);
        window.Owner = this.FindActiveWindow();
        window.ShowDialog();
      }
    }

    /// <summary>
    /// Shows the edit employee dialog.
    /// </summary>
    /// <param name="employee"></param>
    /// <param name="shellId"></param>
    /// <param name="allEmployees"></param>
    public void ShowEditEmployeeDialog(Employee employee, Guid shellId, IEnumerable<Employee> allEmployees)
    {
      if (employee != null)
      {
        EmployeeWindow window = _container.Resolve<EmployeeWindow>(new ParameterOverride("shellId", shellId));
        window.ViewModel.Mode = LormeNix.Foundation.UI.ViewModel.Mode.Edit;
        // The view model receives the result of Clone rather than the passed instance; the as-cast
        // gives null if Clone returns something other than an Employee.
        window.ViewModel.Initialize(employee.Clone() as Employee, allEmployees );
        window.Owner = this.FindActiveWindow();
        window.ShowDialog();
      }
    }

    /// <summary>
    /// Shows the add skills to employee dialog.
    /// </summary>
    /// <param name="employee"></param>
    /// <returns>Whether the action was completed.</returns>
    public bool ShowAddSkillsToEmployeeDialog(Employee employee)
    {
      bool finished = false;
      if (employee != null)
      {
        SkillListWindow window = _container.Resolve<SkillListWindow>();
        window.Owner = this.FindActiveWindow();
        bool? result = window.ShowDialog();
        // ShowDialog returns true only when the window's dialog result is set to true, so
        // cancelling or closing the window gives false or null, adds no skills and leaves finished
        // as false.
        if (result == true)
        {
          if (window.ViewModel.SelectedObjects != null)
          {
            // SelectedObjects is passed as the List that AddSkillsToEmployee expects; a null
            // selection after an OK result still counts as not finished.
            AddSkillsToEmployee(employee, window.ViewModel.SelectedObjects);
            finished = true;
          }
        }
      }
      return finished;
    }

    /// <summary>
    /// Gets the skills.
    /// </summary>
    /// <param name="excludedSkills">Optional skills to exclude from selection.</param>
    /// <returns>Selected skills from the skill list dialog</returns>
    public IEnumerable<ApplicationSelectionListItem> GetSkills(IEnumerable<ApplicationSelectionListItem> excludedSkills)
    {
      // The dialog result is not checked here: the caller gets whatever the view model has
      // selected when the window closes, or an empty sequence when that is null.
      SkillListWindow window = CreateWindow<SkillListWindow>();
      window.ViewModel.FilterSkills(excludedSkills);
      window.ShowDialog();

      return window.ViewModel.SelectedObjects ?? Enumerable.Empty<ApplicationSelectionListItem>();
    }

    // Method to create window and pass dependencies.
    private TWindow CreateWindow<TWindow>(params ResolverOverride[] overrides) where TWindow : Window
    {
      var window = _container.Resolve<TWindow>(overrides);
      // Setting Owner keeps the dialog above the window that was active when it was created.
      window.Owner = this.FindActiveWindow();
      return window;
    }

    /// <summary>
    /// Gets the sale delivery areas by employee.
    /// </summary>
    /// <param name="employee"></param>
    /// <returns></returns>
    public EntityCollection<SalesDeliveryArea> GetSaleDeliveryAreasByEmployee(Employee employee)
    {
      // Returns null rather than an empty collection when no matching manager is registered, so
      // callers must check for null.
      SalesDeliveryAreaManagerBC saleDeliveryAreaManager = ManagerBCMapper.Instance.GetManagerBC<SalesDeliveryAreaManagerBC, SalesDeliveryArea>() as SalesDeliveryAreaManagerBC;
      if (saleDeliveryAreaManager != null)
      {
        // The cast to BaseEntity fixes which overload of the manager method is called.
        return saleDeliveryAreaManager.GetSaleDeliveryAreasByEmployee((BaseEntity)employee);
      }
      return null;
    }

    /// <summary>
    /// Creates the employee by facility.
    /// </summary>
    /// <param name="facility"></param>
    /// <returns></returns>
    public Employee CreateEmployeeByFacility(Facility facility)
    {
      // Only Facility and FacilityId are set; a null facility yields null instead of an employee
      // with no facility.
      if (facility != null)
      {
        return new Employee()
        {
          Facility = facility,
          FacilityId = facility.Id,
        };
      }
      return null;
    }

    /// <summary>
    /// Adds the skills to employee.
    /// </summary>
    /// <param name="employee"></param>
    /// <param name="skills"></param>
    public void AddSkillsToEmployee(Employee employee, List<ApplicationSelectionListItem> skills)
    {

      EmployeeBC.AddEmployeeSkill(employee, skills);
    }

    /// <summary>
    /// Removes the skills from employee.
    /// </summary>
    /// <param name="employee"></param>
    /// <param name="skills"></param>
    public void RemoveSkillsFromEmployee(Employee employee, List<EmployeeSkill> skills)
    {
      EmployeeBC.RemoveEmployeeSkill(employee, skills);
    }

    /// <summary>
    /// Gets the sales employees in company block.
    /// </summary>
    /// <param name="blockId">The block id.</param>
    /// <param name="facilitiesCompanyBlock">The facilities company block.</param>
    /// <returns></returns>
    public IEnumerable<Guid> GetSalesEmployeesInCompanyBlock(Guid blockId, Dictionary<Guid, Guid> facilitiesCompanyBlock)
    {
      List<IdValuePair> employees = new List<IdValuePair>();
      var employeeManager = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>() as EmployeeManagerBC;

      // The map goes from facility id to company block id. For example, with {F1→B1, F2→B2, F3→B1}
      // and blockId B1, only F1 and F3 are queried for employees with the sales skill. An employee
      // returned for two facilities appears twice, because the result is not de-duplicated.
      foreach (var facilityBlockPair in facilitiesCompanyBlock)
      {
        if (facilityBlockPair.Value == blockId)
        {
          employees.AddRange(employeeManager.GetSkilledEmployeeByFacilityId(facilityBlockPair.Key, SystemSelectionListItemIds.SkillsSales));
        }
      }

      // The list is already filled, so only the projection to ids is deferred until the caller
      // enumerates.
      return employees.Select(ivp => ivp.Id);
    }

    /// <summary>
    /// Copies the user settings.
    /// </summary>
    /// <param name="selectionCategoriesEnum"></param>
    /// <param name="fromUserId"></param>
    /// <param name="assignedUserIds"></param>
    public void CopyUserSettings(UserSettingOptions selectionCategoriesEnum, Guid fromUserId, IEnumerable<Guid> assignedUserIds)
    {
      // Runs before any category is copied, so whatever it writes for the current user is in place
      // before the source user's settings are read.
      _managementUserSettingsManager.UpdateCurrentUserSettings();

      // Each flag is tested on its own, so any mix of categories can be copied in one call; they
      // always run in this fixed order.
      if (selectionCategoriesEnum.HasFlag(UserSettingOptions.DefaultMaterialFields))
      { CopyManagementUserSettings(fromUserId, assignedUserIds); }

      if (selectionCategoriesEnum.HasFlag(UserSettingOptions.ReportPublicTaskGalleries))
      { CopyPublicTaskGalleries(fromUserId, assignedUserIds); }

      if (selectionCategoriesEnum.HasFlag(UserSettingOptions.DefaultTheme))
      {
        // The category copy runs through the transaction manager with the source id and all target
        // ids in one call; the Guid? result is not used.
        TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<Guid?, UserEmployeeBC>(UserEmployeeBC.CustomFunction.CopyCategorySettings,
          UserSettingOptions.DefaultTheme, fromUserId, assignedUserIds);
      }

      // Dashboard gadgets need two steps: the category copy first, then the docking layout remap,
      // which looks up gadgets the target users already have.
      if (selectionCategoriesEnum.HasFlag(UserSettingOptions.DashboardGadgets))
      {
        TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<Guid?, UserEmployeeBC>(
          UserEmployeeBC.CustomFunction.CopyCategorySettings, UserSettingOptions.DashboardGadgets, fromUserId, assignedUserIds);

        CopyDashboardDockingLocations(fromUserId, assignedUserIds);
      }

      if (selectionCategoriesEnum.HasFlag(UserSettingOptions.FavoriteConnectionGroups))
      {
        TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<Guid?, UserEmployeeBC>(
        UserEmployeeBC.CustomFunction.CopyCategorySettings, UserSettingOptions.FavoriteConnectionGroups, fromUserId, assignedUserIds);
      }
    }

    /// <summary>
    /// Gets the management user settings to copy to the selected users.
    /// </summary>
    /// <param name="fromUserId"></param>
    /// <param name="assignedUserIds"></param>
    private void CopyManagementUserSettings(Guid fromUserId, IEnumerable<Guid> assignedUserIds)
    {
      // The source settings are read once and reused for every target user.
      LormeNix.Management.Settings.ManagementUserSettings fromSourceUser = _managementUserSettingsManager.GetManagementUserSettings(fromUserId);

      foreach (var user in assignedUserIds)
      {
        // Each target's own settings are loaded, so only the fields assigned below are overwritten
        // and every other setting the target has is kept before it is saved back.
        LormeNix.Management.Settings.ManagementUserSettings userSettings = _managementUserSettingsManager.GetManagementUserSettings(user);

        // Add Material Dialog Settings to copy.
        userSettings.AddMaterialControlsVisibility = fromSourceUser.AddMaterialControlsVisibility;
        userSettings.AddMaterialCategoryGridFilterString = fromSourceUser.AddMaterialCategoryGridFilterString;

        userSettings.AddMaterialRoundToStockLengthLinearInputSetting = fromSourceUser.AddMaterialRoundToStockLengthLinearInputSetting;
        userSettings.AddMaterialRoundToStockLengthQuickEntrySetting = fromSourceUser.AddMaterialRoundToStockLengthQuickEntrySetting;
        userSettings.AddMaterialRoundToStockLengthStandardInputSetting = fromSourceUser.AddMaterialRoundToStockLengthStandardInputSetting;
        userSettings.AddMaterialUseAlternateLengthCostingLinearInputSetting = fromSourceUser.AddMaterialUseAlternateLengthCostingLinearInputSetting;
        userSettings.AddMaterialUseAlternateLengthCostingQuickEntrySetting = fromSourceUser.AddMaterialUseAlternateLengthCostingQuickEntrySetting;
        userSettings.AddMaterialUseAlternateLengthCostingStandardInputSetting = fromSourceUser.AddMaterialUseAlternateLengthCostingStandardInputSetting;

        userSettings.AddMaterialAreSameSizeInputsCombinedSetting = fromSourceUser.AddMaterialAreSameSizeInputsCombinedSetting;
        userSettings.AddMaterialAreLengthAreaInputsSortedSetting = fromSourceUser.AddMaterialAreLengthAreaInputsSortedSetting;
        // End - Add Material Dialog Settings to copy.

        userSettings.DisplayAllTransactionStatuses = fromSourceUser.DisplayAllTransactionStatuses;
        userSettings.IconSize = fromSourceUser.IconSize;
        userSettings.IsUnknownTemplateSelected = fromSourceUser.IsUnknownTemplateSelected;
        userSettings.IsTemplateProviderVisible = fromSourceUser.IsTemplateProviderVisible;
        userSettings.NewOrderTransactionStatusId = fromSourceUser.NewOrderTransactionStatusId;
        userSettings.NewProjectCategoryId = fromSourceUser.NewProjectCategoryId;
        userSettings.OpenSearchInNewWindow = fromSourceUser.OpenSearchInNewWindow;
        userSettings.ProjectTreeOrderTransactionView = fromSourceUser.ProjectTreeOrderTransactionView;
        userSettings.SingleProjectWindow = fromSourceUser.SingleProjectWindow;
        userSettings.ThemeName = fromSourceUser.ThemeName;
        userSettings.UnitScheme = fromSourceUser.UnitScheme;
        userSettings.WorkAssignmentIncludeCreatedOrFrom = fromSourceUser.WorkAssignmentIncludeCreatedOrFrom;
        userSettings.WorkAssignmentPastDays = fromSourceUser.WorkAssignmentPastDays;

        _managementUserSettingsManager.UpdateManagementUserSettings(DataContextBuilder.DefaultContext, user, userSettings);
      }
    }

    /// <summary>
    /// Gets the public task galleries to copy to the selected users.
    /// </summary>
    /// <param name="fromUserId"></param>
    /// <param name="assignedUserIds"></param>
    private void CopyPublicTaskGalleries(Guid fromUserId, IEnumerable<Guid> assignedUserIds)
    {
      // Reporting security is initialised before any gallery lookup below.
      ReportingSecurityManager.EnsureSecurityInitialised();

      // The loop bound of 4 must match this array's length if a shell is added or removed.
      string[] shells = new string[4] { ShellNames.DashboardShell, ShellNames.ProjectShell, ShellNames.AdminShell, ShellNames.SchedulingShell };
      ReportingOutputTaskGallery taskGallery, publicTaskGallery;

      for (int i = 0; i < 4; i++)
      {
        // Only the public gallery is copied to the targets; the user's own preferred gallery,
        // returned in taskGallery, is ignored.
        ManagementGalleryManager.Instance.GetPreferredTaskGalleries(shells[i], fromUserId, out publicTaskGallery, out taskGallery);

        foreach (var user in assignedUserIds)
        {
          ManagementGalleryManager.Instance.SetPreferredPublicTaskGallery(shells[i], user, publicTaskGallery);
        }
      }
    }

    /// <summary>
    /// Gets the dashboard pane docking locations and user selected gadgets settings to copy to the selected users.
    /// </summary>
    /// <param name="fromUserId"></param>
    /// <param name="assignedUserIds"></param>
    private void CopyDashboardDockingLocations(Guid fromUserId, IEnumerable<Guid> assignedUserIds)
    {
      // If the source user has no saved dashboard settings, the method returns and no target's
      // dashboard layout or options change.
      var fromUserDashboardSettings = SettingsManagerBC.Get<LormeNix.Management.Settings.DashboardUserSettings>(LormeNix.Management.Settings.DashboardSettingsManager.DashboardSettingsId, fromUserId);

      if (null == fromUserDashboardSettings) return;

      // One settings object is shared across all target users: the display options are copied
      // once, and only Layout is rebuilt for each user.
      LormeNix.Management.Settings.DashboardUserSettings toUserDashboardSettings = new LormeNix.Management.Settings.DashboardUserSettings
      {
        MdiType = fromUserDashboardSettings.MdiType,
        ShowGadgetToolbars = fromUserDashboardSettings.ShowGadgetToolbars,
        ShowInteractiveConditions = fromUserDashboardSettings.ShowInteractiveConditions,
        HideGadgetCloseButtons = fromUserDashboardSettings.HideGadgetCloseButtons,
        LastActiveGadgetName = fromUserDashboardSettings.LastActiveGadgetName,
      };


      var userSelectedGadgetManager = ManagerBCMapper.Instance.GetManagerBC<UserSelectedGadgetManagerBC, UserSelectedGadget>() as UserSelectedGadgetManagerBC;
      // The source gadgets are fetched once and sorted by query model, so gadgets are paired
      // between users by QueryModelId, not by their ids.
      var fromUserSelectedGadgets = ((IEnumerable<UserSelectedGadget>)TransactionManager.DefaultInstance.ExecuteCustomFunction(
        UserSelectedGadgetBC.CustomFunction.GetAllGadgetsByUserId, typeof(UserSelectedGadget), fromUserId)).OrderBy(g => g.QueryModelId).ToList();

      foreach (var userId in assignedUserIds)
      {
        // Layout is reset from the source at the start of each user's pass, so replacements made
        // for the previous user do not carry over.
        toUserDashboardSettings.Layout = fromUserDashboardSettings.Layout;
        var toUserSelectedGadgets = ((IEnumerable<UserSelectedGadget>)TransactionManager.DefaultInstance.ExecuteCustomFunction(
          UserSelectedGadgetBC.CustomFunction.GetAllGadgetsByUserId, typeof(UserSelectedGadget),userId)).OrderBy(g => g.QueryModelId).ToList();

        for (int fromGadgetIndex = 0; fromGadgetIndex < fromUserSelectedGadgets.Count; fromGadgetIndex++)
        {
          var fromGadget = fromUserSelectedGadgets[fromGadgetIndex];
          // GenerateUniqueName turns a gadget id into the token the layout string uses for that
          // gadget. For example, if the source gadget for query model Q has id A and the target's
          // gadget for Q has id B, every occurrence of the token for A becomes the token for B.
          var fromGadgetUserSensitiveId = userSelectedGadgetManager.GenerateUniqueName(fromGadget.Id);

          // If the target has no gadget for that query model, the source token stays in the layout
          // unchanged; if the target has several, the first in sorted order is used.
          var toGadget = toUserSelectedGadgets.FirstOrDefault(u => u.QueryModelId == fromGadget.QueryModelId);

          if (toGadget != null)
          {
            var toGadgetUserSensitiveId = userSelectedGadgetManager.GenerateUniqueName(toGadget.Id);

            toUserDashboardSettings.Layout = toUserDashboardSettings.Layout.Replace(fromGadgetUserSensitiveId, toGadgetUserSensitiveId);
          }
        }

        // Stores the complete settings object for this user as user-owned settings, so the display
        // options and the remapped layout are written together.
        SettingsManagerBC.Update<LormeNix.Management.Settings.DashboardUserSettings>(LormeNix.Management.Settings.DashboardSettingsManager.DashboardSettingsId, LormeNix.Infrastructure.Entity.SettingsOwnerType.User, userId, toUserDashboardSettings);
      }
    }
  }
}
