using System;
using System.IO;
using System.Windows;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Threading;
using System.Globalization;
using System.Threading;
using LormeNix.Foundation.OnlineHelpClient.UI;
using LormeNix.Foundation.IncidentReportClient;
using LormeNix.Foundation.Core.Logging;
using LormeNix.TransferCenter.Logic;
using LormeNix.TransferCenter.Logic.API;
using LormeNix.TransferCenter.Logic.UI;
using System.Reflection;
using LormeNix.Foundation.UI;
using Unity;

namespace LormeNix.TransferCenter.UI
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
	sealed partial class App : Application
	{
		public App()
		{
            // Make the current UI culture the same as the CurrentCulture (main program culture)
            // so that the display categories will respond to user changes in the regional languages 
            // settings.
            Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentCulture;

			this.DispatcherUnhandledException += HandleDispatcherUnhandledExceptionEvent;
		}

        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.LoaderOptimization(System.LoaderOptimization.MultiDomainHost)]
        [System.STAThreadAttribute()]
        public static void Main()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            
            Globals.MessageBoxTitle = Logic.Properties.Resources.MessageBox_Title;
            OnlineHelpConfiguration.ProgramsPath = Path.GetDirectoryName(assembly.Location);
            OnlineHelpConfiguration.UpdateURL = "https://suiteservices.example";
            OnlineHelpConfiguration.RegionType = (byte)0;
            OnlineHelpConfiguration.Version = assembly.GetName().Version.ToString(3);

            var app = new App();
            app.Run();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            using (Stream iconStream = System.Windows.Application.GetResourceStream(new Uri("pack://application:,,,/LormeNix.TransferCenter.Logic;component/UI/Images/LormeNix Transfer Center.ico")).Stream)
            {
                Globals.ApplicationIcon = new System.Drawing.Icon(iconStream);
            }

            var transferCenterAPI = new TransferCenterAPI();
            if(transferCenterAPI.IsLicensedAsApplication)
            {
                TransferCenterUI.Instance.Initialize();
                TransferCenterUI.Instance.Container.Resolve<Logic.UISettings.UISettingsStorage>().Load();
                TransferCenterUI.Instance.Container.Resolve<TransferCenterArgs>().Init(e.Args);
                this.Dispatcher.ShutdownFinished += App_ShutdownFinished;
                TransferCenterUI.Instance.OpenStandaloneConfigurationDialog();
            }
            else
            {
                Application.Current.Shutdown(1);
            }
        }

        private void App_ShutdownFinished(object sender, EventArgs e)
        {
            TransferCenterUI.Instance.Container.Resolve<Logic.UISettings.UISettingsStorage>().Save();
        }

        private void HandleDispatcherUnhandledExceptionEvent(Object sender, DispatcherUnhandledExceptionEventArgs eventArgs)
        {
            eventArgs.Handled = true;
            SuiteLogger.Instance.WriteFatal(LormeNix.Foundation.Core.Exceptions.ExceptionHelper.GetExceptionDescription(eventArgs.Exception), null);

            ExceptionReportGenerator exceptionReportGenerator = new ExceptionReportGenerator("Transfer Center");

            var foundationLicense = LormeNixLicensing.AlmedexLicensing.GetLicenseInfo();
            if (foundationLicense != null)
            {
                exceptionReportGenerator.ContactEmail = foundationLicense.UserEmail;
                exceptionReportGenerator.ContactName = foundationLicense.UserName;
                exceptionReportGenerator.CustomerNumber = foundationLicense.CustomerNumber;
            }

            exceptionReportGenerator.PromptToCreateExceptionReport(LormeNix.Foundation.Utilities.WindowOwnerHelper.GetCurrentWindowHandle(), eventArgs.Exception);

            Application.Current.Shutdown();
        }
    }
}
