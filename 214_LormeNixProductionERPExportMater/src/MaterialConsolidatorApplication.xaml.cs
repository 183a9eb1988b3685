using System.Windows;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.UI.Enums;
using LormeNix.Common.UI.ViewModels;
using LormeNix.Foundation.UI.Themes;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Production.ERPExport.ERPExportManager;

namespace LormeNix.Production.ERPExport.MaterialConsolidator
{
	/// <summary>
	/// Application entry point for the Material Consolidator.
	/// </summary>
	public class MaterialConsolidatorApplication : Application
	{
		public MaterialConsolidatorApplication()
		{
		}

		/// <summary>
		/// Main entry point.
		/// </summary>
		[System.STAThreadAttribute()]
		public static void Main()
		{
			var application = new MaterialConsolidatorApplication();
			application.Run();
		}

		/// <summary>
		/// Override of OnStartup; creates and displayes the main view.
		/// </summary>
		/// <param name="e">Startup event arguments.</param>
		protected override void OnStartup(StartupEventArgs e)
		{
			// Nothing is created unless logon succeeds; a failed logon shuts down without showing
			// a window.
			base.OnStartup(e);

			// First log in to the system.
			if (((ISimpleLogonAPI)LogonAPI.Instance).LogonToSystem())
			{
				// Initialize the Infrastructure.
				SystemInitializer.Initialize<LormeNix.Common.BusinessManagers.Initializer>();

				// Load the ribbon theme.
				ThemeManager.Instance.LoadDefault(true);

				var materialConsolidatorView = new MaterialConsolidatorView();
				// One ERPExportAPI instance is shared by the service and the view model.
				var erpExportAPI = new ERPExportAPI();
				IMaterialConsolidatorService materialConsolidatorService = new MaterialConsolidatorService(erpExportAPI);

				materialConsolidatorView.MaterialConsolidatorViewModel = new MaterialConsolidatorViewModel(erpExportAPI, materialConsolidatorService);
				materialConsolidatorView.Show();
			}
			else
			{
				// Shutdown still raises OnExit, so Logout is called even when logon failed.
				Shutdown();
			}
		}

		/// <summary>
		/// Override of OnExit; performs final logout of the system.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnExit(ExitEventArgs e)
		{
			// Logout runs after base exit handling, on every exit path.
			base.OnExit(e);

			// Perform the logout.
			LogonAPI.Instance.Logout();
		}
	}
}
