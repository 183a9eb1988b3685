/*
 * Stands in for a working-area view until it is first activated, then resolves the real view from
 * the Unity container and shows it as its own content. Until then it only mirrors the view
 * descriptor's Header, which stays in sync through PropertyChanged until Cleanup unsubscribes. On
 * first activation, LoadControl resolves the view with the controller's shell id and adopts the
 * view's DataContext. InitializeViewModel then sets the view model's Mode and visibility from the
 * current user's privilege on the controller's cached selection.
 */
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Admin.UI.Services;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Common.UI;
using Prism;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Unity;
using Unity.Resolution;
using AdministrationService = LormeNix.Admin.UI.Services.BusinessOrganizationConfigurationService;
using Facility = LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility;
using ProjectManagementPermission = LormeNix.ProjectManagement.BusinessEntities.SecurityLogic.ProjectManagementPermission;

namespace LormeNix.Projects.UI.Shell
{
  public class LazyLoadUserControl : UserControl, IActiveAware, ICleanupable
  {
    private readonly IUnityContainer _container;
    private readonly WorkingAreaView _viewToLoad;

    private bool _isActive;
    /// <summary>
    /// Set by LoadControl on its first run, so the view is resolved and initialized at most once
    /// per instance.
    /// </summary>
    private bool _loaded;

    public event EventHandler IsActiveChanged;

    public LazyLoadUserControl(IUnityContainer container, WorkingAreaView viewToLoad)
    {
      _container = container;
      _viewToLoad = viewToLoad;

      _viewToLoad.PropertyChanged += ViewToLoad_PropertyChanged;

      // The header is copied here so it is set before any content exists.
      SetValue(ViewModelProperties.HeaderProperty, _viewToLoad.Header);
    }

    public bool IsActive
    {
      get { return _isActive; }

      set
      {
        // Because _isActive starts false, the first change is always to true, and that first
        // activation triggers the load; later toggles reach LoadControl, but it returns at once.
        if (value != _isActive)
        {
          _isActive = value;

          LoadControl();

          if (IsActiveChanged != null)
            IsActiveChanged(this, EventArgs.Empty);
        }
      }
    }

    public void Cleanup()
    {
      _viewToLoad.PropertyChanged -= ViewToLoad_PropertyChanged;
      IsActiveChanged = null;
    }

    private void ViewToLoad_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Matches on the dependency property's Name, so header updates arrive only when the
      // descriptor raises PropertyChanged with that same name.
      if (e.PropertyName == ViewModelProperties.HeaderProperty.Name)
        SetValue(ViewModelProperties.HeaderProperty, _viewToLoad.Header);
    }

    private void LoadControl()
    {
      if (_loaded)
        return;

      _loaded = true;

      IProjectsController controller = _container.Resolve<IProjectsController>() as IProjectsController;

      Type type = _viewToLoad.Type;
      Type viewType = type.GetInterface("I" + _viewToLoad.Type.Name) ?? type;

      // The shell id comes from the same controller, cast to IShellController, and is passed as
      // the shellId constructor argument.
      FrameworkElement userControl = (FrameworkElement)_container.Resolve(viewType, new ParameterOverride("shellId", ((IShellController)controller).ShellId));

      Content = userControl;
      DataContext = userControl.DataContext;

      IFusionInjectionViewModel fusionInjectionViewModel = userControl.DataContext as IFusionInjectionViewModel;
      if (fusionInjectionViewModel != null && ((ISelectionContainer)controller).CachedSelectedObject != null)
        fusionInjectionViewModel.FusionInjectionIdentity = ((ISelectionContainer)controller).CachedSelectedObject.GetType().FullName;

      // Mode and visibility are set before the Refresh and activation below, so both run with the
      // permissions already applied.
      InitializeViewModel(userControl.DataContext as IViewModel, controller);

      IRefreshable refreshable = userControl.DataContext as IRefreshable;
      if (refreshable != null)
        refreshable.Refresh();

      IActiveAware viewAsActiveAware = userControl.DataContext as IActiveAware;
      if (viewAsActiveAware != null)
        viewAsActiveAware.IsActive = true;
    }

    private void InitializeViewModel(IViewModel viewModel, IProjectsController controller)
    {
      if (viewModel != null)
      {
        // Stays at Privilege.All when the securable is neither an entity nor an enum, which
        // includes the case with no selection.
        Privilege privilege = Privilege.All;
        Mode mode = Mode.View;
        object securable = ((ISelectionContainer)controller).CachedSelectedObject;

        // A view model implementing ISecurityLogicModel can replace the selection with another
        // object to check permissions against.
        if (viewModel is ISecurityLogicModel logicModel)
          securable = logicModel.GetSecurityModel(securable);

        if (securable is BaseEntity entity)
        {
          privilege = _container.Resolve<LoginSecurityService>().GetCurrentUserPrivilege(entity);
        }
        else if (securable is Enum enumeration)
        {
          // The facility-based check applies only to ProjectManagementPermission values while an
          // order transaction is cached; every other enum uses the global check.
          if (controller.CachedCurrentOrderTransaction != null && enumeration is ProjectManagementPermission)
          {
            AdministrationService administrationService = _container.Resolve<AdministrationService>();

            Facility facility = administrationService.GetFacility(controller.CachedCurrentOrderTransaction);

            privilege = ProjectsController.GetCurrentUserPrivilege((ProjectManagementPermission)enumeration, facility);
          }
          else
          {
            privilege = SecurityLogicAPI.GetCurrentUserPrivilege(enumeration);
          }
        }

        // Without a selection the mode stays View whatever the privilege; with one, Update gives
        // Full, otherwise Read gives Limited. Visibility depends only on the Read bit.
        if (((ISelectionContainer)controller).CachedSelectedObject != null && Privilege.Update == (privilege & Privilege.Update))
          mode = Mode.Full;
        else if (((ISelectionContainer)controller).CachedSelectedObject != null && Privilege.Read == (privilege & Privilege.Read))
          mode = Mode.Limited;

        viewModel.Mode = mode;
        viewModel.IsVisible = Privilege.Read == (privilege & Privilege.Read);
      }
    }
  }
}
