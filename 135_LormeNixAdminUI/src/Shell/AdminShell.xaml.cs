using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Shell;

using ActiproSoftware.Windows.Controls.Ribbon;

using LormeNix.Configuration;
using LormeNix.Administration.Resources;
using LormeNix.Admin.UI.SystemConfig.CustomerData;
using LormeNix.Admin.UI.SystemConfig.DataTransfer;
using LormeNix.Admin.UI.SystemConfig.GlobalSettings;
using LormeNix.Admin.UI.SystemConfig.MasterDBImport;
using LormeNix.Admin.UI.SystemConfig.SystemOptions;
using LormeNix.Common;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.OnlineHelpClient;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.Navigation;
using LormeNix.Foundation.UI.ObjectModel;
using LormeNix.Foundation.UI.Themes;
using LormeNix.Management.Common.Dashboard.Data;
using LormeNix.Management.Common.UI.Services;
using LormeNix.Management.Common.UI.Ribbons.Actions;
using LormeNix.Management.Common.UI.ApplicationMenu;
using LormeNix.Management.Settings;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Materials.API;
using LormeNix.Common.UI.StatusBars;

using Prism.Regions;

using Unity;
using Unity.Lifetime;

using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Reporting.UI;
using LormeNix.Reporting.UI.Interfaces;
using LormeNix.Common.UI.Utility;
using LormeNix.Reporting.UI.Ribbons;
using LormeNix.Infrastructure.ProductInfo;
using System.Xml.Linq;
using System.Windows.Input;
using LormeNix.Infrastructure.SoftLocking.Control;
using LormeNix.Infrastructure.SoftLocking.Entity;
using Prism.Commands;
using LormeNix.Infrastructure.ManagerBC.Exceptions;
using LormeNix.Admin.UI.StartPage;
using Prism.Events;

namespace LormeNix.Admin.UI.Shell
{
  /// <summary>
  /// A shell window used to interact with Administration module.
  /// </summary>
  public partial class AdminShell : IShellView, ISetReportingDataContext
  {
    private readonly ShellService _shellService;
    private readonly CustomizationControlService _customizationControlService;
    private readonly ManagementUserSettings _managementUserSettings;
    private readonly Guid _shellId = Guid.NewGuid();
    private readonly FacilityManagerBC _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();

    /// <summary>
    /// Initializes a new instance of the <see cref="AdminShell" /> class.
    /// </summary>
    /// <param name="shellService">The shell service.</param>
    /// <param name="managementUserSettings">The management settings service.</param>
    public AdminShell(ShellService shellService, ManagementUserSettings managementUserSettings)
    {
      shellService.SetHelpSource(this);

      InitializeComponent();

      ThemeManager.Instance.SetRibbonBackstageTheme(_adminShellRibbon);
      ThemeManager.Instance.ThemeChanged += ThemeChanged;

      _shellService = shellService;
      _managementUserSettings = managementUserSettings;

      Loaded += OnLoaded;
      _customizationControlService = new CustomizationControlService(this);
    }

    #region Implementation of IShellView

    /// <summary>
    /// Gets the shell ID.
    /// </summary>
    public Guid ShellId
    {
      get { return _shellId; }
    }

    /// <summary>
    /// Executes the shell save and cancel changes dialog.
    /// </summary>
    /// <returns>Whether to cancel.</returns>
    public bool ExecuteShellSaveCancelChangesDialog()
    {
      return ViewModel.Controller.PromptForSave();
    }

    /// <summary>
    /// Gets the shell name.
    /// </summary>
    public string ShellName
    {
      get
      {
        return Common.UI.ShellNames.AdminShell;
      }
    }
    #endregion

    /// <summary>
    /// Gets or sets the view model.
    /// </summary>
    /// <value>The view model.</value>
    public AdminShellViewModel ViewModel
    {
      get { return (AdminShellViewModel)DataContext; }
      set
      {
        if ( value != DataContext )
        {
          DataContext = value;
        }
      }
    }

    /// <summary>
    /// Called when the window is shutting down.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnClosing(CancelEventArgs e)
    {
      base.OnClosing(e);

      // Owned shells are closed first; if any is still open afterwards, the close is cancelled
      // below.
      ShellManager.CloseAssociatedShellsByOwnerId(ShellId);

      if ( ShellManager.GetAssociatedShellCountByOwnerId(ShellId) == 0 )
      {
        // PromptForSave returns false when the user cancels, which keeps the window open.
        if ( ViewModel.Controller.PromptForSave(true) )
        {
          var homeFacility = _facilityManagerBC.GetHomeFacility();
          // The exit message appears only when this is the last open window of the application and
          // a home facility exists.
          if ( Application.Current.Windows.Count == 1 && homeFacility != null )
          {
            _shellService.DisplayAppExitMessage( homeFacility.ExitMessage );
          }

          MaterialsExporterCache.RunMirror(false);
          _customizationControlService.SaveCustomizations();
        }
        else
        {
          e.Cancel = true;
        }
      }
      else
      {
        e.Cancel = true;
      }
    }

    /// <summary>
    /// Called after the window has been closed.
    /// </summary>
    protected override void OnClosed( EventArgs e )
    {
      base.OnClosed( e );

      // The toolbar is read once the window is closed so changes made up to that point are kept.
      _managementUserSettings.AdminQuickAccessToolbar = _adminShellRibbon.SerializeQuickAccessToolBarItems();

      CommandBindings.Remove( HelpProvider.CommandBinding );

      ShellManager.DisposeShellResources( this );

      ThemeManager.Instance.ThemeChanged -= ThemeChanged;

      // The controller is cleaned up last, after the other resources for this shell are released.
      ViewModel.Controller.Cleanup();
    }

    private void ThemeChanged(object sender, EventArgs e)
    {
      ThemeManager.Instance.SetRibbonBackstageTheme(_adminShellRibbon);
    }

    /// <summary>
    /// Called when the window has finished loading.
    /// </summary>
    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      if ( !string.IsNullOrWhiteSpace( _managementUserSettings.AdminQuickAccessToolbar ) )
      {
        _adminShellRibbon.DeserializeQuickAccessToolBarItems( _managementUserSettings.AdminQuickAccessToolbar );

        // With no simple-project-shell setting, the two buttons that only apply there are removed
        // from the restored toolbar and the trimmed layout is saved back.
        if ( string.IsNullOrWhiteSpace( ConfigLibrary.GetCurrentConfigurationData( "mgmt:SimpleProjectShell" ) ) )
        {
          var quickAccessToolbar = _adminShellRibbon.QuickAccessToolBarItems;
          // The toolbar indexer may give null when no item has that key, so each removal is
          // guarded.
          var createProductionGroupsButton = quickAccessToolbar["Create Production Groups"];
          if ( createProductionGroupsButton != null )
          {
            quickAccessToolbar.Remove( createProductionGroupsButton );
          }

          var goToFullViewButton = quickAccessToolbar["Go To Full View"];
          if ( goToFullViewButton != null )
          {
            quickAccessToolbar.Remove( goToFullViewButton );
          }

          _managementUserSettings.AdminQuickAccessToolbar = _adminShellRibbon.SerializeQuickAccessToolBarItems();
        }
      }

      _customizationControlService.LoadCustomizations();

      CommandBindings.Add( HelpProvider.CommandBinding );

      if ( ViewModel != null )
      {
        // The handle is set only if the transfer module task completed without fault and produced
        // a module, giving its dialogs this window as owner.
        ViewModel.Controller.AddTCModuleContinuationTask( task =>
        {
          var transferCenterConfigurationModule = task.Result;
          if ( transferCenterConfigurationModule != null )
          {
            // Handle is only valid once the window exists, which is why this runs in Loaded and
            // not the constructor.
            var shell = new WindowInteropHelper( this );
            transferCenterConfigurationModule.OwnerWindowHandle = shell.Handle;
          }
        }, TaskContinuationOptions.OnlyOnRanToCompletion );
      }
    }

    /// <summary>
    /// Gets the tab switch preview event handler.
    /// </summary>
    /// <value>The tab switch preview event handler.</value>
    public IMouseButtonEventHandler TabSwitchPreviewEventHandler
    {
      get { return ViewModel.Controller.TabSwitchPreviewEventHandler; }
    }

    /// <summary>
    /// This is the primary data context. The primary data context is the one that is rendered
    /// by the report renderer when the user selects to preview or print a report. If the report
    /// is a project report, the primary data context should be a project. Only one primary
    /// data context should be identified per shell.
    /// </summary>
    public LormeNix.Reporting.ReportEngine.DataContext.DataContextPart PrimaryDataContext
    {
      get { return ViewModel.Controller.ReportingDataContext; }
    }

    /// <summary>
    /// Touch point for shell implementations to add their context if the shell supports multiple data contexts.
    /// </summary>
    public IEnumerable<LormeNix.Reporting.ReportEngine.DataContext.DataContextPart> SecondaryDataContext
    {
      get { return null; }
    }
  }
}
