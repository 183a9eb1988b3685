using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using static LormeNix.Foundation.UI.Controls.MessageBoxEx;
using LormeNix.Foundation.UI.Themes;
using LormeNix.Foundation.UI.Validation;
using LormeNix.Foundation.Utilities.Email;
using LormeNix.TransferCenter.SharedTypes;
using Unity;
using Exception = System.Exception;
using Process = System.Diagnostics.Process;

namespace LormeNix.TransferCenter.Logic.UI
{
  /// <summary>
  /// This class is the main entry point for any external integrations wishing to use the Transfer Center.
  /// 
  /// It provides all the standard privileges necessary to initialize the Transfer Center, set user options
  /// and launch the standalone Transfer Center configuration dialog.
  /// </summary>
  [ExcludeFromCodeCoverage]
  internal sealed class TransferCenterUI
  {
    /// <summary>
    /// Single process-wide instance. All integrations share one container and one set of user
    /// options.
    /// </summary>
    private static readonly TransferCenterUI _instance = new TransferCenterUI();
    private readonly IUnityContainer _container = new UnityContainer();
    private IntPtr _parentWindow = IntPtr.Zero;
    private readonly UserOptions _userOptions = new UserOptions();
    bool _hasValidInitialUserOptions;

    private TransferCenterCompatibilityResponse _compatibilityResponse;
    private bool _hasAnyPlugins;
    private Exception _initException;

    private TransferCenterUI()
    {
      // Configured once, before any Resolve on this container.
      _container.AddNewExtension<TransferCenterConfigurator>();
    }
    
    public static TransferCenterUI Instance
    {
      get
      {
        return _instance;
      }
    }
    
    public bool HasValidInitialUserOptions
    {
      get { return _hasValidInitialUserOptions; }
    }

    public string SystemMaintenanceMessage
    {
      // Empty until Initialize has received a compatibility response, and also when that call
      // failed.
      get { return _compatibilityResponse?.SystemMaintenanceMessage ?? string.Empty; }
    }

    public UserOptions UserOptions
    {
      get
      {
        return _userOptions;
      }
    }

    public IntPtr ParentWindow
    {
      get
      {
        // With no explicit owner, fall back to the process main window. Returns IntPtr.Zero when
        // neither exists.
        if (_parentWindow == IntPtr.Zero)
        {
          var thisProc = Process.GetCurrentProcess();
          if (thisProc.Id != 0 && thisProc.MainWindowHandle != IntPtr.Zero)
          {
            return thisProc.MainWindowHandle;
          }
        }

        return _parentWindow;
      }
      set
      {
        _parentWindow = value;
      }
    }

    /// <summary>
    /// expose this property to allow test suites to verify the contents of the container.
    /// </summary>
    internal IUnityContainer Container
    {
      get
      {
        return _container;
      }
    }

    public void Initialize()
    {
      // make sure default theme is loaded in to memory
      if (!ThemeManager.Instance.IsThemeSet())
      {
        // Application.Current is null when no WPF application is running. In that case, and when
        // called on the dispatcher thread, the theme loads on the calling thread.
        var dispatcher = Application.Current?.Dispatcher;
        if (dispatcher != null && !dispatcher.CheckAccess())
        {
          dispatcher.Invoke(() => ThemeManager.Instance.LoadDefault(false));
        }
        else
        {
          ThemeManager.Instance.LoadDefault(false);
        }
      }

      RuleManager.Instance.Load(System.Reflection.Assembly.GetExecutingAssembly(), "LormeNix.TransferCenter.Logic.Conf.ValidationRules.xml");

      var gateway = _container.Resolve<LinkGateway>();
      // Failures here are stored rather than thrown. OpenStandaloneConfigurationDialog reports
      // them, so a host's Initialize call survives an unreachable service.
      try
      {
        var request = new TransferCenterCompatibilityRequest();
        _compatibilityResponse = gateway.LinkService.IsTransferCenterSchemaCompatible(request);
        if (_compatibilityResponse.IsCompatible)
        {
          var config = _container.Resolve<Configuration>();
          var products = config.GetProducts();
          // User options are only requested once a user name is stored.
          if (!string.IsNullOrEmpty(config.LinkCredentials.UserName))
          {
            // The suite comes from the first registered product. A fixed placeholder is sent when
            // there are none.
            var request2 = new UserOptionsRequest { SuiteId = products.Any() ? products.First().PluginData.SuiteId : "No Registered Plugins" };

            try //Handle User options request
            {
              // On failure the options keep their previous contents, and the email check below
              // runs on those.
              _userOptions.CopyFrom(gateway.LinkService.GetUserOptions(request2).Options);
            }
            catch
            {
              // If Transfer Center connection fails due to some sort of Server maintenance then SystemMaintenanceMessage is set properly with the connection error.
              // Do not want to show exception dialog to user and stop loading configdialog in these cases.
            }

            var email = _userOptions.Email;
            _hasValidInitialUserOptions = (EmailHelper.IsValidEmailAddress(email, true));
          }
        }
      }
      catch (Exception exception)
      {
        _initException = exception;
      }
    }

    public void OpenStandaloneConfigurationDialog()
    {
      OpenStandaloneConfigurationDialog(this.ParentWindow);
    }

    /// <summary>
    /// Used to display the "Transfer Center Configuration" dialog from within a host design product.
    /// </summary>
    public void OpenStandaloneConfigurationDialog(IntPtr owner)
    {
      var linkGateway = _container.Resolve<LinkGateway>();
      try
      {
        // Reports an initialization failure through the same log-and-show path as dialog errors.
        if (_initException != null)
        {
          throw _initException;
        }

        // Requires Initialize to have run. Otherwise the response is null and the resulting
        // exception is shown by the catch below.
        if (_compatibilityResponse.IsCompatible)
        {
          var bootStrapper = new TransferCenterBootStrapper(_container, true);
          bootStrapper.Run();
          bootStrapper.ShowShell(owner);
        }
        else
        {
          // An update is offered only when the service returned an install location. Without one
          // the user just sees the out-of-date error.
          if (_compatibilityResponse.InstallLocation != null)
          {
            if (linkGateway.UIService.ShowConfirmDialog(null, 
                                                        string.Format(Logic.Properties.Resources.PromptToUpdateTransferCenter, SharedTypes.Properties.Resources.TransferCenterDisplayName), 
                                                        SharedTypes.Properties.Resources.TransferCenterDisplayName, 
                                                        MessageBoxExButton.YesNo) == ResultValue.Yes)
            {
              Process.Start(_compatibilityResponse.InstallLocation.ToString());
            }
          }
          else
          {
            linkGateway.UIService.ShowError(null, 
                                            string.Format(Logic.Properties.Resources.TransferCenterOutOfDate, SharedTypes.Properties.Resources.TransferCenterDisplayName), 
                                            null, owner);
          }
        }
      }
      catch (Exception exception)
      {
        SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(exception));
        linkGateway.UIService.ShowError(null, exception.Message, exception, owner);
      }
    }
  }
}
