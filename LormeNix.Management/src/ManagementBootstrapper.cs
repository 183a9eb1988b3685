using System;
using System.Windows;
using LormeNix.Admin.UI;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Configurators;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Foundation.UI.Regions;
using Prism.Modularity;
using Prism.Regions;
using Prism.Unity;
using Unity;

namespace LormeNix.Management
{
	/// <summary>
	/// Bootstrapper of Management.exe: makes the container and initializes the Management modules,
	/// which register the launchers of their shells in ShellManager. It makes no shell of its own:
	/// the application opens the startup shell through its launcher.
	/// </summary>
	internal sealed class ManagementBootstrapper : UnityBootstrapper
	{
		/// <summary>
		/// Each module of ManagementModuleNames, in that order, by its type's assembly-qualified name.
		/// The logon (LogonModule) has no module class: the application logs on through LogonAPI
		/// before the modules are loaded.
		/// </summary>
		private static readonly string[,] _modules =
		{
			{ ManagementModuleNames.AdminModule, "LormeNix.Admin.UI.AdminModule, LormeNix.Admin.UI" },
			{ ManagementModuleNames.ProjectsModule, "LormeNix.Projects.UI.ProjectsModule, LormeNix.Projects.UI" },
			{ ManagementModuleNames.DashboardModule, "LormeNix.Dashboard.UI.DashboardModule, LormeNix.Dashboard.UI" },
			{ ManagementModuleNames.SchedulingModule, "LormeNix.Scheduling.UI.SchedulingModule, LormeNix.Scheduling.UI" },
			{ ManagementModuleNames.ReportingModule, "LormeNix.Reporting.UI.ReportingModule, LormeNix.Reporting.UI" },
			{ ManagementModuleNames.MMSModule, "LormeNix.Materials.View.MMSModule, LormeNix.Materials.View" },
		};

		/// <summary>
		/// The modules that the licence does not hide (ManagementLiteHelper) and whose assembly is
		/// beside the program; any other is not loaded.
		/// </summary>
		protected override IModuleCatalog CreateModuleCatalog()
		{
			IModuleCatalog catalog = new ModuleCatalog();
			for (int index = 0; index < _modules.GetLength(0); index++)
			{
				if (!ManagementLiteHelper.IsHidden(_modules[index, 0]))
				{
					Type moduleType = Type.GetType(_modules[index, 1], false);
					if (moduleType != null)
					{
						catalog.AddModule(moduleType);
					}
				}
			}
			return catalog;
		}

		/// <summary>
		/// The common UI's services that the modules' shells and views ask for (message box,
		/// dialogs, gadgets gallery, formulas, ...) and the auditing, configured as the suite's
		/// dialog service configures its own container.
		/// </summary>
		protected override void ConfigureContainer()
		{
			base.ConfigureContainer();
			Container.AddNewExtension<AuditingConfigurator>();
			Container.AddNewExtension<CommonUnityConfigurator>();
		}

		protected override DependencyObject CreateShell()
		{
			return null;
		}

		protected override RegionAdapterMappings ConfigureRegionAdapterMappings()
		{
			var mappings = base.ConfigureRegionAdapterMappings();
			// The shells' ribbon tabs and stack panels host regions, as in the Transfer Center's shell.
			mappings.RegisterMapping(typeof(ActiproSoftware.Windows.Controls.Ribbon.Controls.Tab), Container.Resolve<TabRegionAdapter>());
			mappings.RegisterMapping(typeof(ActiproSoftware.Windows.Controls.Ribbon.Controls.StackPanel), Container.Resolve<StackPanelRegionAdapter>());
			return mappings;
		}
	}
}
