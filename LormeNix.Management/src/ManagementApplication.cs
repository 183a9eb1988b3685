using System.Linq;
using System.Windows;
using LormeNix.Admin.UI;
using LormeNix.Foundation.UI;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Infrastructure.LogonComponent;

namespace LormeNix.Management
{
	/// <summary>
	/// Application entry point of Management.exe: logs on, loads the Management modules and opens
	/// the startup shell.
	/// </summary>
	public sealed class ManagementApplication : Application
	{
		[System.STAThreadAttribute()]
		public static void Main()
		{
			var application = new ManagementApplication();
			application.Run();
		}

		/// <summary>
		/// Nothing is loaded unless logon succeeds; a failed logon, or a user for whom no module
		/// registered the startup shell's launcher, shuts down without a window.
		/// </summary>
		protected override void OnStartup(StartupEventArgs e)
		{
			base.OnStartup(e);

			SystemInitializer.Initialize<Infrastructure.LogonComponent.Initializer>();
			if (LogonAPI.Instance.LogonToSystem())
			{
				new ManagementBootstrapper().Run();

				string startupShell = ManagementLiteHelper.GetStartupShell();
				ShellLauncher launcher = ShellManager.ShellLaunchers.FirstOrDefault(l => l.ModuleIdentifier == startupShell);
				if (launcher != null)
				{
					launcher.LaunchShellCommand.Execute(null);
					return;
				}
			}

			Shutdown();
		}

		/// <summary>
		/// Logs out on every exit path.
		/// </summary>
		protected override void OnExit(ExitEventArgs e)
		{
			base.OnExit(e);
			LogonAPI.Instance.Logout();
		}
	}
}
