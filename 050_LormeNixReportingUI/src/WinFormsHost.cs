using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows.Input;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.SecurityLogic;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.Output;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel;
using System.Windows.Media;
using System.Runtime.InteropServices;
using Color = System.Drawing.Color;
using Brush = System.Drawing.Brush;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Windows.Size;
using LormeNix.Reporting.ViewModel.Designer;
using System.Threading;
using LormeNix.Reporting.ViewModel.Viewer;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.UI.SelectionAPI;
using LormeNix.Reporting.UI.ProcessOutput;
using CommandLineManager = LormeNix.Reporting.ViewModel.Viewer.CommandLineManager;
using ResourceKeys = LormeNix.Reporting.View.ResourceKeys;

namespace LormeNix.Reporting.UI
{
  ///<summary>
  /// Singleton class that is the primary API for the Reporting Engine Viewer. 
  ///</summary> 
  public class WinFormsHost
  {
    #region fields
    private static WinFormsHost _instance;         
    /// <summary>
    /// Static so that it can be set before Instance is first read. It is read only in the
    /// constructor, so a change after that has no effect.
    /// </summary>
    private static bool _suppressSplash;
    /// <summary>
    /// True only when this class created the WPF Application. Only then does TerminateInstance shut
    /// it down; an Application owned by the host is left running.
    /// </summary>
    private bool _internalApp;
    /// <summary>
    /// Never reset, so one successful logon lasts for the life of the instance.
    /// </summary>
    private bool _ensureSapphireUserLoggedIn;
    #endregion fields


    #region interface

    /// <summary>
    /// True to prevent WinFormsHost from displaying the splash screen. This property 
    /// can be used if the client application has its own splash screen.
    /// </summary>
    /// 
    /// <remarks>
    /// Example C# code:
    /// <code>
    /// WinFormsHost.SuppressSplash = true;
    /// WinFormsHost.Instance.StartViewerAsDialog(/* params */);
    /// </code>
    /// 
    /// <para>
    /// Example VBA code:
    /// <code>
    /// WinFormsHost.SuppressSplash = True
    /// WinFormsHost.Instance.StartViewerAsDialog(' params ')
    /// </code>
    /// </para>
    /// </remarks>
    /// 
    /// 
    public static bool SuppressSplash
    {
      get => _suppressSplash; 
      set => _suppressSplash = value; 
    }
    /// <summary>
    /// Access the reporting engine viewer's singleton instance.
    /// </summary>
    /// <remarks>
    /// Example C# code:
    /// <code>
    /// return WinFormsHost.Instance.StartViewerAsDialog(IntPtr.Zero, value, false, this.SuppressCommands, this.AllowContextSuppression, this.DatabaseId, this.SchemeId.ToString());
    /// </code>
    /// 
    /// <para>
    /// Example VBA code:
    /// <code>
    /// Call WinFormsHost.Instance.StartViewerAsDialog(0, Nothing, False, param1, param2, param3, schemeIDString)
    /// </code>
    /// </para>
    /// </remarks>
    public static WinFormsHost Instance
    {
      // The first read runs the constructor, which shows the splash screen and does all engine
      // initialisation on the calling thread.
      get { return _instance ?? (_instance = new WinFormsHost()); }
    }

    private WinFormsHost()
    {
      // if the client application has its own splash screen we should defer showing ours until later
      if (!_suppressSplash)
      {
        SplashScreenHelper.ShowFastSplashScreen(SplashScreenHelper.SplashToDisplay.ViewerBuiltIn, null);
      }
      // A Windows Forms host usually has no WPF Application, so one is created. OnExplicitShutdown
      // keeps it alive when viewer windows close, until TerminateInstance shuts it down.
      var app = Application.Current;
      if (app == null)
      {
        app = new Application
                {
                  ShutdownMode = ShutdownMode.OnExplicitShutdown
                };
        _internalApp = true;
      }
      else
      {
        _internalApp = false;
      }
      // Application-level initialisation must come before the shared resources, security and data
      // loading that follow.
      InitializeApplication(app);

      // initialize commonly shared resources such as start-up animation.
      // Applies to both internal and external app scenarios.
      FusionIntegrationHelper.InitializeCommonResources();

      // Initialize security settings
      FusionIntegrationHelper.InitializeSecurity();

      FusionIntegrationHelper.InitializeDataForViewer();
      // load viewer-specific things
      FusionIntegrationHelper.LoadAllReportTemplates();
      WindowHelper.FixupTextBoxStyles(ResourceKeys.NewUIRequiredTextBoxStyleKey);

      // Initialize Help
      HelpProvider.Initialize("Help\\SapphireReports.chm",
        ReportingResourceHelper.ViewerInitialHelpTopic);

      // We didn't show the splash screen earlier if the client application has its own
      if (!_suppressSplash)
        SplashScreenHelper.HideFastSplashScreen();
    }
    /// <summary>
    /// Open the reporting engine viewer.
    /// </summary>
    /// <param name="hwndParent">This is the parent process' winform control window handle (IntPtr)</param>
    /// <param name="startMaximized">True if you want the viewer to start maximized</param>
    /// <param name="commandLineArgs">See topic "Automating the Viewer UI from the command line" in Start Guide.</param>
    /// <param name="hostRectangle">
    ///   If specified then the viewer will seem to start inside that rectangle. If not 
    ///   specified then the viewer will use its default placement behaviour.
    /// </param>
    /// <remarks>
    /// Example C# code:
    /// <code>
    /// public bool StartViewer(bool maximized, string suppressContext, bool allowSuppression, params string[] args)
    /// {
    ///   return WinFormsHost.Instance.StartViewerAsDialog(IntPtr.Zero, null, maximized, suppressContext, allowSuppression, args);
    /// }
    /// </code>
    /// 
    /// <para>
    /// Example VBA code:
    /// <code>
    /// Call WinFormsHost.Instance.StartViewerAsDialog(0, Nothing, False, param1, param2, param3, schemeIDString)
    /// </code>
    /// </para>
    /// </remarks>
    /// <exception cref="InvalidOperationException">Most likely reason is that the method was re-entered. For example, nested StartViewerAsDialog() calls.</exception>
    [SuppressMessage("Microsoft.Usage",
     "CA2201:DoNotRaiseReservedExceptionTypes",
     MessageId = "System.InvalidOperationException")]
    public void StartViewerAsDialog(
      IntPtr hwndParent, 
      Rectangle? hostRectangle, 
      bool startMaximized, 
      params string[] commandLineArgs)
    {
      // A modal viewer cannot run while a modeless one is open, because both use the shared
      // CommandLineManager state. Close the modeless viewer first.
      if (CommandLineManager.Instance.CurrentModelessViewer != null)
      {
        throw new InvalidOperationException(ReportingResourceHelper.GetResourceString("WinFormsHost_ModalWithModeless_Exception"));
      }

      // HostRectangle is set on every call, so a rectangle from an earlier call is never reused.
      // The System.Drawing rectangle is copied field by field into a WPF Rect, e.g. (10, 20, 800,
      // 600) stays (10, 20, 800, 600).
      if(hostRectangle != null)
      {
        CommandLineManager.Instance.HostRectangle = new System.Windows.Rect(
          hostRectangle.Value.Left, 
          hostRectangle.Value.Top, 
          hostRectangle.Value.Width, 
          hostRectangle.Value.Height);
      }
      else
      {
        CommandLineManager.Instance.HostRectangle = null;
      }

      // A false result from parsing or preprocessing ends the call quietly, without a viewer and
      // without an exception.
      if (! CommandLineManager.Instance.ParseCommandLineArguments(commandLineArgs))
      {
        return;
      }

      if (!CommandLineManager.Instance.PreprocessCommandLineOption())
      {
        return;
      }

      // The progress scope covers the whole modal session, including ShowDialog, and is disposed
      // only after the window closes.
      using (ProgressHelper.BeginUsing())
      {
#pragma warning disable CA2000 // Dispose objects before losing scope
        ViewerMainWindow viewer = new ViewerMainWindow(String.Empty, String.Empty);
#pragma warning restore CA2000 // Dispose objects before losing scope
        // The window is parented to the host handle before the view model is built from its
        // Dispatcher and Ribbon.
        WindowHelper.MakeWinFormsHostedTopLevelWindow(
          viewer, 
          hwndParent,
          CommandLineManager.Instance.HostRectangle, 
          startMaximized);
#pragma warning disable CA2000 // Dispose objects before losing scope
        ViewerMainViewModel viewModel =
          new ViewerMainViewModel(viewer.Dispatcher, viewer.Ribbon, true);
#pragma warning restore CA2000 // Dispose objects before losing scope

        // non-interactive commands
        if (
          (!CommandLineManager.Instance.ShowWindow) ||
          CommandLineManager.Instance.HasExitOption)
        {
          // Options that do not need a window run against the view model while the window stays
          // hidden. The handlers are then disconnected, because CleanupOnClose is never reached on
          // this path.
          CommandLineManager.Instance.ProcessCommandLineOption(viewModel);
          viewModel.DisconnectHandlers();
          viewer.Close();

          return;
        }

        viewModel.AttachRoutedCommandHandlers(viewer);
        viewer.DataContext = viewModel;
        viewer.Loaded += viewModel.ViewerMainWindowLoaded;
        Application.Current.MainWindow = viewer;

        // ShowDialog blocks until the user closes the viewer, and only then does CleanupOnClose
        // run.
        viewer.ShowDialog();

        viewModel.CleanupOnClose();
      }
    }
    /// <summary>
    /// Opens the WPF viewer in its own non-modal window that is owned by the original container process
    /// </summary>
    /// <param name="hwndParent">This is the parent process' winform control window handle (IntPtr)</param>
    /// <param name="suppressContextAdaptor">This specifies the name of your context adaptor if the user has permission to suppress adaptor</param>
    /// <param name="allowSuppression">True if context adaptor suppression were allowed by your application</param>
    /// <param name="commandLineArgs">Viewer command line arguments - refer to the ReportEngine Start Guide help topic "Passing options to the Viewer from the command line"</param>
    /// <returns>The viewer window if the UI viewer is still open, or null</returns>
    /// <remarks>
    /// Example C# code:
    /// <code>
    /// return ReportingRootCreator.OpenModelessViewer(winControlHandle, suppressContextAdaptor, allowSuppression, commandLineArgs.ToArray());
    /// </code>
    /// 
    /// <para>
    /// Example VBA code:
    /// <code>
    /// Set ret = WinFormsHost.Instance.OpenModelessViewer(0, Nothing, False, params)
    /// </code>
    /// </para>
    /// </remarks>
    public Window OpenModelessViewer(
      IntPtr hwndParent, 
      string suppressContextAdaptor, 
      bool allowSuppression, 
      params string[] commandLineArgs)
    {
#pragma warning disable CA2000 // Dispose objects before losing scope
      // The public overload makes a new host wrapper for the handle on every call.
      var host = WindowHelper.CreateHost(hwndParent);
#pragma warning restore CA2000 // Dispose objects before losing scope
      return OpenModelessViewer(host, suppressContextAdaptor, allowSuppression, null, commandLineArgs);
    }

    internal Window OpenModelessViewer(
      IHostWindow hostWindow,
      string suppressContextAdaptor, 
      bool allowSuppression, 
      DeliveryDefinition deliveryDef,
      params string[] commandLineArgs)
    {
      // Only one modeless viewer exists at a time. A second call brings the existing window
      // forward and returns it; its arguments and delivery definition are ignored.
      if (CommandLineManager.Instance.CurrentModelessViewer != null)
      {
        CommandLineManager.Instance.CurrentModelessViewer.BringIntoView();
        CommandLineManager.Instance.CurrentModelessViewer.Activate();
        return CommandLineManager.Instance.CurrentModelessViewer;
      }

      // A modeless viewer always uses default placement, so any rectangle left by a modal call is
      // cleared.
      CommandLineManager.Instance.HostRectangle = null;
      // This comes from the shared manager. The public overload always passes null here.
      CommandLineManager.Instance.DeliveryDefinition = deliveryDef;

      if (! CommandLineManager.Instance.ParseCommandLineArguments(commandLineArgs))
      {
        return null;
      }

      if (! CommandLineManager.Instance.PreprocessCommandLineOption())
      {
        return null;
      }

#pragma warning disable CA2000 // Dispose objects before losing scope
      ViewerMainWindow viewer = new ViewerMainWindow("WinFormsHostModeless", "WinFormsHostModeless");
#pragma warning restore CA2000 // Dispose objects before losing scope
      hostWindow.TakeWindowOwnership(viewer);
      hostWindow.EnableModelessKeyboard(viewer);

      // Registered before processing, so code run by the command-line options can see the viewer
      // as the current modeless one.
      CommandLineManager.Instance.CurrentModelessViewer = viewer;
      CommandLineManager.Instance.InitializeContextSuppression(suppressContextAdaptor, allowSuppression);

#pragma warning disable CA2000 // Dispose objects before losing scope
      ViewerMainViewModel viewModel =
        new ViewerMainViewModel(viewer.Dispatcher, viewer.Ribbon, true);
#pragma warning restore CA2000 // Dispose objects before losing scope

      // non-interactive commands
      if (
        (!CommandLineManager.Instance.ShowWindow) ||
        CommandLineManager.Instance.HasExitOption)
      {
        IDisposable progressDisposable = null;
        try
        {
          progressDisposable = ProgressHelper.BeginUsing();
          CommandLineManager.Instance.ProcessCommandLineOption(viewModel);

          // Cleared after a non-interactive run, so this method returns null in that case. Callers
          // that get null attach no Closed handler.
          CommandLineManager.Instance.CurrentModelessViewer = null;

          viewModel.DisconnectHandlers();
          viewer.Close();
        }
        finally
        {
          // This runs in finally, so the progress scope is released and the delivery service is
          // asked to shut down even if processing throws.
          BaseDisposable.Release(ref progressDisposable);
          // During command-line mode, the viewer may be used to distribute outputs,
          // and in that case we must request a shut-down of the email service
          // so that it does not lock files after we are finished.
          OutputSchemeDeliveryHelper.InProcessDeliveryService.RequestShutdown();
        }
      }
      else
      {
        // The Closed handler calls ReleaseInUse, which balances the AddInUse on the next line. The
        // two must stay paired or the progress host's use count drifts.
        viewer.Closed += MainWindow_Closed;
        ProgressHelper.AddInUse();

        viewModel.AttachRoutedCommandHandlers(viewer);
        viewer.DataContext = viewModel;
        viewer.Loaded += viewModel.ViewerMainWindowLoaded;
        Application.Current.MainWindow = viewer;

        viewer.Show();
      }

      // Returns the shown window in interactive mode, or null after a non-interactive run.
      return CommandLineManager.Instance.CurrentModelessViewer;
    }
    /// <summary>
    /// Closes the modeless viewer
    /// </summary>
    /// <param name="modelessViewer">Return value of the OpenModelessViewer method while the modeless viewer is still open</param>
    /// <remarks>
    /// Example C# code:
    /// <code>
    /// WinFormsHost.Instance.CloseModelessViewer(window);
    /// </code>
    /// 
    /// <para>
    /// Example VBA code:
    /// <code>
    /// Call ret.CloseModelessViewer(w)
    /// </code>
    /// </para>
    /// </remarks>
    public void CloseModelessViewer(Window modelessViewer)
    {
      // A null window, or one that is not the current modeless viewer, is ignored.
      if (
        (modelessViewer != null) && 
        (modelessViewer == CommandLineManager.Instance.CurrentModelessViewer))
      {
        modelessViewer.Close();
        (modelessViewer.DataContext as ViewerMainViewModel).CleanupOnClose();
      }
    }

    /// <summary>
    /// Opens the modal Output Scheme designer
    /// </summary>
    /// <remarks>
    /// Example C# code:
    /// <code>
    /// WinFormsHost.Instance.ManageSchemes();
    /// </code>
    /// 
    /// <para>
    /// Example VBA code:
    /// <code>
    /// WinFormsHost.Instance.ManageSchemes(");
    /// </code>
    /// </para>
    /// </remarks>
    public void ManageSchemes()
    {
      // Security must be initialised before the permission check.
      ReportingSecurityManager.EnsureSecurityInitialised();
      if (!ReportingSecurityManager.CanCurrentUserExecute(ReportingPermission.ManageSchemes))
      {
        MessageBox.Show(
          ReportingResourceHelper.GetResourceString("Security_CannotEditSchemes"),
          ReportingResourceHelper.GetResourceString("Fusion_Reporting_Title"),
          MessageBoxButton.OK,
          MessageBoxImage.Exclamation);
        return;
      }

      using (ProgressHelper.BeginUsing())
      {
        // The scheme designer is modal, so an open modeless viewer must be closed first. If the
        // user declines, nothing opens.
        if (CommandLineManager.Instance.CurrentModelessViewer != null)
        {
          if (MessageBox.Show(
            ReportingResourceHelper.GetResourceString("WinFormsHost_ManageSchemesModelessCheck"),
            ReportingResourceHelper.GetResourceString("Fusion_Reporting_Title"),
            MessageBoxButton.YesNo,
            MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
          {
            CloseModelessViewer(CommandLineManager.Instance.CurrentModelessViewer);
          }
          else
          {
            return;
          }
        }

#pragma warning disable CA2000 // Dispose objects before losing scope
        ConfigureOutputSchemesWindow window = new ConfigureOutputSchemesWindow();
#pragma warning restore CA2000 // Dispose objects before losing scope
        ConfigureOutputSchemesViewModel viewModel = new ConfigureOutputSchemesViewModel(true);
        window.DataContext = viewModel;
        viewModel.SetManageMode();

        // Only an OK result, with an executable EditCommand, continues into editing after the
        // dialog closes.
        if (window.ShowDialog() == true)
        {
          if (viewModel.EditCommand.CanExecute(null))
          {
            viewModel.EditCommand.Execute(null);
          }
        }
      }
    }


    #region client context creation

    /// <summary>
    /// Create a modeless reporting root
    /// </summary>
    /// <param name="hwndParent">The parent window handle</param>
    /// <param name="suppressContextAdaptor">For tri-ball environment, this is the context adaptor to suppress</param>
    /// <param name="allowSuppression">Whether context adaptor can be suppressed</param>
    /// <returns>
    /// The newly created modeless reporting root. Application need to release
    /// this reference when applicable. Refer to ReportingRoot API Guide for how to create Modeless Viewer
    /// contexts.
    /// </returns>
    /// <remarks>
    /// Example C# code:
    /// <code>
    /// var context = WinFormsHost.CreateModelessReportingRoot(hwndDialogExplorer, contextAdaptorName, false);
    /// </code>
    /// 
    /// <para>
    /// Example VBA code:
    /// <code>
    /// set context = WinFormsHost.CreateModelessReportingRoot(hwndDialog, contextAdaptorName, False)
    /// </code>
    /// </para>
    /// </remarks>
    public static IReportingRoot CreateModelessReportingRoot(
      IntPtr hwndParent,
      string suppressContextAdaptor,
      bool allowSuppression)
    {
#pragma warning disable CA2000 // Dispose objects before losing scope
      // This root keeps the host created here for its whole lifetime. Roots created this way
      // report CanEditReports as false.
      ModelessReportingRoot root = new ModelessReportingRoot(
        WindowHelper.CreateHost(hwndParent))
      {
        SuppressContextAdaptor = suppressContextAdaptor,
        AllowContextSuppression = allowSuppression
      };
#pragma warning restore CA2000 // Dispose objects before losing scope

      return root;
    }
    /// <summary>
    /// Create a modal reporting root
    /// </summary>
    /// <param name="hwndParent">The parent window handle</param>
    /// <returns>
    /// The newly created modal reporting root. Application need to release
    /// this reference when applicable. Refer to ReportingRoot API Guide for how to create Modal Viewer
    /// contexts.
    /// </returns> 
    /// <remarks>
    /// Example C# code:
    /// <code>
    /// var context = WinFormsHost.CreateModalReportingRoot(hwndDialogExplorer);
    /// </code>
    /// 
    /// <para>
    /// Example VBA code:
    /// <code>
    /// set context = WinFormsHost.CreateModalReportingRoot(hwndDialog)
    /// </code>
    /// </para>
    /// </remarks>
    public static IReportingRoot CreateModalReportingRoot(
      IntPtr hwndParent)
    {
      return new ModalReportingRoot(hwndParent);
    }
    #endregion client context creation

    #region process output

    /// <summary>
    /// Opens the process output window. It is the main UI process output output.
    /// </summary>
    /// <param name="root">The valid reporting root that user gets by calling <see cref="CreateModelessReportingRoot(IntPtr,String,Boolean)"/> or <see cref="CreateModalReportingRoot(IntPtr)"/></param>
    /// <example>
    /// (C#):
    /// <code>
    /// var root = WinFormsHost.CreateModalReportingRoot(hwndDialogExplorer);
    /// WinFormsHost.OpenProcessOutput(root);
    /// </code>
    /// 
    /// (VBA):
    /// <code>
    /// Dim root as object 
    /// set root = WinFormsHost.CreateModalReportingRoot(hwndDialog)
    /// WinFormsHost.OpenProcessOutput(root)
    /// </code>
    /// </example>
    public void OpenProcessOutput(IReportingRoot root)
    {
      // The active window is captured before the dialog exists, so the wait cursor goes on the
      // caller's window.
      Window currentWindow = WindowHelper.GetActiveWindow();
      using (ProgressHelper.BeginUsing())
      {
        ProcessOutputWindow window;
        // The wait cursor lasts only while the window and view model are built, and is restored
        // before ShowDialog blocks.
        using (WpfHelper.ApplyTemporaryCursor(currentWindow, Cursors.Wait))
        {
          window = new ProcessOutputWindow();
          root.TakeWindowOwnership(window);
          ProcessOutputViewModel viewModel = new ProcessOutputViewModel { ParentViewModel = root };
          window.DataContext = viewModel;
        }
        window.ShowDialog();

        // Runs after the dialog closes. The base root does nothing here.
        root.UpdateTaskGalleries();
      }
    }

    #endregion process output

    /// <summary>
    /// This method needs to be called to trigger security logon if the client context
    /// will attempt to open one or more output scheme delivery methods. 
    /// </summary>
    /// 
    /// <remarks>
    /// This method returns true if logon was successful, or if the user has already 
    /// logged on in the past. 
    /// 
    /// If the user had not logged on in the past (or if this method has not yet been
    /// called in this application instance) this method will cause the security logon 
    /// prompt to appear. This may or may not happen immediately depending
    /// on whether modeless viewers are in use.
    /// 
    /// After calling this method, the user should wait for the Task Monitor 
    /// progress bar (at the bottom of the window) to come to a stop before attempting 
    /// another task.
    /// </remarks>
    /// 
    /// <returns>True if the logon succeeds or the user is already logged in</returns>
    public bool EnsureSapphireUserLoggedIn()
    {
      // A failed logon leaves the flag false, so the next call prompts again. After the first
      // success, every later call returns true without prompting.
      if (!_ensureSapphireUserLoggedIn)
      {
        // Don't need window ownership here - this is a winforms host
        // application. That means:
        //  - The MessageBox will implicitly use the main window (the viewer 
        //    window will be a child of the host process)
        //
        if (FusionIntegrationHelper.LogOn(null, null, null))
        {
          _ensureSapphireUserLoggedIn = true;

          // LogonToViewerMainWindow does this after the first valid logon. We need it here
          // for the in-process OP delivery case (modeless viewers).
          //
          FusionIntegrationHelper.RefreshSecurity();
        }
        else
        {
          return false;
        }
      }
      return true;
    }

    #region IReportingDataSelectionInterface

    /// <summary>
    /// Launches a modal dialog for the user to select an output scheme
    /// </summary>
    /// <param name="selectedId">Guid of the selected output scheme, or Guid.Empty if no selection made by user</param>
    /// <param name="selectedName">Name of the selected output scheme, or empty-string if no selection made by user</param>
    /// <returns>True if a scheme was selected successfully, False otherwise.</returns>
    /// <remarks>
    /// (C#)<code>
    /// string name;
    /// Guid guid;
    /// return WinFormsHost.Instance.SelectScheme(out guid, out name);
    /// </code>
    /// 
    /// (VBA)<code>
    /// Dim name As String
    /// Dim guid As Guid
    /// SelectScheme = WinFormsHost.Instance.SelectScheme(guid, name)
    /// </code>
    /// </remarks>
    public bool SelectScheme(out Guid selectedId, out string selectedName)
    {
      // Success is judged only by the id. Guid.Empty means the user made no selection, whatever
      // name came back.
      using (ProgressHelper.BeginUsing())
      {
        ReportingSelectionApi.Instance.SelectScheme(out selectedId, out selectedName);
      }
      return (selectedId != Guid.Empty);
    }

    /// <summary>
    /// Launches a modal dialog for the user to select a report definition
    /// </summary>
    /// <param name="selectedId">Guid of the selected report, or Guid.Empty if no selection made by user</param>
    /// <param name="selectedName">Name of the selected report, or empty-string if no selection made by user</param>
    /// <returns>True if a report was selected successfully, False otherwise.</returns>
    /// <remarks>
    /// (C#)<code>
    /// string name;
    /// Guid guid;
    /// return WinFormsHost.Instance.SelectReport(out guid, out name);
    /// </code>
    /// 
    /// (VBA)<code>
    /// Dim name As String
    /// Dim guid As Guid
    /// SelectReport = WinFormsHost.Instance.SelectReport(guid, name)
    /// </code>
    /// </remarks>
    public bool SelectReport(out Guid selectedId, out string selectedName)
    {
      using (ProgressHelper.BeginUsing())
      {
        ReportingSelectionApi.Instance.SelectReport(out selectedId, out selectedName);
      }
      return (selectedId != Guid.Empty);
    }

    /// <summary>
    /// Launches a modal dialog for the user to select an output scheme or report
    /// </summary>
    /// <param name="selectedId">Guid of the selected output scheme, or Guid.Empty if no selection made by user</param>
    /// <param name="selectedName">Name of the selected output scheme, or empty-string if no selection made by user</param>
    /// <returns>True if a scheme or report was selected successfully, False otherwise.</returns>
    /// <remarks>
    /// (C#)<code>
    /// string name;
    /// Guid guid;
    /// return WinFormsHost.Instance.SelectReportOrScheme(out guid, out name);
    /// </code>
    /// 
    /// (VBA)<code>
    /// Dim name As String
    /// Dim guid As Guid
    /// SelectReportOrScheme = WinFormsHost.Instance.SelectReportOrScheme(guid, name)
    /// </code>
    /// </remarks>
    public bool SelectReportOrScheme(out Guid selectedId, out string selectedName)
    {
      using (ProgressHelper.BeginUsing())
      {
        ReportingSelectionApi.Instance.SelectReportOrScheme(out selectedId, out selectedName);
      }
      return (selectedId != Guid.Empty);
    }

    /// <summary>
    /// Starts the viewer using the given Selection ID.
    /// </summary>
    /// <param name="selectionId">Selection ID returned by one of the selected functions or SelectReportingData</param>
    /// <param name="message">On failure, an error message is returned via this parameter</param>
    /// <returns>True if viewer was launched successfully, False otherwise.</returns>
    /// <remarks>
    /// (C#)<code>
    /// string error;
    /// return WinFormsHost.Instance.DisplaySchemeOrReportSelection(selectionId, out error));
    /// </code>
    /// 
    /// (VBA)<code>
    /// Dim message As String 
    /// DisplaySchemeOrReportSelection = WinFormsHost.Instance.DisplaySchemeOrReportSelection(selectionId, message)
    /// </code>
    /// </remarks>
    public bool DisplaySchemeOrReportSelection(
      Guid selectionId,
      out string message)
    {
      // On success, message keeps the text set by TryGetSelectionRuntimeData, and true is returned
      // whatever DisplaySelection does.
      if (SelectionRuntimeData.TryGetSelectionRuntimeData(selectionId, out var selection, out message))
      {
        using (ProgressHelper.BeginUsing())
        {
          ReportingSelectionApi.Instance.DisplaySelection(selection);
          return true;
        }
      }
      
      return false;
    }

    /// <summary>
    /// Starts the viewer using the given Selection ID and instructs
    /// the viewer to immediately enter print preview mode.
    /// </summary>
    /// <remarks>
    /// (cs):
    /// <code>
    /// public bool PreviewSchemeOrReportSelection(IntPtr hwnd, Guid selectionId, out string message)
    /// {
    ///   if (!SelectionRuntimeData.TryGetSelectionRuntimeData(selectionId, out var selection, out message))
    ///   {
    ///     return false;
    ///   }
    ///   
    ///   using (ProgressHelper.BeginUsing())
    ///   {
    ///     ModalReportingRoot root = CreateModalReportingRoot(hwnd) as ModalReportingRoot;
    ///     ReportingSelectionApi.Instance.Preview(root.HostWindow, selectionId, out message);
    ///     
    ///     return true;
    ///   }
    /// }
    /// </code>
    /// 
    /// (VBA):
    /// <code>
    /// Function RunScheme(ByVal schemeGuid As String, wdHwnd As Long) As Boolean
    ///   Dim theGuid As Guid
    ///   Set theGuid = WinFormsHost.ParseString(schemeGuid)
    ///   
    ///   RunScheme = WinFormsHost.Instance.PreviewSchemeOrReportSelection(wdHwnd, theGuid, err)
    /// End Function
    /// </code>
    /// 
    /// </remarks>
    /// <param name="selectionId">Selection ID returned by one of the selected functions or SelectReportingData</param>
    /// <param name="hwnd">Window handle of the parent</param>
    /// <param name="message">On failure, an error message is returned via this parameter</param>
    public bool PreviewSchemeOrReportSelection(
      IntPtr hwnd, 
      Guid selectionId,
      out string message)
    {
      if (SelectionRuntimeData.TryGetSelectionRuntimeData(selectionId, out var selection, out message))
      {
        using (ProgressHelper.BeginUsing())
        {
          // CreateModalReportingRoot always builds a ModalReportingRoot, so this cast gives a
          // non-null value. Once the selection resolves, true is returned, and Preview's outcome
          // comes back only through message.
          var root = CreateModalReportingRoot(hwnd) as ModalReportingRoot;
          ReportingSelectionApi.Instance.Preview(
            root.HostWindow, 
            selectionId, 
            out message);

          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Starts an output scheme process using the given Selection ID.
    /// </summary>
    /// <remarks>
    /// (vb):
    /// <code>
    /// Public Function DistributeScheme(ByVal schemeGuid As String, wdHwnd As Long) As Boolean
    ///   Dim theGuid As Guid
    ///   Set theGuid = WinFormsHost.ParseString(schemeGuid)
    ///   
    ///   DistributeScheme = WinFormsHost.Instance.ProcessSchemeOrReportSelection(wdHwnd, theGuid, err)
    /// End Function
    /// 
    /// </code>
    /// </remarks>
    /// <param name="selectionId">Selection ID returned by one of the selected functions or SelectReportingData</param>
    /// <param name="hwnd">Window handle of the parent</param>
    /// <param name="message">On failure, an error message is returned via this parameter</param>
    public bool ProcessSchemeOrReportSelection(
      IntPtr hwnd, 
      Guid selectionId,
      out string message)
    {
      if (SelectionRuntimeData.TryGetSelectionRuntimeData(selectionId, out var selection, out message))
      {
        using (ProgressHelper.BeginUsing())
        {
          // As in preview, true follows a resolved selection, and Process reports through message.
          var root = CreateModalReportingRoot(hwnd) as ModalReportingRoot;
          ReportingSelectionApi.Instance.Process(
            root.HostWindow, 
            selectionId, 
            out message);

          return true;
        }
      }
      
      return false;
    }

    #endregion

    #endregion interface

    #region Implementation

    /// <summary>
    /// Terminates the instance of WinFormsHost that was previously created. Do not attempt
    /// to continue using the WinFormsHost after this method is called.
    /// </summary>
    public static void Terminate()
    {
      // Does nothing if Instance was never read. _instance is not cleared, so Instance keeps
      // returning the terminated object.
      if (_instance is object)
      {
        _instance.TerminateInstance();
      }
    }

    /// <summary>
    /// The order matters: validation must be ready before the Data API is used, and the report
    /// engine starts after the infrastructure settings.
    /// </summary>
    private void InitializeApplication(Application app)
    {
      // get thumbnails and icons loaded up
      FusionIntegrationHelper.InitializeObsoleteFusionInfrastructureResources(app);

      // must do this before using Data API because this
      // will use the attribute caches in the validation layer.
      FusionIntegrationHelper.InitializeValidation();

      // ensure that any expected framework settings are in place
      FusionIntegrationHelper.InitializeInfrastructure();

      // initialize report engine
      FusionIntegrationHelper.InitializeReportEngine();

      // enable finer-grained control over when this host is destroyed
      ProgressHelper.IsDestroyInDemand = true;
      // This follows IsDestroyInDemand, so the task monitor starts under on-demand destruction.
      ReportingTaskMonitorUI.Initialise();
    }
    private static void MainWindow_Closed(object sender, EventArgs e)
    {
      // here we're reducing the use-count that was initially added in the OpenModelessViewer method
      ProgressHelper.ReleaseInUse();
    }

    private void TerminateInstance()
    {
      // Shutdown is deferred until the progress host is idle.
      ProgressHelper.ShutdownWhenIdle();
      if (_internalApp)
      {
        Application.Current?.Shutdown();
      }
    }
    #endregion Implementation

    #region Supporting Classes

    /// <summary>
    /// Base for the roots returned to host applications. It tracks how many viewers a root has open
    /// and ties that to the progress host's use count.
    /// </summary>
    private abstract class BaseReportingRoot : IReportingRoot
    {
      private IHostWindow _host;
      private bool _canEditReports;
      /// <summary>
      /// This is a count of open viewers, not a flag. It is changed only through Interlocked, and
      /// IsViewerOpen reads it as "greater than zero".
      /// </summary>
      private int _isViewerOpen;

      public BaseReportingRoot(IHostWindow host, bool canEditReports)
      {
        _host = host;
        _canEditReports = canEditReports;
      }

      protected void ViewerOpened()
      {
        // Only the change from 0 to 1 adds an in-use reference. However many viewers a root opens,
        // it holds at most one reference on the progress host.
        if (Interlocked.Increment(ref _isViewerOpen) == 1)
        {
          ProgressHelper.AddInUse();
        }
      }

      protected void ViewerClosed()
      {
        // Only the change from 1 to 0 releases that reference and asks the delivery service to
        // stop. Every ViewerClosed must match an earlier ViewerOpened, or the count goes below
        // zero.
        if (Interlocked.Decrement(ref _isViewerOpen) == 0)
        {
          ProgressHelper.ReleaseInUse();

          // During command-line mode, the viewer may be used to distribute outputs,
          // and in that case we must request a shut-down of the email service
          // so that it does not lock files after we are finished.
          OutputSchemeDeliveryHelper.InProcessDeliveryService.RequestShutdown();
        }
      }

      public bool CanEditReports
      {
        get { return _canEditReports; }
      }

      public IHostWindow HostWindow
      {
        get { return _host; }
      }

      public bool IsViewerOpen
      {
        get { return _isViewerOpen > 0; }
      }

      public virtual void TakeWindowOwnership(Window windowToOwn)
      {
        _host.TakeWindowOwnership(windowToOwn);
      }

      public abstract void StartViewer(DeliveryDefinition overriddenDeliveryDef, params string[] commandLineArgs);

      /// <summary>
      /// The default ignores the feedback callback and starts the viewer normally.
      /// </summary>
      public virtual void StartViewerWithFeedback(Action<string, bool> processingFeedback, DeliveryDefinition overriddenDeliveryDef, params string[] commandLineArgs)
      {
        this.StartViewer(overriddenDeliveryDef, commandLineArgs);
      }

      public abstract void StartComposer(params string[] commandLineArgs);

      public abstract void StartDesigner(params string[] commandLineArgs);

      public virtual void UpdateTaskGalleries()
      {
        // Nothing to do here
      }
    }
    /// <summary>
    /// Root for viewers shown as dialogs over the host window. CanEditReports is false, and
    /// StartComposer and StartDesigner do nothing.
    /// </summary>
    private class ModalReportingRoot : BaseReportingRoot
    {
      public ModalReportingRoot(IntPtr hostWindowHandle)
        : base(WindowHelper.CreateHost(hostWindowHandle), false)
      {
      }
      public ModalReportingRoot(Window wpfHostWindow)
        : base(WindowHelper.CreateHost(wpfHostWindow), false)
      {
      }

      [SuppressMessage("Microsoft.Usage",
        "CA2201:DoNotRaiseReservedExceptionTypes",
        MessageId = "System.InvalidOperationException")]
      public override void StartViewer(DeliveryDefinition overriddenDeliveryDef, params string[] commandLineArgs)
      {
        if (CommandLineManager.Instance.CurrentModelessViewer != null)
        {
          throw new InvalidOperationException(ReportingResourceHelper.GetResourceString("WinFormsHost_ModalWithModeless_Exception"));
        }

        // The host's screen position becomes the viewer's placement, so the dialog appears over
        // the host.
        CommandLineManager.Instance.HostRectangle = HostWindow.ScreenPosition;
        CommandLineManager.Instance.DeliveryDefinition = overriddenDeliveryDef;

        if (!CommandLineManager.Instance.ParseCommandLineArguments(commandLineArgs))
        {
          return;
        }

        if (!CommandLineManager.Instance.PreprocessCommandLineOption())
        {
          return;
        }

#pragma warning disable CA2000 // Dispose objects before losing scope
        ViewerMainWindow viewer = new ViewerMainWindow("WinFormsHostModal", "WinFormsHostModal");
#pragma warning restore CA2000 // Dispose objects before losing scope
        HostWindow.TakeWindowOwnership(viewer);

#pragma warning disable CA2000 // Dispose objects before losing scope
        ViewerMainViewModel viewModel = new ViewerMainViewModel(viewer.Dispatcher, viewer.Ribbon, true);
#pragma warning restore CA2000 // Dispose objects before losing scope

        // ViewerOpened sits inside the try, so the finally always balances it. This holds on the
        // non-interactive return and on exceptions from ShowDialog. Earlier returns happen before
        // ViewerOpened, so no count is taken for them.
        try
        {
          this.ViewerOpened();

          // non-interactive commands
          if ((!CommandLineManager.Instance.ShowWindow) || CommandLineManager.Instance.HasExitOption)
          {
            CommandLineManager.Instance.ProcessCommandLineOption(viewModel);
            viewModel.DisconnectHandlers();
            viewer.Close();

            return;
          }

          viewModel.AttachRoutedCommandHandlers(viewer);
          viewer.DataContext = viewModel;
          viewer.Loaded += viewModel.ViewerMainWindowLoaded;
          Application.Current.MainWindow = viewer;

          viewer.ShowDialog();

          viewModel.CleanupOnClose();
        }
        finally
        {
          this.ViewerClosed();
        }
      }

      public override void StartComposer(params string[] commandLineArgs)
      {
      }

      public override void StartDesigner(params string[] commandLineArgs)
      {
      }
    }
    /// <summary>
    /// Root for viewers shown modeless over the host window. Each viewer opened through it adds one
    /// to the count until its window closes.
    /// </summary>
    private class ModelessReportingRoot : BaseReportingRoot
    {
      private string _suppressContextAdaptor;
      private bool _allowContextSuppression;

      public string SuppressContextAdaptor
      {
        get { return _suppressContextAdaptor; }
        set { _suppressContextAdaptor = value; }
      }

      public bool AllowContextSuppression
      {
        get { return _allowContextSuppression; }
        set { _allowContextSuppression = value; }
      }

      public ModelessReportingRoot(IntPtr hostWindowHandle)
        : base(WindowHelper.CreateHost(hostWindowHandle), false)
      {
      }
      public ModelessReportingRoot(Window wpfHostWindow)
        : base(WindowHelper.CreateHost(wpfHostWindow), false)
      {
      }
      public ModelessReportingRoot(IHostWindow hostWindow)
        : base(hostWindow, false)
      {
      }

      private void OnViewerWindowClosed(object sender, EventArgs e)
      {
        this.ViewerClosed();
      }

      /// <summary>
      /// Besides taking ownership, the window gets keyboard input routed through the host and is
      /// set up as a modeless window.
      /// </summary>
      public override void TakeWindowOwnership(Window windowToOwn)
      {
        base.TakeWindowOwnership(windowToOwn);
        HostWindow.EnableModelessKeyboard(windowToOwn);
        WindowHelper.MakeWinFormsModelessWindow(windowToOwn, IntPtr.Zero);
      }

      public override void StartViewer(DeliveryDefinition overriddenDeliveryDef, params string[] commandLineArgs)
      {
        // A visible viewer is closed first, so OpenModelessViewer opens a new window with these
        // arguments instead of reactivating the old one. A non-null hidden viewer is left as it
        // is, and OpenModelessViewer returns it.
        Window currentViewer = CommandLineManager.Instance.CurrentModelessViewer;
        if (currentViewer != null && currentViewer.IsVisible)
        {
          WinFormsHost.Instance.CloseModelessViewer(currentViewer);
        }

        Window window =
          WinFormsHost.Instance.OpenModelessViewer(
            this.HostWindow, 
            _suppressContextAdaptor, 
            _allowContextSuppression, 
            overriddenDeliveryDef,
            commandLineArgs);
        // Null means parsing or preprocessing failed, or the options ran without a window. No
        // viewer count is added then, so ViewerClosed is never owed.
        if (window != null)
        {
          this.ViewerOpened();
          // Each successful start adds its own handler, so every close brings the count down by
          // one.
          window.Closed += OnViewerWindowClosed;
        }
      }

      public override void StartComposer(params string[] commandLineArgs)
      {
      }

      public override void StartDesigner(params string[] commandLineArgs)
      {
      }
    }

    #endregion Supporting Classes
  }
}
