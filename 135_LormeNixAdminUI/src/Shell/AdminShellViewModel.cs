using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;

using LormeNix.Admin.UI.Events;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Common.UI.Services;
using LormeNix.Common;
using LormeNix.Common.BusinessManagers.TransferCenter;
using LormeNix.Common.UI;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Management.Common.UI.Services;
using LormeNix.Fusion.Resources;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Materials.API;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.Management.Common.UI.ApplicationMenu;
using LormeNix.Management.Common.UI.Dialogs;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.UI;
using LormeNix.Common.UI.Ribbons;
using LormeNix.Reporting.UI.Ribbons;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Foundation.OnlineHelpClient;
using LormeNix.Infrastructure.SoftLocking.Entity;

using Microsoft.Win32;

using Unity;

using Prism.Regions;

namespace LormeNix.Admin.UI.Shell
{
  /// <summary>
  /// View model for administration module shell view.
  /// </summary>
  public class AdminShellViewModel : ShellViewModel
  {
    private readonly IAdminController _controller;
    private TransferCenterConfigurationModule _transferCenterModule;

    /// <summary>
    /// Initializes a new instance of the <see cref="AdminShellViewModel" /> class.
    /// </summary>
    /// <param name="shellView">The shell view.</param>
    /// <param name="shellService">The shell service.</param>
    /// <param name="controller">The admin controller.</param>
    public AdminShellViewModel(IShellView shellView, ShellService shellService, IAdminController controller)
      : base(shellView, shellService, null)
    {
      _controller = controller;
      // The title includes the organization name, so it is raised again when the organization
      // changes.
      _controller.CurrentOrganizationChanged += (sender, e) => OnPropertyChanged(() => DocumentName);
      _controller.ActiveViewChanged += (sender, e) => OnPropertyChanged(() => MainViewLock);

      ManagementSectionName = LormeNix.Administration.Resources.Resource.Admin_Module_OpenCommand_Label;
      GettingStartedHelpKeyword = "Sys_Admin_Module\\System_Admin_Getting_Started.htm";

      // The module is set only when the task completes without fault; otherwise
      // TransferCenterModule stays null and the bound content is empty.
      controller.AddTCModuleContinuationTask(task =>
      {
        TransferCenterModule = task.Result;
      }, TaskContinuationOptions.OnlyOnRanToCompletion);
    }

    /// <summary>
    /// Gets the shell's entity lock status
    /// </summary>
    public EntityLock MainViewLock
    {
      get { return _controller.MainViewLock; }
    }

    /// <summary>
    /// Gets the controller.
    /// </summary>
    /// <value>The controller.</value>
    public IAdminController Controller
    {
      get { return _controller; }
    }

    #region Application Menu

    /// <summary>
    /// Gets the name of the application.
    /// </summary>
    /// <value>The name of the application.</value>
    public string ApplicationName
    {
      get
      {
        return Resource.Application_Title + " " + LormeNixProductInformation.Instance.SuiteVersion;
      }
    }

    /// <summary>
    /// Gets the name of the document.
    /// </summary>
    public string DocumentName
    {
      get
      {
        // Requires CurrentOrganization to be non-null whenever the title is read.
        return Resource.DocumentationName_Administration + " - " + _controller.CurrentOrganization.Name;
      }
    }
    #endregion

    /// <summary>
    /// Gets the TC Module
    /// </summary>
    public TransferCenterConfigurationModule TransferCenterModule
    {
      get
      {
        return _transferCenterModule;
      }
      private set
      {
        Set(ref _transferCenterModule, value, () => TransferCenterModule);
      }
    }
  }
}
