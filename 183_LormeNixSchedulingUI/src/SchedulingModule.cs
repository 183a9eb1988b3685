/*
 * Prism module that, once initialized, loads the validation rules embedded in this assembly and
 * adds a scheduling shell launcher to the shell only for users allowed to assign scheduling. The
 * launcher is resolved from the container provider passed to OnInitialized, and no types are
 * registered here.
 */
using System;
using LormeNix.Common.SecurityLogic;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.Scheduling.UI.Shell;
using Prism.Ioc;
using Unity;
using IModule = Prism.Modularity.IModule;
#pragma warning disable 618

namespace LormeNix.Scheduling.UI
{
	public sealed class SchedulingModule : IModule
	{
		private readonly IUnityContainer _container;

		public SchedulingModule(IUnityContainer container)
		{
			_container = container;
		}

		public void OnInitialized(IContainerProvider containerProvider)
		{
			// A null provider is rejected up front because it is needed to resolve the launcher
			// below.
			if (containerProvider == null)
				throw new ArgumentNullException("containerProvider");

			RuleManager.Instance.Load(GetType().Assembly,
				"LormeNix.Scheduling.UI.Properties.ValidationRules.xml");

			if (HasSchedulingModulePrivileges())
				ShellManager.ShellLaunchers.Add(containerProvider.Resolve<SchedulingShellLauncher>());
		}


		public void RegisterTypes(IContainerRegistry containerRegistry)
		{
		}

		/// <summary>
		/// True whenever the Assign bit is set in the user's scheduling privilege, whatever other
		/// bits are also set.
		/// </summary>
		private static bool HasSchedulingModulePrivileges()
		{
			return SecurityLogicAPI.GetCurrentUserPrivilege(SchedulingPermission.Scheduling)
				.HasFlag(Privilege.Assign);
		}
	}
}
