/*
 * Prism module entry point: on initialization it registers custom functions and adds a
 * container-resolved DashboardShellLauncher to ShellManager's launchers. The dashboard window is
 * built only when that launcher runs.
 */
using System;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions.Behaviors;
using LormeNix.Dashboard.UI.Docking;
using LormeNix.Dashboard.UI.Services;
using LormeNix.Dashboard.UI.StatusBars;
using LormeNix.Foundation.UI;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Common.UI.Services;
using LormeNix.Reporting.UI.Ribbons;

namespace LormeNix.Dashboard.UI
{
	public class DashboardModule : IModule
	{
		public void OnInitialized(IContainerProvider containerProvider)
		{
			if (containerProvider == null)
			{
				throw new ArgumentNullException(nameof(containerProvider));
			}

			CustomFunctionService.RegisterCustomFunctions();
			ShellManager.ShellLaunchers.Add(containerProvider.Resolve<DashboardShellLauncher>());
		}

		/// <summary>
		/// Registers nothing here; dashboard services are registered per shell by
		/// DashboardConfigurator.
		/// </summary>
		public void RegisterTypes(IContainerRegistry containerRegistry)
		{
		}
	}
}
