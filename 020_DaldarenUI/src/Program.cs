/*
 * Starts the desktop client and decides which of several run modes the process takes. It installs
 * crash handlers and checks the license. If another instance is already running, it passes the
 * requested job to that instance and exits. Otherwise it either runs the unattended seals batch,
 * which writes a log and exits with its own code, or shows a splash or logon window, connects
 * services and runs a main form until it closes. The static fields hold the services, the splash
 * view model and the seals log name. These are shared by startup, by ShutDown and by the crash
 * handler, and each of those reads them with null checks because any of them may not be set yet.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;

using System.Windows.Forms;
using System.Xml.Linq;

using DevComponents.DotNetBar.Automation;

using LormeNix.Common.BusinessEntities;

using LormeNix.Structure.Reporting.OfsDataProvider;

using LormeNix.Common.UI.UpdateChecker;

using LormeNix.Common.SecurityLogic;

using LormeNix.Foundation.IncidentReportClient;

using LormeNix.Foundation.Units;

using LormeNix.Infrastructure.Common;

using LormeNix.Infrastructure.DAC;

using LormeNix.Infrastructure.Helpers.Telemetry;

using LormeNix.Infrastructure.InfrastructureAPI;

using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.UI;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Infrastructure.UI.Dialogs;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.UI;
using LormeNix.Settings;
using LormeNix.Utilities.Configuration;

using Daldaren.Communication;
using Daldaren.Configuration;
using Daldaren.DbManager;
using Daldaren.Exceptions;
using Daldaren.Interfaces;
using Daldaren.Localization.Entities;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Remoting;
using Daldaren.SuiteHelpers;
using Daldaren.Utilities;

using Application = System.Windows.Forms.Application;
using Strings = Daldaren.LocalizedStrings.Strings;
using ID = Daldaren.LocalizedStrings.Strings.ID;

namespace Daldaren.UI
{
   /// <summary>
   /// Process-wide startup state lives here; every member is static, so the crash handler can reach
   /// the same services and splash that Main created.
   /// </summary>
   static class Program
   {
      /// <summary>
      /// Assigned by Main or by RunSeals from ClientHelper.GetServices and null until then, which
      /// is why ShutDown and the crash handler use null-conditional access.
      /// </summary>
      static private IServices services;
      static public IServices Services { get { return services; } }
      /// <summary>
      /// Dereferences Services with no null check, so it is usable only once services have been
      /// obtained.
      /// </summary>
      static internal IAppPortal AppPortal { get { return Program.Services.UIServices.AppPortal; } }
      /// <summary>
      /// Stays null when the command line turns the splash off, and is reset to null by
      /// CloseSplashWindow; UpdateSplashText and CloseSplashWindow both test for null.
      /// </summary>
      private static SplashScreenViewModel _splashVM;
      /// <summary>
      /// Set only on the seals path, so the crash handler appends to a seals log only when one was
      /// started.
      /// </summary>
      private static string _sealsLogFile;

      /// <summary>
      /// WinForms and WPF windows require a single-threaded apartment on the UI thread.
      /// </summary>
      [STAThread]
      static int Main()
      {
         //telemetry used units before we had a chance to set the system, so call it explicitly
         //(The call occurs twice if done after license check, so moving the call here for now
         // as we don't license telemetry.)

         UnitsAPI.ForceInitialization();

         // Add appropriate path setting for RDWg assemblies - required for dynamic assemblies
         string resolvedPath = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), 
            @"RealDWG2024\");
         // Prepending puts the folder first in the DLL search order, and the Process target
         // changes the variable only for this process and its children.
         string path = resolvedPath + @";" + Environment.GetEnvironmentVariable("PATH");
         Environment.SetEnvironmentVariable("PATH", path, EnvironmentVariableTarget.Process);

         // The handlers are wired before licensing or any other work, so a failure from this point
         // on reaches CurrentDomain_UnhandledException. SetUnhandledExceptionMode must also run
         // before the first window is created.
         Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(UnhandledUIThreadException);
         Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
         AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
         // The UI culture follows the current regional culture, so localized strings match the
         // user's format settings.
         Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CurrentCulture;

         // Perform licensing check and exit if not licensed or found issue with it.
         if (!SecurityChecker.IsProductLicensed)
         {

            // An unlicensed run ends here with 0, before any process forwarding or UI.
            return 0;
         }

         // These are filled by the request check below; JobFullPath is overwritten afterwards
         // whatever the check returns.
         string JobFullPath;
         string HubMessageReceiverAppId;
         string RefNumber;
         string RefNumbers;
         if (CommandLineArgs.Instance.IsJobNameTrussNameRequested(out JobFullPath,
             out HubMessageReceiverAppId, out RefNumber, out RefNumbers))
         {
            // The request is forwarded only when a matching process already exists; otherwise this
            // instance carries on and opens the job itself through the normal path.
            if (ApplicationHubFactory.FindExistingIntegratedDesignProcess())
            {
               // message the existing process, and exit.
               var appHub = ApplicationHubFactory.NewInstance();
               appHub.Initialize(new ServiceInterfaces.HubCreateParams
               {
                  ApplicationType = ServiceInterfaces.ApplicationType.AutodeskProduct,
                  CommunicationMode = ServiceInterfaces.CommunicationMode.Connect,
                  Timeout = 45
               });
               appHub.SendOpenJobTrussRequest(JobFullPath, HubMessageReceiverAppId, RefNumber, new string[] { RefNumbers });
               Thread.Sleep(100);

               // Environment.Exit ends the process at once with code 1, so the forwarding instance
               // never reaches the UI code.
               Environment.Exit(1);
            }
         }
         // An empty string means no job was named. Print-only runs are never forwarded, so a print
         // session always gets its own process.
         JobFullPath = CommandLineArgs.Instance.GetFullyQualifiedJobName();
         if (JobFullPath != string.Empty && !CommandLineArgs.Instance.CheckForPrintOnly())
         {
            if (ApplicationHubFactory.FindExistingProcess())
            {
               // message the existing process, and exit
               var appHub = ApplicationHubFactory.NewInstance();
               appHub.Initialize(new ServiceInterfaces.HubCreateParams
               {
                  ApplicationType = ServiceInterfaces.ApplicationType.AutodeskProduct,
                  CommunicationMode = ServiceInterfaces.CommunicationMode.Connect,
                  Timeout = 45
               });
               appHub.SendOpenJobRequest(JobFullPath);
               Thread.Sleep(100);

               Environment.Exit(1);
            }
         }


         // The forced product must be set before IsViewerApplication is read on the next
         // statement; swapping the two would store the unforced value.
         if (CommandLineArgs.Instance.CheckForVPApplications(out LicensedProduct vpProduct))
         {
            SecurityChecker.ForceVPApplication(vpProduct);
         }

         ApplicationSettings.IsViewerApplication = SecurityChecker.IsViewerApplication;

         // Setup application context for app so we can deal with exiting without having to deal with actual forms.
         System.Windows.Application application = new System.Windows.Application();
         // OnExplicitShutdown stops the WPF application from ending when the splash or logon
         // window closes; the WinForms Application.Run below drives the main loop instead.
         application.ShutdownMode = ShutdownMode.OnExplicitShutdown;
         string sjob;
         string sealMapFile;
         string refnum;
         // The seals branch is a self-contained batch: it never shows the splash or the main form,
         // and the process exit code is the value RunSeals returns.
         if (CommandLineArgs.Instance.AreSealsRequested(out sjob, out sealMapFile, out refnum))
         {
            // The name is also stored in the field so that a crash during the batch can be
            // appended to the same log.
            string logfile = _sealsLogFile = "SESeals.log";

            FileWriter.Append(FileWriter.ContentType.Log, logfile, " ");
            FileWriter.Append(FileWriter.ContentType.Log, logfile, "Running SE seals using job=" + sjob + " and mapping file=" + sealMapFile);
            FileWriter.Append(FileWriter.ContentType.Log, logfile, "Reference Number=" + refnum);
            FileWriter.Append(FileWriter.ContentType.Log, logfile, "Started=" + DateTime.Now.ToString());

            // RunSeals returns 1 only when the truss design manager reports that every truss
            // succeeded; every other outcome gives 0 and the 'Problems found' line.
            int retVal = RunSeals(sjob, sealMapFile, logfile);

            if (retVal == 1)
            {
               FileWriter.Append(FileWriter.ContentType.Log, logfile, "Finished running seals successfully.");
            }
            else FileWriter.Append(FileWriter.ContentType.Log, logfile, "Problems found running seals.");

            FileWriter.Append(FileWriter.ContentType.Log, logfile, "Finished=" + DateTime.Now.ToString());
            FileWriter.Close(FileWriter.ContentType.Log, logfile);
            // The user is logged out before Environment.Exit, because no ShutDown runs on this
            // path.
            Facilities.Logout();
            Environment.Exit(retVal);
         }

         // With the splash toggled off, _splashVM stays null, so every later UpdateSplashText call
         // does nothing.
         if (!CommandLineArgs.Instance.CheckForSplashToggleOff())
         {
            // When configuration comes from the database, the logon component is initialized and a
            // logon window serves as the splash; otherwise a plain splash screen is used.
            if (ConfigurationRouter.ReadFromDB)
            {
               SystemInitializer.Initialize<LormeNix.Infrastructure.LogonComponent.Initializer>();
               // The handler marks every later dual-mode settings check as coming from the structure application.
               DatabaseFactoryWrapper.CheckingDualModeSettings += (sender, args) =>
                  args.CallingApplication = DualModeApplication.Structure;

               _splashVM = LogonWindowViewModel.Create<LogonWindow>();
            }
            else
            {
               _splashVM = SplashScreenViewModel.Create<LogonWindow>();
            }
            // The branches are tested in this order and the first match wins, so a license with
            // several flags gets only the earliest logo.
            if (SecurityChecker.IsStructure)
            {
               // left for BCX
               _splashVM.ProductLogo = ImageArchiveCustom.GetImage("Splash_SapphireStructure_556x308.png");
            }
            else if (SecurityChecker.IsViewerApplication)
            {
               _splashVM.ProductLogo = ImageArchiveCustom.GetImage("Splash_SapphireViewer_556x308.png");
            }
            else if (SecurityChecker.IsSupplier)
            {
               _splashVM.ProductLogo = ImageArchiveCustom.GetImage("Splash_SapphireSupply_556x308.png");
            }
            else if (SecurityChecker.IsMiveLor)
            {
               var currentYear = DateTime.Now.Year;
               _splashVM.ProductLogo = ImageArchiveCustom.GetImage("Splash_MiveLor_556x308.png");
               _splashVM.Copyright = $"Copyright © 1998 - {currentYear}, Example Lumber Company or its affiliates.\nAll Rights Reserved.  EXAMPLE FRAMER, EXAMPLE LUMBER and TREE-IN-A-CIRCLE\ndesign are trademarks of Example Lumber Company or its affiliates.";
               _splashVM.VersionLabel = "Build";
               _splashVM.IsMiveLor = true;
            }
            else if (SecurityChecker.IsEORVertical)
            {
               _splashVM.ProductLogo = ImageArchiveCustom.GetImage("Splash_Meteor_556x308.png");
            }

            // A logon window is shown through LogonToSystem, and a failed logon exits with 0.
            // Because the view model stays in _splashVM, it keeps receiving progress text until
            // CloseSplashWindow.
            if (_splashVM is LogonWindowViewModel vm)
            {
               var ctx = new LogonContext { LogonUI = vm, CloseWindowAfterLogon = false};
               if (!LogonAPI.Instance.LogonToSystem(ctx))
               {
                  Environment.Exit(0);
               }
            }
            else
            {
               _splashVM.ShowView();
            }

            UpdateSplashText("Main form initialization...");
         }

         // EnableVisualStyles affects only controls created after it, so it comes before any
         // WinForms form is built.
         Application.EnableVisualStyles();
         Application.DoEvents();

         // A help request ends Main with 0 before any services are started.
         if (CommandLineArgs.Instance.CheckForHelp())
         {
            return 0;
         }

         // Empty server and database names, port 0 and a local connection type are passed as is;
         // RunSeals uses the same values.
         string serverName = "";
         string databaseName = "";
         int port = 0;
         bool encrypt = false;
         RemotingConnectionType remotingConnectionType = RemotingConnectionType.Local;
         UpdateSplashText(Strings.Text(ID.UpdatingToLatestPackageAndCatalog));

         // Progress that ClientHelper reports while it gets services appears on the splash;
         // ApplicationFrame_Shown clears the delegate again.
         ClientHelper.SplashScreenUpdate = new StatusDelegate(UpdateSplashText);
         services = ClientHelper.GetServices(serverName, databaseName, port, encrypt, remotingConnectionType);
         // Without services, startup ends with 0 and ShutDown is not called.
         if (Services == null) return 0;
         Services.StartUp();

         // Telemetry starts only after the services are up; ShutDown ends it on every path that
         // reaches it.
         LormeNixTelemetry.Instance.BeginTelemetry(SecurityChecker.LicensedSecondaryName, true);
         // On an incompatible database, ShutDown closes the splash, ends telemetry and stops the
         // services before returning 0.
         if (!DbEnvironment.ValidateDBCompatibility())
         {
            ShutDown();
            return 0;
         }

         Services.CurrentUserMode = LormeNix.Settings.UserMode.AllUserModesSupported;

         // Print-only runs use a different form and skip the command handler setup and portal
         // subscription below.
         if (CommandLineArgs.Instance.CheckForPrintOnly())
         {
            RunMainApplicationForm(PrintSesssionApp.Instance.Form);
         }
         else
         {
            LormeNix.Settings.ApplicationSettings.IsReviewingEngineer = CommandLineArgs.Instance.IsReviewingEngineer();
            var applicationFrame = ApplicationFrame.Instance;
            // The handlers are registered and the portal subscribed before
            // UIClientInitializationIsComplete signals that the UI side is ready.
            Services.UIServices.AddLocalCommandHandlers(applicationFrame.Handlers, new AsyncExecutor());
            applicationFrame.SubscribeToAppPortal(); // interferes with print session app used above (would result in second printing mode)
            Services.UIServices.UIClientInitializationIsComplete();
            RunMainApplicationForm(applicationFrame);
         }
         // This is reached only after the main form has closed and ShutDown has run.
         return 1;
      }
      /// <summary>
      /// The Shown handler is attached before Run so that it fires on first display. Reading Handle
      /// creates the window handle early, so MainframeHandle can serve as the owner for update
      /// checks and crash reports. Application.Run blocks until the form closes, and then ShutDown
      /// runs.
      /// </summary>
      private static void RunMainApplicationForm(Form mainAppForm)
      {
         mainAppForm.Shown += new EventHandler(ApplicationFrame_Shown);

         WindowWrapper.MainframeHandle = mainAppForm.Handle;
         Application.Run(mainAppForm);

         ShutDown();
      }

      /// <summary>
      /// Called from several paths, including after Run, on a database mismatch and from the crash
      /// handler. A second call does not close the splash again, because CloseSplashWindow nulls
      /// the field, and Services?. covers the case where services were never obtained.
      /// </summary>
      static void ShutDown()
      {
         CloseSplashWindow();
         LormeNixTelemetry.Instance.EndTelemetry(); // be sure to close this out.
         Services?.ShutDown();
      }
      private static void CloseSplashWindow()
      {
         if (_splashVM != null)
         {
            _splashVM.CloseView();
            _splashVM = null;
         }
      }

      /// <summary>
      /// Public so that other code can post progress; it does nothing when no splash exists.
      /// </summary>
      public static void UpdateSplashText(string progressText)
      {
         if (_splashVM != null)
         {
            _splashVM.ProgressText = progressText;
         }
      }

      /// <summary>
      /// Form.Shown fires only on the first display, so the update check runs once per form. The
      /// viewer checks with fixed options that ignore user settings. Other products check only when
      /// security logic allows it, and a supplier product ID switches in its own product names.
      /// Afterwards the splash is closed and both progress callbacks are cleared, so later status
      /// updates no longer go to it.
      /// </summary>
      static void ApplicationFrame_Shown(object sender, EventArgs e)
      {
         if (SecurityChecker.IsViewerApplication)
         {
            var options = new UpdateCheckOptions
            {
               Product = Strings.Text(ID.SapphireViewer),
               ProductDisplayName = Strings.Text(ID.SapphireViewerProductDisplayName),
               UtilizesUserSettings = false
            };
            UpdateChecker.RunAutomaticUpdateCheck(WindowWrapper.MainframeHandle, options);
         }
         else if (SecurityLogicAPI.CanCheckForUpdates())
         {
            UpdateCheckOptions options = new UpdateCheckOptions();
            if (LormeNixProductInformation.Instance.ProductId == SecurityChecker.SupplierProductID)
            {
               options.Product = Strings.Text(ID.SapphireSupplies);
               options.ProductDisplayName = Strings.Text(ID.SapphireSuppliesProductDisplayName);
            }
            UpdateChecker.RunAutomaticUpdateCheck(WindowWrapper.MainframeHandle, options);
         }

         CloseSplashWindow();

         RuntimeDrawingDataManager.UpdateStatus = null;
         ClientHelper.SplashScreenUpdate = null;


      }
      /// <summary>
      /// Wrapping the exception with IsTerminating set to false lets UI thread exceptions share one
      /// path with AppDomain exceptions.
      /// </summary>
      private static void UnhandledUIThreadException(object sender, ThreadExceptionEventArgs args)
      {
         //convert the exception to be consistent with other unhandled exceptions
         UnhandledExceptionEventArgs exc = new UnhandledExceptionEventArgs(args.Exception, false);
         CurrentDomain_UnhandledException(sender, exc);
      }
      /// <summary>
      /// Flow: the job's integration flag is found, a recovery result is chosen, a report may be
      /// shown, the recovery action runs, and only then is it decided whether to close the process.
      /// </summary>
      private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
      {
         // The flag is null when no frame exists or any link in the chain is null; it is passed as
         // is to the report generator.
         bool? isTrussIntegrationJob = ApplicationFrame.HasInstance ? ApplicationFrame.Instance.ActiveViewRouter?.JobPortalEx()?.Job?.IsTrussIntegrationJob : null;
         // The service manager's crash recovery handler says what follows (a job's reload, the
         // program's relaunch, the report's send button naming it); without one the report is
         // shown and the program closes.
         IExceptionRecoveryHandler recoveryHandler = (services?.UIServices?.AppPortal as Daldaren.ServiceManager.AppPortal)?.CrashRecoveryHandler;
         // The recovery handler's result is used only when it claims the exception; otherwise
         // ExceptionRecoveryResult.Default applies.
         ExceptionRecoveryResult recovery = recoveryHandler != null && recoveryHandler.IsMyException(e.ExceptionObject as Exception, e.IsTerminating)
            ? recoveryHandler.GetRecoveryResult(e.ExceptionObject as Exception, e.IsTerminating) : ExceptionRecoveryResult.Default;
         // During seals, the message is first appended to the seals log, and the report is raised
         // without a screenshot and with both extra flags set to true.
         if (recovery.ShowIncidentReport && ApplicationSettings.IsRunningSeals)
         {
            if (e.ExceptionObject is Exception && !string.IsNullOrWhiteSpace(_sealsLogFile))
            {
               FileWriter.Append(FileWriter.ContentType.Log, _sealsLogFile, "Exception occurred running seals=" + ((Exception)e.ExceptionObject).Message.ToString());
            }
            UIExceptionReportGenerator.HandleUnhandledExceptionEvent(WindowWrapper.MainframeHandle, e.ExceptionObject as Exception, null, isTrussIntegrationJob, true, true, recovery.IRSendButtonText);
         }
         else if (recovery.ShowIncidentReport)
         {
            FileInfo screenshot = ExceptionReportGenerator.CreateScreenshot();
            UIExceptionReportGenerator.HandleUnhandledExceptionEvent(WindowWrapper.MainframeHandle, e.ExceptionObject as Exception, screenshot, isTrussIntegrationJob, sendButtonText: recovery.IRSendButtonText);
         }
         // The recovery action runs before the close decision, so it runs even when the process
         // then exits.
         recovery.RecoveryAction?.Invoke();
         // When the result says not to close, the handler returns and the process keeps running.
         if (!recovery.CloseApplication)
            return;

         ShutDown();
         Environment.Exit(0);
      }

      /// <summary>
      /// Each precondition is checked in order (database compatibility, truss integration support,
      /// services, job existence), and the first failure logs an error and returns 0. The return is
      /// 1 only when the truss design manager reports full success.
      /// </summary>
      private static int RunSeals(string sealsJob, string filePNumber, string logfileName)
      {
         ApplicationSettings.IsRunningSeals = true;
         string serverName = "";
         string databaseName = "";
         int port = 0;
         bool encrypt = false;
         RemotingConnectionType remotingConnectionType = RemotingConnectionType.Local;

         if (!DbEnvironment.ValidateDBCompatibility(false))
         {
            FileWriter.Append(FileWriter.ContentType.Log, logfileName, "Error - Database Incompatible.");

            return 0;
         }

         if (!ApplicationSettings.ApplicationSupportsTrussIntegration)
         {
            FileWriter.Append(FileWriter.ContentType.Log, logfileName, "Error - Truss Integration not supported.");

            return 0;
         }

         services = ClientHelper.GetServices(serverName, databaseName, port, encrypt, remotingConnectionType);
         if (Services == null)
         {
            FileWriter.Append(FileWriter.ContentType.Log, logfileName, "Error - Cannot get services.");

            return 0;
         }

         IReportingRoot reporting = null;
         bool allTrussesAnalyzedSuccessfully = false;

         if (!services.JobExists(sealsJob))
         {
            FileWriter.Append(FileWriter.ContentType.Log, logfileName, "Error - Job file does not exist.");

            return 0;
         }

         // A fresh token is used for both OpenJob and CloseJob, so the close matches this open.
         string userToken = Guid.NewGuid().ToString();

         // Only trusses are opened and the failure dialog is off; an open failure is caught by the
         // null check below.
         var openJobOptions = new OpenJobOptions
         {
            OpenTrussesOnly = true,
            IsFailureDialogEnabled = false
         };
         IViewRouter viewRouter = services.OpenJob(userToken, sealsJob, openJobOptions);

         if (viewRouter == null)
         {
            FileWriter.Append(FileWriter.ContentType.Log, logfileName, "Error - Job file cannot be opened.");
         }
         else
         {
            IJobPortalEx jobPortal = viewRouter.JobPortalEx();

            ITrussDesignManager trussDesignManager = jobPortal.Managers.FindManager(typeof(ITrussDesignManager)) as ITrussDesignManager;

            if (trussDesignManager == null)
            {
               FileWriter.Append(FileWriter.ContentType.Log, logfileName, "Error - Truss Design Manager not found.");
            }
            else
            {
               FileWriter.Append(FileWriter.ContentType.Log, logfileName, "Job opened successfully.");

               // The seal output is launched after the analysis whether it succeeded or not; only
               // the return code reflects the result.
               allTrussesAnalyzedSuccessfully = trussDesignManager.RunSeals(jobPortal, filePNumber, logfileName);

               if (allTrussesAnalyzedSuccessfully == true)
               {
                  FileWriter.Append(FileWriter.ContentType.Log, logfileName, "All trusses analyzed successfully.");
               }
               else FileWriter.Append(FileWriter.ContentType.Log, logfileName, "Warning - Not all trusses analyzed successfully.");

               // Launch Output settings and delivery:
               LaunchSealOutput(jobPortal, reporting, ParseXMLFileForReportScheme(filePNumber), logfileName);
            }

            // The job is closed even when the design manager was not found.
            services.CloseJob(userToken, sealsJob);
         }

         ApplicationSettings.IsRunningSeals = false;

         if (allTrussesAnalyzedSuccessfully)
         {
            return 1;
         }
         else return 0; // did not successfully go through all the trusses like we wanted, returning an error to stop seals launch
      } // end run seals

      /// <summary>
      /// Registers the model service, switches the working directory to the program path and
      /// creates a reporting root if none was passed. It then sets the job as the data context with
      /// an empty list of extra parts and starts the viewer with the scheme. Errors are logged and
      /// swallowed. The finally block restores the directory only if it was captured, so a throw
      /// from RegisterService leaves the directory unchanged.
      /// </summary>
      private static void LaunchSealOutput(IJobPortalEx jobPortal, IReportingRoot reporting, string scheme, string logfileName)
      {
         string origCurrentDir = null;
         FileWriter.Append(FileWriter.ContentType.Log, logfileName, "Starting output reports.");
         try
         {
            var jpw = new JobPortalWrapper() { JobPortal = jobPortal };

            // seems like this is being done backwards, but it's because ApplicationPlugin.OnAppStarted can't be called before the line below
            // which means the InitializeAdditionalTimeConsumingServices is being called early (otherwise it would be called inside of
            // OnAppStarted)
            OutputServiceBroker.RegisterService(new OfsModelService(jpw));
            origCurrentDir = Environment.CurrentDirectory;
            Environment.CurrentDirectory = ConfigPathInfo.ProgramPath; // plugins need this
            // We need a main form so the report viewer can display:
            if (reporting == null)
            {
               // The current process's main window handle is passed to the modeless reporting
               // root.
               reporting = WinFormsHost.CreateModelessReportingRoot(Process.GetCurrentProcess().MainWindowHandle, null, false);
            }
            var job = jpw.JobPortal.Job;
            DataContextPart jobContext = OfsDataProviderHelper.CreateContextPart(DataContextType.Job, job, job.FullPath);
            List<DataContextPart> parts = new List<DataContextPart>();
            ReportingController.SetDataContext(jobContext, parts);

            // The scheme name goes to the viewer as the value that follows "-ss".
            string[] args = new string[] { "-ss", scheme };

            reporting.StartViewer(null, args);
         }
         catch (Exception exc)
         {
            FileWriter.Append(FileWriter.ContentType.Log, logfileName, "Error - Output reports error=" + exc.ToString());
         }
         finally
         {
            FileWriter.Append(FileWriter.ContentType.Log, logfileName, "Finished output reports.");
            if (origCurrentDir != null)
            {
               Environment.CurrentDirectory = origCurrentDir;
            }
         }
      } // end output

      /// <summary>
      /// Reads the first Country, Language and Units elements found anywhere in the file, but only
      /// for an existing file whose extension is .xml in any letter case. An XmlException leaves
      /// the fields empty; other exceptions from loading propagate. Blank or missing values default
      /// to US, English and Imperial, and the comparisons below are case-sensitive, so "ca" does
      /// not match.
      /// </summary>
      private static string ParseXMLFileForReportScheme(string extraInfoFile)
      {
         // Parse XML File:
         string countryStr = string.Empty;
         string languageStr = string.Empty;
         string unitStr = string.Empty;

         if (File.Exists(extraInfoFile) && Path.GetExtension(extraInfoFile).ToLower() == ".xml")
         {
            try
            {
               XDocument doc = XDocument.Load(extraInfoFile);

               // FirstOrDefault yields null when no element matches, and IsNullOrWhiteSpace below
               // treats that the same as an empty string.
               countryStr = doc.Descendants().Where<XElement>(e => e.Name == "Country").Select<XElement, string>(e => e.Value).FirstOrDefault<string>();
               languageStr = doc.Descendants().Where<XElement>(e => e.Name == "Language").Select<XElement, string>(e => e.Value).FirstOrDefault<string>();
               unitStr = doc.Descendants().Where<XElement>(e => e.Name == "Units").Select<XElement, string>(e => e.Value).FirstOrDefault<string>();
            }
            catch (System.Xml.XmlException)
            {
               // An unreadable file leaves the values empty, so the defaults below apply.
            }
         }
         if (string.IsNullOrWhiteSpace(countryStr))
         {
            // There could be an issue if the p number xml file is broken, 
            // and if it's missing desired fields, this should fix that up and populate some output scheme:
            countryStr = "US"; // correct for sapphire output plugin
         }
         if (string.IsNullOrWhiteSpace(languageStr))
         {
            languageStr = "English"; // correct for sapphire output plugin
         }
         if (string.IsNullOrWhiteSpace(unitStr))
         {
            unitStr = "Imperial"; // correct for sapphire output plugin
         }

         // Determine the OS if using Seals, output scheme to use: 
         if (countryStr == "CA") // hard coded country values - this is how the output lib works.
         {
            switch (languageStr)
            {
               case "English":
                  switch (unitStr)
                  {
                     case "Metric":
                        return "CA - ETP Metric";

                     default:
                        return "ETP Report"; // named output scheme
                  }
               case "French":
                  switch (unitStr)
                  {
                     case "Metric":
                        return "CA - ETP Metric - French";

                     default:
                        return "CA - ETP Imperial - French";
                  }
            }
         }
         else if (countryStr == "US")
         {
            // Every US combination, and any country other than CA, gets the same "ETP Report"
            // scheme.
            return "ETP Report";
         }

         return "ETP Report"; // default scheme adjustment to start that plugin
      }
   }
}
